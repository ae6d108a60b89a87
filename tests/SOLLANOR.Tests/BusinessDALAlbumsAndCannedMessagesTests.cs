/*
 * Integration tests that drive BusinessDAL, and CommonDAL once, against a live data store and
 * check each write through a separate read method. Each test makes its own user, profile or random
 * owner ID with the static helpers, so reads filtered by those IDs return only that test's rows.
 * The calls inside a test must run in the order shown, because each read depends on the writes
 * before it. Most checks compare named columns of the returned DataTable rows, and Single()
 * doubles as a check that exactly one row came back.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALAlbumsAndCannedMessagesTests
    {
        /// <summary>
        /// Shared by every test. Next(100000, 900000) gives owner, module and item IDs that no user
        /// row is created for.
        /// </summary>
        static readonly Random random = new Random();

        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so names and e-mail addresses differ
        /// on every run and lookups by them match a single row.
        /// </summary>
        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Returns the ID that AddBusinessUser gives the new user. The user name and e-mail are
        /// unique and the first name can be set, so a test can look for it in the FirstName column,
        /// as "Parent" is.
        /// </summary>
        static int NewUser(string first = "Ann") =>
            BusinessDAL.AddBusinessUser("u" + Unique(), "pw", Unique() + "@example.com", first, "Lee", "q1", "a1", "q2", "a2", 2,
                true, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);

        /// <summary>
        /// Returns the new profile's ID. The name defaults to "Shop" plus a unique value, and the
        /// given user ID goes in the argument that reads such as GetCustomModulesByUserID later
        /// filter on.
        /// </summary>
        static int NewProfile(int user, string name = null) =>
            BusinessDAL.AddBusinessProfile(name ?? "Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St", "",
                "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Copies the rows into an array so that LINQ Single, Select and Empty can run on them.
        /// Single throws on zero or several rows.
        /// </summary>
        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void TheLaunchPlayIsKeptWithTheUser()
        {
            int user = NewUser();
            BusinessDAL.UpdateLaunchPlay(user, "Skip");
            // The play type is read back from the PlayType column of the user's details.
            Assert.Equal("Skip", BusinessDAL.GetUserDetailsByUserID(user).Rows[0]["PlayType"]);
        }

        [Fact]
        public void CustomModulesAndATabOfAModuleAreListed()
        {
            // The user is only a random ID. The profile is created for it.
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            // Of the two modules, only this one has the type "CustomModule", and its returned ID
            // is kept for the tab lookups.
            int custom = CommonDAL.InsertUserCustomModules(profile, user, user, 5, "/c.png", "Menu", true, DateTime.Now, DateTime.Now,
                DateTime.Now.AddYears(1), "CustomModule", "Paid", "/M.aspx", false, "Public", 0);
            CommonDAL.InsertUserCustomModules(profile, user, user, 1, "/b.png", "News", true, DateTime.Now, DateTime.Now,
                DateTime.Now.AddYears(1), "Bulletins", "Free", "/B.aspx", false, "Public", 0);

            // Single fails if the "Bulletins" module were also listed, so this shows that only
            // custom modules come back.
            Assert.Equal(custom, Rows(BusinessDAL.GetCustomModulesByUserID(user)).Single()["UserModuleID"]);
            Assert.Equal("Menu", Rows(BusinessDAL.GetTabDetailsByModule("CustomModule", custom, user)).Single()["TabName"]);
            // The same ID with another module type gives no tab, so the lookup matches on the type
            // as well as the ID.
            Assert.Empty(Rows(BusinessDAL.GetTabDetailsByModule("Bulletins", custom, user)));
        }

        [Fact]
        public void TheUsersWebLinksAreListedInTheirNewOrder()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            int first = BusinessDAL.CreateWebLinks(0, "Menu", "http://www.example.com/menu", user, user, 1, profile, 0);
            int second = BusinessDAL.CreateWebLinks(0, "Hours", "http://www.example.com/hours", user, user, 1, profile, 0);

            // Each order update returns 1. Afterwards the first link has order 2 and the second
            // has order 1.
            Assert.Equal(1, BusinessDAL.UpdateWebLinksOrder(first, 2, user));
            Assert.Equal(1, BusinessDAL.UpdateWebLinksOrder(second, 1, user));
            // The list is expected as second then first, so it follows the new order numbers and
            // not the order of creation.
            Assert.Equal(new object[] { second, first }, Rows(BusinessDAL.GetWebLinksByUserID(user)).Select(r => r["LinkID"]));
        }

        [Fact]
        public void ABrandedAppsStoreLinksAreReadUntilItIsDeleted()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            // An ID of 0 in the first argument makes a new record. Among the fields passed are the
            // iOS and Android store URLs and the QR code URL that are read back below.
            BusinessDAL.Insert_Update_AppProcessStatus(0, user, profile, "logo.png", "icon.png", "Long text", "Welcome", "Short",
                "Sample App", "shop", "https://apps.example.com/ios", "https://apps.example.com/android", "", "http://www.example.com",
                0, null, "store.png", "print.png", "bg.png", "https://qr.example.com/1");

            DataRow links = Rows(BusinessDAL.GetAppStoresLinks(profile)).Single();
            Assert.Equal(new object[] { "https://apps.example.com/ios", "https://apps.example.com/android", "https://qr.example.com/1" },
                new[] { links["IOS_URL"], links["Android_URL"], links["QRCode_Store_Url"] });

            // Deletes by the AppOrderStatusID taken from the row just read. The links then vanish
            // from the profile's list.
            BusinessDAL.DeleteBrandedAppById((int)links["AppOrderStatusID"]);
            Assert.Empty(Rows(BusinessDAL.GetAppStoresLinks(profile)));
        }

        [Fact]
        public void AProfileThatPaidForSubAppsIsListedWithItsOwner()
        {
            int user = NewUser("Parent"), profile = NewProfile(user);
            // The 5 in this position is the number of sub-apps, which is the argument that the
            // billing tests' Order helper varies.
            int order = BusinessDAL.InsertOrderDetails(profile, user, 1, 2, 120m, 20m, 100m, DateTime.Today, user, DateTime.Today,
                DateTime.Today.AddYears(1), 1, null, 5, 12, null, 90m, false, null, " ");
            // Paying the order is what makes the profile a parent, as the billing tests check
            // before and after payment.
            BusinessDAL.InsertTransaction(profile, user, order, 1, 20m, 100m, 120m, user, 12, DateTime.Today.AddYears(1),
                "Sub-apps", "", "4111111111111111", "Visa", "12/2030", "Ann", "Lee", "1 Main St", "", "Town", "ST", "12345",
                1, 12, 1001L, 2002L, "", "555-0100", "ann@example.com", "S1");

            // The list of parents holds other profiles too, so the row is picked by ProfileID
            // before its owner's UserID and FirstName are checked.
            DataRow parent = Rows(BusinessDAL.GetAllParentDetails()).Single(r => (int)r["ProfileID"] == profile);
            Assert.Equal(new object[] { user, "Parent" }, new[] { parent["UserID"], parent["FirstName"] });
        }

        [Fact]
        public void TheUsersWhoTookPartInAnApprovalAreListed()
        {
            // Three real users take part: the owner, a submitting associate and an approver. The
            // item is a random ID.
            int owner = NewUser(), associate = NewUser("Assoc"), approver = NewUser("Boss"), item = random.Next(100000, 900000);
            BusinessDAL.InsertApprovalProccessDetails("Please check", DateTime.Today, associate, "AS", owner, 0, "Submitted", "CustomModule",
                0, 0, item, "", 0);
            BusinessDAL.InsertApprovalProccessDetails("Fine", DateTime.Today, approver, "BO", owner, 0, "Approved", "CustomModule",
                0, 0, item, "", 0);

            // Both participants are expected, compared in ascending user ID order.
            Assert.Equal(new object[] { associate, approver }.OrderBy(x => x),
                Rows(BusinessDAL.GetAllPublishersofItem(owner, "CustomModule", item)).Select(r => r["UserID"]));
            // The associate is passed in and left out, so only the approver is listed to be
            // copied.
            Assert.Equal(approver, Rows(BusinessDAL.GetAllApproveRejectCCUsers(owner, item, "CustomModule", associate)).Single()["UserID"]);
        }

        [Fact]
        public void APrivateModulesGroupsAndTheirContactsAreListed()
        {
            int user = random.Next(100000, 900000), module = random.Next(100000, 900000);
            // Only "Team" is tied to the private module. "Clients" has an empty type and module 0.
            BusinessDAL.InsertContactGroupName(0, "Team", user, DateTime.Now, DateTime.Now, true, "", 0, "Private", module, false, false);
            BusinessDAL.InsertContactGroupName(0, "Clients", user, DateTime.Now, DateTime.Now, true, "", 0, "", 0, false, false);
            // Each contact's first name is the name of its group, so the FirstName read back tells
            // which group's contact was returned.
            foreach (string group in new[] { "Team", "Clients" })
                BusinessDAL.AddBusinessContacts(group, "Lee", Unique() + "@example.com", "", "", "", "", "", "", "", "Manual", user,
                    DateTime.Now, group, "", 0);

            Assert.Equal("Team", Rows(BusinessDAL.GetUserContactGroupNamesForPrivateModule(user, "Private", module)).Single()["ContactGroupName"]);
            // With 0 and "All", only the contact in the private module's group ("Team") comes
            // back.
            Assert.Equal("Team", Rows(BusinessDAL.GetAllUserContactsForPrivateModule(user, 0, "All", module)).Single()["FirstName"]);
        }

        [Fact]
        public void ARegisteredPersonIsKnownToTheWebinar()
        {
            string email = Unique() + "@example.com";
            // An e-mail that is not registered gives an empty string.
            Assert.Equal("", BusinessDAL.CheckValidUserForWebnair(email, 1));

            Assert.True(BusinessDAL.InsertWebnairUser(1, email, "Ann", "Lee", "555-0100") > 0);

            // The upper-cased address still matches, so the e-mail check ignores case.
            Assert.Equal("Registered", BusinessDAL.CheckValidUserForWebnair(email.ToUpperInvariant(), 1));
            // Registration is per webinar, and the same address is unknown to webinar 2.
            Assert.Equal("", BusinessDAL.CheckValidUserForWebnair(email, 2));
            // Webinar 1 must exist in the store with the title "Getting Started".
            DataRow webinar = Rows(BusinessDAL.GetWebnairDetails(1)).Single();
            Assert.Equal("Getting Started", webinar["Title"]);
            Assert.True((int)webinar["RegisteredUsers"] > 0);
        }

        [Fact]
        public void AProfilesBackgroundImageIsSavedAndTouched()
        {
            int profile = NewProfile(random.Next(100000, 900000));
            // There are no asserts. The test passes as long as none of the three calls throws.
            BusinessDAL.SaveProfileBGImage(profile, true, 1);
            BusinessDAL.SaveProfileBGImage(profile, false, 2);
            BusinessDAL.UpdateModifieddateforBGImages(profile);
        }

        [Fact]
        public void DefaultAlbumsAreMadeOnceAndAnAlbumIsAddedAndRenamed()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            BusinessDAL.InsertDefaultAlbums(profile, user);
            // The second call must add nothing, because each Single below fails if a root album
            // were duplicated.
            BusinessDAL.InsertDefaultAlbums(profile, user);
            int root = (int)Rows(BusinessDAL.GetRootAlbumDetailsByGallerType(profile, "Gallery")).Single()["AlbumID"];
            // The Gallery and FanPage root albums are separate albums.
            Assert.NotEqual(root, Rows(BusinessDAL.GetRootAlbumDetailsByGallerType(profile, "FanPage")).Single()["AlbumID"]);

            // An album ID of 0 inserts and returns the new ID. Passing that ID back updates the
            // album and returns the same ID.
            int album = BusinessDAL.Insert_Update_AlbumDetails(0, profile, user, "Summer", "summer1", "Gallery");
            Assert.Equal(album, BusinessDAL.Insert_Update_AlbumDetails(album, profile, user, "Summer 2030", "summer1", "Gallery"));

            Assert.Equal("Summer 2030", Rows(BusinessDAL.GetAlbumDetailsByAlbumID(album)).Single()["AlbumName"]);
            // The active gallery list gives the root album before the new one.
            Assert.Equal(new object[] { root, album }, Rows(BusinessDAL.GetActiveAlbumsByGalleryType(profile, "Gallery")).Select(r => r["AlbumID"]));
        }

        [Fact]
        public void AnAlbumsImagesAreOrderedCaptionedAndRemovedWithIt()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            int album = BusinessDAL.Insert_Update_AlbumDetails(0, profile, user, "Trip", "trip1", "Gallery");
            BusinessDAL.InsertGalleryImages("a.jpg", "a1.jpg", "Beach", album, 1, user);
            BusinessDAL.InsertGalleryImages("b.jpg", "b1.jpg", "Hill", album, 2, user);
            // The IDs are kept in list order: ids[0] is "Beach" with order 1 and ids[1] is "Hill"
            // with order 2.
            int[] ids = Rows(BusinessDAL.GetGalleryImagesByAlbumID(album)).Select(r => (int)r["ImgID"]).ToArray();

            // In "Insert" mode, order 2 is already taken in the album, giving 1. In "Update" mode
            // the image's own order is not counted, giving 0.
            Assert.Equal(1, BusinessDAL.CheckingExistedImgOrderNo(0, 2, album, "Insert"));
            Assert.Equal(0, BusinessDAL.CheckingExistedImgOrderNo(ids[1], 2, album, "Update"));
            // Mode "OrderNo" sets Hill's order to 0. Mode "ImgCaption" then sets only the caption,
            // and its 9 is not applied, since OrderNo reads back as 0.
            BusinessDAL.Update_ImgOrderNo_ImgCaption(ids[1], 0, "", "OrderNo");
            BusinessDAL.Update_ImgOrderNo_ImgCaption(ids[1], 9, "Hilltop", "ImgCaption");
            // Hill, with order 0, now sorts before Beach, with order 1.
            DataRow first = Rows(BusinessDAL.GetGalleryImagesByAlbumID(album))[0];
            Assert.Equal(new object[] { ids[1], 0, "Hilltop" }, new[] { first["ImgID"], first["OrderNo"], first["ImgCaption"] });

            BusinessDAL.DeleteGalleryImagesbyImgID(ids[1]);
            Assert.Equal(ids[0], Rows(BusinessDAL.GetGalleryImagesByAlbumID(album)).Single()["ImgID"]);
            // Deleting the album also removes its remaining image, as the last assert shows.
            BusinessDAL.DeleteAlbum(album);
            Assert.Empty(Rows(BusinessDAL.GetAlbumDetailsByAlbumID(album)));
            Assert.Empty(Rows(BusinessDAL.GetGalleryImagesByAlbumID(album)));
        }

        [Fact]
        public void ACannedMessageIsSavedChangedAndDeleted()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            // An ID of 0 inserts and returns the new ID. The same ID passed back updates the text
            // and returns that ID.
            int id = BusinessDAL.InsertCannedMessage(0, profile, user, "We are open", user, user, DateTime.Now, DateTime.Now, false);
            Assert.Equal(id, BusinessDAL.InsertCannedMessage(id, profile, user, "We are closed", user, user, DateTime.Now, DateTime.Now, false));

            // This read returns a DataSet, and the message is in its first table.
            Assert.Equal("We are closed", BusinessDAL.GetMessageByCannedID(id).Tables[0].Rows[0]["MessageText"]);
            Assert.Equal(id, Rows(BusinessDAL.GetAllCannedMessages(profile)).Single()["CannedMessageID"]);

            // The same call with the last flag set to true takes the message out of the profile's
            // list.
            BusinessDAL.InsertCannedMessage(id, profile, user, "We are closed", user, user, DateTime.Now, DateTime.Now, true);
            Assert.Empty(Rows(BusinessDAL.GetAllCannedMessages(profile)));
        }

        [Fact]
        public void ABannerAdHiddenFromTheAppIsLeftOutOfTheLiteList()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            BusinessDAL.Insert_BannerAds(0, profile, user, "http://www.example.com/a", 1, "5", true, user);
            BusinessDAL.Insert_BannerAds(0, profile, user, "http://www.example.com/b", 2, "5", true, user);
            // With false, the full list is returned, and it holds both ads.
            int[] ads = Rows(BusinessDAL.GetUserBannerAds(profile, false)).Select(r => (int)r["BannerAdId"]).ToArray();
            Assert.Equal(2, ads.Length);

            BusinessDAL.UpdateBannerAdAppDisplay(ads[0], false, user);
            // Once the first ad is hidden from the app, the list read with true leaves it out,
            // while the full list still has both.
            Assert.Equal(ads[1], Rows(BusinessDAL.GetUserBannerAds(profile, true)).Single()["BannerAdId"]);
            Assert.Equal(2, BusinessDAL.GetUserBannerAds(profile, false).Rows.Count);
        }

        [Fact]
        public void EditingAnUnknownAlbumOrMessageGivesZero()
        {
            // Gives 2,000,000,001 to 2,099,999,999, which stays below int.MaxValue
            // (2,147,483,647). Updating an ID that does not exist returns 0.
            int unknown = 2000000000 + random.Next(1, 100000000);
            Assert.Equal(0, BusinessDAL.Insert_Update_AlbumDetails(unknown, 1, 1, "A", "a", "Gallery"));
            Assert.Equal(0, BusinessDAL.InsertCannedMessage(unknown, 1, 1, "T", 1, 1, DateTime.Now, DateTime.Now, false));
        }
    }
}
