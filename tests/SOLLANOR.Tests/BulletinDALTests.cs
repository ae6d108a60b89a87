/*
 * Integration tests that call BulletinDAL and check the rows it reads back. They cover bulletin
 * saving, listing by status and category, publishing, copying, ordering, campaign scheduling,
 * opt-outs, open tracking, reports, favourite templates and seeded reference lists. Each instance
 * takes random user and profile ids so its bulletins stay apart from other tests. Save inserts or
 * updates through one method and Schedule books a campaign. Several assertions depend on seeded
 * templates, categories, labels and regions, whose expected counts and names are written into the
 * tests.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BulletinDALTests
    {
        /// <summary>
        /// Random is not thread-safe, so the shared generator is used only under a lock.
        /// </summary>
        static readonly Random Rnd = new Random();
        readonly int user, profile;

        public BulletinDALTests()
        {
            lock (Rnd) { user = Rnd.Next(100000, 900000); profile = Rnd.Next(100000, 900000); }
        }

        /// <summary>
        /// An id of 0 inserts a bulletin. A publishedBy value also sets the publish date to now,
        /// which marks the bulletin as published. A past expires date yields an expired bulletin.
        /// </summary>
        int Save(string title, string category = "Crime Alert", int id = 0, int? publishedBy = null, bool archive = false,
            DateTime? expires = null, bool poc = false) =>
            BulletinDAL.Insert_Update_BulletinDetails(id, 1, title, "<p>" + title + "</p>", "<x/>", user, user, archive, user, profile,
                false, false, true, false, expires, publishedBy == null ? (DateTime?)null : DateTime.Now, category, true, publishedBy,
                null, null, "list", poc);

        /// <summary>
        /// Books a campaign with two recipients. The sending-count checks expect 2 for it. A
        /// sentFlag of 1 means already sent.
        /// </summary>
        int Schedule(int bulletin, DateTime sending, int sentFlag) =>
            BulletinDAL.InsertBulletinScheduleDetails(bulletin, profile, user, "News", "a@example.com, b@example.com", sending,
                DateTime.Now, sentFlag, false, "", false, "", user, 1, false);

        /// <summary>
        /// Reads one int column from every row. The column defaults to the bulletin id.
        /// </summary>
        static int[] Ids(DataTable t, string column = "Bulletin_ID") => t.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();

        [Fact]
        public void SavedBulletinReadsBackAndAnUpdateKeepsTheRow()
        {
            int id = Save("Wanted");
            Assert.True(id > 0);
            // Updating with an existing id returns the same id.
            Assert.Equal(id, Save("Wanted man", id: id));

            DataRow row = BulletinDAL.GetBulletinDetailsByID(id).Rows[0];
            Assert.Equal("Wanted man", row["Bulletin_Title"]);
            Assert.Equal("Crime Alert", row["Category"]);
            Assert.True((bool)row["IsContactUs"]);
            // The method is read here for its Bulletin_HTML column, which holds the updated body.
            Assert.Equal("<p>Wanted man</p>", BulletinDAL.UpdateBusinessBulletinDetails(id).Rows[0]["Bulletin_HTML"]);
            Assert.Equal(new[] { id }, Ids(BulletinDAL.GetBulletins(user)));
        }

        [Fact]
        public void TemplatesAreListedByCategoryOfTheVertical()
        {
            Save("Mine");
            // Picks the one "Crime Alert" category of the Police vertical. Its BulletinCount
            // includes the bulletin just saved.
            DataRow crime = BulletinDAL.GetBulletinCategories(user, "Police").Rows.Cast<DataRow>().Single(r => (string)r["CategoryName"] == "Crime Alert");
            Assert.Equal(1, crime["BulletinCount"]);
            Assert.Equal(3, BulletinDAL.GetBulletinCategoriesData("Police").Rows.Count);

            DataTable templates = BulletinDAL.GetBulletins(user, (int)crime["CategoryID"], "Police");
            // The category holds two seeded templates in this order. Another vertical gets none.
            Assert.Equal(new[] { "Wanted Person", "Stolen Vehicle" }, templates.Rows.Cast<DataRow>().Select(r => (string)r["Bulletin_Title"]));
            Assert.Empty(BulletinDAL.GetBulletins(user, (int)crime["CategoryID"], "School").Rows.Cast<DataRow>());
            Assert.Equal("Wanted Person", BulletinDAL.GetBulletinByID((int)templates.Rows[0]["Template_BID"]).Rows[0]["Bulletin_Title"]);
        }

        [Fact]
        public void ANameInUseIsFoundSaveOnTheBulletinItself()
        {
            int id = Save("Lost dog");
            // In Add mode a name is found in use regardless of case.
            Assert.Equal(new[] { id }, Ids(BulletinDAL.CheckBulletin(user, "LOST DOG", 0, "Add")));
            // In Edit mode the bulletin's own id is left out, so its own name is not reported as
            // taken.
            Assert.Empty(BulletinDAL.CheckBulletin(user, "Lost dog", id, "Edit").Rows.Cast<DataRow>());
        }

        [Fact]
        public void PublishingArchivingAndStatusDecideWhatIsListed()
        {
            int draft = Save("Draft"), published = Save("Out", publishedBy: user), archived = Save("Old", archive: true);
            int expired = Save("Gone", publishedBy: user, expires: DateTime.Today.AddDays(-1)), other = Save("Meet", "Community Event");
            // Publishes the community bulletin, which is not in the crime category.
            BulletinDAL.UpdateBulletinPublish(false, user, user, other, DateTime.Now, true);

            // Status 1 lists published bulletins, including the expired one. OrderBy makes the
            // check independent of list order.
            Assert.Equal(new[] { published, expired, other }, Ids(BulletinDAL.GetManageBulletins(1, "", user)).OrderBy(i => i));
            Assert.Equal(new[] { published, expired }, Ids(BulletinDAL.GetManageBulletins(1, "Crime Alert", user)).OrderBy(i => i));
            // Status 2 lists unpublished bulletins and status 3 archived ones. Status 0 with "All"
            // lists all five.
            Assert.Equal(new[] { draft }, Ids(BulletinDAL.GetManageBulletins(2, "Crime Alert", user)));
            Assert.Equal(new[] { archived }, Ids(BulletinDAL.GetManageBulletins(3, null, user)));
            Assert.Equal(5, BulletinDAL.GetManageBulletins(0, "All", user).Rows.Count);
            // The active list leaves out the draft, the archived bulletin and the expired one.
            Assert.Equal(new[] { published, other }, Ids(BulletinDAL.GetActiveBulletinsByProfileID(profile)));

            // Deactivating returns one changed row. Together with the unpublish below, the active
            // list ends up empty.
            Assert.Equal(1, BulletinDAL.UpdateBusinessBulletinStatus(other, false, profile, user));
            BulletinDAL.UpdateBulletinPublish(false, user, user, published, null, false);
            Assert.Empty(BulletinDAL.GetActiveBulletinsByProfileID(profile).Rows.Cast<DataRow>());
            BulletinDAL.UpdateBusinessBulletinStatus(other, true, profile, user);
            Assert.Equal(new[] { other }, Ids(BulletinDAL.GetActiveBulletinsByProfileID(profile)));
        }

        [Fact]
        public void CopiedRenamedReorderedAndDeleted()
        {
            int first = Save("Alert"), second = Save("Notice");
            // A copy keeps the source bulletin's HTML.
            int copy = BulletinDAL.CopyBulletin(first, "Alert copy", user);
            Assert.Equal("<p>Alert</p>", BulletinDAL.GetBulletinDetailsByID(copy).Rows[0]["Bulletin_HTML"]);

            Assert.Equal(1, BulletinDAL.RenameContent(second, "Notice 2", user, "Bulletin", profile));
            // Renaming with another profile id changes no row.
            Assert.Equal(0, BulletinDAL.RenameContent(second, "Notice 3", user, "Bulletin", profile + 1));
            // Order 2 moves the first bulletin after the second, and the copy is deleted. The list
            // then holds the second bulletin, first in line.
            Assert.Equal(1, BulletinDAL.UpdateBulletinsOrder(first, 2, user));
            BulletinDAL.DeleteBulletin(copy);

            DataTable all = BulletinDAL.GetBulletins(user);
            Assert.Equal(new[] { second, first }, Ids(all));
            Assert.Equal("Notice 2", all.Rows[0]["Bulletin_Title"]);
        }

        [Fact]
        public void ScheduledCampaignIsCountedUntilCancelled()
        {
            int bulletin = Save("Fair");
            // A fixed future time keeps this campaign pending.
            var sending = new DateTime(2031, 7, 20, 8, 0, 0);
            int sch = Schedule(bulletin, sending, 0);

            Assert.Equal(bulletin, BulletinDAL.GetCampaignBulletinDetailsByDates(sch).Rows[0]["BulletinID"]);
            DataRow details = BulletinDAL.GetBulletinDetailsBySchID(sch).Rows[0];
            Assert.Equal("Fair", details["Bulletin_Title"]);
            Assert.Equal(sending, details["SendingDate"]);
            Assert.Equal(1, BulletinDAL.CheckforBulletinSchedule(user));
            // Only the date part is passed. Lookups by day still find the schedule.
            Assert.Equal(1, BulletinDAL.GetBulletinCountforDayforUserDateAndBulletinID(user, sending.Date, bulletin));
            Assert.Equal(2, BulletinDAL.CheckBulletinSendingCountforSendingDate(user, sending.Date));
            Assert.Equal(sending, DateTime.Parse(BulletinDAL.GetBulletinMaxScheduleingDate(user)));

            BulletinDAL.CancelBulletinCampaign(sch);
            Assert.Equal(0, BulletinDAL.CheckforBulletinSchedule(user));
            // A cancelled campaign drops out of the pending check and the day's sending count. The
            // latest date comes back as an empty string.
            Assert.Equal(0, BulletinDAL.CheckBulletinSendingCountforSendingDate(user, sending.Date));
            Assert.Equal("", BulletinDAL.GetBulletinMaxScheduleingDate(user));
            // The bulletin itself records the cancellation.
            Assert.True((bool)BulletinDAL.GetBulletinDetailsByBulletinID(bulletin).Rows[0]["IsCancelled"]);
        }

        [Fact]
        public void SentCampaignIsReportedWithItsOptOuts()
        {
            int bulletin = Save("Fete");
            int sent = Schedule(bulletin, new DateTime(2031, 8, 1), 1);
            // A second, unsent campaign is booked. It must not appear among sent campaigns.
            Schedule(bulletin, new DateTime(2031, 8, 15), 0);

            Assert.Equal(new[] { sent }, Ids(BulletinDAL.GetSendBulletinsByProfileID(profile), "SchID"));
            Assert.Equal(new[] { sent }, Ids(BulletinDAL.GetBusinessBulletinDetailsByBusinessBulletinID(bulletin), "SchID"));
            Assert.Equal(1, BulletinDAL.UnsubscribeBulletinForSchMasterHisIDandUserID(sent, user, "a@example.com"));
            // An address that differs only in case counts as already opted out.
            Assert.Equal(0, BulletinDAL.UnsubscribeBulletinForSchMasterHisIDandUserID(sent, user, "A@example.com"));
            Assert.Equal(1, BulletinDAL.GetOptOutCountForBulletinID(bulletin).Rows[0]["SingleCount"]);

            // A report asked for by bulletin id and one asked for by profile must give the same
            // counts.
            foreach (DataSet report in new[] { BulletinDAL.GetBulletinsCounts(bulletin, 0, 0), BulletinDAL.GetBulletinsCounts(0, 1, profile) })
            {
                // All four counts are Int64, so they are compared with long literals.
                Assert.Equal(new object[] { 2L, 1L, 1L, 0L }, report.Tables[0].Rows[0].ItemArray);
                Assert.Equal(1L, report.Tables[1].Rows[0]["OptOutCount"]);
            }
        }

        [Fact]
        public void OpensOfASentCampaignAreListedAndItHasNoBounces()
        {
            int bulletin = Save("Parade"), sent = Schedule(bulletin, new DateTime(2031, 9, 1), 1);
            // Records one open against the sent campaign's schedule id.
            CommonDAL.UpdateUserTracking(sent, "Bulletin", "US", "United States", "Town", "ST", "State", "12345", "1.0", "2.0", "10.0.0.9", "Browser");

            DataRow open = BulletinDAL.GetOpenedMailsForBulletinID(bulletin, "Bulletin").Rows.Cast<DataRow>().Single();
            Assert.Equal(new object[] { sent, "10.0.0.9" }, new[] { open["SchHisID"], open["IPAddress"] });
            Assert.Empty(BulletinDAL.GetBouncedEMailsForBulletinID(bulletin, "Bulletin").Rows.Cast<DataRow>());
        }

        [Fact]
        public void BulletinsAreFoundByTheDayTheyWereMadeOrPublished()
        {
            int crime = Save("Theft", publishedBy: user), draft = Save("Draft theft");
            int poc = Save("Desk", "Community Event", poc: true);
            DateTime from = DateTime.Today.AddDays(-1), to = DateTime.Today.AddDays(1);

            // Dates are passed as yyyy-MM-dd strings. A range around today finds every bulletin
            // made today, published or not.
            Assert.Equal(new[] { crime, draft, poc }, Ids(BulletinDAL.GetBulletinDetailsByDates(from.ToString("yyyy-MM-dd"), to.ToString("yyyy-MM-dd"), profile)));
            Assert.Empty(BulletinDAL.GetBulletinDetailsByDates("2000-01-01", "2000-01-02", profile).Rows.Cast<DataRow>());
            // true selects published bulletins and false selects drafts.
            Assert.Equal(new[] { crime }, Ids(BulletinDAL.GetCrimeWeeklyReportsDetailsByDates(from, to, profile, true)));
            Assert.Equal(new[] { draft }, Ids(BulletinDAL.GetCrimeWeeklyReportsDetailsByDates(from, to, profile, false)));
            // Only the bulletin saved with the poc flag appears in this history.
            Assert.Equal(new[] { poc }, Ids(BulletinDAL.GetPOC_ModuleContentHistory(profile), "ContentID"));
        }

        [Fact]
        public void CrisisLogDownloadsAreRecorded()
        {
            // Returns the new record's id, which the read-back row carries.
            int id = BulletinDAL.InsertCrisisLogDownloads(new DateTime(2031, 1, 1), new DateTime(2031, 1, 31), true, user);
            DataRow row = BulletinDAL.GetCrisiLogDownloads(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(id, row["ID"]);
            Assert.Equal(new DateTime(2031, 1, 31), row["End_Date"]);
        }

        [Fact]
        public void ReferenceListsAreRead()
        {
            Assert.Equal(5, BulletinDAL.GetBulletinLabelData().Rows.Count);
            // The label key is given in lower case and maps to its display text.
            Assert.Equal("Case Number", BulletinDAL.GetBulletinLabelDataByName("casenumber").Rows[0]["LabelText"]);
            Assert.Contains(BulletinDAL.GetCallerAgencyByPID(profile).Rows.Cast<DataRow>(), r => (string)r["CallerType"] == "Fire");
            Assert.Equal(new[] { "North District", "South District" },
                BulletinDAL.GetAllRegionsByPID(profile, "District").Rows.Cast<DataRow>().Select(r => (string)r["Region_Name"]));
            Assert.Equal(2, BulletinDAL.GetOfficersByRegionName("North District").Rows.Count);
            Assert.Equal("Firefighter", BulletinDAL.GetOfficerTypes(profile, "Fire").Rows.Cast<DataRow>().Single()["OfficerType"]);
        }

        [Fact]
        public void BlankTemplateComesWithTheProfilesDetails()
        {
            string name = "Dept" + Guid.NewGuid().ToString("N");
            // Creates a real profile. Its GUID-based name lets every template row be matched to
            // it.
            int pid = BusinessDAL.AddBusinessProfile(name, "", "d@example.com", "", "1 Main St", "", "Town", "ST", "US", "Government",
                true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);
            // The profile id is passed as a string.
            DataTable blank = BulletinDAL.GetBulletinBlankTemplateDetails(pid.ToString());
            Assert.Equal(new[] { "Police", "School" }, blank.Rows.Cast<DataRow>().Select(r => (string)r["Vertical_Name"]).OrderBy(v => v));
            Assert.All(blank.Rows.Cast<DataRow>(), r => Assert.Equal(name, r["ProfileName"]));
        }

        [Fact]
        public void FavouriteTemplatesAreAddedListedAndRemoved()
        {
            DataSet all = BulletinDAL.GetAllCategoryTemplates(user);
            // Uses the first template of the full list and remembers how many templates there are.
            int template = (int)all.Tables[1].Rows[0]["Template_BID"], templates = all.Tables[1].Rows.Count;
            int fav = BulletinDAL.AddFavoriteTemplate(profile, user, user, template, "Bulletin");
            // Adding the same favourite twice returns the same favourite id.
            Assert.Equal(fav, BulletinDAL.AddFavoriteTemplate(profile, user, user, template, "Bulletin"));

            DataRow category = BulletinDAL.GetFavoriteCategories(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(1, category["FavoriteCount"]);
            Assert.Equal(new[] { template }, Ids(BulletinDAL.GetFavoriteBulletins(user, (int)category["CategoryID"]), "Template_BID"));
            // Category 0 lists favourites across all categories.
            Assert.Equal(new[] { template }, Ids(BulletinDAL.GetFavoriteBulletins(user, 0), "Template_BID"));
            DataSet removable = BulletinDAL.GetRemoveFavoritesList(user);
            Assert.Equal(fav, removable.Tables[1].Rows.Cast<DataRow>().Single()["FavoriteID"]);
            // A favourited template drops out of the available list until it is removed.
            Assert.Equal(templates - 1, BulletinDAL.GetAvailableFavorites(user).Tables[1].Rows.Count);
            Assert.True((bool)BulletinDAL.GetAllCategoryTemplates(user).Tables[1].Rows[0]["IsFavorite"]);

            BulletinDAL.RemoveFavoriteTemplate(fav);
            Assert.Empty(BulletinDAL.GetFavoriteCategories(user).Rows.Cast<DataRow>());
            Assert.Equal(templates, BulletinDAL.GetAvailableFavorites(user).Tables[1].Rows.Count);
        }

        [Fact]
        public void CopyingAnUnknownBulletinThrows()
        {
            // int.MaxValue is used as an id that matches no bulletin. Copying it must throw
            // exactly Exception.
            Assert.Throws<Exception>(() => BulletinDAL.CopyBulletin(int.MaxValue, "None", user));
        }

        [Fact]
        public void UpdatingAnUnknownBulletinGivesNoId()
        {
            // Updating an id that matches no bulletin returns 0.
            Assert.Equal(0, Save("Nothing", id: int.MaxValue));
        }

        [Fact]
        public void AnotherUsersCampaignCannotBeUnsubscribedFrom()
        {
            int sch = Schedule(Save("Open day"), new DateTime(2031, 9, 1), 1);
            // An opt-out under another user id records nothing.
            Assert.Equal(0, BulletinDAL.UnsubscribeBulletinForSchMasterHisIDandUserID(sch, user + 1, "a@example.com"));
        }

        [Fact]
        public void ABlankTemplateForAProfileIdThatIsNoNumberFails()
        {
            // A profile id that is not a number must make the call throw exactly Exception.
            Assert.Throws<Exception>(() => BulletinDAL.GetBulletinBlankTemplateDetails("abc"));
        }
    }
}
