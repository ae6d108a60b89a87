/*
 * Integration tests that drive AddOnDAL against a live data store and check the rows it reads
 * back. The three button kinds covered are custom modules, private call buttons and public call
 * buttons, together with their items, forms, campaign schedules, contacts and groups. Each test
 * instance draws its own random user and profile ids, so its rows stay apart from those of other
 * tests. Almost every test first calls Button to give the profile a button, then passes the
 * returned id to the Item, CallItem, Contact or Group helpers. Results come back as DataTable or
 * DataSet objects and are checked column by column.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class AddOnDALTests
    {
        /// <summary>
        /// Domain whose offered buttons, forms and tabs are looked up. Every test passes it the
        /// same way.
        /// </summary>
        const string Domain = "example.com";
        /// <summary>
        /// One generator is shared by all instances. Random is not thread-safe, so the constructor
        /// draws from it under a lock.
        /// </summary>
        static readonly Random Rnd = new Random();
        /// <summary>
        /// Next's upper bound is exclusive, so both ids lie in 100000..899999. xUnit builds a new
        /// instance per test, so each test gets a fresh pair.
        /// </summary>
        readonly int user, profile;

        public AddOnDALTests()
        {
            lock (Rnd) { user = Rnd.Next(100000, 900000); profile = Rnd.Next(100000, 900000); }
        }

        /// <summary>
        /// Copies the rows into an array so that LINQ queries and indexing such as [0] can be used
        /// on them.
        /// </summary>
        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        // Gives the profile the domain's button of the kind and returns its id.
        int Button(string type)
        {
            // Takes the first add-on the domain offers for the type. If none is offered, the [0]
            // index throws.
            DataRow d = Rows(AddOnDAL.GetInitialAddOns(Domain, type, user))[0];
            AddOnDAL.InsertInitialAddOns((int)d["DefaultButtonID"], (int)d["ModuleID"], user, profile, user);
            // Finds the new button as the highest UserModuleID of that type among the user's
            // modules. This relies on ids growing, so when the profile already holds a button of
            // the type, the newest one is returned.
            return Rows(AddOnDAL.GetUserCustomModules(user)).Where(r => (string)r["ButtonType"] == type).Max(r => (int)r["UserModuleID"]);
        }

        /// <summary>
        /// An id of 0 inserts a new item. A real id updates that item and returns the same id, as
        /// the update test asserts. By default the item is unpublished, in category "News" and has
        /// no form.
        /// </summary>
        int Item(int addOn, string title, int id = 0, bool published = false, string category = "News", int form = 0) =>
            AddOnDAL.AddUpdateItem(profile, user, user, id, addOn, form, title, "<p>" + title + "</p>", "<x/>", false, false, false,
                false, null, published, null, null, category, "", "", "list");

        /// <summary>
        /// The recipient list holds two addresses. The sending-count checks therefore expect 2 for
        /// one schedule. A sentFlag of 1 marks the campaign as already sent.
        /// </summary>
        int Schedule(int item, DateTime sending, int sentFlag) =>
            AddOnDAL.InsertItemScheduleDetails(item, profile, user, "Look", "a@example.com, b@example.com", sending, DateTime.Now,
                sentFlag, false, "", false, "", 0, 1, false);

        /// <summary>
        /// Used for both private and public call buttons. The groups string is passed in both group
        /// slots, and the item is published unless publish is false.
        /// </summary>
        int CallItem(int addOn, string title, string groups = "", int id = 0, bool publish = true) =>
            AddOnDAL.InsertUpdateCallIndexData(id, profile, user, title, "", "555-0101", true, "Help", groups, false, "", "", true,
                "Help", groups, true, false, true, user, user, addOn, false, publish, false, "Call", "", "Call", "desc", "<p/>",
                true, true, false, false);

        /// <summary>
        /// An id of 0 inserts a contact, and an existing id updates it in place.
        /// </summary>
        int Contact(int addOn, string first, string email, int id = 0) =>
            AddOnDAL.InsertUpdateContacts(id, first, "Doe", email, "Co", "1 Main St", "Town", "ST", "12345", "", "555-0102", "",
                true, false, addOn, profile, user, user, "Clerk", "Org", true, false);

        /// <summary>
        /// Same convention: an id of 0 adds a group, and a real id renames it and keeps its id.
        /// </summary>
        int Group(int addOn, string name, int id = 0) =>
            AddOnDAL.AddGroup(id, name, "about " + name, true, false, addOn, profile, user, user);

        [Fact]
        public void DefaultInitialAndAdditionalButtonsAreGivenToAProfile()
        {
            // The call is made twice on purpose. The next assertion finds only two buttons,
            // showing that the second call adds nothing.
            AddOnDAL.InsertDefaultAppButtons(profile, user, Domain, user);
            AddOnDAL.InsertDefaultAppButtons(profile, user, Domain, user);
            Assert.Equal(new[] { "Bulletins", "Calendar" }, Rows(AddOnDAL.GetUserCustomModules(user)).Select(r => (string)r["ButtonType"]));

            // IsAdded tells whether the profile already holds the offered button. It flips to true
            // once Button has added it.
            Assert.False((bool)AddOnDAL.GetInitialAddOns(Domain, "CustomModule", user).Rows[0]["IsAdded"]);
            int custom = Button("CustomModule");
            Assert.True((bool)AddOnDAL.GetInitialAddOns(Domain, "CustomModule", user).Rows[0]["IsAdded"]);
            // Adds a second tab of the same kind. It is named by appending " 2" to the first tab's
            // name.
            AddOnDAL.AddAdditionalTab(Domain, profile, "CustomModule");

            DataRow[] mine = Rows(AddOnDAL.GetUserCustomModules(user));
            Assert.Equal(new[] { "Custom", "Custom 2" }, mine.Where(r => (string)r["ButtonType"] == "CustomModule").Select(r => (string)r["TabName"]));
            // The button row records the owning profile.
            Assert.Equal(profile, AddOnDAL.GetUserCustomModuleById(custom).Rows[0]["ProfileID"]);
        }

        [Fact]
        public void AButtonIsRenamedHiddenAndMoved()
        {
            int custom = Button("CustomModule");
            AddOnDAL.UpdateCustomModuleIcon(custom, true, "Notices", "/i/n.png", false, user);
            // Nulls for name and icon leave the values set by the first call in place, as the next
            // assertions show. This call only hides the button.
            AddOnDAL.UpdateCustomModuleIcon(custom, false, null, null, true, user);
            // Returns the number of rows changed. Exactly one is expected.
            Assert.Equal(1, AddOnDAL.UpdateAppButtnOrder(custom, 7, user));

            DataRow b = AddOnDAL.GetAddOnById(custom).Rows[0];
            Assert.Equal(new object[] { "Notices", "/i/n.png", false, 7 }, new[] { b["TabName"], b["AppIcon"], b["IsVisible"], b["OrderNo"] });
            // Table 0 lists visible buttons and table 1 hidden ones. The hidden button therefore
            // appears only in table 1.
            DataSet manage = AddOnDAL.GetManageAddOns(user, null);
            Assert.Empty(manage.Tables[0].Rows);
            Assert.Equal(custom, manage.Tables[1].Rows[0]["UserModuleID"]);
        }

        [Fact]
        public void FormsAreBoughtActivatedAndPickedForAnItem()
        {
            int custom = Button("CustomModule");
            // Lists forms the domain offers that this button has not bought yet. The test needs at
            // least two of them.
            DataRow[] offered = Rows(AddOnDAL.GetRemainingForms(custom, Domain, user));
            int form = (int)offered[0]["FormID"];
            // A final argument of true buys and activates the form. Bought forms drop out of the
            // remaining list, so its count falls by two.
            AddOnDAL.InsertPurchasedForms(form, custom, 3, user, true);
            AddOnDAL.InsertPurchasedForms((int)offered[1]["FormID"], custom, 3, user, true);
            Assert.Equal(offered.Length - 2, AddOnDAL.GetRemainingForms(custom, Domain, user).Rows.Count);
            // A null item id lists every active form on the button.
            Assert.Equal(2, AddOnDAL.GetActiveForms(custom, null).Rows.Count);

            int item = Item(custom, "Sign-up", form: form);
            // Given an item, only the form attached to that item is listed.
            Assert.Equal(form, AddOnDAL.GetActiveForms(custom, item).Rows.Cast<DataRow>().Single()["FormID"]);
            // The same call with false deactivates the form, leaving one active.
            AddOnDAL.InsertPurchasedForms(form, custom, 3, user, false);
            Assert.Equal(1, AddOnDAL.GetActiveForms(custom, null).Rows.Count);
        }

        [Fact]
        public void AnItemIsSavedUpdatedCopiedAndDeleted()
        {
            int custom = Button("CustomModule");
            int id = Item(custom, "Lost dog");
            // An update with the item's own id returns that same id rather than a new row.
            Assert.Equal(id, Item(custom, "Found dog", id));
            Assert.Equal("Found dog", AddOnDAL.GetCustomModuleByID(id).Rows[0]["Bulletin_Title"]);
            // Title lookup ignores case: "found DOG" matches "Found dog", and the old title no
            // longer matches anything.
            Assert.Single(Rows(AddOnDAL.CheckAvailability(user, "found DOG", "Item", custom)));
            // The "Category" kind checks category names instead of titles.
            Assert.Single(Rows(AddOnDAL.CheckAvailability(user, "News", "Category", custom)));
            Assert.Empty(Rows(AddOnDAL.CheckAvailability(user, "Lost dog", "Item", custom)));

            // Copies the item under a new title and returns a new id.
            int copy = AddOnDAL.CopyItem(id, "Found cat", user, user);
            Assert.NotEqual(id, copy);
            // The "All" filter lists the original and the copy.
            Assert.Equal(2, AddOnDAL.GetAllManageAddOns(0, "All", user, custom).Rows.Count);
            AddOnDAL.DeleteCustomModule(copy);
            Assert.Empty(Rows(AddOnDAL.GetCustomModuleByID(copy)));
        }

        [Fact]
        public void ItemsArePublishedFilteredAndOrdered()
        {
            int custom = Button("CustomModule");
            int first = Item(custom, "One"), second = Item(custom, "Two", category: "Tips");
            // Publishes only the second item.
            AddOnDAL.UpdateCustomModulePublish(true, user, user, second, null, true);
            // Moves the second item to order 0. One changed row is expected.
            Assert.Equal(1, AddOnDAL.UpdateOrder(second, 0, user));

            Assert.Equal(new[] { second }, Rows(AddOnDAL.GetPublishedItemsByID(user, custom)).Select(r => (int)r["CustomID"]));
            // Publishing also stamps a publish date.
            Assert.False(AddOnDAL.GetPublishedItemsByID(user, custom).Rows[0]["Publish_Date"] is DBNull);
            // Status 2 lists unpublished items, which here is only the first.
            Assert.Equal(new[] { first }, Rows(AddOnDAL.GetAllManageAddOns(2, null, user, custom)).Select(r => (int)r["CustomID"]));
            Assert.Equal(new[] { second }, Rows(AddOnDAL.GetAllManageAddOns(0, "Tips", user, custom)).Select(r => (int)r["CustomID"]));
            // Status 0 with an empty category lists every item in order-number order. The second
            // item, moved to 0, therefore comes first.
            Assert.Equal(new[] { second, first }, Rows(AddOnDAL.GetAllManageAddOns(0, "", user, custom)).Select(r => (int)r["CustomID"]));
            // ItemCount counts published and unpublished items alike.
            Assert.Equal(2, AddOnDAL.GetAddOnById(custom).Rows[0]["ItemCount"]);
        }

        [Fact]
        public void AnItemCampaignIsScheduledCountedAndCancelled()
        {
            int custom = Button("CustomModule");
            int item = Item(custom, "Drill");
            // A fixed future time keeps the schedule pending rather than in the past.
            var day = new DateTime(2032, 5, 4, 10, 0, 0);
            int sch = Schedule(item, day, 0);

            Assert.Equal(1, AddOnDAL.CheckforItemSchedule(user, custom));
            Assert.Equal(day, DateTime.Parse(AddOnDAL.GetItemMaxScheduleingDate(user, custom)));
            // Counting uses the sending day, not the exact time: three hours later still yields
            // the two recipients of that day.
            Assert.Equal(2, AddOnDAL.CheckItemSendingCountforSendingDate(user, day.AddHours(3), custom));
            // Counts schedules for that day and item. There is one.
            Assert.Equal(1, AddOnDAL.GetItemCountforDayforUserDateAndCustomID(user, day, item));
            Assert.Equal(sch, AddOnDAL.GetScheduledDetailsByCustomID(item).Rows[0]["SchID"]);
            Assert.Equal(item, AddOnDAL.GetCampaignItemDetailsByDates(sch).Rows[0]["CustomID"]);
            Assert.Equal("Drill", AddOnDAL.GetItemDetailsBySchID(sch).Rows[0]["Bulletin_Title"]);

            // After cancelling, the pending check returns 0 and the latest scheduled date comes
            // back as an empty string, not null.
            AddOnDAL.CancelItemCampaign(sch);
            Assert.Equal(0, AddOnDAL.CheckforItemSchedule(user, custom));
            Assert.Equal("", AddOnDAL.GetItemMaxScheduleingDate(user, custom));
        }

        [Fact]
        public void ASentItemCampaignIsListedAndOptOutsCounted()
        {
            int custom = Button("CustomModule");
            int item = Item(custom, "Newsletter");
            // The campaign was sent yesterday with sentFlag 1, so it shows among sent items.
            int sch = Schedule(item, DateTime.Now.AddDays(-1), 1);
            Assert.Equal(sch, AddOnDAL.GetSendItemsByProfileID(profile, custom).Rows[0]["SchID"]);

            // The first opt-out of an address counts one row. Repeating it with different letter
            // case changes nothing and returns 0.
            Assert.Equal(1, AddOnDAL.UnsubscribeItemForSchMasterHisIDandUserID(sch, user, "a@example.com"));
            Assert.Equal(0, AddOnDAL.UnsubscribeItemForSchMasterHisIDandUserID(sch, user, "A@example.com"));
            Assert.Equal(1, AddOnDAL.GetOptOutCountForItems(item).Rows[0]["SingleCount"]);
            DataSet counts = AddOnDAL.GetItemsCount(item, 0, profile);
            // These counts come back as Int64, so they are compared with long literals.
            Assert.Equal(1L, counts.Tables[0].Rows[0]["SentCount"]);
            Assert.Equal(1L, counts.Tables[1].Rows[0]["OptOutCount"]);
        }

        [Fact]
        public void ACallItemIsSavedShownHiddenAndDeleted()
        {
            // Call-button tests add a "PrivateCall" button instead of a custom module.
            int call = Button("PrivateCall");
            int id = CallItem(call, "Report a fire");
            Assert.Equal(id, CallItem(call, "Report smoke", id: id));
            Assert.Equal("Report smoke", AddOnDAL.GetCallIndexDetailsByID(id).Rows[0]["Title"]);
            Assert.Single(Rows(AddOnDAL.GetAllManageCallIndexAddOns(user, call)));
            // With a specific button, the app's list holds this button's items.
            Assert.Equal(id, AddOnDAL.GetCallIndex_Buttons(profile, call).Rows[0]["CustomID"]);

            // The method toggles visibility and returns the new state: 0 after hiding, then 1
            // after showing again.
            Assert.Equal(0, AddOnDAL.ChangeCallAddOnVisiblity(id, user));
            // A null button lists items across the profile's buttons, and the hidden item is left
            // out.
            Assert.Empty(Rows(AddOnDAL.GetCallIndex_Buttons(profile, null)));
            Assert.Equal(1, AddOnDAL.ChangeCallAddOnVisiblity(id, user));

            // Deleting removes the item from both the details lookup and the manage list.
            AddOnDAL.DeleteCallIndexItem(id, user);
            Assert.Empty(Rows(AddOnDAL.GetCallIndexDetailsByID(id)));
            Assert.Empty(Rows(AddOnDAL.GetAllManageCallIndexAddOns(user, call)));
        }

        [Fact]
        public void ContactsAreSavedImportedGroupedAndGroupsDeleted()
        {
            int call = Button("PrivateCall");
            int staff = Group(call, "Staff");
            // Renaming a group through its id keeps that id.
            Assert.Equal(staff, Group(call, "Staff members", staff));
            int ann = Contact(call, "Ann", "ann@example.com");
            Assert.Equal(ann, Contact(call, "Anne", "ann@example.com", ann));
            // Imports a contact straight into the staff group.
            int bob = AddOnDAL.InsertImportContacts(0, "Bob", "Roe", "bob@example.com", "", "", "", "", "", "", "", "", true, false,
                call, profile, user, user, staff, "Chief", "Org");
            // Importing an email that differs only in case returns the existing contact and
            // overwrites its first name. The list below shows the changed name.
            Assert.Equal(bob, AddOnDAL.InsertImportContacts(0, "Rob", "Roe", "BOB@example.com", "", "", "", "", "", "", "", "", true,
                false, call, profile, user, user, staff, "Chief", "Org"));

            Assert.Equal(new[] { "Anne", "Rob" }, Rows(AddOnDAL.GetAllContacts(call)).Select(r => (string)r["FirstName"]));
            // The group filter is given as a string of group ids. Only the imported contact
            // belongs to the group.
            Assert.Equal(new[] { bob }, Rows(AddOnDAL.GetActiveContacts(call, staff.ToString())).Select(r => (int)r["ContactID"]));
            // The search text matches the updated first name of the other contact.
            Assert.Equal(new[] { ann }, Rows(AddOnDAL.GetAllContactsForSendInvitation(call, user, "", "anne")).Select(r => (int)r["ContactID"]));
            // ContactCount counts the contacts in a group. Only the imported contact is in one.
            Assert.Equal(1, AddOnDAL.GetGroupNamesForSendInvitation(call, user).Rows[0]["ContactCount"]);
            DataSet groups = AddOnDAL.GetCallIndexGroups(call);
            Assert.Equal("Staff members", groups.Tables[0].Rows[0]["GroupName"]);
            Assert.Equal(bob, groups.Tables[1].Rows[0]["ContactID"]);

            Assert.Single(Rows(AddOnDAL.GetGroupsData(call).Tables[0]));
            // Group ids are passed as a comma-separated list, and a trailing comma is accepted.
            AddOnDAL.DeleteGroups(staff + ",");
            Assert.Empty(Rows(AddOnDAL.GetGroupsData(call).Tables[0]));
        }

        [Fact]
        public void ContactsAreGroupedAndTheirGroupsRead()
        {
            int call = Button("PrivateCall");
            int staff = Group(call, "Staff"), ann = Contact(call, "Ann", "ann@example.com");
            int link = AddOnDAL.AssignGroupContactID(0, staff, ann);
            // Linking the same contact and group again returns the existing link id instead of
            // adding a second link.
            Assert.Equal(link, AddOnDAL.AssignGroupContactID(0, staff, ann));
            Assert.Equal(1, AddOnDAL.CheckAssignGroupToContact(ann, staff));
            Assert.Equal(1, AddOnDAL.CheckCallIndexAssignGroupToContact(ann, staff, call));
            // The same pair checked under another button id is not found.
            Assert.Equal(0, AddOnDAL.CheckCallIndexAssignGroupToContact(ann, staff, call + 1));
            // Adding the "Board" group also brings the active group count to 2 further down.
            Assert.Equal(0, AddOnDAL.CheckAssignGroupToContact(ann, Group(call, "Board")));
            // Returns the contact's group names as one string.
            Assert.Equal("Staff", AddOnDAL.GetCallContactGroups(ann));

            DataSet g = AddOnDAL.GetGroupByID(staff), c = AddOnDAL.GetContactByID(ann);
            Assert.Equal("Staff", g.Tables[0].Rows[0]["GroupName"]);
            Assert.Equal(ann, g.Tables[1].Rows[0]["ContactID"]);
            Assert.Equal("ann@example.com", c.Tables[0].Rows[0]["EmailID"]);
            // The contact's second table lists its group links. There is exactly one.
            Assert.Equal(staff, c.Tables[1].Rows.Cast<DataRow>().Single()["GroupID"]);
            Assert.Equal(2, AddOnDAL.GetCallIndexActiveGroups(call).Tables[0].Rows.Count);
        }

        [Fact]
        public void ContactsAreFoundCheckedAndDeleted()
        {
            int call = Button("PrivateCall");
            int ann = Contact(call, "Ann", "ann@example.com"), bob = Contact(call, "Bob", "bob@sample.example.com");
            // Email search matches a substring and ignores case.
            Assert.Equal(new[] { bob }, Rows(AddOnDAL.SearchEmailID("SAMPLE", call)).Select(r => (int)r["ContactID"]));
            Assert.Equal(new[] { ann }, Rows(AddOnDAL.GetCallIndexContactsbyUserModuleID(call, "ann")).Select(r => (int)r["ContactID"]));
            Assert.Equal(2, AddOnDAL.GetSmartConnectContactsbyUserModuleID(call).Rows.Count);
            Assert.Equal(1, AddOnDAL.CheckEmailExists("Ann@example.com", call, 0, ""));
            // A matching phone number counts as existing even when the email is new.
            Assert.Equal(1, AddOnDAL.CheckEmailExists("new@example.com", call, 0, "555-0102"));
            // Contacts are scoped to their button, so another button id finds nothing.
            Assert.Equal(0, AddOnDAL.CheckEmailExists("ann@example.com", call + 1, 0, ""));

            // Takes a comma-separated id list and returns how many contacts were deleted.
            Assert.Equal(2, AddOnDAL.DeleteContacts(ann + "," + bob));
            Assert.Empty(Rows(AddOnDAL.GetAllContacts(call)));
            Assert.Equal(0, AddOnDAL.CheckEmailExists("ann@example.com", call, 0, ""));
        }

        [Fact]
        public void ACallItemAlertsItsGroupsAndItsButtonsAreListed()
        {
            int call = Button("PrivateCall");
            int staff = Group(call, "Staff"), ann = Contact(call, "Ann", "ann@example.com");
            AddOnDAL.AssignGroupContactID(0, staff, ann);
            Contact(call, "Bob", "bob@example.com");
            // Only the first item is tied to the staff group. The second has no groups.
            int first = CallItem(call, "Help", staff.ToString()), second = CallItem(call, "Check in");

            // Lists the contacts reachable through the item's groups, which leaves out the contact
            // who is in no group.
            Assert.Equal(new[] { ann }, Rows(AddOnDAL.GetGroupContactsByID(first)).Select(r => (int)r["ContactID"]));
            DataSet d = AddOnDAL.GetCallIndexByID(first);
            Assert.Equal("Help", d.Tables[0].Rows[0]["Title"]);
            Assert.Equal(staff, d.Tables[1].Rows[0]["GroupID"]);
            // Order 9 puts the first item after the second.
            AddOnDAL.UpdateCallAddonOrder(first, 9, user);
            Assert.Equal(new[] { second, first }, Rows(AddOnDAL.GetAllCallIndexAddOnsByOrder(call)).Select(r => (int)r["CustomID"]));

            DataSet buttons = AddOnDAL.GetPrivateCallAddOnsButtons(user);
            Assert.Equal(call, buttons.Tables[0].Rows[0]["UserModuleID"]);
            Assert.Equal(2, buttons.Tables[1].Rows.Count);
            DataRow shown = AddOnDAL.GetPrivateCallOnsDetailsByCustomID(first, 0).Rows[0];
            Assert.Equal("Help", shown["Title"]);
            // No call history exists yet, so the history id is DBNull.
            Assert.Equal(DBNull.Value, shown["CallAddOnsHistoryID"]);
            DataRow version = AddOnDAL.GetAppVerionDetailsByUMID(user, profile, call).Rows[0];
            Assert.Equal(2, version["ItemCount"]);
        }

        [Fact]
        public void TheUserBecomesADefaultContactOnce()
        {
            int call = Button("PrivateCall"), item = CallItem(call, "Help");
            // A GUID-based user name keeps runs from clashing with existing users.
            string name = "u" + Guid.NewGuid().ToString("N").Substring(0, 12);
            int owner = BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                true, "", "", "Town", "ST", "US", "12345", "555-0103", 0, "Active", false);
            // Adding the owner as default contact twice leaves a single contact, which carries the
            // owner's email.
            AddOnDAL.InsertDefaultContact(item, owner);
            AddOnDAL.InsertDefaultContact(item, owner);
            Assert.Equal(new[] { name + "@example.com" }, Rows(AddOnDAL.GetAllContacts(call)).Select(r => (string)r["EmailID"]));
        }

        /// <summary>
        /// Public-call counterpart of Contact. It always inserts.
        /// </summary>
        int PublicContact(int addOn, string first, string email) =>
            AddOnDAL.InsertUpdatePublicCallContacts(0, first, "Doe", email, "", "", "", "", "", "", "555-0104", "", true, false,
                addOn, profile, user, user, "", "", true, false);

        [Fact]
        public void APublicCallButtonKeepsItsContactsAndGroups()
        {
            int pub = Button("PublicCall");
            int team = AddOnDAL.AddGroupForPublicCallIndex(0, "Team", "", true, false, pub, profile, user, user);
            int ann = PublicContact(pub, "Ann", "ann@example.com");
            int link = AddOnDAL.AssignPublicCallIndexGroupContactID(0, team, ann);
            // Passing the existing link id returns that same id.
            Assert.Equal(link, AddOnDAL.AssignPublicCallIndexGroupContactID(link, team, ann));
            // Imports a second contact directly into the team group.
            int bob = AddOnDAL.InsertImportContactsForPublicCall(0, "Bob", "Roe", "bob@example.com", "", "", "", "", "", "", "", "",
                true, false, pub, profile, user, user, team, "", "");

            Assert.Equal(1, AddOnDAL.CheckPublicAssignGroupToContact(bob, team, pub));
            Assert.Equal("Team", AddOnDAL.GetCallContactGroupsForPublicCallIndex(ann));
            Assert.Equal(1, AddOnDAL.CheckEmailExistsForPublicCall("bob@example.com", pub, ann, ""));
            Assert.Equal(new[] { bob }, Rows(AddOnDAL.SearchPublicCallContactEmail("bob@", pub)).Select(r => (int)r["ContactID"]));
            // Both contacts are active members of the team.
            Assert.Equal(2, AddOnDAL.GetActiveContactsForPublicCall(pub, team.ToString()).Rows.Count);
            Assert.Equal(2, AddOnDAL.GetPublicCallIndexGroups(pub).Tables[0].Rows[0]["ContactCount"]);
            Assert.Equal(2, AddOnDAL.GetPublicCallIndexGroupByID(team).Tables[1].Rows.Count);
            Assert.Equal(team, AddOnDAL.GetPublicCallIndexContactByID(ann).Tables[1].Rows[0]["GroupID"]);

            // Deleting one contact returns 1, and the group's ContactCount drops from 2 to 1.
            Assert.Equal(1, AddOnDAL.DeletePublicCallIndexContacts(bob.ToString()));
            Assert.Equal(1, AddOnDAL.GetPublicGroupsData(pub).Tables[0].Rows[0]["ContactCount"]);
            // A single id without a trailing comma also deletes the group.
            AddOnDAL.DeleteGroupsForPublicCallIndex(team.ToString());
            Assert.Empty(Rows(AddOnDAL.GetPublicGroupsData(pub).Tables[0]));
        }

        [Fact]
        public void APublicCallButtonsItemsAreShownOrderedAndDeleted()
        {
            int pub = Button("PublicCall");
            int team = AddOnDAL.AddGroupForPublicCallIndex(0, "Team", "", true, false, pub, profile, user, user);
            AddOnDAL.AssignPublicCallIndexGroupContactID(0, team, PublicContact(pub, "Ann", "ann@example.com"));
            int first = CallItem(pub, "Report", team.ToString()), second = CallItem(pub, "Tip");

            Assert.Equal("Report", AddOnDAL.GetPublicCallIndexDetailsByID(first).Rows[0]["Title"]);
            Assert.Equal(team, AddOnDAL.GetPublicCallIndexByID(first).Tables[1].Rows[0]["GroupID"]);
            Assert.Single(Rows(AddOnDAL.GetPublicCallGroupContactsByID(first)));
            // Hiding the second item returns 0. Afterwards it is missing from the button list and
            // has no details.
            Assert.Equal(0, AddOnDAL.ChangePublicCallAddOnVisiblity(second, user));
            Assert.Equal(new[] { first }, Rows(AddOnDAL.GetPublicCallIndex_Buttons(profile, pub)).Select(r => (int)r["CustomID"]));
            Assert.Empty(Rows(AddOnDAL.GetPublicCallOnsDetailsByCustomID(second)));
            Assert.Equal("Report", AddOnDAL.GetPublicCallOnsDetailsByCustomID(first).Rows[0]["Title"]);

            // With no button given, the app's private and public lists hold their own kind's items only.
            int help = CallItem(Button("PrivateCall"), "I Need Help Now");
            Assert.Equal(new[] { help }, Rows(AddOnDAL.GetCallIndex_Buttons(profile, null)).Select(r => (int)r["CustomID"]));
            Assert.Equal(new[] { first }, Rows(AddOnDAL.GetPublicCallIndex_Buttons(profile, null)).Select(r => (int)r["CustomID"]));

            // Order 9 moves the first item after the second. The item inserted next then follows
            // it.
            AddOnDAL.UpdatePublicCallAddonOrder(first, 9, user);
            // Inserts a third item through the public-call method rather than CallItem.
            int third = AddOnDAL.InsertUpdatePublicCallIndexData(0, profile, user, "Alert", "", "555-0101", true, "Help", "", false, "",
                "", true, false, true, user, user, pub, false, true, true, "Call", "", "desc", "<p/>", true, false, false, false, false, 0, 0);
            Assert.Equal(new[] { second, first, third }, Rows(AddOnDAL.GetAllPublicCallIndexAddOnsByOrder(pub)).Select(r => (int)r["CustomID"]));
            // A deleted item drops out of the manage list while the order of the rest is kept.
            AddOnDAL.DeletePublicCallIndexItem(second, user);
            Assert.Equal(new[] { first, third }, Rows(AddOnDAL.GetAllManagePublicCallIndexAddOns(user, pub)).Select(r => (int)r["CustomID"]));
        }

        [Fact]
        public void APublicCallItemIsSavedAnonymousAndUpdated()
        {
            int pub = Button("PublicCall"), id = 0;
            // The first pass inserts because id is 0. The second pass gets the new id and updates
            // the same row, so only one row remains, carrying the second title.
            foreach (string title in new[] { "Report", "Tip" })
                id = AddOnDAL.InsertUpdatePublicCallIndexData(id, profile, user, title, "", "555-0101", true, "Help", "", false, "", "",
                    true, false, true, user, user, pub, false, true, true, "Call", "", "desc", "<p/>", true, false, false, true, false, 112, 7);

            Assert.Equal(new[] { id }, Rows(AddOnDAL.GetAllPublicCallIndexAddOnsByOrder(pub)).Select(r => (int)r["CustomID"]));
            DataRow row = AddOnDAL.GetPublicCallIndexDetailsByID(id).Rows[0];
            Assert.Equal(new object[] { "Tip", pub, true, 112, 7 },
                new[] { row["Title"], row["UserModuleID"], row["IsAnonymous"], row["AppUserAnonymousType"], row["CategoryID"] });
        }

        [Fact]
        public void AnUnknownDeviceOrCallHasNoDetails()
        {
            int pub = Button("PublicCall"), item = CallItem(pub, "Report");
            // A fresh GUID names a device that has never been registered.
            string device = Guid.NewGuid().ToString();
            Assert.Empty(Rows(AddOnDAL.GetPubliceCallOns_SenderDetails(device, 1, profile, pub, item)));
            Assert.Empty(Rows(AddOnDAL.GetPrivateCallOns_SenderDetails(device, 1, profile, pub, item)));
            // An id of -1 matches no history.
            Assert.Empty(Rows(AddOnDAL.GetPrivateCallOnsHistoryDetailsByCustomID(-1)));
        }

        [Fact]
        public void CopyingAnotherUsersItemFails()
        {
            int id = Item(Button("CustomModule"), "Mine");
            // Assert.Throws requires exactly Exception, not a subclass, when another user's ids
            // are given.
            Assert.Throws<Exception>(() => AddOnDAL.CopyItem(id, "Theirs", user + 1, user + 1));
        }

        [Fact]
        public void AnUnknownCampaignIsNotOptedOutOf()
        {
            // A campaign id of -1 matches nothing, so no opt-out is recorded.
            Assert.Equal(0, AddOnDAL.UnsubscribeItemForSchMasterHisIDandUserID(-1, user, "a@example.com"));
        }
    }
}
