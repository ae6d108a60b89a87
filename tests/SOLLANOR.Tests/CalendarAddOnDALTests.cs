/*
 * Exercises CalendarAddOnDAL directly, with no mocks. Each test instance draws its own user,
 * profile and add-on ids in the constructor, so exact counts and orders only see that test's rows.
 * Add saves or edits an event and fixes every other argument. Events lists the profile's events
 * under the add-on, and Series picks the repeat copies hanging off one parent, which is how the
 * tests observe generated, moved and deleted occurrences. Schedule creates or edits an email
 * campaign for an event, which later tests count, cancel, report and unsubscribe from.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class CalendarAddOnDALTests
    {
        /// <summary>
        /// One generator shared by all instances. Random is not thread-safe, so the constructor
        /// locks it while drawing.
        /// </summary>
        static readonly Random Rnd = new Random();
        /// <summary>
        /// Instance fields, drawn from 100000 to 899999 for each test because xUnit builds a new
        /// instance per test.
        /// </summary>
        readonly int user, profile, addOn;

        public CalendarAddOnDALTests()
        {
            // All three ids are drawn inside one lock, so concurrent constructors cannot
            // interleave their draws.
            lock (Rnd) { user = Rnd.Next(100000, 900000); profile = Rnd.Next(100000, 900000); addOn = Rnd.Next(100000, 900000); }
        }

        /// <summary>
        /// Start and end are passed as text at minute precision, so any seconds would be lost; the
        /// tests use whole minutes only.
        /// </summary>
        static string Text(DateTime d) => d.ToString("yyyy-MM-dd HH:mm");

        /// <summary>
        /// Returns the event id: 0 creates an event and an existing id edits it. The end is always
        /// two hours after the start, and the repeat flag is true exactly when a parent is given.
        /// </summary>
        int Add(string title, DateTime start, bool published = false, DateTime? expires = null, int id = 0, int? parent = null) =>
            CalendarAddOnDAL.InsertCalendarAddOnDetails(id, profile, user, title, "about " + title, Text(start), Text(start.AddHours(2)),
                user, false, true, false, "<p>" + title + "</p>", "list", published, null, null, expires, parent != null, parent, addOn);

        DataRow[] Events() => CalendarAddOnDAL.GetAllCalendarsByProfileId(profile, addOn).Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// `as int?` turns DBNull into null, so top-level events never match a parent id.
        /// </summary>
        DateTime[] Series(int parent) => Events().Where(r => r["ParentCalendarId"] as int? == parent)
            .Select(r => (DateTime)r["EventStartDate"]).ToArray();

        /// <summary>
        /// Both recipients go in one comma-separated string; id 0 creates a schedule, and an
        /// existing SchID edits that schedule.
        /// </summary>
        int Schedule(int calendar, DateTime sending, int sentFlag, int id = 0) =>
            CalendarAddOnDAL.InsertCalendarScheduleDetails(calendar, profile, user, "Come along", "a@example.com, b@example.com",
                sending, DateTime.Now, sentFlag, false, "", false, "", id, 1, false);

        [Fact]
        public void SavedEventReadsBackAndAnUpdateKeepsTheRow()
        {
            var start = new DateTime(2031, 3, 10, 9, 0, 0);
            int id = Add("Fair", start);
            Assert.True(id > 0);
            // Editing returns the same id and moves the event one day later, keeping the two-hour
            // length.
            Assert.Equal(id, Add("Spring fair", start.AddDays(1), id: id));
            CalendarAddOnDAL.UpdateShowRepeatByAddOn(id, true);

            DataRow row = CalendarAddOnDAL.GetCalendarAddOnDetails(id).Rows[0];
            Assert.Equal("Spring fair", row["EventTitle"]);
            Assert.Equal(start.AddDays(1), row["EventStartDate"]);
            Assert.Equal(start.AddDays(1).AddHours(2), row["EventEndDate"]);
            Assert.True((bool)row["IsContactUs"] && (bool)row["ShowRepeat"]);
        }

        [Fact]
        public void GmailEventIsListedWithTheProfilesEvents()
        {
            int own = Add("Own", new DateTime(2031, 5, 1, 9, 0, 0));
            // Imported with id 0, alongside the profile's own event; both are expected back from
            // Events, in insert order.
            int gmail = CalendarAddOnDAL.InsertGMailCalendarDetails(0, profile, user, "Imported", "from Google", "2031-05-02 10:00",
                "2031-05-02 11:00", true, user, "", null, null, "Town hall", "Gmail", "cal@group.calendar.google.com", "Work", addOn);

            DataRow[] events = Events();
            Assert.Equal(new[] { own, gmail }, events.Select(r => (int)r["CalendarId"]));
            Assert.Equal("Town hall", events[1]["Location"]);
            Assert.Equal("Work", events[1]["GoogleCalendarName"]);
        }

        [Fact]
        public void PublishedEventsShowInThePreviewsUntilTheyExpire()
        {
            // Near starts ten days out and far two hundred days out, both at nine, so only near
            // falls inside a three-month window.
            DateTime soon = DateTime.Today.AddDays(10).AddHours(9), later = DateTime.Today.AddDays(200).AddHours(9);
            int near = Add("Near", soon), far = Add("Far", later);
            // Published but expired yesterday: the event still counts in Events but must stay out
            // of every preview.
            Add("Expired", soon, true, DateTime.Today.AddDays(-1));
            CalendarAddOnDAL.UpdateCalendarPublish(false, user, user, near, DateTime.Today, true);
            CalendarAddOnDAL.UpdateCalendarPublish(false, user, user, far, DateTime.Today, true);

            Func<DataTable, int[]> ids = t => t.Rows.Cast<DataRow>().Select(r => (int)r["CalendarId"]).ToArray();
            Assert.Equal(3, Events().Length);
            Assert.Equal(new[] { near, far }, ids(CalendarAddOnDAL.GetAllCalendarsByPreview(profile, addOn)));
            // The three-month preview drops far, which is 200 days ahead.
            Assert.Equal(new[] { near }, ids(CalendarAddOnDAL.GetAll3MontthsCalendarsByPreview(profile, addOn)));
            // The month filter takes the date as text and returns only events in that month.
            Assert.Equal(new[] { far }, ids(CalendarAddOnDAL.GetAllCalendarsBySelectedMonth(profile, later.ToString("yyyy-MM-dd"), addOn)));

            // Unpublishing removes far from the general preview.
            CalendarAddOnDAL.UpdateCalendarPublish(false, user, user, far, null, false);
            Assert.Equal(new[] { near }, ids(CalendarAddOnDAL.GetAllCalendarsByPreview(profile, addOn)));
        }

        [Fact]
        public void RepeatsFollowTheirFrequency()
        {
            var start = new DateTime(2031, 3, 10, 9, 0, 0); // the second Monday of March
            int daily = Add("Daily", start), weekly = Add("Weekly", start), monthly = Add("Monthly", start), yearly = Add("Yearly", start);
            // Trace: the copies of the daily series are expected at start+2 and start+4 days.
            CalendarAddOnDAL.AddRepeatEventsForCalendarAddOn(daily, new[] { "0", "2" }, new[] { "1", "3" }, null, null, start, start.AddHours(2), user);
            // Trace: expected copies at start+2, start+14 and start+16 days; the starting event
            // itself is not repeated as a copy.
            CalendarAddOnDAL.AddRepeatEventsForCalendarAddOn(weekly, new[] { "1", "2" }, new[] { "0", "2031-03-26" }, "1,3", null, start, start.AddHours(2), user);
            CalendarAddOnDAL.AddRepeatEventsForCalendarAddOn(monthly, new[] { "2", "1" }, new[] { "1", "3" }, null, "1", start, start.AddHours(2), user);
            CalendarAddOnDAL.AddRepeatEventsForCalendarAddOn(yearly, new[] { "3", "1" }, new[] { "1", "2" }, null, "0", start, start.AddHours(2), user);

            Assert.Equal(new[] { start.AddDays(2), start.AddDays(4) }, Series(daily));
            Assert.Equal(new[] { start.AddDays(2), start.AddDays(14), start.AddDays(16) }, Series(weekly));
            // Monthly copies keep the weekday position, so each lands on the second Monday of the
            // next two months rather than on the same day number.
            Assert.Equal(new[] { new DateTime(2031, 4, 14, 9, 0, 0), new DateTime(2031, 5, 12, 9, 0, 0) }, Series(monthly));
            Assert.Equal(new[] { start.AddYears(1) }, Series(yearly));
            DataRow copy = Events().First(r => r["ParentCalendarId"] as int? == daily);
            Assert.Equal("Daily", copy["EventTitle"]);
            // Copies keep the parent's title and two-hour length.
            Assert.Equal(((DateTime)copy["EventStartDate"]).AddHours(2), copy["EventEndDate"]);
        }

        [Fact]
        public void EditingFollowingEventsSplitsTheSeriesAndCarriesTheChange()
        {
            var start = new DateTime(2031, 6, 2, 9, 0, 0);
            int first = Add("Class", start);
            // Creates copies at start+1, start+2 and start+3 days, so ids lists the parent
            // followed by those three copies.
            CalendarAddOnDAL.AddRepeatEventsForCalendarAddOn(first, new[] { "0", "1" }, new[] { "1", "4" }, null, null, start, start.AddHours(2), user);
            int[] ids = Events().Select(r => (int)r["CalendarId"]).ToArray();

            // "Following" makes ids[2] the head of a new series that takes over the later copy,
            // and first keeps only the start+1 copy.
            CalendarAddOnDAL.ChangeParentCalendar(ids[2], false, user, "Following");
            Add("Class moved", start.AddDays(2), id: ids[2]);
            // Carries the new title from ids[2] to the copies that follow it.
            CalendarAddOnDAL.UpdateContentForCalFollowing(ids[2]);
            // Trace: the times passed are for ids[2]'s own day, yet the following copy lands at
            // start+3 days, from 14:00 to 15:00.
            CalendarAddOnDAL.UpdateRepeatCalendarDetails(ids[2], 0, start.AddDays(2).AddHours(5), start.AddDays(2).AddHours(6), user);

            DataRow[] events = Events();
            Assert.Equal(new[] { start.AddDays(1) }, Series(first));
            Assert.Equal(new[] { start.AddDays(3).AddHours(5) }, Series(ids[2]));
            Assert.Equal(new[] { "Class", "Class", "Class moved", "Class moved" }, events.Select(r => (string)r["EventTitle"]));
            Assert.Equal(start.AddDays(3).AddHours(6), events[3]["EventEndDate"]);

            // With flag 1 and times on the following day, that copy shifts one further day, to
            // start+4 days.
            CalendarAddOnDAL.UpdateRepeatCalendarDetails(ids[2], 1, start.AddDays(3).AddHours(5), start.AddDays(3).AddHours(6), user);
            Assert.Equal(new[] { start.AddDays(4).AddHours(5) }, Series(ids[2]));

            // "This" with true detaches first's remaining copy, which leaves the series empty and
            // IsRepeat false.
            CalendarAddOnDAL.ChangeParentCalendar(first, true, user, "This");
            Assert.Empty(Series(first));
            Assert.False((bool)CalendarAddOnDAL.GetCalendarAddOnDetails(first).Rows[0]["IsRepeat"]);
        }

        [Fact]
        public void DeletingRemovesTheEventItsFollowingOnesOrItsSeries()
        {
            var start = new DateTime(2031, 7, 1, 9, 0, 0);
            int first = Add("Talk", start);
            // Creates copies at start+1 through start+4 days (ids[1] to ids[4]).
            CalendarAddOnDAL.AddRepeatEventsForCalendarAddOn(first, new[] { "0", "1" }, new[] { "1", "5" }, null, null, start, start.AddHours(2), user);
            int[] ids = Events().Select(r => (int)r["CalendarId"]).ToArray();

            // Mode 0 on the parent removes it, and ids[1] becomes parent of the copies at start+2,
            // +3 and +4.
            CalendarAddOnDAL.DeleteRepeatForCalendar(first, user, 0, user);
            Assert.Equal(new[] { start.AddDays(2), start.AddDays(3), start.AddDays(4) }, Series(ids[1]));
            // Mode 1 on ids[3] removes it and the copy after it; the direct delete then removes
            // ids[2].
            CalendarAddOnDAL.DeleteRepeatForCalendar(ids[3], user, 1, user);
            CalendarAddOnDAL.DeleteCalendarById(ids[2]);
            Assert.Equal(new[] { ids[1] }, Events().Select(r => (int)r["CalendarId"]));

            // Mode 2 from a user who does not own the event removes nothing; the same call from
            // the owner removes the series.
            CalendarAddOnDAL.DeleteRepeatForCalendar(ids[1], user + 1, 2, user + 1);
            Assert.Single(Events());
            CalendarAddOnDAL.DeleteRepeatForCalendar(ids[1], user, 2, user);
            Assert.Empty(Events());
        }

        [Fact]
        public void ScheduledCampaignIsCountedUntilCancelled()
        {
            int calendar = Add("Gala", new DateTime(2031, 8, 1, 19, 0, 0));
            var sending = new DateTime(2031, 7, 20, 8, 0, 0);
            int sch = Schedule(calendar, sending.AddDays(-1), 0);
            // Editing the schedule by SchID returns the same id and moves sending forward one day.
            Assert.Equal(sch, Schedule(calendar, sending, 0, sch));

            DataRow details = CalendarAddOnDAL.GetCalendarDetailsBySchID(sch).Rows[0];
            Assert.Equal("Gala", details["EventTitle"]);
            Assert.Equal(sending, details["SendingDate"]);
            Assert.Equal(1, CalendarAddOnDAL.CheckCalendarCampaignCount(calendar));
            Assert.Equal(sch, CalendarAddOnDAL.GetScheduledItemsByCalendarId(calendar).Rows[0]["SchID"]);
            Assert.Equal(1, CalendarAddOnDAL.CheckforCalendarSchedule(user));
            Assert.Equal(1, CalendarAddOnDAL.CheckforCalendarSchedule(user, addOn));
            Assert.Equal(1, CalendarAddOnDAL.GetCalendarCountForSendingDate(user, sending.Date, calendar));
            // Counted per recipient address, so the two addresses give 2.
            Assert.Equal(2, CalendarAddOnDAL.CheckCalendarSendingCountforSendingDate(user, sending.Date, addOn));
            // The latest scheduled date comes back as text and is parsed for comparison.
            Assert.Equal(sending, DateTime.Parse(CalendarAddOnDAL.GetCalendarMaxScheduledDate(user)));

            CalendarAddOnDAL.CancelCalendarCampaign(sch);
            Assert.Equal(0, CalendarAddOnDAL.CheckCalendarCampaignCount(calendar));
            Assert.Equal(0, CalendarAddOnDAL.CheckforCalendarSchedule(user, addOn));
            Assert.Equal(0, CalendarAddOnDAL.CheckCalendarSendingCountforSendingDate(user, sending.Date, addOn));
            // After cancelling, the latest date is an empty string rather than null.
            Assert.Equal("", CalendarAddOnDAL.GetCalendarMaxScheduledDate(user));
            // A cancelled campaign is still returned by date lookup, flagged IsCancelled.
            Assert.True((bool)CalendarAddOnDAL.GetCalendarCampaignByDates(calendar).Rows[0]["IsCancelled"]);
        }

        [Fact]
        public void SentCampaignIsReportedWithItsOptOuts()
        {
            int calendar = Add("Fete", new DateTime(2031, 9, 1, 10, 0, 0));
            // Flag 1 marks this schedule as sent; the second schedule, flagged 0, must not appear
            // in the sent list.
            int sent = Schedule(calendar, new DateTime(2031, 8, 1), 1);
            Schedule(calendar, new DateTime(2031, 8, 15), 0);

            Assert.Equal(sent, CalendarAddOnDAL.GetSendCalendarsByProfileID(profile).Rows.Cast<DataRow>().Single()["SchID"]);
            Assert.Equal(1, CalendarAddOnDAL.UnsubscribeCalendarEmail(sent, user, "a@example.com"));
            // The same address in another case is not opted out a second time.
            Assert.Equal(0, CalendarAddOnDAL.UnsubscribeCalendarEmail(sent, user, "A@example.com"));
            Assert.Equal(1, (int)CalendarAddOnDAL.GetOptOutCountForCalendarId(calendar).Rows[0]["SingleCount"]);

            // Both calls must give the same counts: one by calendar id, and one by profile
            // (calendar 0, flag 1).
            foreach (DataSet report in new[] { CalendarAddOnDAL.GetCalendarReportCounts(calendar, 0, 0), CalendarAddOnDAL.GetCalendarReportCounts(0, 1, profile) })
            {
                // The first table holds four 64-bit counts, expected as 2, 1, 1 and 0 for one sent
                // and one pending campaign.
                Assert.Equal(new object[] { 2L, 1L, 1L, 0L }, report.Tables[0].Rows[0].ItemArray);
                Assert.Equal(1L, report.Tables[1].Rows[0]["OptOutCount"]);
            }
        }

        [Fact]
        public void AnotherUsersCampaignCannotBeUnsubscribedFrom()
        {
            int sch = Schedule(Add("Open day", new DateTime(2031, 10, 1, 10, 0, 0)), new DateTime(2031, 9, 1), 1);
            // Only the schedule's own user can unsubscribe an address from it.
            Assert.Equal(0, CalendarAddOnDAL.UnsubscribeCalendarEmail(sch, user + 1, "a@example.com"));
        }

        [Fact]
        public void UpdatingAnUnknownEventGivesNoId()
        {
            // Editing an id that does not exist returns 0 instead of creating an event.
            Assert.Equal(0, Add("Nothing", new DateTime(2031, 1, 1), id: int.MaxValue));
        }
    }
}
