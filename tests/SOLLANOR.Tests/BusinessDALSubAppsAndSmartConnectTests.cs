/*
 * Checks BusinessDAL's module-permission, package, store, sub-app, billing and SmartConnect calls.
 * Most tests build a fresh business profile through NewProfile, and many also add a custom module
 * through CommonDAL, so their reads see only rows they created. Inserts return generated ids, and
 * those ids are then used to read rows back by module, profile, invitation or category. The last
 * test uses a profile with no activity and checks that the message, search and chart reads come
 * back empty, and that the delete and assign calls run on unknown ids without failing.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALSubAppsAndSmartConnectTests
    {
        static readonly Random random = new Random();

        /// <summary>
        /// A GUID in "N" format has 32 hex digits and no dashes, and it makes profile names and
        /// emails unique for each run.
        /// </summary>
        static string Unique() => Guid.NewGuid().ToString("N");

        static int User() => random.Next(100000, 900000);

        /// <summary>
        /// Creates an active "Retail" profile owned by the given user and returns its new id; a
        /// name can be passed so that a test can search for it later.
        /// </summary>
        static int NewProfile(int user, string name = null) =>
            BusinessDAL.AddBusinessProfile(name ?? "Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St", "",
                "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Adds a module of the given type to the profile, valid for one year from now, and returns
        /// its UserModuleID; the type string is passed both as the module type and as its name.
        /// </summary>
        static int Module(int profile, int user, string type) =>
            CommonDAL.InsertUserCustomModules(profile, user, user, 4, "/i.png", type, true, DateTime.Now, DateTime.Now,
                DateTime.Now.AddYears(1), type, "Package", "/m.aspx", false, "Private", 0);

        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void AModuleOrABoughtAddOnGivesPermission()
        {
            int user = User(), profile = NewProfile(user);
            // Owning a "PrivateCall" module grants that permission, but not the unrelated "Survey"
            // one.
            Module(profile, user, "PrivateCall");
            Assert.True(BusinessDAL.CheckModulePermission("PrivateCall", profile));
            Assert.False(BusinessDAL.CheckModulePermission("Survey", profile));
            // Buying an add-on with no module record is also expected to grant the permission.
            BusinessDAL.InsertPurchaseAddons(profile, user, user, "Survey");
            Assert.True(BusinessDAL.CheckModulePermission("Survey", profile));
        }

        [Fact]
        public void AModuleIsFoundShownOrderedAndCounted()
        {
            int user = User(), profile = NewProfile(user), module = Module(profile, user, "PrivateCall");
            Assert.Equal(module, Rows(BusinessDAL.CheckingModuleExists(profile, "PrivateCall")).Single()["UserModuleID"]);
            Assert.True(BusinessDAL.CheckModuleDisplayOnOff(user, "PrivateCall", module));
            CommonDAL.UpdateDisplayOrderType(profile, module, 2, "PrivateCall");
            // UpdateDisplayOrderType stores the display type 2, and CheckModuleDisplayType is
            // expected to return it as the string "2".
            Assert.Equal("2", BusinessDAL.CheckModuleDisplayType(user, "PrivateCall", module));
            DataRow count = Rows(BusinessDAL.GetModuleItemsCount(profile, user)).Single();
            // A new module has no items, so its count row reads 0.
            Assert.Equal(new object[] { module, 0 }, new[] { count["UserModuleID"], count["ItemsCount"] });
        }

        [Fact]
        public void APackageItemIsAddedOnlyWithTheProfilesOrder()
        {
            int user = User(), profile = NewProfile(user), other = NewProfile(user);
            // Creates an order for the first profile only; the second profile exists so that the
            // last assertion can try to use this order from a profile that does not own it.
            int order = BusinessDAL.InsertOrderDetails(profile, user, 1, 2, 120m, 20m, 100m, DateTime.Today, user, DateTime.Today,
                DateTime.Today.AddYears(1), 1, null, null, 12, null, 90m, false, null, " ");
            DateTime renewal = DateTime.Today.AddYears(1);

            int module = BusinessDAL.InsertPackageItem("example.com", "Calendar", "Public", order, renewal, profile, user);
            DataRow row = Rows(BusinessDAL.CheckingModuleExists(profile, "Calendar")).Single();
            // The renewal date passed in becomes the module's ExpiredDate, and the module is
            // linked to the order it was added under.
            Assert.Equal(new object[] { module, renewal, order }, new[] { row["UserModuleID"], row["ExpiredDate"], row["OrderDetailsID"] });
            // Using an order that belongs to another profile is expected to add nothing and return
            // 0.
            Assert.Equal(0, BusinessDAL.InsertPackageItem("example.com", "Calendar", "Public", order, renewal, other, user));
        }

        [Fact]
        public void StoreItemsAndAmountsAreThoseOfThePackage()
        {
            // Returns the "Storage" item names for a package number; these rely on seeded
            // catalogue rows, not on data the test creates.
            Func<int, string[]> items = p => Rows(BusinessDAL.GetStoreItems_New("Storage", "example.com", p, 1))
                .Select(r => (string)r["ItemName"]).ToArray();
            // Package 103 lists two storage items, while package 102 below lists only the smaller
            // one.
            Assert.Equal(new[] { "1 GB Storage", "10 GB Storage" }, items(103));
            Assert.Equal(new[] { "1 GB Storage" }, items(102));
            DataRow[] amounts = Rows(BusinessDAL.CaliculateAmount(102));
            // Package 102 has two billing periods, 1 and 12, in that order, and the second costs
            // 199.
            Assert.Equal(new object[] { 1, 12 }, amounts.Select(r => r["Period"]));
            Assert.Equal(199m, amounts[1]["Amount"]);
        }

        [Fact]
        public void ProfilesAreFoundByTheOwnersIdOrEmailWithMemoryAndSmsSetup()
        {
            string email = Unique() + "@example.com";
            int user = BusinessDAL.AddBusinessUser("u" + Unique(), "pw", email, "Ann", "Lee", "q1", "a1", "q2", "a2", 2, true, "1 Main St",
                "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);
            int profile = NewProfile(user);
            // Two updates of 100 and 50 are expected to add up to a MemorySize of 150 rather than
            // replace each other, and the value reads back as a long.
            BusinessDAL.UpdateMemorySpace(profile, user, 100);
            BusinessDAL.UpdateMemorySpace(profile, user, 50);
            BusinessDAL.EnableSMSSetup(profile);

            DataRow row = Rows(BusinessDAL.GetSearchSubAppsByUserID_EmailID(user, null, null)).Single();
            Assert.Equal(new object[] { profile, 150L, true }, new[] { row["ProfileID"], row["MemorySize"], row["IsSMSSetup"] });
            // The lookup works by email when the user id is 0, and matching is expected to ignore
            // case, since the email is upper-cased here.
            Assert.Equal(profile, Rows(BusinessDAL.GetSearchSubAppsByUserID_EmailID(0, email.ToUpper(), null)).Single()["ProfileID"]);
        }

        [Fact]
        public void AnAcceptedSubAppRequestMakesTheProfileASubApp()
        {
            int user = User(), parent = NewProfile(user), outsider = NewProfile(user);
            string name = "Sub" + Unique();
            int child = NewProfile(user, name);
            BusinessDAL.InsertSubAppInvitationRequest(parent, child, "please", user);
            // A second request for the same pair is expected to leave a single row; the Single
            // below keeps the first note, "please".
            BusinessDAL.InsertSubAppInvitationRequest(parent, child, "again", user);
            // The out total counts accepted sub-apps only, so a pending request leaves it at 0 and
            // ValidateUserSubApp false.
            DataRow request = Rows(BusinessDAL.GetSubAppsByParentID(parent, "", out int total)).Single();
            Assert.Equal(new object[] { "Pending", 0 }, new[] { request["Status"], total });
            Assert.False(BusinessDAL.ValidateUserSubApp(parent));

            int id = (int)request["InvitationID"];
            Assert.Equal("please", Rows(BusinessDAL.GetSubAppsByInvitationID(child, id)).Single()["Notes"]);
            // An invitation is visible only to the child profile it was sent to.
            Assert.Empty(Rows(BusinessDAL.GetSubAppsByInvitationID(outsider, id)));
            BusinessDAL.UpdateSubAppInvitationRequest(id, child, "Accepted", "ok");

            // Removing the "Sub" prefix leaves a fragment of the child's name, so the filter is
            // expected to match on part of the name.
            Assert.Equal("Accepted", Rows(BusinessDAL.GetSubAppsByParentID(parent, name.Substring(3), out total)).Single()["Status"]);
            Assert.Equal(1, total);
            // When the filter matches nothing, the total is still 1, so it counts the parent's
            // accepted sub-apps whatever the filter.
            Assert.Empty(Rows(BusinessDAL.GetSubAppsByParentID(parent, "none" + Unique(), out total)));
            Assert.Equal(1, total);
            Assert.True(BusinessDAL.ValidateUserSubApp(parent));
        }

        [Fact]
        public void BillingDetailsAreTheDefaultCardsAndValidOnlyUntilItExpires()
        {
            int user = User(), profile = NewProfile(user);
            // Saves a card expiring in December of the given year for the profile; all other
            // fields stay fixed.
            Action<int> card = year => BusinessDAL.Insert_CC_BillingDetails("4111111111111111", 12, year, true, "Ann", "Lee", "1 Main St",
                "", "Town", "ST", "US", "12345", 1L, 2L, "Visa", profile, 0, 123);
            card(2020);
            Assert.Equal("Ann", Rows(BusinessDAL.GetBillInfoDetailsByProfileID(profile)).Single()["FirstName"]);
            // A card that expired in 2020 still shows in the bill info but is left out of the
            // payment billing info.
            Assert.Empty(Rows(BusinessDAL.GetPaymentBillingInfo(profile)));
            card(2099);
            // After a card expiring in 2099 is saved, a single valid card is expected to remain.
            Assert.Equal(2099, Rows(BusinessDAL.GetPaymentBillingInfo(profile)).Single()["Expiration_Year"]);
        }

        [Fact]
        public void CategoriesAreAddedChangedListedAndDeleted()
        {
            int user = User(), profile = NewProfile(user), module = Module(profile, user, "PublicCall");
            int id = BusinessDAL.Insert_Update_SmartConnectCategory(0, "Urgent", "d", module, profile, user, "Custom");
            Assert.Equal(id, BusinessDAL.Insert_Update_SmartConnectCategory(id, "Later", "d", module, profile, user, "Custom"));
            // Updating a category from a profile that does not own it returns 0 and leaves the
            // name "Later".
            Assert.Equal(0, BusinessDAL.Insert_Update_SmartConnectCategory(id, "Mine", "d", module, profile + 1, user, "Custom"));

            Assert.Equal("Later", Rows(BusinessDAL.GetSmartConnectCategoryDetailsByID(id)).Single()["CategoryName"]);
            // The list for a module starts with a "General" category that the test did not create,
            // then the profile's own categories.
            Assert.Equal(new[] { "General", "Later" },
                Rows(BusinessDAL.GetSmartConnectCategories(module, "example.com", profile)).Select(r => (string)r["CategoryName"]));
            Assert.Equal(id, Rows(BusinessDAL.GetSmartConnectCategoriesList(profile, module)).Single()["CategoryID"]);
            BusinessDAL.DeleteSmartConnectCategory(id, user, profile);
            Assert.Empty(Rows(BusinessDAL.GetSmartConnectCategoryDetailsByID(id)));
        }

        [Fact]
        public void ARepliedNoteReadsBackWithTheContactItWentTo()
        {
            // A negative message id drawn for this run ties the reply note to this test alone.
            int user = User(), profile = NewProfile(user), module = Module(profile, user, "PrivateCall"), message = -random.Next(1, 100000000);
            string email = Unique() + "@example.com";
            // Adds a contact with this email to the module, so that the reply below has a contact
            // to go to.
            AddOnDAL.InsertUpdatePublicCallContacts(0, "Ann", "Lee", email, "", "", "", "", "", "", "555-0100", "", true, false,
                module, profile, user, user, "", "", true, false);
            BusinessDAL.Insert_ReplyHistory_Notes("Thanks", email, user, message, "PrivateCall", false);

            // The history read returns several tables; the second one holds the reply notes.
            Assert.Equal("Thanks", BusinessDAL.ViewMessageHistoryDetailsByID(message, "PrivateCall", profile).Tables[1].Rows[0]["Notes"]);
            Assert.Equal(true, Rows(BusinessDAL.GetAssociateUsersForMessageDetails(user, module, "PrivateCall", message)).Single()["IsReplied"]);
        }

        [Fact]
        public void AProfileWithoutMessagesHasNoneToShowSearchOrChart()
        {
            int profile = NewProfile(User()), id = -random.Next(1, 100000000);
            // The search takes the past week as its start date, and with no messages every read
            // below is empty.
            Assert.Empty(Rows(BusinessDAL.GetSmartConnectSearch("", "", profile, false, DateTime.Today.AddDays(-7)).Tables[0]));
            Assert.Empty(Rows(BusinessDAL.GetPieChartDataForSmartConnectMessages(profile, false, 1)));
            Assert.Empty(Rows(BusinessDAL.GetReadPublicCalls(profile, false, false)));
            Assert.Empty(Rows(BusinessDAL.ViewMessageHistoryDetailsByID(id, "PrivateCall", profile).Tables[0]));
            Assert.Empty(Rows(BusinessDAL.GetContactsbyHistoryID(id, "PrivateCall")));
            // These calls run on an id with no rows; the test passes as long as they do not throw.
            BusinessDAL.AssignCategoryMessage(id, 1);
            BusinessDAL.DeletePrivateCallHistory(id);
        }
    }
}
