/*
 * Runs BusinessDAL calls, and one CalendarAddOnDAL call, against a live database through xUnit
 * facts. They cover contact groups, affiliate invitations, reseller codes, bought add-ons and the
 * search-area update they drive, calendar-event selection, stored email messages, scheduled
 * campaigns, engine and directory submissions, and a missing parameter. Names, codes and addresses
 * are GUID-based and owner ids random, so each fact finds only what it made. Several facts depend
 * on a call order: a user joins the search-update list only after an order, an add-on purchase and
 * an approved status, and leaves it once the zip codes are saved.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALResellersAndScheduledEmailsTests
    {
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// The name also forms the local part of the email, so a later fact can find the user by
        /// address.
        /// </summary>
        static int NewUser(string name) =>
            BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2, true,
                "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);

        static int NewProfile(int user) =>
            BusinessDAL.AddBusinessProfile("Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St", "", "Town",
                "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// The direct int cast needs a non-null int column, and it throws otherwise.
        /// </summary>
        static int[] Ids(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();

        [Fact]
        public void AnUnknownContactGroupIsNotFoundAndDeletesNothing()
        {
            // An id near int.MaxValue is taken so it hits no existing group, and a fresh group
            // name fails validation with 0.
            int user = random.Next(100000, 900000), cid = int.MaxValue - random.Next(1000);
            Assert.Equal(0, BusinessDAL.CheckUserListingValidation("Group" + Unique(), user));
            Assert.Empty(BusinessDAL.GetUserContactGroupByGroupID(cid).Rows.Cast<DataRow>());
            // The delete of an unknown group only has to return without throwing.
            BusinessDAL.DeleteUserContactGroup(cid, "1", user);
        }

        [Fact]
        public void ANewAffiliateInvitationIsFoundByItsAddressAndDeletedByItsCode()
        {
            // inviter is a profile id, passed below as the inviting profile, while lead is the
            // code the invitation is stored under.
            int user = random.Next(100000, 900000), inviter = NewProfile(user);
            string email = Unique() + "@example.com", lead = Unique();
            BusinessDAL.InsertAfflicateInvitationRecord("Lead" + Unique(), "www.lead.com", email, "d", "1 Side St", "", "Town",
                "ST", "US", "Retail", false, "12345", "555-0111", "", "", "", "Pending", 1, user, 0, inviter, lead);

            // The upper-cased address still finds the single invitation, and its UniqueID is the
            // code passed in.
            DataRow invitation = BusinessDAL.Getnewaffiliateinvitation(inviter, email.ToUpperInvariant()).Rows.Cast<DataRow>().Single();
            Assert.Equal(lead, invitation["UniqueID"]);

            // Deleting by code removes the row, so the same lookup afterwards returns nothing.
            BusinessDAL.DeleteAffiliateInvitation(lead);
            Assert.Empty(BusinessDAL.Getnewaffiliateinvitation(inviter, email).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AResellerCodeIsSavedReadBackAndItsClicksTracked()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            string code = "R" + Unique();
            // The creation date is stored as given and read back exactly, not replaced by the
            // current time.
            BusinessDAL.InsertResellerCode(profile, user, code, new DateTime(2024, 3, 1));

            DataRow row = BusinessDAL.GetResellerCodeforProfileID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(code, row["ResellerCode"]);
            Assert.Equal(new DateTime(2024, 3, 1), row["CreatedDate"]);
            // The click-tracking call is only required not to throw.
            BusinessDAL.InsertResellerTrack("127.0.0.1", Unique(), code, DateTime.Now);
        }

        /// <summary>
        /// These figures differ from the other order helper. The bill amount of 114 passed here is
        /// the one read back later as BillAmount.
        /// </summary>
        static int NewOrder(int profile, int user) =>
            BusinessDAL.AddBusinessProfileOrder(profile, user, 2, 99m, 10m, 5m, "", 0m, 114m, 0m, 114m, 12, "2024-01-01",
                "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111", "Ann", "Lee", 12, 2030,
                "123", "Visa", false);

        /// <summary>
        /// The "Springfield, Illinois" text passed here is what the search update later reports for
        /// the user.
        /// </summary>
        static int BuyAddOns(int order, int user, int profile) =>
            BusinessDAL.InsertBuyAddonsTraans(order, "Springfield", "Illinois", "Bakeries", "7", user, DateTime.Now, profile, 10,
                "10.00", 5, "5.00", 1, 1, "Springfield, Illinois", "62701");

        [Fact]
        public void BoughtAddOnsReadBackByTheirOrder()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user), order = NewOrder(profile, user);
            int trans = BuyAddOns(order, user, profile);
            Assert.True(trans > 0);

            DataRow row = BusinessDAL.GetBuyAdddonsTransaction(order).Rows.Cast<DataRow>().Single();
            // GetBuyAdddonsTransaction returns the city side of the purchase: CityPrice is the
            // string "10.00" as passed, with a count of 1.
            Assert.Equal(new object[] { trans, "Springfield", "10.00", 1 }, new[] { row["TransID"], row["Cities"], row["CityPrice"], row["CityCount"] });

            row = BusinessDAL.GetBuyAddonsTransactionbyOrderID(order).Rows.Cast<DataRow>().Single();
            // The order-based read carries the order's bill amount of 114 and shows the purchase
            // as inactive until the order is approved.
            Assert.Equal(new object[] { trans, "Bakeries", 114m, false }, new[] { row["TransID"], row["Categories"], row["BillAmount"], row["IsActive"] });
        }

        [Fact]
        public void PaidAddOnsAreSetOnTheBuyersProfileByTheSearchUpdate()
        {
            string name = "u" + Unique();
            int user = NewUser(name), profile = NewProfile(user), order = NewOrder(profile, user);
            BuyAddOns(order, user, profile);
            // Before approval the buyer is not yet due for a search update.
            Assert.DoesNotContain(user, Ids(BusinessDAL.Getusersforsearchupdate(), "UserID"));

            // Approving the order makes the buyer due, with the city and state text from the
            // add-on purchase.
            BusinessDAL.UpdateBusinessProfileStatus(order, profile, user, true, "approved");
            DataRow due = BusinessDAL.Getusersforsearchupdate().Rows.Cast<DataRow>().Single(r => (int)r["UserID"] == user);
            Assert.Equal("Springfield, Illinois", due["searchcity_state"]);

            // The lookup with a lower-case city returns three zip codes, joined with commas in the
            // order they come back.
            string zips = string.Join(",", BusinessDAL.Getzipcodesbycityandstate("springfield", "Illinois").Rows.Cast<DataRow>().Select(r => (string)r["zipcode"]));
            Assert.Equal("62701,62702,62703", zips);
            // Saving the state, city and zips fills the profile's search columns and takes the
            // user off the due list.
            BusinessDAL.Updatecitystateandzipcodes(user, "Illinois", "Springfield, Illinois", zips);

            DataRow saved = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal(new object[] { "Illinois", "Springfield, Illinois", zips }, new[] { saved["SearchStates"], saved["Searchcity_state"], saved["SearchZipcodes"] });
            Assert.DoesNotContain(user, Ids(BusinessDAL.Getusersforsearchupdate(), "UserID"));
        }

        [Fact]
        public void ProfilesWithGoogleCalendarEventsAreListedForTheCalendarUpdate()
        {
            // Both profiles belong to one owner, but only the first event below carries the Gmail
            // source, calendar address and name.
            int user = random.Next(100000, 900000), google = NewProfile(user), plain = NewProfile(user);
            CalendarAddOnDAL.InsertGMailCalendarDetails(0, google, user, "Imported", "", "2031-05-02 10:00", "2031-05-02 11:00",
                true, user, "", null, null, "Hall", "Gmail", "cal@example.com", "Work", 1);
            CalendarAddOnDAL.InsertGMailCalendarDetails(0, plain, user, "Own", "", "2031-05-02 10:00", "2031-05-02 11:00",
                true, user, "", null, null, "Hall", "", "", "", 1);

            // Only the profile whose event has the Gmail details is listed. The event with empty
            // source fields leaves its profile out.
            int[] profiles = Ids(BusinessDAL.GetProfileidToUpdateCalendardetails(), "ProfileID");
            Assert.Contains(google, profiles);
            Assert.DoesNotContain(plain, profiles);
        }

        [Fact]
        public void AnEmailMessageIsSavedListedReadBackAndDeleted()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            // A null attachment is stored and read back as DBNull.
            int first = BusinessDAL.InsertEmailMessage(user, profile, "a@example.com", "Hello", "Body", new DateTime(2024, 1, 1), null);
            int second = BusinessDAL.InsertEmailMessage(user, profile, "b@example.com", "Again", "More", new DateTime(2024, 2, 1), "f.pdf");

            // The list is newest first by date, so the later message leads.
            Assert.Equal(new[] { second, first }, Ids(BusinessDAL.GetEmailMessagebyUserID(user), "EmailID"));
            DataRow row = BusinessDAL.GetEmailMessagebyEmailID(first).Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { "a@example.com", "Hello", DBNull.Value }, new[] { row["ToEmails"], row["Subject"], row["Attachment"] });

            // Deleting the first message leaves the second one listed.
            BusinessDAL.DeleteEmailMessageBYEmailID(first);
            Assert.Empty(BusinessDAL.GetEmailMessagebyEmailID(first).Rows.Cast<DataRow>());
            Assert.Equal(new[] { second }, Ids(BusinessDAL.GetEmailMessagebyUserID(user), "EmailID"));
        }

        [Fact]
        public void AScheduledCampaignIsCountedUntilItIsSent()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            DateTime day = DateTime.Today.AddDays(3);
            int email = BusinessDAL.InsertEmailMessage(user, profile, "a@example.com", "News", "Body", DateTime.Now, null);
            // The history row must exist first, because its id and the message id are both passed
            // to InsertScheduledEmail.
            int history = BusinessDAL.InsertEmailScheduleHistory(profile, user, 2, 2, email, 0, DateTime.Now, DateTime.Now);
            Assert.True(history > 0);

            // With 0 as the last argument the scheduled email is inserted and its id returned.
            // With 0 in the seventh position it counts as pending for the user.
            int sending = BusinessDAL.InsertScheduledEmail(profile, user, "News", "a@example.com,b@example.com", "Body", day, 0,
                false, null, history, email, day, 0);
            Assert.Equal(1, BusinessDAL.GetSchEmailCount(user));
            Assert.Equal(1, BusinessDAL.GetCampaignEmailCount(email));

            // Passing the same id with 1 in the seventh position updates that row and returns its
            // id. The user's pending count drops to 0 while the campaign count stays 1.
            Assert.Equal(sending, BusinessDAL.InsertScheduledEmail(profile, user, "News", "a@example.com,b@example.com", "Body",
                day, 1, false, null, history, email, day, sending));
            Assert.Equal(0, BusinessDAL.GetSchEmailCount(user));
            Assert.Equal(1, BusinessDAL.GetCampaignEmailCount(email));
        }

        [Fact]
        public void AUserIsFoundByEmailAndAProfilesOnlineBusinessTurnedOn()
        {
            string name = "u" + Unique();
            int user = NewUser(name), profile = NewProfile(user);
            // An upper-cased domain still finds the user.
            Assert.Equal(user, BusinessDAL.GetUserDetailsbyuseremail((name + "@EXAMPLE.com")).Rows.Cast<DataRow>().Single()["UserID"]);

            // A new profile starts with OnlineBusiness false, and the update sets it true.
            Assert.Equal(false, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["OnlineBusiness"]);
            BusinessDAL.UpdateUserOnlineBusinessAccount(profile, true);
            Assert.Equal(true, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["OnlineBusiness"]);
        }

        /// <summary>
        /// Single throws if the name is missing or repeated, and the GUID-based names keep it
        /// unique.
        /// </summary>
        static int EngineId(DataTable engines, string name) =>
            (int)engines.Rows.Cast<DataRow>().Single(r => (string)r["Name"] == name)["Engine_ID"];

        [Fact]
        public void SubmissionsToEnginesAndDirectoriesAreReported()
        {
            string engineName = "Engine" + Unique(), directoryName = "Dir" + Unique();
            BusinessDAL.InsertSubmitEngineDetails(1, engineName, "http://engine.example.com", "/e.png", 7, true);
            // The first argument 1 stores an engine and 2 a directory. The directory then appears
            // only in the directory list, as the assert below checks.
            BusinessDAL.InsertSubmitEngineDetails(2, directoryName, "http://dir.example.com", "/d.png", 4, true);
            int engine = EngineId(BusinessDAL.GetSubmitenginedetails(), engineName);
            int directory = EngineId(BusinessDAL.GetSubmitdirectories(), directoryName);
            Assert.DoesNotContain(BusinessDAL.GetSubmitenginedetails().Rows.Cast<DataRow>(), r => (string)r["Name"] == directoryName);

            int profile = NewProfile(random.Next(100000, 900000));
            foreach (string page in new[] { "/a", "/b" })
                BusinessDAL.InsertSubmitstatus(profile, engine, "Pending", "1 Main St", "555-0100", "Shop", "http://shop.example.com",
                    "bread", "http://shop.example.com" + page, 0);
            BusinessDAL.InsertSubmitstatus(profile, directory, "Registered", "", "", "Shop", "", "", "http://shop.example.com/d", 0);

            // details[0] is the "/a" page submitted first. Its ID passed as the last argument
            // below changes that row to Registered instead of adding a third.
            DataRow[] details = BusinessDAL.GetUserUrlSubmisssionDetailsByEngineID(engine).Rows.Cast<DataRow>().ToArray();
            Assert.Equal(new object[] { "http://shop.example.com/a", 7, engineName }, new[] { details[0]["RegistrationURL"], details[0]["PageRank"], details[0]["DirectoryName"] });
            BusinessDAL.InsertSubmitstatus(profile, engine, "Registered", "1 Main St", "555-0100", "Shop", "http://shop.example.com",
                "bread", "http://shop.example.com/a", (int)details[0]["ID"]);

            DataRow[] report = BusinessDAL.GetUserUrlSubmisssionReport(profile).Rows.Cast<DataRow>().ToArray();
            // Each report row holds the id, the engine name or DBNull, the directory name or
            // DBNull, the registered count and a percentage. For the engine, 1 of 2 submissions
            // registered gives 50. For the directory, 1 of 1 gives 100.
            Assert.Equal(new object[] { engine, engineName, DBNull.Value, 1, 50m }, report[0].ItemArray);
            Assert.Equal(new object[] { directory, DBNull.Value, directoryName, 1, 100m }, report[1].ItemArray);
        }

        [Fact]
        public void AMessageWithoutRepliesCountsNone()
        {
            // A near-maximum message id matches nothing, and the count comes back as 0.
            Assert.Equal(0, BusinessDAL.GetRepliedMessageCountByMsgID(int.MaxValue - random.Next(1000)));
        }

        [Fact]
        public void AnInvitationCodeMustBeSent()
        {
            // A null code surfaces as a plain Exception whose message names the missing @UniqueID
            // parameter, checked without regard to case.
            var ex = Assert.Throws<Exception>(() => BusinessDAL.DeleteAffiliateInvitation(null));
            Assert.Contains("expects parameter '@UniqueID'", ex.Message, StringComparison.OrdinalIgnoreCase);
        }
    }
}
