/*
 * Tests BusinessDAL's profile and music side against a live database, plus contact duplicates,
 * users, events, updates, promo codes, groups, a temporary mailing list and place types.
 * Background music is written and then read in play order, with the default file first. Profile
 * flags and details are written, then read back through Profile. The duplicate-contact paging
 * stores a page count in HttpContext.Current.Session. MakeWebApplication and WebRequest therefore
 * give that test a session-bearing context and remove it afterwards. Ids are random, and names
 * carry GUIDs, so tests share no rows.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Web;
using System.Web.SessionState;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALMusicAndReviewsTests
    {
        /// <summary>
        /// Seeded from a GUID hash rather than the clock, so instances started at the same moment
        /// still draw different ids.
        /// </summary>
        static readonly Random Rnd = new Random(Guid.NewGuid().GetHashCode());

        /// <summary>
        /// Random is not thread-safe, so draws are locked. Ids run from 1000000 to int.MaxValue -
        /// 1.
        /// </summary>
        static int NewId() { lock (Rnd) return Rnd.Next(1000000, int.MaxValue); }

        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N");

        static int NewUser(string name) =>
            BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2, true,
                "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);

        static int NewProfile(int user) =>
            BusinessDAL.AddBusinessProfile(Unique("Shop"), "www.example.com", "b@example.com", "desc", "1 Main St", "", "Town", "ST",
                "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Single makes every read through this helper assert that exactly one profile row exists.
        /// </summary>
        static DataRow Profile(int profile) => BusinessDAL.GetProfileDetailsByProfileID(profile).Rows.Cast<DataRow>().Single();

        /// <summary>
        /// Casts each row's column to int, keeping the order the DAL returned.
        /// </summary>
        static int[] Ids(DataTable t, string column) => t.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();

        static void AddContact(int user, string email, string group) =>
            BusinessDAL.AddBusinessContacts("Ann", "Lee", email, "1 Main St", "Town", "ST", "12345", "555-0100", "", "", "Manual",
                user, DateTime.Now, group, "Acme", 0);

        // Under Mono, once there is an HttpContext, configuration is read from the web application's Web.config:
        // this process is made such an application, its Web.config a copy of the tests' configuration.
        static readonly bool WebApplication = MakeWebApplication();

        /// <summary>
        /// Runs once, from the static field initializer. The copy overwrites any earlier
        /// Web.config, so a changed test configuration is picked up on the next run.
        /// </summary>
        static bool MakeWebApplication()
        {
            string root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "webroot");
            Directory.CreateDirectory(root);
            File.Copy(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile, Path.Combine(root, "Web.config"), true);
            AppDomain.CurrentDomain.SetData(".appPath", root + Path.DirectorySeparatorChar);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
            return true;
        }

        static HttpContext WebRequest()
        {
            // Reading the static flag makes sure the web-application set-up ran before an
            // HttpContext exists.
            Assert.True(WebApplication);
            var context = new HttpContext(new HttpRequest("", "http://example.com/", ""), new HttpResponse(new StringWriter()));
            // Gives the context an in-process session with a 20-minute timeout, so the DAL can
            // write its page count into Session.
            SessionStateUtility.AddHttpSessionStateToContext(context, new HttpSessionStateContainer("s", new SessionStateItemCollection(),
                new HttpStaticObjectsCollection(), 20, true, HttpCookieMode.UseCookies, SessionStateMode.InProc, false));
            return context;
        }

        [Fact]
        public void ActiveMusicIsListedInPlaySequenceDefaultFirstAndChanged()
        {
            int profile = NewId(), user = NewId();
            // Music files are written by BusinessDAL.PhotosAndBusinessHours.cs (usp_InsertBGMusicFileDetails).
            BusinessDAL.InsertBGMusicFileDetails(profile, user, 2, "/music/a.mp3", false, true, "a.mp3", user);
            BusinessDAL.InsertBGMusicFileDetails(profile, user, 1, "/music/b.mp3", true, true, "b.mp3", user);
            BusinessDAL.InsertBGMusicFileDetails(profile, user, 3, "/music/c.mp3", false, false, "c.mp3", user);
            int[] seq = Ids(BusinessDAL.GetPlaySequenceActiveBGMusic(profile), "BGMusicFileID");
            Assert.Equal(2, seq.Length);
            // In sequence order b (position 1) comes before a (position 2). GetActiveBGMusic gives
            // the same order, with b as the default.
            int a = seq[1], b = seq[0];
            Assert.Equal(new[] { b, a }, Ids(BusinessDAL.GetActiveBGMusic(profile), "BGMusicFileID"));

            // Moving a to position 0 puts it ahead of b's position 1.
            BusinessDAL.BGMusicPlayListSequence(a, 0, user);
            // Making a the default clears b's prime flag, which the row check reads as false.
            BusinessDAL.UpdateDefaultBGMusicByMusicID(a, true, user);
            Assert.Equal(new[] { a, b }, Ids(BusinessDAL.GetPlaySequenceActiveBGMusic(profile), "BGMusicFileID"));
            DataTable active = BusinessDAL.GetActiveBGMusic(profile);
            Assert.Equal(new object[] { a, true, false }, new[] { active.Rows[0]["BGMusicFileID"], active.Rows[0]["BGMusic_Prime_Flag"],
                active.Rows[1]["BGMusic_Prime_Flag"] });
        }

        [Fact]
        public void MusicFileIsReadByIdAndDeleted()
        {
            int profile = NewId(), user = NewId();
            BusinessDAL.InsertBGMusicFileDetails(profile, user, 1, "/music/d.mp3", true, true, "d.mp3", user);
            int id = Ids(BusinessDAL.GetActiveBGMusic(profile), "BGMusicFileID").Single();
            Assert.Equal("/music/d.mp3", BusinessDAL.GetBGMusicPathMusicID(id).Rows[0]["Profile_BGMusic_path"]);

            // Returns 1 for the file removed, after which its path can no longer be read.
            Assert.Equal(1, BusinessDAL.Delete_UserBGMusicFileDetails(id));
            Assert.Empty(BusinessDAL.GetBGMusicPathMusicID(id).Rows.Cast<DataRow>());
        }

        [Fact]
        public void ProfileDisplayFlagsAndDefaultPlayAreSaved()
        {
            int profile = NewProfile(NewId());
            // A new profile starts with default play off.
            Assert.False((bool)BusinessDAL.GetProfileUpdateBGMusicDefaultPlay(profile).Rows[0]["DefaultBGMusicPlay"]);
            // Returns 0 even though the flag is saved, as the next read shows.
            Assert.Equal(0, BusinessDAL.ProfileUpdateBGMusicDefaultPlay(profile, true, 1));
            Assert.True((bool)BusinessDAL.GetProfileUpdateBGMusicDefaultPlay(profile).Rows[0]["DefaultBGMusicPlay"]);

            BusinessDAL.UpdateNoofEmployeesFlag(profile, true);
            BusinessDAL.UpdateYearodEstablishmentFlag(profile, true);
            BusinessDAL.UpdateEventcalendarFlag(profile, true);
            BusinessDAL.UpdateAudioFlag(profile, true);
            // The later call wins, and Audioflag ends false.
            BusinessDAL.UpdateAudioFlag(profile, false);
            DataRow row = Profile(profile);
            Assert.Equal(new object[] { true, true, true, false },
                new[] { row["NoofEmployees"], row["establishmentflag"], row["Eventcalendarflag"], row["Audioflag"] });
        }

        [Fact]
        public void ProfileDetailsAndAboutUsAreSaved()
        {
            int user = NewId(), profile = NewProfile(user);
            // Returns the profile id on success.
            Assert.Equal(profile, BusinessDAL.UpdateBusinessProfileDetails("Bakery", "Bread", "Ann", "Mon-Fri", "9-5", "2 Oak St", "",
                "City", "ST", "US", "54321", "555-0101", "12", "555-0102", user, profile, "555-0103", "555-0104", 40.5, -73.25, user,
                "<p>Bread</p>", 2));
            BusinessDAL.UpdateProfileAboutUsDetails(profile, "About us", user, "<p>About us</p>");

            DataRow row = Profile(profile);
            Assert.Equal(new object[] { "Bakery", "2 Oak St", "555-0103", "555-0104", 40.5, -73.25, "<p>Bread</p>", 2, "About us", "<p>About us</p>" },
                new[] { row["ProfileName"], row["Address1"], row["MobileNumber"], row["AlternatePhone"], row["Latitude1"], row["Longitude1"],
                    row["Description_Edit_HTML"], row["TimeZoneID"], row["AboutUsText"], row["EditHTML"] });
        }

        [Fact]
        public void DuplicateContactsAreListedAPageAtATime()
        {
            int user = NewId();
            // Twelve contacts alternate between dup0 and dup1, six each. DUP9 and dup9 count
            // together as two, so the match ignores case. solo is not a duplicate.
            for (int i = 0; i < 12; i++) AddContact(user, "dup" + (i % 2) + "@example.com", "Friends");
            AddContact(user, "DUP9@example.com", "Friends");
            AddContact(user, "dup9@example.com", "Friends");
            AddContact(user, "solo@example.com", "Friends");

            DataTable emails = BusinessDAL.GetDuplicateContactEmailIDsbyUserID(user, 0);
            // Duplicate emails come back most frequent first: 6, 6, 2.
            Assert.Equal(new[] { 6, 6, 2 }, emails.Rows.Cast<DataRow>().Select(r => (int)r["EmailCount"]));

            var context = WebRequest();
            HttpContext.Current = context;
            try
            {
                // The 14 duplicate contacts fit on two pages of 10. The first page returns 10 rows
                // and stores the page count 2 under "duppage"; page 2 returns the remaining 4.
                Assert.Equal(10, BusinessDAL.GetDuplicateContactsByUserID(user, 0, 1, false).Rows.Count);
                Assert.Equal(2, context.Session["duppage"]);
                Assert.Equal(4, BusinessDAL.GetDuplicateContactsByUserID(user, 0, 2, false).Rows.Count);
                // With the last argument true this user's duplicates give no rows.
                Assert.Empty(BusinessDAL.GetDuplicateContactsByUserID(user, 0, 1, true).Rows.Cast<DataRow>());
            }
            finally { HttpContext.Current = null; }
            // Outside a web request the rows are read, but storing the page count throws.
            Assert.Throws<Exception>(() => BusinessDAL.GetDuplicateContactsByUserID(user, 0, 1, false));
        }

        [Fact]
        public void UserJoinsANetworkAndBecomesATestAccount()
        {
            string name = Unique("u");
            int user = NewUser(name);
            // GetCreatedUser returns the user name.
            Assert.Equal(name, BusinessDAL.GetCreatedUser(user));

            // Network 1 is not created here; the test expects it to exist already in the database.
            BusinessDAL.UpdateNetworkIDbyUserID(user, 1);
            Assert.Equal(1, BusinessDAL.GetUserDetailsByUserID(user).Rows[0]["NetworkID"]);
            Assert.Equal("Sample Network", BusinessDAL.GetNetWorkDetailsByID(1).Rows[0]["NetworkName"]);

            // Flag 1 adds a test-account row and flag 0 removes it.
            BusinessDAL.ChangeToTestAccount(user, 1);
            Assert.Equal(1, BusinessDAL.GettestuserDetailsByUserID(user).Rows.Count);
            BusinessDAL.ChangeToTestAccount(user, 0);
            Assert.Empty(BusinessDAL.GettestuserDetailsByUserID(user).Rows.Cast<DataRow>());
        }

        [Fact]
        public void LatestEventAndActiveEventsCount()
        {
            int user = NewId(), profile = NewId();
            // Inserts a calendar item for the random profile, with only the title and published
            // flag varying, and returns its CalendarID.
            Func<string, bool, int> add = (title, published) => CalendarAddOnDAL.InsertCalendarAddOnDetails(0, profile, user, title, "",
                "2031-03-10 09:00", "2031-03-10 11:00", user, false, false, false, "", "", published, null, null, null, false, null, NewId());
            Assert.Equal(0, BusinessDAL.GetActiveEventsCount(profile));
            add("Fair", true);
            int last = add("Draft", false);

            // Only the published event counts as active. The latest event, the unpublished draft,
            // is still the one the top-1 read returns.
            Assert.Equal(1, BusinessDAL.GetActiveEventsCount(profile));
            Assert.Equal(last, BusinessDAL.GetTop1ProfileEventsInfoByProfileID(profile).Rows.Cast<DataRow>().Single()["CalendarID"]);
        }

        [Fact]
        public void LatestActiveBusinessUpdateIsRead()
        {
            int profile = NewId();
            BusinessUpdatesDAL.InsertBusinessUpdateDetails(0, profile, "First", "Offer", true, "Text", "One");
            BusinessUpdatesDAL.InsertBusinessUpdateDetails(0, profile, "Hidden", "Offer", false, "Text", "Two");
            // The update inserted with false is left out, so the read returns the active "First".
            Assert.Equal("First", BusinessDAL.GetTop1BusinessUpdatesInfoByProfileID(profile).Rows.Cast<DataRow>().Single()["UpdateTitle"]);
        }

        [Fact]
        public void AnUnknownPromoCodeIsRefused()
        {
            Assert.Empty(BusinessDAL.GetProMoCodeDetails("X" + Guid.NewGuid().ToString("N"), "Premium").Rows.Cast<DataRow>());
        }

        [Fact]
        public void GroupExistenceIsCheckedByName()
        {
            int user = NewId();
            BusinessDAL.InsertContactGroupName(0, "Friends", user, DateTime.Now, DateTime.Now, true, "", 0, "", 0, false, false);
            // The lower-case name matches "Friends", so the check ignores case.
            Assert.Equal(1, BusinessDAL.CheckGroupExistenceByGroupName(user, "friends"));
            Assert.Equal(0, BusinessDAL.CheckGroupExistenceByGroupName(user, "Family"));
        }

        [Fact]
        public void TempMailingListIsSavedAndRead()
        {
            int user = NewId();
            BusinessDAL.AddTempMailingList(user, "a@example.com");
            BusinessDAL.AddTempMailingList(user, "b@example.com");
            // Addresses read back in the order they were added.
            Assert.Equal(new[] { "a@example.com", "b@example.com" },
                BusinessDAL.GetTempMailingListDetails(user).Rows.Cast<DataRow>().Select(r => (string)r["Mailing_EmailID"]));
        }

        [Fact]
        public void PlaceIsSavedAndPlaceTypesAreListed()
        {
            BusinessDAL.InsertGooglePlaceResponseDetails(NewId(), "Bakery", "1 Main St", "Town", "bakery,store", "key", "ref");
            // The inserted types were "bakery,store", so the "cafe" entry comes from the existing
            // type list, not from this insert.
            Assert.Contains(BusinessDAL.GetGooglePlacesTypes().Rows.Cast<DataRow>(), r => (string)r["TypeName"] == "cafe");
        }

        [Fact]
        public void ReadsOfRowsNoMethodWritesComeBackEmpty()
        {
            // No DAL method writes reviews or profile photos.
            int user = NewId(), profile = NewProfile(user);
            // With no photos stored, the call must only complete without throwing.
            BusinessDAL.UpdatePhotoPrimaryflagByProfileID(profile, false, user);
            // A negative profile id matches no review.
            Assert.Empty(BusinessDAL.GetProfileReviewsByID(-profile).Rows.Cast<DataRow>());
            Assert.Empty(BusinessDAL.GetRiveiwsForUser(user).Rows.Cast<DataRow>());
            Assert.Empty(BusinessDAL.GetProfileReviewsForCategory("Retail", 0, user).Rows.Cast<DataRow>());
        }

        [Fact]
        public void ReadsThatNeedARowThrowWithoutOne()
        {
            // Profile id -1 has no row for the method to read, so it throws, as does
            // GetCreatedUser for user -1.
            Assert.Throws<Exception>(() => BusinessDAL.UpdateBusinessProfileDetails("x", "", "", "", "", "", "", "", "", "", "", "", "", "",
                0, -1, "", "", 0, 0, 0, "", 1));
            Assert.Throws<Exception>(() => BusinessDAL.GetCreatedUser(-1));
        }
    }
}
