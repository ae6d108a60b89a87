/*
 * Tests BusinessDAL's selected-tools, dashboard, profile-tab, add-on, inquiry and menu calls. Each
 * test works under ids drawn from NewId or a new profile, so its reads see only its own rows. Tool
 * selections are built through the Tools helper, saved, and read back; an upgrade is written
 * separately and read back through GetUpdatedSelectedToolsDetails. Several settings calls are made
 * twice with the same key to show that the second call updates the row instead of adding one. The
 * menu tests read seeded package menus and then their child links.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALToolsAndProfileTabsTests
    {
        static readonly Random random = new Random();

        /// <summary>
        /// Random is not thread-safe, so each draw takes a lock on the shared instance.
        /// </summary>
        static int NewId() { lock (random) return random.Next(100000, 900000); }

        static int NewProfile() =>
            BusinessDAL.AddBusinessProfile("Shop" + Guid.NewGuid().ToString("N"), "www.example.com", "b@example.com", "desc",
                "1 Main St", "", "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, NewId(), 0, "", 0);

        /// <summary>
        /// Builds a tool selection for a user with coupons on, 500 total emails and 100 selected,
        /// leaving the website flag and package number to the caller.
        /// </summary>
        static BusinessDAL.ToolsEntities Tools(int user, bool website, int package) =>
            new BusinessDAL.ToolsEntities { UserID = user, IsWebsite = website, IsCoupon = true, TotalEmails = 500, SelectedEmailsCount = 100, PackageNumber = package };

        static DateTime InDays(int days) => DateTime.Today.AddDays(days);

        [Fact]
        public void SelectedToolsAreSavedReadBackAndKeepOneRowAUser()
        {
            int user = NewId();
            BusinessDAL.InsertUserSelectedTools(Tools(user, true, 1));
            // A second save for the same user is expected to overwrite the first: one row remains,
            // with the website flag off and package 2.
            BusinessDAL.InsertUserSelectedTools(Tools(user, false, 2));

            DataRow row = BusinessDAL.GetSelectedToolsByUserID(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(false, row["IsWebsite"]);
            Assert.Equal(true, row["IsCoupon"]);
            Assert.Equal(2, row["Package_Number"]);
            // Plain selections leave the upgrade details empty; only UpdateNewlySelectedTools
            // fills them, as the next test shows.
            Assert.Empty(BusinessDAL.GetUpdatedSelectedToolsDetails(user).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AnUpgradeChangesTheToolsWithItsPrice()
        {
            int user = NewId();
            BusinessDAL.InsertUserSelectedTools(Tools(user, false, 1));
            var upgrade = Tools(user, true, 3);
            // Amount and Discount are strings on the entity; they read back as decimals 49.50 and
            // 5.
            upgrade.Amount = "49.50";
            upgrade.Discount = "5";
            BusinessDAL.UpdateNewlySelectedTools(upgrade);

            DataRow row = BusinessDAL.GetUpdatedSelectedToolsDetails(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(true, row["IsWebsite"]);
            Assert.Equal(3, row["Package_Number"]);
            Assert.Equal(49.50m, row["Total_Price"]);
            Assert.Equal(5m, row["Discount"]);
        }

        [Fact]
        public void TheEmailsLevelIsIncreased()
        {
            int user = NewId();
            BusinessDAL.InsertUserSelectedTools(Tools(user, true, 1));
            // Raising the level sets the selected email count to 2500 and the sub-cost to 19.99 on
            // the user's tools row.
            BusinessDAL.AddIncreasedEmailsLevel(2500, user, 19.99m, 12, 20);

            DataRow row = BusinessDAL.GetSelectedToolsByUserID(user).Rows[0];
            Assert.Equal(2500, row["Selected_EmailsCount"]);
            Assert.Equal(19.99m, row["SubCost"]);
        }

        [Fact]
        public void PricesAndPackageLabelsAreListed()
        {
            DataSet labels = BusinessDAL.GetPricingAndMultiToolLabels();
            // The result holds two tables: price labels such as "Website" first, then package
            // labels such as "Starter".
            Assert.Equal(2, labels.Tables.Count);
            Assert.Contains(labels.Tables[0].Rows.Cast<DataRow>(), r => (string)r["Label"] == "Website");
            Assert.Contains(labels.Tables[1].Rows.Cast<DataRow>(), r => (string)r["Label"] == "Starter");
        }

        [Fact]
        public void ATransactionIsRecorded()
        {
            // Record.Exception returns null when the call does not throw, so this only checks that
            // the insert completes.
            Assert.Null(Record.Exception(() => BusinessDAL.InsertTransactionDetails("status=ok&amount=10&id=" + Guid.NewGuid())));
        }

        [Fact]
        public void SocialNetworkLinksAreSavedOnTheProfile()
        {
            int profile = NewProfile();
            BusinessDAL.UpdateSocialNetworks(profile, "https://fb.example.com/a", "", "https://in.example.com/a", "", "", "https://ig.example.com/a", 1);

            DataRow row = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal("https://fb.example.com/a", row["FacebookLink"]);
            Assert.Equal("https://ig.example.com/a", row["InstagramLink"]);
        }

        [Fact]
        public void AReportsInquiryIsCheckedByItsNameAndEmail()
        {
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            Assert.Equal(0, BusinessDAL.CheckCredentials("Ann Lee", email));
            // The name is stored with a space on each side, yet "Ann Lee " still matches and the
            // email is compared without case, so both values are expected to be trimmed and
            // compared case-insensitively.
            BusinessDAL.InsertReportsInquiry(" Ann Lee ", email);

            Assert.Equal(1, BusinessDAL.CheckCredentials("Ann Lee ", email.ToUpper()));
            Assert.Equal(0, BusinessDAL.CheckCredentials("Ann Lee", "other" + email));
            // Both the name and the email must match; a different one of either gives 0.
            Assert.Equal(0, BusinessDAL.CheckCredentials("Bob", email));
        }

        [Fact]
        public void ANullNameFailsBeforeTheCheck()
        {
            // A null name is expected to end in an Exception thrown before any lookup.
            Assert.Throws<Exception>(() => BusinessDAL.CheckCredentials(null, "a@example.com"));
        }

        [Fact]
        public void TheFirstNameOfAGroupsContactIsFound()
        {
            string email = Guid.NewGuid().ToString("N") + "@example.com", group = "Reports" + Guid.NewGuid().ToString("N");
            BusinessDAL.AddBusinessContacts("Ann", "Lee", email, "", "", "", "", "", "", "", "web", NewId(), DateTime.Now, group, "", 0);

            // Returns 1 and gives the contact's first name through the out parameter when the
            // email belongs to the group.
            Assert.Equal(1, BusinessDAL.GetReportInquiryNameAndGroupID(email, group, out string name));
            Assert.Equal("Ann", name);
            Assert.Equal(0, BusinessDAL.GetReportInquiryNameAndGroupID(email, "Other" + group, out name));
            // With no match the result is 0 and the name is an empty string, not null.
            Assert.Equal("", name);
        }

        [Fact]
        public void DomainFlagsAreSetOnTheUser()
        {
            string name = "u" + Guid.NewGuid().ToString("N");
            int user = BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2, true,
                "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);
            BusinessDAL.UpdateDomainFlag(user, true, user);
            BusinessDAL.UpdateForwardDomainFlag(user, true);

            DataRow row = BusinessDAL.GetUserDetailsByUserID(user).Rows[0];
            Assert.Equal(true, row["DomainFlag"]);
            Assert.Equal(true, row["ForwardDomainFlag"]);
        }

        [Fact]
        public void BoughtAddOnsReadBackByTypeKindAndWhileInForce()
        {
            int profile = NewId(), user = NewId();
            // Two add-ons for the same profile and user: one valid for 30 more days, with type 7
            // and period 12, and one that expired yesterday, with type 8 and period 1.
            int current = BusinessDAL.Insert_UserAddOns(profile, user, 20m, 5m, 15m, 7, 12, 1001, 20m, 15m, 1, InDays(30));
            int expired = BusinessDAL.Insert_UserAddOns(profile, user, 10m, 0m, 10m, 8, 1, 1002, 10m, 10m, 2, InDays(-1));
            Assert.True(current > 0);
            Assert.NotEqual(current, expired);

            Assert.Equal(current, BusinessDAL.GetUserSubscriptionsByType(user, 7).Rows.Cast<DataRow>().Single()["UserSubscriptionID"]);
            // CheckPaidItems returns only add-ons still in force, so the expired one is left out.
            Assert.Equal(current, BusinessDAL.CheckPaidItems(profile).Rows.Cast<DataRow>().Single()["UserSubscriptionID"]);
            // GetItemsIDs filters on the kind passed in; kind 2 picks the expired type-8 add-on,
            // so this read does not filter on expiry.
            Assert.Equal(8, BusinessDAL.GetItemsIDs(profile, 2).Rows.Cast<DataRow>().Single()["SubscType"]);
        }

        [Fact]
        public void TheDashboardVideoCheckIsSetOnTheUsersSubscriptions()
        {
            int user = NewId();
            BusinessDAL.Insert_UserAddOns(NewId(), user, 20m, 0m, 20m, 3, 12, 1003, 20m, 20m, 1, InDays(30));
            BusinessDAL.UpdateDashbaordVideoCheck(user, true);

            Assert.Equal(true, BusinessDAL.GetUserSubscriptionsByType(user, 3).Rows[0]["IsDashboardVideoCheck"]);
        }

        [Fact]
        public void TheJoinMyMailingListTextIsSavedInTheSettings()
        {
            int profile = NewId();
            // The second save for the same profile replaces the text, leaving one settings row
            // that reads "Join our list".
            BusinessDAL.UpdateJoinMyMailingListText(profile, "Join us", 1);
            BusinessDAL.UpdateJoinMyMailingListText(profile, "Join our list", 1);

            DataRow row = BusinessDAL.GetProfileSettingsByprofileID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal("Join our list", row["JoinMyMailingListText"]);
        }

        [Fact]
        public void AnUnknownPromoCodeIsNotValid()
        {
            Assert.Equal(0, BusinessDAL.ValidatePromocode("X" + Guid.NewGuid().ToString("N")));
        }

        [Fact]
        public void DashboardSettingsAreSavedAndChanged()
        {
            int profile = NewId();
            var tools = new BusinessDAL.ToolsEntities { UserID = profile, IsWebsite = true, IsReports = true };
            // Saves dashboard settings for this id, passing two extra flags; the read back expects
            // IsMobileApp true as well as the entity's IsReports.
            BusinessDAL.InsertDashboardSettingsDtlst(tools, true, false, 1);
            DataRow row = BusinessDAL.GetDashboardSettingsDtls(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(true, row["IsReports"]);
            Assert.Equal(true, row["IsMobileApp"]);

            // On the second save TotalEmails carries the existing SettingsId, and that row is
            // expected to change in place, since Single still holds.
            tools.TotalEmails = (int)row["SettingsId"];
            tools.IsWebsite = false;
            BusinessDAL.InsertDashboardSettingsDtlst(tools, true, true, 1);
            row = BusinessDAL.GetDashboardSettingsDtls(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(false, row["IsWebsite"]);
            Assert.Equal(true, row["IsBulletins"]);
        }

        [Fact]
        public void ProfileTabsAreSavedRenamedAndListedInOrder()
        {
            int profile = NewId();
            BusinessDAL.Inser_Update_ProfileTabs(profile, 1, "About", "tabAbout", 2, 1);
            BusinessDAL.Inser_Update_ProfileTabs(profile, 2, "News", "tabNews", 1, 1);
            // Saving tab 1 again renames it instead of adding a row; the list is ordered by the
            // order number, so "News" (1) comes before "About Us" (2).
            BusinessDAL.Inser_Update_ProfileTabs(profile, 1, "About Us", "tabAbout", 2, 1);

            Assert.Equal(new[] { "News", "About Us" },
                BusinessDAL.GetProfileTabsByProfileID(profile).Rows.Cast<DataRow>().Select(r => (string)r["TabName"]));
        }

        [Fact]
        public void APagesMasterTabsAreListed()
        {
            Assert.Contains(BusinessDAL.GetProfileMastertabs("Profile").Rows.Cast<DataRow>(), r => (string)r["TabName"] == "About Us");
            Assert.Empty(BusinessDAL.GetProfileMastertabs("NoSuchPage").Rows.Cast<DataRow>());
        }

        [Fact]
        public void RemovingThePrimaryFlagOfAnUnknownPhotoChangesNothing()
        {
            // No photo has these random ids; the call is expected to complete without throwing.
            Assert.Null(Record.Exception(() => BusinessDAL.RemovePrimaryFlag(NewId(), 1, NewId(), 1)));
        }

        [Fact]
        public void DeletingAUsersTempMailingListRuns()
        {
            Assert.Null(Record.Exception(() => BusinessDAL.DeleteempMailingListDetails(NewId())));
        }

        [Fact]
        public void MenuLinksFollowThePackageLiteVersionAndParent()
        {
            Func<DataTable, string[]> names = t => t.Rows.Cast<DataRow>().Select(r => (string)r["MenuName"]).ToArray();
            // Package 1 shows two top menus and package 2 adds "Reports", but the lite flag
            // reduces package 2 to the same two.
            Assert.Equal(new[] { "Dashboard", "Content" }, names(BusinessDAL.GetPackageMenuLinks(1, false, "Police")));
            Assert.Equal(new[] { "Dashboard", "Content", "Reports" }, names(BusinessDAL.GetPackageMenuLinks(2, false, "Police")));
            Assert.Equal(new[] { "Dashboard", "Content" }, names(BusinessDAL.GetPackageMenuLinks(2, true, "Police")));

            // The second top menu, "Content", supplies the parent id for the child-link read.
            int content = (int)BusinessDAL.GetPackageMenuLinks(1, false, "Police").Rows[1]["MenuID"];
            Assert.Equal(new[] { "Bulletins", "Updates" }, names(BusinessDAL.GetChildMenuLinks(content)));
        }
    }
}
