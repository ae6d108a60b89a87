/*
 * Exercises the shared data-access helpers against a live database, each test making its calls in
 * order and checking the rows or scalars read back. xUnit builds a new instance for every test, so
 * every test gets its own random user, profile and module ids and its own short tag. Rows written
 * by one test therefore seldom match another test's queries. The three private helpers fix the
 * long argument lists, so each test states only the values it checks. Several tests also depend on
 * seeded site, help-video and default-item rows being present.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class CommonDALTests
    {
        /// <summary>
        /// Random is not thread-safe, and this one static instance is shared by every instance of
        /// the class, so the constructor draws from it under a lock.
        /// </summary>
        static readonly Random Rnd = new Random();
        /// <summary>
        /// Next is exclusive at its upper bound, so each id falls in 100000..899999. Negated copies
        /// such as -profile and -module serve as ids the tests expect to match nothing.
        /// </summary>
        readonly int user, profile, module;
        /// <summary>
        /// These are the first ten hex characters of a new GUID. They are appended to names,
        /// titles, types and paths so the asserts can pick out the rows this test wrote.
        /// </summary>
        readonly string tag = Guid.NewGuid().ToString("N").Substring(0, 10);

        public CommonDALTests()
        {
            lock (Rnd) { user = Rnd.Next(100000, 900000); profile = Rnd.Next(100000, 900000); module = Rnd.Next(100000, 900000); }
        }

        /// <summary>
        /// Copies the rows into an array so LINQ and the xUnit collection asserts can be used on
        /// them. An empty table gives an empty array.
        /// </summary>
        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// Creates a business profile owned by this test's user and returns its new id. That id is
        /// distinct from the random profile field, which refers to no created profile.
        /// </summary>
        int NewProfile(string name) => BusinessDAL.AddBusinessProfile(name, "", "p@example.com", "", "", "", "Town", "ST", "US", "Retail",
            true, "12345", "", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Adds an app button for the random profile and user, valid for one year and marked
        /// "Paid". The test below expects the returned value to equal the row's UserModuleID.
        /// </summary>
        int Button(string type, string tab) => CommonDAL.InsertUserCustomModules(profile, user, user, 5, "/i.png", tab, true, DateTime.Now,
            DateTime.Now, DateTime.Now.AddYears(1), type, "Paid", "/Manage.aspx", false, "Public", 0);

        /// <summary>
        /// An id of 0 inserts a new public call item. An existing id updates that item and returns
        /// the same id, and an id with no row returns 0, as the test further down expects.
        /// </summary>
        int PublicItem(int id, string title) => CommonDAL.InsertUpdatePublicCallIndexData(id, profile, user, title, "/a.png", "555-0101", true,
            "mail", "1,2", false, null, null, true, false, true, user, user, module, false, true, true, "Subject", null, "about", "<p/>", true,
            false, true, false, true);

        [Fact]
        public void CampaignMessageIsSavedChangedReadAndDeleted()
        {
            // An id of 0 creates a new message. Its ContactID is read back from the unread list
            // and then used as the id for the update.
            CommonDAL.AddandUpdateEmaiContacts("Ann", "Lee", "ann@example.com", null, "555-0100", "Please call", user, 7, "Bulletin", 0);
            // Single fails the test if this user has no unread message or more than one.
            DataRow unread = Rows(CommonDAL.GetEmailContacts(true, user)).Single();
            int id = (int)unread["ContactID"];
            Assert.Equal(1, (int)CommonDAL.GetAllAppMessagesCountForDashboard(user, profile).Rows[0]["UnreadMessagesCount"]);

            // Passing the same id updates the stored message rather than adding a second one. The
            // address and description change from the first call.
            CommonDAL.AddandUpdateEmaiContacts("Ann", "Lee", "ann@example.com", "1 Main St", "555-0100", "Call after 5", user, 7, "Bulletin", id);
            DataRow read = CommonDAL.SelectEmailContact(user, id).Rows[0];
            Assert.Equal("Call after 5", read["Description"]);
            Assert.Equal("1 Main St", read["Address"]);
            // After the update and one select, the unread list is empty, and the message appears
            // as exactly one inquiry alert.
            Assert.Empty(Rows(CommonDAL.GetEmailContacts(true, user)));
            Assert.Single(Rows(BusinessDAL.SelectInquiryAlerts(user, 0)));

            // The delete reports one affected row. Afterwards even the unfiltered list (false) is
            // empty.
            Assert.Equal(1, CommonDAL.DeleteEmailContact(id));
            Assert.Empty(Rows(CommonDAL.GetEmailContacts(false, user)));
        }

        [Fact]
        public void SiteLookupsFindTheVerticalsSites()
        {
            // Relies on seeded site rows: the email config keys come back in this order.
            Assert.Equal("Sample Safety Site", CommonDAL.GetDomainDetails("example.com").Rows[0]["SiteName"]);
            Assert.Equal(new[] { "FromAddress", "SupportAddress" },
                Rows(CommonDAL.GetVerticalConfigsByType("example.com", "Email")).Select(r => (string)r["ConfigKey"]));
            Assert.Equal("example.com", CommonDAL.GetVerticalDomain("Police"));
            // A vertical with a site for the given country returns that site's domain. A country
            // with no site returns an empty string, not null.
            Assert.Equal("example.net", CommonDAL.GetDomainNameByCountryVertical("Police", "CA"));
            Assert.Equal("", CommonDAL.GetDomainNameByCountryVertical("Police", "MX"));
            Assert.Contains(Rows(CommonDAL.GetCountries()), r => (string)r["CountryName"] == "Canada");
        }

        [Fact]
        public void AProfileWithoutAVerticalHasNoSiteNorCategories()
        {
            int id = NewProfile("Shop" + tag);
            // The custom form header for the user is the profile's name. The vertical, domain,
            // category and contact-group lookups all come back empty for a profile with no
            // vertical.
            Assert.Equal("Shop" + tag, CommonDAL.GetCustomFormHeader(user));
            Assert.Equal("", CommonDAL.GetVerticalNameByProfileID(id));
            Assert.Equal("", CommonDAL.GetDomainNameByCountry(user));
            Assert.Empty(Rows(CommonDAL.GetBulletinCategoriesByVertical(id, true)));
            Assert.Empty(Rows(CommonDAL.GetcontactgroupnameforEmailID("ann@example.com", user)));
        }

        [Fact]
        public void ShortLinkIsSetOnTheSurvey()
        {
            int survey = SurveyDAL.Insert_Update_Survey(0, profile, user, "Poll " + tag, "", 1, "", null, false, null, null, false, user);
            // The "Survey" type routes the short link into the survey's ShortenUrl column, which
            // is read back through SurveyDAL.
            CommonDAL.UpdateShortenURl(survey, "https://example.com/s/" + tag, "Survey");
            Assert.Equal("https://example.com/s/" + tag, SurveyDAL.GetSurveyDetailsByID(survey).Rows[0]["ShortenUrl"]);
        }

        [Fact]
        public void ScheduleDateOfAProfileWithoutTimeZoneStaysAndAnUnknownProfileGivesNone()
        {
            int id = NewProfile("Zone" + tag);
            var date = new DateTime(2031, 4, 1, 9, 30, 0);
            // A profile with no time zone gets its date back unchanged. A negated id matches no
            // profile and yields DateTime.MinValue instead of throwing.
            Assert.Equal(date, CommonDAL.GetScheduleDateInPST(id, date));
            Assert.Equal(DateTime.MinValue, CommonDAL.GetScheduleDateInPST(-profile, date));
        }

        [Fact]
        public void RemainingEmailsLeaveOutTheAddressesOfCampaignsStillToBeSent()
        {
            // The address list mixes ", " and "," separators and holds three addresses; this
            // schedule lies three days ahead.
            CalendarAddOnDAL.InsertCalendarScheduleDetails(module, profile, user, "Fair", "a@example.com, b@example.com,c@example.com",
                DateTime.Now.AddDays(3), DateTime.Now, 0, false, "", false, "", 0, 1, false);
            // This schedule lies three days in the past with the flag set to 1, so it is not
            // counted.
            CalendarAddOnDAL.InsertCalendarScheduleDetails(module, profile, user, "Old", "d@example.com", DateTime.Now.AddDays(-3), DateTime.Now,
                1, false, "", false, "", 0, 1, false);
            // Worked example: of the allowance of 10, the three addresses still to be sent are
            // subtracted, giving 7. The single address in the past schedule is ignored.
            CommonDAL.RemainingScheduledEmailsCount(user, profile, 10, out int remaining);
            Assert.Equal(7, remaining);
            // The count comes back as a string, "0" for a module id with no schedules.
            Assert.Equal("0", CommonDAL.GetScheduledCount(-module, 0));
        }

        [Fact]
        public void ShareWaitsUntilSentAndItsStatusChanges()
        {
            int content = module;
            // The type carries the tag, so the checks against GetContentItems see only this test's
            // rows.
            string type = "Test" + tag;
            // Both share times lie in the past, so the item is due. The second call for the same
            // type and content updates the first record, leaving a single one.
            CommonDAL.InsertUpdateAutoShareDetails(type, content, 0, DateTime.Now.AddMinutes(-5), "Facebook", user);
            CommonDAL.InsertUpdateAutoShareDetails(type, content, 0, DateTime.Now.AddMinutes(-1), "Facebook", user);
            Assert.Single(Rows(CommonDAL.CheckAutoShareRecordExists(type, content, "Title")));
            Assert.Contains(Rows(CommonDAL.GetContentItems()), r => (string)r["ContentType"] == type);

            // Marking the item sent removes it from the content items still waiting to be shared.
            CommonDAL.UpdateSentFlag(content, 1, 0, type);
            Assert.DoesNotContain(Rows(CommonDAL.GetContentItems()), r => (string)r["ContentType"] == type);

            // The status is set per user, medium and content. Reading Twitter for the same user
            // finds nothing, because only a Facebook record was written.
            CommonDAL.UpdateSocialShareStatus(user, 2, "Facebook", content, 1);
            DataRow share = CommonDAL.GetSocialShareDetails(user, "Facebook").Rows[0];
            Assert.Equal(2, share["StatusFlag"]);
            Assert.Equal(1, share["SendStatus"]);
            Assert.Empty(Rows(CommonDAL.GetSocialShareDetails(user, "Twitter")));
        }

        [Fact]
        public void HelpVideosAreSearchedPagedAndCounted()
        {
            // The flag decides whether matching titles are returned: false finds the seeded
            // bulletin video, and true returns an empty result.
            Assert.Contains("Creating a Bulletin", CommonDAL.GetHelpSearchDetails("bulletin", false));
            Assert.Empty(CommonDAL.GetHelpSearchDetails("bulletin", true));

            // Relies on the seeded videos for the site. With these arguments two rows come back in
            // name order, and each row carries the overall TotalCount of 4 as a long.
            DataRow[] page = Rows(CommonDAL.GetAllVideos("", "example.com", 2, 3, ""));
            Assert.Equal(new[] { "Adding App Buttons", "Creating a Bulletin" }, page.Select(r => (string)r["Help_Name"]));
            Assert.Equal(4L, page[0]["TotalCount"]);
            int video = (int)page[0]["Help_ID"];
            long views = (long)page[0]["Views"];
            // Views is read as a long before and after, and recording one view must raise it. The
            // "App" search is expected to return the same video as its first row.
            CommonDAL.InsertHelpVideoViews(video, profile);
            Assert.True((long)CommonDAL.GetAllVideos("App", "example.com", 1, 10, "true").Rows[0]["Views"] > views);

            Assert.Equal("Adding App Buttons", CommonDAL.GetHelpNameByID(video));
            Assert.Equal("/Videos/app-buttons.mp4", CommonDAL.GetPlayerVideoById(video));
            // An id with no video gives an empty string, not null.
            Assert.Equal("", CommonDAL.GetPlayerVideoById(-1));
            Assert.Equal(2, CommonDAL.GetLiteVideosByType("Intro", "example.org").Rows.Count);
        }

        [Fact]
        public void AppButtonsAreAddedListedAndOrdered()
        {
            int call = Button("PublicCall", "Report " + tag);
            // A second button is added through the BusinessDAL overload without the trailing two
            // arguments, so the profile ends up with two buttons with distinct ids.
            int other = BusinessDAL.InsertUserCustomModules(profile, user, user, 1, "/b.png", "News", true, DateTime.Now, DateTime.Now,
                DateTime.Now.AddYears(1), "Bulletins", "Free", "/B.aspx", false);
            Assert.NotEqual(call, other);

            // With true and no type filter both buttons come back. With false, the comma-separated
            // list (including its space) matches only the PublicCall button, since no Survey
            // button exists.
            Assert.Equal(2, CommonDAL.GetAppDefaultDataForWeb(profile, true, null).Rows.Count);
            DataRow row = CommonDAL.GetAppDefaultDataForWeb(profile, false, "PublicCall, Survey").Rows.Cast<DataRow>().Single();
            Assert.Equal(call, row["UserModuleID"]);
            Assert.Equal("Paid", row["PurchaseType"]);
            Assert.Equal("Report " + tag, CommonDAL.GetTabNameByType(user, "PublicCall"));

            // The display order is changed per profile, button and type, then read back as 2.
            CommonDAL.UpdateDisplayOrderType(profile, call, 2, "PublicCall");
            Assert.Equal(2, CommonDAL.GetAppDefaultDataForWeb(profile, false, "PublicCall").Rows[0]["DisplayOrderType"]);
        }

        [Fact]
        public void PublicCallItemIsSavedAndUpdatedUnderItsId()
        {
            int id = PublicItem(0, "Report");
            Assert.True(id > 0);
            Assert.Equal(id, PublicItem(id, "Report now"));
            // int.MaxValue is an id no item has, so the save reports 0 rather than inserting.
            Assert.Equal(0, PublicItem(int.MaxValue, "None"));
            // The default call items come from seeded rows per site: two for one site, and a known
            // first title for the other site through AddOnDAL.
            Assert.Equal(2, CommonDAL.GetCallModuleDefaultitems("example.com", "PublicCall").Rows.Count);
            Assert.Equal("Report an Incident", AddOnDAL.GetCallModuleDefaultitems("example.org", "PublicCall").Rows[0]["Title"]);
        }

        [Fact]
        public void ANewProfileHasNoCallAlerts()
        {
            // The random profile has never received calls, so both alert lists are empty and both
            // dashboard counts are 0.
            Assert.Empty(Rows(CommonDAL.GetPublicCallAlerts(profile)));
            Assert.Empty(Rows(CommonDAL.GetPrivateCallAlerts(profile)));
            DataRow counts = CommonDAL.GetAllAppMessagesCountForDashboard(user, profile).Rows[0];
            Assert.Equal(0, counts["PublicCallsCount"]);
            Assert.Equal(0, counts["PrivateCallsCount"]);
        }

        [Fact]
        public void AccessMessagesAreListedNewestFirst()
        {
            // Two "Private" messages and one "Public" message are added for the same profile.
            CommonDAL.AddProfileAccessTypes("Ask us for a code", "Private", user, profile, user);
            CommonDAL.AddProfileAccessTypes("Members only", "Private", user, profile, user);
            CommonDAL.AddProfileAccessTypes("Open to all", "Public", user, profile, user);
            // Only the Private messages return, in reverse order of insertion.
            Assert.Equal(new[] { "Members only", "Ask us for a code" },
                Rows(CommonDAL.GetProfileAccessTypes(profile, "Private")).Select(r => (string)r["Message"]));
        }

        [Fact]
        public void ProfileImageIsStoredFoundAndRemoved()
        {
            string path = "/img/" + tag + ".png";
            // The check is false before the insert, so a leftover row with this tagged path cannot
            // pass the test.
            Assert.False(CommonDAL.CheckUserProfileImage(profile, path));
            CommonDAL.InsertUserProfileImage(profile, user, user, path, "Logo " + tag, "100x100");
            Assert.True(CommonDAL.CheckUserProfileImage(profile, path));
            // The lower-case filter "logo" still finds the image titled "Logo …", while "banner"
            // finds nothing.
            DataRow image = CommonDAL.GetUserProfileImages(profile, "logo").Rows[0];
            Assert.Equal(path, image["ImagePath"]);
            Assert.Empty(Rows(CommonDAL.GetUserProfileImages(profile, "banner")));

            CommonDAL.DeleteUserProfileImage((int)image["ImageId"], user);
            // After the delete, an empty filter returns no images for the profile, and the path
            // check is false again.
            Assert.Empty(Rows(CommonDAL.GetUserProfileImages(profile, "")));
            Assert.False(CommonDAL.CheckUserProfileImage(profile, path));
        }

        [Fact]
        public void CallButtonGetsTheSiteImagesOnceAndItsOwn()
        {
            // The site has two seeded system images for the PublicCall type.
            Assert.Equal(2, CommonDAL.GetSystemImages("PublicCall", "example.com").Rows.Count);
            CommonDAL.AddCallModuleDefaultImages(module, profile, user, user, "PublicCall");
            // Adding the defaults twice still leaves two images, so a repeated call adds no
            // duplicates.
            CommonDAL.AddCallModuleDefaultImages(module, profile, user, user, "PublicCall");
            Assert.Equal(2, CommonDAL.GetCallModuleProfileImages(module, "").Rows.Count);

            string path = "/img/" + tag + ".png";
            CommonDAL.InsertCallModuleProfileImage(module, profile, user, user, path, "Map", "50x50");
            Assert.True(CommonDAL.CheckCallModuleProfileImage(module, path));
            // The filter "map" matches only the image titled "Map", and Single enforces that.
            DataRow image = CommonDAL.GetCallModuleProfileImages(module, "map").Rows.Cast<DataRow>().Single();
            CommonDAL.DeleteCallModuleProfileImage((int)image["ImageId"], user);
            Assert.False(CommonDAL.CheckCallModuleProfileImage(module, path));
            // Removing the module's own image keeps the two defaults, and a null filter lists them
            // the same way as an empty one.
            Assert.Equal(2, CommonDAL.GetCallModuleProfileImages(module, null).Rows.Count);
        }

        [Fact]
        public void LogsAndTrackingAreRecorded()
        {
            // Only checks that each logging and tracking call completes without throwing. No rows
            // are read back.
            CommonDAL.InsertUserActivityLog("Saved a bulletin", "/Bulletins.aspx", user, profile, DateTime.Now, user);
            CommonDAL.Insert_OTP_Logs("123456", profile, 1, tag, "555-0102", "Ann", "ann@example.com", "PrivateCall");
            CommonDAL.InsertExceptionDetails("Error", "Page.aspx", "Load", "failed", "at Load", "", "");
            CommonDAL.InsertErrorLog("Error", "failed", "at Load", null, "", "Page.aspx", "Load");
            CommonDAL.UpdateUserTracking(module, "Bulletin", "US", "United States", "Town", "ST", "State", "12345", "1.0", "2.0", "10.0.0.1", "Browser");
            // A second tracking call for the same module with a different city must also succeed.
            CommonDAL.UpdateUserTracking(module, "Bulletin", "US", "United States", "City", "ST", "State", "12345", "1.0", "2.0", "10.0.0.1", "Browser");
            CommonDAL.ArchiveSelectedNewsletter(-module, true, "Bulletin", user);
        }

        [Fact]
        public void CreditsAreNotUsedBeyondWhatTheProfileHas()
        {
            // The random profile holds no credits, so reducing usage by one is refused with an
            // Exception carrying this text.
            var ex = Assert.Throws<Exception>(() => CommonDAL.UpdatePrivateQRConnectCreditsReduceUsage(profile, 1));
            Assert.Contains("not enough private QR connect credits", ex.Message);
        }

        [Fact]
        public void AFailedButtonInsertIsLoggedAndRethrown()
        {
            // DateTime.MinValue is earlier than SqlDateTime can store, so the insert fails. The
            // caller receives an Exception whose message names SqlDateTime.
            var ex = Assert.Throws<Exception>(() => CommonDAL.InsertUserCustomModules(profile, user, user, 5, "", "", true, DateTime.MinValue,
                DateTime.Now, DateTime.Now, "Survey", "", "", false, "", 0));
            Assert.Contains("SqlDateTime", ex.Message);
        }

        [Fact]
        public void AnotherUsersMessageIsNotShown()
        {
            CommonDAL.AddandUpdateEmaiContacts("Bo", "Kim", "bo@example.com", "", "", "Hi", user, 0, "Calendar", 0);
            int id = (int)CommonDAL.GetEmailContacts(false, user).Rows[0]["ContactID"];
            // Looking up the message under the next user id returns no rows, even though the
            // contact id is valid.
            Assert.Empty(Rows(CommonDAL.SelectEmailContact(user + 1, id)));
        }
    }
}
