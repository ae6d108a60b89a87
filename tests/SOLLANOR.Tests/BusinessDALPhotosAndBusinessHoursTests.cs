/*
 * Runs BusinessDAL calls against a live database through xUnit facts covering email opt-outs,
 * contact groups, order flags, profile settings, business days, photos and background music. The
 * helpers create users, profiles, orders and campaigns with random ids or GUID-based names, so
 * most facts see only the rows they made. The photo facts instead share the seeded PhotoProfile
 * rows and change them in place, so what they read depends on earlier runs. Each call returns a
 * DataTable read by column name, and Column flattens one column into strings so a whole result can
 * be compared at once.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALPhotosAndBusinessHoursTests
    {
        // The sample photos of profile_photos.sql belong to this made-up profile.
        const int PhotoProfile = 990001;

        /// <summary>
        /// Each call seeds a new Random from a GUID hash and returns a value from 100000 to 899999,
        /// since the upper bound of Next is exclusive. Many facts use these ids directly as owner
        /// ids without creating a user row.
        /// </summary>
        static int RandomId() => new Random(Guid.NewGuid().GetHashCode()).Next(100000, 900000);

        /// <summary>
        /// Each call gives a fresh address, so opt-out and contact lookups by email match only the
        /// current fact's rows.
        /// </summary>
        static string Email() => Guid.NewGuid().ToString("N") + "@example.com";

        /// <summary>
        /// Creates a real user row and returns its id. The GUID-based username keeps repeated runs
        /// from clashing on the name.
        /// </summary>
        static int NewUser() =>
            BusinessDAL.AddBusinessUser("u" + Guid.NewGuid().ToString("N"), "pw", Email(), "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                true, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);

        static int NewProfile(int user) =>
            BusinessDAL.AddBusinessProfile("Shop" + Guid.NewGuid().ToString("N"), "www.example.com", "b@example.com", "desc",
                "1 Main St", "", "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        static int NewOrder(int profile, int user) =>
            BusinessDAL.AddBusinessProfileOrder(profile, user, 2, 99m, 0m, 0m, "", 0m, 99m, 5m, 104m, 12, "2024-01-01",
                "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111", "Ann", "Lee", 12, 2030,
                "123", "Visa", false);

        // A campaign of the email @emailID, made through BusinessDAL.ResellersAndScheduledEmails.cs.
        static int NewCampaign(int user, int emailID) =>
            BusinessDAL.InsertEmailScheduleHistory(0, user, 1, 1, emailID, 1, DateTime.Now, DateTime.Now);

        /// <summary>
        /// Convert.ToString turns every cell into text. Numbers compare as "0" or "1", and DBNull
        /// becomes an empty string.
        /// </summary>
        static string[] Column(DataTable table, string column) =>
            table.Rows.Cast<DataRow>().Select(r => Convert.ToString(r[column])).ToArray();

        [Fact]
        public void AnUnsubscribedAddressIsCountedAndListedOnce()
        {
            int user = RandomId(), emailID = RandomId();
            string address = Email();
            // The campaign has to exist before an unsubscribe, because the unsubscribe call takes
            // its id and the owning user.
            int campaign = NewCampaign(user, emailID);
            Assert.Equal(1, BusinessDAL.GetEmailSheduledHistoryCount(emailID));

            Assert.Equal(1, BusinessDAL.UnsubscrineEmailBlastEamils(user, campaign, address));
            // The same address in upper case returns 0. Address matching ignores case, and an
            // address already opted out is not added again.
            Assert.Equal(0, BusinessDAL.UnsubscrineEmailBlastEamils(user, campaign, address.ToUpper()));

            // SingleCount is still 1 after two unsubscribe calls, because only the first call
            // wrote a row.
            Assert.Equal(1, BusinessDAL.GetOptOutCountForEmailID(emailID).Rows[0]["SingleCount"]);
            // With 0 as the second argument the list holds the address exactly once, in its
            // original casing.
            Assert.Equal(new[] { address }, Column(BusinessDAL.GetOptoutContacts(user, 0), "Email"));
        }

        [Fact]
        public void ATakenBackOptOutLeavesTheListAndBecomesAContact()
        {
            int user = RandomId();
            string address = Email();
            BusinessDAL.UnsubscrineEmailBlastEamils(user, NewCampaign(user, RandomId()), address);

            // With 0 as the first id, the address becomes a contact in Customers. The asserts
            // below show that this also removes it from the opt-out list.
            BusinessDAL.InsertandDeleteOptContact(0, user, 0, address, "Ann", "Lee", "Customers");

            Assert.Empty(BusinessDAL.GetOptoutContacts(user, 0).Rows.Cast<DataRow>());
            // The upper-cased address still finds exactly one contact row.
            DataRow contact = BusinessDAL.GetUserContactDetailsbyUserIDAndEmail(user, address.ToUpper()).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "Ann", "Lee", "Customers" }, new[] { contact["FirstName"], contact["LastName"], contact["ContactGroupName"] });
        }

        [Fact]
        public void UnsubscribingFromAnotherUsersCampaignIsRefused()
        {
            int owner = RandomId(), other = RandomId();
            // The campaign belongs to owner, so the other user's unsubscribe returns 0 and writes
            // no opt-out row for that user.
            Assert.Equal(0, BusinessDAL.UnsubscrineEmailBlastEamils(other, NewCampaign(owner, RandomId()), Email()));
            Assert.Empty(BusinessDAL.GetOptoutContacts(other, 0).Rows.Cast<DataRow>());
        }

        [Fact]
        public void DefaultGroupsAreAddedOnceAndCountTheirContacts()
        {
            int user = RandomId();
            BusinessDAL.AddUserDefaultContactGroups(user);
            // The second call adds nothing, because the three group names below still appear once
            // each.
            BusinessDAL.AddUserDefaultContactGroups(user);
            BusinessDAL.InsertandDeleteOptContact(0, user, 0, Email(), "Ann", "Lee", "Friends");

            DataTable groups = BusinessDAL.GetUserContactGroupNamesCount(user);
            // The fact expects alphabetical order, and the counts below match these names by
            // position: only Friends holds the one contact added above.
            Assert.Equal(new[] { "Customers", "Family", "Friends" }, Column(groups, "ContactGroupName"));
            Assert.Equal(new[] { "0", "0", "1" }, Column(groups, "ContactCount"));
            // Three groups give a maximum id of 3. Id 2 maps to Friends, and id 4, past the
            // maximum, gives an empty string rather than null or an exception.
            Assert.Equal(3, BusinessDAL.GetMaximunContactGroupIDForUserID(user));
            Assert.Equal("Friends", BusinessDAL.GetContactGroupName(2, user));
            Assert.Equal("", BusinessDAL.GetContactGroupName(4, user));
        }

        [Fact]
        public void AMovedContactIsFoundInItsNewGroup()
        {
            int user = RandomId();
            string address = Email();
            BusinessDAL.InsertandDeleteOptContact(0, user, 0, address, "Ann", "Lee", "Customers");
            // The ContactID cast needs an int column. The move call below takes this id.
            int contact = (int)BusinessDAL.GetUserContactDetailsbyUserIDAndEmail(user, address).Rows[0]["ContactID"];

            BusinessDAL.MoveUserContactsFromOneGrouptoAnotherGroup(user, "Customers", "Friends", contact, 0);

            // Takes the first ten hex characters of the address in upper case, so the search below
            // is a partial match that ignores case. The group name "friends" is also passed in
            // lower case.
            string part = address.Substring(0, 10).ToUpper();
            Assert.Equal(new[] { address }, Column(BusinessDAL.SearchUserContactsOnUserIDandEmail(user, part, "friends", 0, false), "Email"));
            Assert.Empty(BusinessDAL.SearchUserContactsOnUserIDandEmail(user, part, "Customers", 0, false).Rows.Cast<DataRow>());
            // With group "All" and the last flag true, the search returns no row for this contact.
            Assert.Empty(BusinessDAL.SearchUserContactsOnUserIDandEmail(user, part, "All", 0, true).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AnOrdersStatusFlagIsSetAndItsRenewalReadsBack()
        {
            int user = NewUser(), profile = NewProfile(user), order = NewOrder(profile, user);
            BusinessDAL.UpdateStatusFlag(order, 2);

            // The user is new and has only the one order, so Single holds. SubName "Standard" is
            // what the lookup reports for this order.
            DataRow row = BusinessDAL.GetOrderidDetailsbyUserid(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { order, 2, "Standard" }, new[] { row["OrderID"], row["StatusFlag"], row["SubName"] });
            // The order id passed as the renewal id leads back to the profile the order was placed
            // for.
            Assert.Equal(profile, BusinessDAL.GetProfileIDbyRenewalID(order).Rows[0]["ProfileID"]);
        }

        [Fact]
        public void AUserIsMarkedFree()
        {
            int user = NewUser();
            BusinessDAL.UpdateUserFreeFlag(user);
            // IsFree reads back as a boolean true, not as 1.
            Assert.Equal(true, BusinessDAL.GetUserDetailsByUserID(user).Rows[0]["IsFree"]);
        }

        [Fact]
        public void AProfilesBusinessTypeAndShownDetailsAreSet()
        {
            int profile = NewProfile(NewUser());
            // Restaurant must already exist in the business types table as seed data.
            Assert.Contains("Restaurant", Column(BusinessDAL.GetBusinessTypes(), "BusinessType"));
            Assert.Equal(1, BusinessDAL.UpdateBusinessType(profile, "Restaurant", 0));
            // Of these flags, the assert below checks only five columns.
            BusinessDAL.UpdateYearodEstablishmentFlag(profile, true, false, true, false, false, false, false, true, false,
                false, false, false, false, false, true, 0);

            DataRow row = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal(new object[] { "Restaurant", true, false, true, true, false },
                new[] { row["BusinessType"], row["EstablishmentFlag"], row["NoOfEmployees"], row["Facebook"], row["MobilePhone"], row["Twitter"] });
        }

        [Fact]
        public void ATemplateIsFoundByName()
        {
            // The lower-case name finds exactly one template stored as "Modern".
            Assert.Equal(new[] { "Modern" }, Column(BusinessDAL.GetProfileTemplateForTemplatename("modern"), "TemplateName"));
        }

        [Fact]
        public void BusinessDaysAreSavedChangedAndListed()
        {
            int profile = RandomId(), user = RandomId();
            // With 0 as the last argument a new day row is inserted and its id returned. Passing
            // that id back updates the same row and returns the same id.
            int monday = BusinessDAL.ManageBusinessDaysandTimes("Monday", user, "09:00", "17:00", profile, 1, true, 0, 0);
            BusinessDAL.ManageBusinessDaysandTimes("Tuesday", user, "09:00", "17:00", profile, 1, true, 0, 0);
            Assert.Equal(monday, BusinessDAL.ManageBusinessDaysandTimes("Monday", user, "10:00", "14:00", profile, 1, false, 0, monday));

            DataTable days = BusinessDAL.GetBusinessDaysandTimings(profile);
            // The profile id is random, so only the two days added here are listed, Monday before
            // Tuesday.
            Assert.Equal(new[] { "Monday", "Tuesday" }, Column(days, "Day"));
            Assert.Equal(new object[] { "10:00", "14:00", false }, new[] { days.Rows[0]["StartTime"], days.Rows[0]["EndTime"], days.Rows[0]["IsActive"] });
        }

        [Fact]
        public void ChangingADayThatIsNotThereThrows()
        {
            // A row id that matches nothing makes the call throw. Assert.Throws needs exactly
            // Exception, so a subclass would fail the fact.
            Assert.Throws<Exception>(() => BusinessDAL.ManageBusinessDaysandTimes("Monday", 1, "09:00", "17:00", RandomId(), 1, true, 0, int.MaxValue));
        }

        [Fact]
        public void APhotosDescriptionIsChanged()
        {
            // Takes whichever photo is currently on top for the seeded profile. The other photo
            // facts change these same rows.
            int photo = (int)BusinessDAL.GetTop1ProfilePhotosByProfileID(PhotoProfile).Rows[0]["Profile_Photo_ID"];
            string desc = "View " + Guid.NewGuid();
            // Returns 1 because the photo belongs to PhotoProfile, as the profile-mismatch fact
            // further down shows.
            Assert.Equal(1, BusinessDAL.UpdatePhotoDescbyPhotoID(photo, desc, PhotoProfile, 7));
            Assert.Equal(desc, BusinessDAL.GetPhotodetailsByPhotoID(photo).Rows[0]["ImageDesc"]);
        }

        [Fact]
        public void TheDashboardPhotoIsThePrimaryOneElseTheFirstInOrder()
        {
            int photo = (int)BusinessDAL.GetTop1ProfilePhotosByProfileID(PhotoProfile).Rows[0]["Profile_Photo_ID"];
            // Re-runs the query on every call, so the result reflects the updates made in between.
            Func<object> top = () => BusinessDAL.GetTop1ProfilePhotosByProfileID(PhotoProfile).Rows[0]["Profile_Photo_ID"];

            Assert.Equal(1, BusinessDAL.UpdatePhotoPrimaryflagbyPhotoID(photo, false, PhotoProfile, 7));
            Assert.Equal(1, BusinessDAL.UpdateImageOrderNumber(photo, 100m, PhotoProfile, 7));
            Assert.Equal(100, BusinessDAL.GetMaxImageOrderNo(PhotoProfile));
            // With the primary flag cleared and order number 100, which GetMaxImageOrderNo reports
            // as the highest, another photo comes first.
            Assert.NotEqual(photo, top());

            BusinessDAL.UpdatePhotoPrimaryflagbyPhotoID(photo, true, PhotoProfile, 7);
            // Setting primary again brings it back to the top even with order number 100, so
            // primary outranks order.
            Assert.Equal(photo, top());
        }

        [Fact]
        public void AnotherProfilesPhotoIsLeftAlone()
        {
            int photo = (int)BusinessDAL.GetTop1ProfilePhotosByProfileID(PhotoProfile).Rows[0]["Profile_Photo_ID"];
            // A profile id that doesn't own the photo leaves it unchanged and returns 0.
            Assert.Equal(0, BusinessDAL.UpdatePhotoDescbyPhotoID(photo, "x", RandomId(), 7));
            // A profile with no photos reports 1 as its maximum order number, not 0 or null.
            Assert.Equal(1, BusinessDAL.GetMaxImageOrderNo(RandomId()));
        }

        [Fact]
        public void AMusicFileIsAddedAndListed()
        {
            int profile = RandomId();
            // Returns the new row id. The profile is random, so Single below finds only this file.
            int id = BusinessDAL.InsertBGMusicFileDetails(profile, RandomId(), 1, "/Music/song.mp3", true, true, "song.mp3", 0);
            DataRow row = BusinessDAL.GetBGMusicFileDetails(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(id, row["BGMusicFileID"]);
            Assert.Equal(new object[] { "/Music/song.mp3", true, "song.mp3" }, new[] { row["Profile_BGMusic_path"], row["BGMusic_Prime_Flag"], row["PlayFile"] });
        }
    }
}
