/*
 * Tests the stored social-media links for auto-sharing against a live database. Each test uses
 * fresh random profile and user ids and GUID-based account and page ids, so reads see only its own
 * rows. Saving the same account or page twice replaces the stored tokens rather than adding rows.
 * Reads go through the profile id, while unlinking and the Twitter flag go through the user id.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class SocialMediaAutoShareDALTests
    {
        static readonly Random random = new Random();

        /// <summary>
        /// Starts at one million and stays below int.MaxValue.
        /// </summary>
        static int NewId() => random.Next(1000000, int.MaxValue);

        /// <summary>
        /// "fb" plus 32 hex digits gives an account or page id no other test shares.
        /// </summary>
        static string NewFbId() => "fb" + Guid.NewGuid().ToString("N");

        [Fact]
        public void FacebookAccountAndPagesAreStoredAndReadBack()
        {
            int profile = NewId(), user = NewId();
            string fb = NewFbId(), page = NewFbId();
            SocialMediaAutoShareDAL.InsertFacebookProfileDate(profile, user, user, "Ann", fb, "ut1", "at1", true, false);
            // Saving the same account again with new tokens updates it, and Single below confirms
            // that one row remains.
            SocialMediaAutoShareDAL.InsertFacebookProfileDate(profile, user, user, "Ann", fb, "ut2", "at2", true, false);
            SocialMediaAutoShareDAL.InsertFacebookPagesData(page, "Ann's page", fb, "pt1", false, profile);
            // The page is saved twice as well, and the newest page token is the one returned.
            SocialMediaAutoShareDAL.InsertFacebookPagesData(page, "Ann's page", fb, "pt2", false, profile);

            // Account and page are read back together as one joined row.
            DataRow row = SocialMediaAutoShareDAL.GetExistingUserData(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal("ut2", row["UserToken"]);
            Assert.Equal(page, row["PageId"]);
            Assert.Equal("pt2", SocialMediaAutoShareDAL.GetPageAccessTokenByPageID(page));
        }

        [Fact]
        public void DefaultWallIsSetOnTheAccountAndOnAPage()
        {
            int profile = NewId(), user = NewId();
            string fb = NewFbId(), page = NewFbId();
            SocialMediaAutoShareDAL.InsertFacebookProfileDate(profile, user, user, "Bo", fb, "ut", "at", false, false);
            SocialMediaAutoShareDAL.InsertFacebookPagesData(page, "Bo's page", fb, "pt", false, profile);

            // "Profile" marks the account itself as the default wall and needs no page id. "Page"
            // marks the given page.
            SocialMediaAutoShareDAL.SetDefaultFBWall(fb, true, "Profile", null);
            SocialMediaAutoShareDAL.SetDefaultFBWall(fb, true, "Page", page);

            DataRow row = SocialMediaAutoShareDAL.GetExistingUserData(profile).Rows[0];
            Assert.True((bool)row["IsDefault"]);
            Assert.True((bool)row["PageIsDefault"]);
        }

        [Fact]
        public void TwitterAccountIsStoredReplacedAndItsFlagSet()
        {
            int profile = NewId(), user = NewId();
            SocialMediaAutoShareDAL.InsertTwitterData("tok1", "111", "ann", true, user, user, profile);
            // A second save for the same profile replaces the token and pin instead of adding a
            // row.
            SocialMediaAutoShareDAL.InsertTwitterData("tok2", "222", "ann", true, user, user, profile);
            // The flag is set through the user id, yet it shows on the row read back by profile,
            // which ends up with IsAutoPost false.
            SocialMediaAutoShareDAL.SetDefaultTwitterWall(user, false);

            DataRow row = SocialMediaAutoShareDAL.GetTwitterDataByUserID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal("tok2", row["AccessToken"]);
            Assert.Equal("222", row["Pin"]);
            Assert.False((bool)row["IsAutoPost"]);
        }

        [Fact]
        public void UnlinkingAMediumRemovesOnlyThatMediumsData()
        {
            int profile = NewId(), user = NewId();
            string fb = NewFbId(), page = NewFbId();
            SocialMediaAutoShareDAL.InsertFacebookProfileDate(profile, user, user, "Cy", fb, "ut", "at", true, true);
            SocialMediaAutoShareDAL.InsertFacebookPagesData(page, "Cy's page", fb, "pt", true, profile);
            SocialMediaAutoShareDAL.InsertTwitterData("tok", "1", "cy", true, user, user, profile);

            // Unlinking Facebook clears the account and its pages; the page token lookup then
            // gives an empty string. The Twitter row is untouched until Twitter is unlinked.
            SocialMediaAutoShareDAL.DeleteSocialMediaData(user, "Facebook");
            Assert.Empty(SocialMediaAutoShareDAL.GetExistingUserData(profile).Rows.Cast<DataRow>());
            Assert.Equal("", SocialMediaAutoShareDAL.GetPageAccessTokenByPageID(page));
            Assert.Single(SocialMediaAutoShareDAL.GetTwitterDataByUserID(profile).Rows.Cast<DataRow>());

            SocialMediaAutoShareDAL.DeleteSocialMediaData(user, "Twitter");
            Assert.Empty(SocialMediaAutoShareDAL.GetTwitterDataByUserID(profile).Rows.Cast<DataRow>());
        }

        [Fact]
        public void SharedContentIsListedNewestFirst()
        {
            int user = NewId();
            // The share history is written through CommonDAL with the random id as both content
            // and user, at two different share times.
            CommonDAL.InsertUpdateAutoShareDetails("Bulletin", user, 1, new DateTime(2024, 1, 1), "Facebook", user);
            CommonDAL.InsertUpdateAutoShareDetails("Bulletin", user, 1, new DateTime(2024, 2, 1), "Twitter", user);
            DataTable history = SocialMediaAutoShareDAL.GetSharedMediaHistory(user);
            // The later Twitter share is listed before the earlier Facebook one.
            Assert.Equal(new[] { "Twitter", "Facebook" }, history.Rows.Cast<DataRow>().Select(r => (string)r["MediaType"]));
        }
    }
}
