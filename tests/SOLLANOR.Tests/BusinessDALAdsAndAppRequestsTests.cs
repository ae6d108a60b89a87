/*
 * Exercises BusinessDAL for sponsor and banner ads, branded app requests, pushes, SMS opt-ins,
 * upgrades, web links, approvals, the activity log, recurring orders and invoices. Facts create
 * real users and profiles where rows are read back, and use random ids where no such row is
 * needed. Several writes return no id, so the new row is found by searching. SponsorAd takes the
 * user's highest ad id, the banner fact searches back from that marker, and LatestRequest finds
 * the newest branded app request by doubling and then halving. A few facts assert nothing and pass
 * as long as the calls don't throw.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALAdsAndAppRequestsTests
    {
        /// <summary>
        /// Random.Next(100000, 900000) gives ids from 100000 to 899999, since the upper bound is
        /// exclusive.
        /// </summary>
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// The free flag is the last argument. A null name becomes "u" plus a GUID, and the email
        /// is always fresh.
        /// </summary>
        static int NewUser(bool free, string name = null) =>
            BusinessDAL.AddBusinessUser(name ?? "u" + Unique(), "pw", Unique() + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                true, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", free);

        static int NewProfile(int user, string name = null) =>
            BusinessDAL.AddBusinessProfile(name ?? "Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St", "",
                "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        /// <summary>
        /// Insert_SponsorAds returns nothing, so the new ad's id is the largest BannerAdId among
        /// this user's sponsor ads. The user is new, so that is the ad just saved; Max throws if
        /// the insert added no row.
        /// </summary>
        static int SponsorAd(int profile, int user)
        {
            BusinessDAL.Insert_SponsorAds(0, profile, user, "http://www.example.com/s", 1, "10", false, user, false);
            return Rows(BusinessDAL.GetSponsorAdUsers()).Where(r => (int)r["UserID"] == user).Max(r => (int)r["BannerAdId"]);
        }

        [Fact]
        public void ASponsorAdIsSavedShownInTheAppAndDeleted()
        {
            int user = NewUser(false), profile = NewProfile(user);
            // A new user has no sponsor ad yet, so the check starts out false.
            Assert.False(BusinessDAL.CheckingIsSponsorForBannerAds(user));
            int ad = SponsorAd(profile, user);
            Assert.True(BusinessDAL.CheckingIsSponsorForBannerAds(user));

            // Passing the existing ad id makes this call edit that ad instead of adding one,
            // changing its URL and time span.
            BusinessDAL.Insert_SponsorAds(ad, profile, user, "http://www.example.com/t", 1, "20", false, user, false);
            // The profile id goes in as a string; AProfileIdThatIsNotANumberIsRefusedBeforeTheCall
            // shows that a non-numeric one throws.
            BusinessDAL.UpdateSponsorAdAppDisplay(ad, true, user, true, 3, profile.ToString());
            DataRow row = Rows(BusinessDAL.GetBannerAdById(ad)).Single();
            Assert.Equal(new object[] { "http://www.example.com/t", "20", true, true, 3 },
                new[] { row["HyperlinkUrl"], row["AdTimeSpan"], row["IsAppDisplay"], row["IsAdMob"], row["OrderNo"] });

            BusinessDAL.UpdateSponsorAdDelete(ad, user);
            Assert.Empty(Rows(BusinessDAL.GetBannerAdById(ad)));
            // After the delete the ad no longer reads back, and the user stops counting as a
            // sponsor.
            Assert.False(BusinessDAL.CheckingIsSponsorForBannerAds(user));
        }

        [Fact]
        public void ABannerAdIsSavedEditedAndDeleted()
        {
            int user = NewUser(false), profile = NewProfile(user);
            BusinessDAL.Insert_BannerAds(0, profile, user, "http://www.example.com/a", 2, "5", true, user);
            // The banner's id comes before that of the sponsor ad saved after it (they share one table).
            int marker = SponsorAd(profile, user);
            // Range(marker - 50, 50) covers marker - 50 up to marker - 1; Reverse starts the
            // search just below the marker, at the newest candidate. If more than 50 other rows
            // were written in between, First throws.
            int ad = Enumerable.Range(marker - 50, 50).Reverse()
                .First(id => Rows(BusinessDAL.GetBannerAdById(id)).Any(r => (int)r["ProfileId"] == profile));

            BusinessDAL.Insert_BannerAds(ad, profile, user, "http://www.example.com/b", 4, "8", false, user);
            DataRow row = Rows(BusinessDAL.GetBannerAdById(ad)).Single();
            // IsSponsor false separates this banner from the sponsor ads kept in the same table.
            Assert.Equal(new object[] { "http://www.example.com/b", 4, false, false },
                new[] { row["HyperlinkUrl"], row["OrderNo"], row["IsAppDisplay"], row["IsSponsor"] });

            BusinessDAL.UpdateBannerAdDelete(ad, user);
            Assert.Empty(Rows(BusinessDAL.GetBannerAdById(ad)));
        }

        [Fact]
        public void AProfileIdThatIsNotANumberIsRefusedBeforeTheCall()
        {
            // A non-numeric profile id string must make the method throw a plain Exception.
            Assert.Throws<Exception>(() => BusinessDAL.UpdateSponsorAdAppDisplay(1, true, 1, false, 1, "abc"));
        }

        [Fact]
        public void SilentPushesAreQueued()
        {
            int profile = random.Next(100000, 900000);
            // There are no assertions: two queued pushes with different types and actions pass as
            // long as neither call throws.
            BusinessDAL.Insert_SilentPushMessages(profile, DateTime.Now, false, 0, "Bulletin", "Publish");
            BusinessDAL.Insert_SilentPushMessages(profile, DateTime.Now, false, 7, "Survey", "Delete");
        }

        [Fact]
        public void AnInvitationsButtonIsReadOnlyForItsDevice()
        {
            string device = Unique();
            int invitation = PrivateModuleDAL.Insert_Update_Invitation(random.Next(100000, 900000), "Pending", "dev", device, "1234",
                "Android", 0, random.Next(100000, 900000), random.Next(100000, 900000), "555-0101", "PrivateCall");

            // The button type saved with the invitation reads back only together with the device
            // id it was saved for.
            Assert.Equal("PrivateCall", Rows(BusinessDAL.GetButtonDetails(invitation, device)).Single()["ButtonType"]);
            Assert.Empty(Rows(BusinessDAL.GetButtonDetails(invitation, Unique())));
        }

        [Fact]
        public void AProfileReadsBackByItsId()
        {
            string name = "Shop" + Unique();
            int profile = NewProfile(NewUser(false), name);
            Assert.Equal(name, Rows(BusinessDAL.GetBusinessProfileByProfileID(profile)).Single()["ProfileName"]);
        }

        static DataRow[] Statuses(int request) => Rows(BusinessDAL.GetAppOrderStatusByBrandedAppRequestID(request));

        // Requests are numbered from 1 without gaps: the highest number in use, by halving.
        static int LatestRequest()
        {
            // Doubling phase: high doubles while request number high exists, so low always holds a
            // number known to exist (0 at the start) and high one known to be missing. Example
            // with latest 5: 1, 2 and 4 exist and 8 does not, giving low 4 and high 8; mid 6 is
            // missing, so high becomes 6; mid 5 exists, so low becomes 5; the gap is now 1 and 5
            // is returned. With no requests at all the result is 0.
            int low = 0, high = 1;
            while (Statuses(high).Any(r => r["RequestAction"] != DBNull.Value)) { low = high; high *= 2; }
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (Statuses(mid).Any(r => r["RequestAction"] != DBNull.Value)) low = mid; else high = mid;
            }
            return low;
        }

        [Fact]
        public void ABrandedAppRequestIsSavedAndItsStatusChanged()
        {
            int user = NewUser(false), profile = NewProfile(user), order = random.Next(100000, 900000);
            BusinessDAL.Insert_Update_BrandedAppRequest(0, order, user, profile, "logo.png", "icon.png", "An app", "Welcome", "Short",
                "Sample App", "news", "", 6, null, "Submit", "", "", "", "", "", "", "", "store.png", "print.png", "back.png");
            // Select is lazy, so LatestRequest runs again for each i. The search steps back up to
            // 50 requests to find the one for this random order id.
            int request = Enumerable.Range(0, 50).Select(i => LatestRequest() - i)
                .First(id => Statuses(id).Any(r => (int)r["BrandedApp_OrderID"] == order));
            DataRow row = Statuses(request).Single();
            // Status 6 reads back as "Update Requested", and Assigned_CS is DBNull because null
            // was passed for it.
            Assert.Equal(new object[] { 6, "Update Requested", DBNull.Value }, new[] { row["StatusID"], row["StatusName"], row["Assigned_CS"] });

            // The found request id makes this an update; most fields are null and only the status
            // columns are checked. Status 3 reads back as "In Design", with assignee 9 and action
            // "Assign".
            BusinessDAL.Insert_Update_BrandedAppRequest(request, order, user, profile, null, null, null, null, null, null, null, null,
                3, 9, "Assign", "Logo too small", null, null, null, null, null, null, null, null, null);
            row = Statuses(request).Single();
            Assert.Equal(new object[] { 3, "In Design", 9, "Assign" },
                new[] { row["StatusID"], row["StatusName"], row["Assigned_CS"], row["RequestAction"] });
        }

        [Fact]
        public void AUniqueProfileCodeIsMade()
        {
            string code = (string)Rows(BusinessDAL.GetUniqueProfileID()).Single()["UniqueProfileID"];
            // The generated code is always eight characters long.
            Assert.Equal(8, code.Length);
        }

        [Fact]
        public void OnlyContactsThatTakeTextsCountAsSmsOptIns()
        {
            int profile = random.Next(100000, 900000), module = random.Next(100000, 900000);
            // Three contacts go in: a phone without text opt-in, a phone with it, and no phone at
            // all. The last argument carries the opt-in flag, and only the second contact counts,
            // so the total for the random profile is 1.
            foreach (var c in new[] { Tuple.Create("555-0102", false), Tuple.Create("555-0103", true), Tuple.Create("", false) })
                AddOnDAL.InsertUpdateContacts(0, "Ann", "Doe", Unique() + "@example.com", "Co", "1 Main St", "Town", "ST", "12345", "",
                    c.Item1, "", true, false, module, profile, 1, 1, "", "", true, c.Item2);
            Assert.Equal(1, BusinessDAL.GetCallTotalSMSOptIns(profile));
        }

        [Fact]
        public void AFreeAccountIsOfferedTheUpgradeAndItsNameIsTaken()
        {
            string name = "u" + Unique();
            int free = NewProfile(NewUser(true, name)), paid = NewProfile(NewUser(false));

            // Only the profile whose user was made with the free flag is listed for upgrade and
            // shown the message (1); the paid one gives 0. The name check ignores case, is tied to
            // the country "US", and gives 0 for a name never saved.
            Assert.Equal(name, Rows(BusinessDAL.GetISAUpgradeUsers(free)).Single()["UserName"]);
            Assert.Equal(1, BusinessDAL.ShowMessageForISAUpgrade(free));
            Assert.Equal(0, BusinessDAL.ShowMessageForISAUpgrade(paid));
            Assert.Equal(1, BusinessDAL.CheckUserNameandDomainForUpgradeUser(name.ToUpperInvariant(), "Police", "US"));
            Assert.Equal(0, BusinessDAL.CheckUserNameandDomainForUpgradeUser(name, "Police", "CA"));
            Assert.Equal(0, BusinessDAL.CheckUserNameandDomainForUpgradeUser("u" + Unique(), "Police", "US"));
        }

        [Fact]
        public void ACategorysWebLinksAreListed()
        {
            int user = NewUser(false), profile = NewProfile(user), category = random.Next(100000, 900000);
            // An id of 0 creates the link and returns its LinkID; the category is random, so only
            // this link should come back.
            int link = BusinessDAL.CreateWebLinks(0, "Menu", "http://www.example.com/menu", user, user, 1, profile, category);
            Assert.Equal(link, Rows(BusinessDAL.GetWebLinksByCategoryID(category)).Single()["LinkID"]);
        }

        [Fact]
        public void AnApprovalStepIsRecorded()
        {
            // There are no assertions: an approval and a rejection, with differing optional
            // values, pass as long as neither call throws.
            BusinessDAL.InsertApprovalProccessDetails("Looks good", DateTime.Now, 1, "AL", null, 5, "Approve", "Survey", 0, 0, 0, "", 0);
            BusinessDAL.InsertApprovalProccessDetails("Fix dates", DateTime.Now, 1, "AL", 2, 0, "Reject", "Event", 0, 9, 0, "Public", 0);
        }

        [Fact]
        public void TheActivityLogIsPagedLatestFirstAndAnEntryReadsBack()
        {
            int user = NewUser(false), profile = random.Next(100000, 900000);
            // Entries are written three, two and then one day back, so the write order is the
            // reverse of the date order.
            for (int day = 3; day >= 1; day--)
                CommonDAL.InsertUserActivityLog("Step " + day, "/Page" + day + ".aspx", user, profile, DateTime.Today.AddDays(-day), user);

            // Rows 1 to 2 come back as Step 1 then Step 2, so the newest date comes first whatever
            // the write order; rows 3 to 4 hold only Step 3, so the bounds act as inclusive row
            // numbers.
            DataRow[] page = Rows(BusinessDAL.getManageContentActivityLogs("Police", 1, 2, profile));
            Assert.Equal(new[] { "Step 1", "Step 2" }, page.Select(r => (string)r["Description"]));
            Assert.Equal("Step 3", Rows(BusinessDAL.getManageContentActivityLogs("Police", 3, 4, profile)).Single()["Description"]);

            // The ActivityID from the page row reads back with its navigation link and the first
            // name of the logging user, "Ann" as set in NewUser.
            DataRow entry = Rows(BusinessDAL.GetManageLogByActivityID((int)page[1]["ActivityID"], "example.com")).Single();
            Assert.Equal(new object[] { "/Page2.aspx", "Ann" }, new[] { entry["NavigationLink"], entry["FirstName"] });
        }

        [Fact]
        public void ARecurringOrdersNewTermsReadBack()
        {
            int user = random.Next(100000, 900000), profile = random.Next(100000, 900000);
            // The twelfth argument, 4, is the request type: the query for type 4 finds this order,
            // and the query for type 1 finds nothing.
            int order = BusinessDAL.InsertOrderDetails(profile, user, 1, 2, 120m, 20m, 100m, DateTime.Today, user, DateTime.Today,
                DateTime.Today.AddYears(1), 4, null, null, 12, null, 90m, false, null, " ");
            DateTime renewal = DateTime.Today.AddMonths(6);
            // The new discount, billable amount, renewal date, code and period all read back on
            // the same order row.
            BusinessDAL.UpdateRecurringDetails(order, 5m, 95m, 100m, user, renewal, "SAMPLE10", 6);

            DataRow row = Rows(BusinessDAL.GetOrderDetailsByProfileID_RequestType(profile, 4)).Single();
            Assert.Equal(new object[] { order, 5m, 95m, renewal, "SAMPLE10", 6 }, new[] { row["OrderDetailsID"], row["Discount_Amount"],
                row["Billable_Amount"], row["Renewal_Date"], row["Discount_Code"], row["Subscription_Period"] });
            Assert.Empty(Rows(BusinessDAL.GetOrderDetailsByProfileID_RequestType(profile, 1)));
        }

        [Fact]
        public void AnInvoiceCarriesTheBillingDetailsSavedForIt()
        {
            int user = NewUser(false), profile = NewProfile(user);
            // Subscription type 3 is what makes the invoice show SubName "Premium".
            BusinessDAL.AddBusinessProfileOrder(profile, user, 3, 199m, 0m, 0m, "", 0m, 199m, 0m, 199m, 12, "2024-01-01", "2024-12-31",
                "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111", "Ann", "Lee", 12, 2030, "123", "Visa", false);
            // A billing id of 0 creates the billing row; passing back its BillingInfoID updates
            // that same row, so Single() still holds and the new address and city read back.
            BusinessDAL.InsertUpdateBillingInfo("Ann", "Lee", "ann@example.com", "1 Main St", "", "Capital", "Town", "12345", user, profile, 0, 0);
            DataRow invoice = Rows(BusinessDAL.GetInvoiceDetailsbyUserID(user)).Single();
            Assert.Equal(new object[] { "Premium", "ann@example.com", "Town" }, new[] { invoice["SubName"], invoice["MailID"], invoice["City"] });

            BusinessDAL.InsertUpdateBillingInfo("Ann", "Lee", "ann@example.com", "2 Main St", "", "Capital", "City", "12345", user, profile,
                (int)invoice["BillingInfoID"], 0);
            invoice = Rows(BusinessDAL.GetInvoiceDetailsbyUserID(user)).Single();
            Assert.Equal(new object[] { "2 Main St", "City" }, new[] { invoice["Address1"], invoice["City"] });
        }
    }
}
