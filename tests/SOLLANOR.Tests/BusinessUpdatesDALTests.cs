/*
 * Exercises BusinessUpdatesDAL directly, with no mocks, so every assertion checks rows the DAL
 * really saved and reads back. Tests keep their data apart by drawing random user or profile ids,
 * or by creating a business profile with a unique name through BusinessDAL. Helpers create an
 * update with NewUpdate, schedule a campaign for it with Schedule, and pull an id column out of a
 * returned table with Ids. Each test then takes an update through one stage: saving, editing,
 * status, ordering, naming, scheduling, sending, cancelling or unsubscribing. The only shared
 * state is the static random generator and the fixed sending time day.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessUpdatesDALTests
    {
        /// <summary>
        /// Seeded from a fresh Guid hash, so separate runs draw different ids, and tests that
        /// assert exact row counts see only their own rows.
        /// </summary>
        static readonly Random random = new Random(Guid.NewGuid().GetHashCode());
        /// <summary>
        /// Set at ten in the morning so that day and day.Date differ; the scheduling tests compare
        /// against both the exact time and the calendar day.
        /// </summary>
        static readonly DateTime day = new DateTime(2031, 5, 6, 10, 0, 0);

        /// <summary>
        /// Random.Next excludes its upper bound, so a drawn user id is never int.MaxValue.
        /// </summary>
        static int NewUser() => random.Next(1000000, int.MaxValue);

        /// <summary>
        /// Creates a profile owned by user and returns its id. The "N" Guid format gives 32 hex
        /// digits with no hyphens, so each shop name is unique and still starts with "Shop", which
        /// ScheduledCampaignIsCountedAndReadBack checks.
        /// </summary>
        static int NewProfile(int user) =>
            BusinessDAL.AddBusinessProfile("Shop" + Guid.NewGuid().ToString("N"), "www.example.com", "b@example.com", "desc",
                "1 Main St", "", "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Passing id 0 creates a row, while an existing id edits that row. The default name is
        /// unique per call, so CheckUpdateNameAvailable only reports a clash where a test names the
        /// update itself.
        /// </summary>
        static int NewUpdate(int profile, string name = null, bool status = true) =>
            BusinessUpdatesDAL.InsertBusinessUpdateDetailsNew(0, profile, "Title", status, "<p>text</p>",
                name ?? "u" + Guid.NewGuid().ToString("N"), false, true, 7, null, "<p>html</p>", null, "list", null, true, false);

        /// <summary>
        /// Sends the campaign with subject "News" to the comma-separated recipients in to, with a
        /// second date one day before sending. The result is the schedule id (SchID), which the
        /// tests expect to be positive.
        /// </summary>
        static int Schedule(int update, int profile, int user, string to, DateTime sending) =>
            BusinessUpdatesDAL.InsertBusinessUpdateScheduleDetails(update, profile, user, "News", to, sending, sending.AddDays(-1),
                0, false, true, "share", user, 1);

        /// <summary>
        /// Reads the column from every row in the order the DAL returned them, so comparing arrays
        /// checks order as well as membership.
        /// </summary>
        static int[] Ids(DataTable t, string column = "UpdateId") => t.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();

        [Fact]
        public void UpdateIsSavedReadBackChangedAndDeleted()
        {
            // No profile record is created here; the random id only groups this test's update
            // rows.
            int profile = random.Next(1000000, int.MaxValue);
            // This older insert returns 1 for a new row rather than its id, so the id is recovered
            // by listing the profile's updates and expecting exactly one.
            Assert.Equal(1, BusinessUpdatesDAL.InsertBusinessUpdateDetails(0, profile, "Title", "Offer", true, "Text", "Name"));
            int id = Ids(BusinessUpdatesDAL.GetAllBusinessUpdates(profile)).Single();

            // Passing the existing id rewrites that row instead of adding a second one.
            BusinessUpdatesDAL.InsertBusinessUpdateDetails(id, profile, "Title 2", "Offer", true, "Text 2", "Name");
            DataRow row = BusinessUpdatesDAL.UpdateBusinessUpdateDetails(id).Rows[0];
            Assert.Equal("Title 2", row["UpdateTitle"]);
            Assert.Equal("Offer", row["UpdateType"]);
            Assert.Equal("Text 2", BusinessUpdatesDAL.UpdateBusinessUpdatesText(id).Rows[0]["UpdateText"]);
            Assert.True(BusinessUpdatesDAL.GetMaxBusinessUpdateUpdateID() >= id);

            BusinessUpdatesDAL.DeleteBusinessUpdateDetails(id);
            // After the delete, reading by id is expected to return an empty table rather than
            // fail.
            Assert.Equal(0, BusinessUpdatesDAL.UpdateBusinessUpdateDetails(id).Rows.Count);
        }

        [Fact]
        public void NewUpdateIsSavedAndEdited()
        {
            int profile = random.Next(1000000, int.MaxValue);
            int id = NewUpdate(profile, "First");
            DateTime expiry = day.Date;
            // Editing through the newer insert returns the same id it was given. Expiry is passed
            // as midnight, so the ExDate comparison below checks the date part only.
            Assert.Equal(id, BusinessUpdatesDAL.InsertBusinessUpdateDetailsNew(id, profile, "Edited", true, "t", "First", true, false, 8,
                day, "<p>e</p>", 8, "l", expiry, false, true, true));

            DataRow row = BusinessUpdatesDAL.UpdateBusinessUpdateDetails(id).Rows[0];
            Assert.Equal("Edited", row["UpdateTitle"]);
            Assert.Equal(true, row["IsPublished"]);
            Assert.Equal(expiry, row["ExDate"]);
            Assert.Equal(8, row["Published_By"]);
            Assert.Equal(true, row["IsDesktopPOC"]);
        }

        [Fact]
        public void StatusDecidesTheActiveUpdates()
        {
            int profile = random.Next(1000000, int.MaxValue);
            int first = NewUpdate(profile), second = NewUpdate(profile);
            // Turns the second update off, leaving only first active.
            BusinessUpdatesDAL.StatusBusinessUpdateDetails(second, false);

            Assert.Equal(new[] { first }, Ids(BusinessUpdatesDAL.GetActiveBusinessUpdates(profile)));
            Assert.Equal(1, BusinessUpdatesDAL.GetActiveBusinessUpdatesCount(profile));
            // While only first is active, the top-one lookup must return it.
            Assert.Equal(first, BusinessUpdatesDAL.GetTop1ProfileBusinessUpdatesInfoByProfileID(profile).Rows[0]["UpdateId"]);

            // Both updates are active after this call, and the top-one lookup is then expected to
            // pick second, the one inserted later.
            BusinessUpdatesDAL.UpdateBusinessUpdateStatus(second, true, profile, 3);
            Assert.Equal(2, BusinessUpdatesDAL.GetActiveBusinessUpdatesCount(profile));
            Assert.Equal(second, BusinessUpdatesDAL.GetTop1ProfileBusinessUpdatesInfoByProfileID(profile).Rows[0]["UpdateId"]);
        }

        [Fact]
        public void UserUpdatesAreOrderedAndPublished()
        {
            int user = NewUser(), profile = NewProfile(user);
            int first = NewUpdate(profile), second = NewUpdate(profile);
            // Order values are per user. Giving first 2 and second 1 makes GetUpdates list second
            // before first, and the call reports one changed row.
            Assert.Equal(1, BusinessUpdatesDAL.UpdateBusinessUpdatesOrder(first, 2, user));
            BusinessUpdatesDAL.UpdateBusinessUpdatesOrder(second, 1, user);
            Assert.Equal(new[] { second, first }, Ids(BusinessUpdatesDAL.GetUpdates(user)));

            // With first and a publish date, first reads back published and second unpublished, in
            // the order set above.
            BusinessUpdatesDAL.UpdatePublishedUpdates(false, user, 5, first, day, true);
            Assert.Equal(new object[] { false, true }, BusinessUpdatesDAL.GetUpdates(user).Rows.Cast<DataRow>().Select(r => r["IsPublished"]));
            // With the first argument true and no date, every update of the profile is expected to
            // end up unpublished, including second.
            BusinessUpdatesDAL.UpdatePublishedUpdates(true, user, 5, first, null, false);
            Assert.All(BusinessUpdatesDAL.GetAllBusinessUpdates(profile).Rows.Cast<DataRow>(), r => Assert.Equal(false, r["IsPublished"]));
        }

        [Fact]
        public void ATakenNameIsRefusedAndACopyTakesANewOne()
        {
            int user = NewUser(), profile = NewProfile(user);
            int id = NewUpdate(profile, "Spring sale");
            // The name check ignores case: "spring SALE" clashes with "Spring sale". The check is
            // per user, and it reaches the update through the profile that user owns.
            Assert.False(BusinessUpdatesDAL.CheckUpdateNameAvailable("spring SALE", user));
            Assert.True(BusinessUpdatesDAL.CheckUpdateNameAvailable("Summer sale", user));

            // Copying returns a new id. The copy carries the new name, and that name then counts
            // as taken.
            int copy = BusinessUpdatesDAL.CopyUpdateDetails(user, id, "Summer sale");
            Assert.NotEqual(id, copy);
            Assert.Equal("Summer sale", BusinessUpdatesDAL.UpdateBusinessUpdateDetails(copy).Rows[0]["UpdateName"]);
            Assert.False(BusinessUpdatesDAL.CheckUpdateNameAvailable("Summer sale", user));
        }

        [Fact]
        public void ScheduledCampaignIsCountedAndReadBack()
        {
            int user = NewUser(), profile = NewProfile(user), update = NewUpdate(profile);
            // Two recipients in one schedule: the schedule counts below stay at 1, while the
            // per-date sending count becomes 2.
            int sch = Schedule(update, profile, user, "a@example.com, b@example.com", day);
            Assert.True(sch > 0);

            Assert.Equal(1, BusinessUpdatesDAL.CheckforBusinessUpdateSchedule(user));
            // The latest scheduling date comes back as text, so it is parsed before being compared
            // with the exact time.
            Assert.Equal(day, DateTime.Parse(BusinessUpdatesDAL.GetBusinessUpdateMaxScheduleingDate(user)));
            Assert.Equal(1, BusinessUpdatesDAL.GetBusinessupdateCountforDayforUserDateAndUpdateID(user, day.Date, update));
            // Counted per recipient for the exact sending time: two addresses give 2.
            Assert.Equal(2, BusinessUpdatesDAL.CheckBusinessUpdatesSendingCountforSendingDate(user, day));
            Assert.Equal(1, BusinessUpdatesDAL.CheckBusinessUpdateCampaignCount(update));
            Assert.Equal(1, BusinessUpdatesDAL.CheckForUnsentBusinessUpdateEmailsforDelete(update, user));
            // The second argument filters by campaign type: "BusinessUpdate" finds the schedule
            // and "Bulletin" finds nothing.
            Assert.Equal(new[] { sch }, Ids(BusinessUpdatesDAL.CheckBusinessUpdateCampaignCountByID(update, "BusinessUpdate"), "SchID"));
            Assert.Empty(BusinessUpdatesDAL.CheckBusinessUpdateCampaignCountByID(update, "Bulletin").Rows.Cast<DataRow>());

            DataRow row = BusinessUpdatesDAL.GetBusinessUpdateDetailsBySchID(sch).Rows[0];
            Assert.Equal("News", row["BusinessUpdateSubject"]);
            Assert.Equal("Title", row["UpdateTitle"]);
            Assert.StartsWith("Shop", (string)BusinessUpdatesDAL.GetCampaignBusinessDetailsByDates(sch).Rows[0]["ProfileName"]);
        }

        [Fact]
        public void CampaignIsMovedSentAndReported()
        {
            int user = NewUser(), profile = NewProfile(user), update = NewUpdate(profile);
            int sch = Schedule(update, profile, user, "a@example.com", day);
            // After the sending date moves one day later, nothing remains counted for the original
            // day.
            BusinessUpdatesDAL.UpdateBusinessUpdateSendingDate(sch, day.AddDays(1));
            Assert.Equal(0, BusinessUpdatesDAL.CheckBusinessUpdatesSendingCountforSendingDate(user, day));

            // Records 10 as the total and 4 as selected. Together with the usage update, this
            // leaves the user with no pending schedule.
            BusinessUpdatesDAL.UpdateBusinessUpdateMasterSentCount(user, sch, 10, 4, day.AddDays(1), user);
            BusinessUpdatesDAL.UpdateBusinessUpdateUsageByUserID(user, day.AddDays(1));
            Assert.Equal(0, BusinessUpdatesDAL.CheckforBusinessUpdateSchedule(user));
            DataRow sent = BusinessUpdatesDAL.GetSendUpdatesByProfileID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(sch, sent["SchID"]);
            Assert.Equal(4, sent["SelectedCount"]);
            // The total is stored on the update itself, while SelectedCount sits on the sent
            // schedule row.
            Assert.Equal(10, BusinessUpdatesDAL.GetBusinessUpdateDetailsByBusinessUpdateID(update).Rows[0]["TotalCount"]);

            // The count columns come back as 64-bit integers, so the expected values are long
            // literals.
            DataTable counts = BusinessUpdatesDAL.GetUpdatesCounts(update, 0, profile).Tables[0];
            Assert.Equal(1L, counts.Rows[0]["SentCount"]);
            Assert.Equal(0L, counts.Rows[0]["ScheduledCount"]);
        }

        [Fact]
        public void CancelledCampaignIsNoLongerPending()
        {
            int user = NewUser(), profile = NewProfile(user), update = NewUpdate(profile);
            int sch = Schedule(update, profile, user, "a@example.com", day);
            BusinessUpdatesDAL.CancelBusinessUpdateCampaign(sch);

            Assert.Equal(0, BusinessUpdatesDAL.CheckforBusinessUpdateSchedule(user));
            // With no pending schedule, the latest date is an empty string rather than null.
            Assert.Equal("", BusinessUpdatesDAL.GetBusinessUpdateMaxScheduleingDate(user));
            // Queried by profile (update 0, flag 1) rather than by update id as in
            // CampaignIsMovedSentAndReported.
            Assert.Equal(1L, BusinessUpdatesDAL.GetUpdatesCounts(0, 1, profile).Tables[0].Rows[0]["CancelledCount"]);
        }

        [Fact]
        public void UnsubscribeIsCountedOnceForTheSendersCampaign()
        {
            int user = NewUser(), profile = NewProfile(user), update = NewUpdate(profile);
            int sch = Schedule(update, profile, user, "a@example.com", day);

            // The first opt-out records one row. The same address in another case adds nothing,
            // because addresses compare case-insensitively. A user who does not own the schedule
            // gets 0.
            Assert.Equal(1, BusinessUpdatesDAL.UnsubscribeBusinessUpdateForSchMasterHisIDandUserID(sch, user, "a@example.com"));
            Assert.Equal(0, BusinessUpdatesDAL.UnsubscribeBusinessUpdateForSchMasterHisIDandUserID(sch, user, "A@example.com"));
            Assert.Equal(0, BusinessUpdatesDAL.UnsubscribeBusinessUpdateForSchMasterHisIDandUserID(sch, user + 1, "b@example.com"));

            Assert.Equal(1, BusinessUpdatesDAL.GetOptCountForBusinessUpdateHisID(sch, user));
            Assert.Equal(1, BusinessUpdatesDAL.GetOptOutCountForUpdateID(update).Rows[0]["SingleCount"]);
            // Opt-out totals are in the second table of the counts result, not the first.
            Assert.Equal(1L, BusinessUpdatesDAL.GetUpdatesCounts(update, 0, profile).Tables[1].Rows[0]["OptOutCount"]);
        }

        [Fact]
        public void NewCampaignHasNoOpensOrBounces()
        {
            int user = NewUser(), profile = NewProfile(user), update = NewUpdate(profile);
            Schedule(update, profile, user, "a@example.com", day);

            Assert.Equal(0, BusinessUpdatesDAL.GetOpenedMailsForID(update, user, "BusinessUpdate"));
            Assert.Empty(BusinessUpdatesDAL.GetOpenedMailsForUpdateID(update, "BusinessUpdate").Rows.Cast<DataRow>());
            Assert.Empty(BusinessUpdatesDAL.GetBouncedEailsForUpdateID(update, "BusinessUpdate").Rows.Cast<DataRow>());
        }

        [Fact]
        public void UnknownUpdatesGiveZero()
        {
            // An update id that does not exist gives 0 from both copying and editing, instead of
            // an error.
            Assert.Equal(0, BusinessUpdatesDAL.CopyUpdateDetails(NewUser(), int.MaxValue, "x"));
            Assert.Equal(0, BusinessUpdatesDAL.InsertBusinessUpdateDetailsNew(int.MaxValue, 1, "t", true, "", "n", false, false, 0,
                null, null, null, null, null, false, false));
        }
    }
}
