/*
 * Integration tests of BusinessDAL's billing side: orders and payments, parent profiles, blocked
 * senders, time zones, subscriptions by end date, saved cards, custom form requests, store items,
 * packages, affiliate invitations and the branded app flag. The Order and Pay helpers make an
 * order with an optional sub-app count and then a transaction whose sales code can vary. Several
 * tests depend on reference data in the store, such as package 102, the "Pacific Time" zone, and
 * the store items and packages of "example.com", and compare exact lists of it.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALBillingAndOrdersTests
    {
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// Returns the new profile's ID, with a unique name unless one is given, owned by the given
        /// user ID.
        /// </summary>
        static int NewProfile(int user, string name = null) =>
            BusinessDAL.AddBusinessProfile(name ?? "Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St",
                "", "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// A null subApps makes an order without sub-apps. The fixed 100m is what reads back as
        /// Billable_Amount.
        /// </summary>
        static int Order(int profile, int user, int? subApps) =>
            BusinessDAL.InsertOrderDetails(profile, user, 1, 2, 120m, 20m, 100m, DateTime.Today, user, DateTime.Today,
                DateTime.Today.AddYears(1), 1, null, subApps, 12, null, 90m, false, null, " ");

        /// <summary>
        /// The sales code is the only argument that varies. Passing null makes the call throw (see
        /// ASalesCodeMustBeGivenWithAPayment).
        /// </summary>
        static int Pay(int profile, int user, int order, string salesCode) =>
            BusinessDAL.InsertTransaction(profile, user, order, 1, 20m, 100m, 120m, user, 12, DateTime.Today.AddYears(1),
                "Sub-apps", "", "4111111111111111", "Visa", "12/2030", "Ann", "Lee", "1 Main St", "", "Town", "ST", "12345",
                1, 12, 1001L, 2002L, "", "555-0100", "ann@example.com", salesCode);

        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void AnOrderedItemReadsBackForARepeatPurchase()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user);
            int order = Order(profile, user, null);
            Assert.True(order > 0);

            // The order is read back by its ID.
            DataRow item = BusinessDAL.GetSubscriptionByID(order).Rows.Cast<DataRow>().Single();
            Assert.Equal(profile, item["ProfileID"]);
            Assert.Equal(100m, item["Billable_Amount"]);
            // Package 102 is the "Standard" package that TheSitesPackagesAreListed expects.
            Assert.Equal(102, item["PackageID"]);
            Assert.Equal("", item["Discount_Code"]);
            // With no transaction made for the order, SalesCode reads back as DBNull.
            Assert.Equal(DBNull.Value, item["SalesCode"]);

            // These two writes have no asserts. The test passes if neither throws.
            BusinessDAL.InsertSMSAddons(profile, user, order, "Alerts", 500);
            BusinessDAL.InsertOrderPayment(order, 60m, 40m, "CHQ-" + order, user);
        }

        [Fact]
        public void AProfileBecomesAParentOnceItsSubAppsArePaid()
        {
            int user = random.Next(100000, 900000);
            string name = "Parent" + Unique();
            int profile = NewProfile(user, name);
            int order = Order(profile, user, 5);
            // Before payment, the profile is not counted as a parent even though it has 5
            // sub-apps.
            Assert.Equal(0, BusinessDAL.CheckParentProfileExists(name));

            Assert.True(Pay(profile, user, order, "S1") > 0);

            // The upper-cased name still matches, so the check ignores case.
            Assert.Equal(1, BusinessDAL.CheckParentProfileExists(name.ToUpperInvariant()));
            // Substring(6) drops the 6-letter "Parent" prefix and leaves the 32 hex digits. A
            // search on part of the name finds the profile.
            DataRow parent = Rows(BusinessDAL.GetParentProfiles(name.Substring(6))).Single();
            Assert.Equal(profile, parent["ProfileID"]);
        }

        [Fact]
        public void ASalesCodeMustBeGivenWithAPayment()
        {
            // Assert.Throws<Exception> passes only for that exact type, not a subclass, and the
            // message must contain "Object reference".
            var ex = Assert.Throws<Exception>(() => Pay(1, 1, 1, null));
            Assert.Contains("Object reference", ex.Message);
        }

        [Fact]
        public void ABlockedSenderIsListedUntilUnblocked()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user);
            string device = "dev-" + Unique();

            // Blocking returns 1 and unblocking returns 0. The block is keyed by device ID,
            // profile and module type.
            Assert.Equal(1, BusinessDAL.BlockUnBlockMessageSenders(device, profile, true, user, "PublicCall"));
            DataRow blocked = Rows(BusinessDAL.GetBlockedUsers(profile).Tables[0]).Single();
            Assert.Equal(device, blocked["DeviceID"]);
            Assert.Equal("PublicCall", blocked["ModuleType"]);

            Assert.Equal(0, BusinessDAL.BlockUnBlockMessageSenders(device, profile, false, user, "PublicCall"));
            Assert.Empty(Rows(BusinessDAL.GetBlockedUsers(profile).Tables[0]));
        }

        [Fact]
        public void BlockingTheSenderOfAnUnknownMessageBlocksNobody()
        {
            // Gives a message ID from int.MaxValue - 999 up to int.MaxValue, which is expected to
            // match no message. Both block methods then return 0.
            int message = int.MaxValue - random.Next(1000);
            Assert.Equal(0, BusinessDAL.BlockUnBlockMessageSenders(message, true, 1));
            Assert.Equal(0, BusinessDAL.BlockUnBlockSmartConnectSenders(message, true, 1));
        }

        [Fact]
        public void AProfileTakesATimeZoneOfItsCountry()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user);
            // The lookup takes the country's full name, but the rows carry "US" in CountryName.
            DataRow[] zones = Rows(BusinessDAL.GetTimeZones("United States"));
            Assert.All(zones, z => Assert.Equal("US", z["CountryName"]));
            int pacific = (int)zones.Single(z => (string)z["TimeZoneName"] == "Pacific Time")["TimeZoneID"];

            // A valid zone ID returns that zone's name and is stored on the profile.
            Assert.Equal("Pacific Time", BusinessDAL.UpdateTimeZoneID(profile, pacific));
            Assert.Equal(pacific, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["TimeZoneID"]);

            // An unknown zone gives no row, and the profile keeps its zone.
            Assert.Null(BusinessDAL.UpdateTimeZoneID(profile, -1));
            Assert.Equal(pacific, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["TimeZoneID"]);
        }

        [Fact]
        public void ASubscriptionIsListedByItsEndDateOncePaid()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user);
            // The 3 and the amounts 30m, 5m and 25m go into the subscription. 25m is what reads
            // back as BillAmount.
            int order = BusinessDAL.InsertUserSubscriptions(profile, user, 3, 30m, 5m, 25m, "1 Main St", "", "Town", "ST",
                "12345", "US", "4111111111111111", "Ann", "Lee", 12, 2030, "Visa", "123", "", true);
            Assert.True(order > 0);
            // The window runs from 2 days before to 2 days after the date three months from today,
            // so it holds the end date of a 3-month subscription started today.
            DateTime from = DateTime.Today.AddMonths(3).AddDays(-2), to = from.AddDays(4);
            Func<DataRow[]> listed = () =>
                Rows(BusinessDAL.GetProfileSubcriptonsByDates(from, to)).Where(r => (int)r["OrderID"] == order).ToArray();
            // An unpaid subscription is not listed, even inside the window.
            Assert.Empty(listed());

            // Approving the status is what lists the subscription by its end date.
            BusinessDAL.UpdateBusinessProfileStatus(order, profile, user, true, "approved");

            DataRow row = listed().Single();
            Assert.Equal(profile, row["ProfileID"]);
            Assert.Equal(25m, row["BillAmount"]);
        }

        [Fact]
        public void TheSitesDefaultTabsAreListed()
        {
            // The exact default tabs, in this order, for the site "example.com".
            Assert.Equal(new[] { "Bulletins", "Events" },
                Rows(BusinessDAL.GetDefaultProfileTabNames("example.com")).Select(r => (string)r["TabName"]));
        }

        [Fact]
        public void SavedCardsAreListedAndTheDefaultCardsBillingChanges()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user), order = Order(profile, user, null);
            // Both cards are saved as the default. The first has no order and payment profile ID
            // 11, and the second is tied to the order.
            BusinessDAL.Insert_CC_BillingDetails("4111111111111111", 1, 2030, true, "Ann", "Lee", "1 Main St", "", "Town",
                "ST", "US", "12345", 11L, 12L, "Visa", profile, 0, 123);
            BusinessDAL.Insert_CC_BillingDetails("5500000000000004", 2, 2031, true, "Ann", "Lee", "2 Side St", "", "Village",
                "ST", "US", "12345", 21L, 22L, "MasterCard", profile, order, 456);

            DataRow[] cards = Rows(BusinessDAL.GetAlternateCards(profile));
            // The list puts the MasterCard first. It alone is still the default, so saving a
            // second default card clears the first.
            Assert.Equal(new[] { "MasterCard", "Visa" }, cards.Select(c => (string)c["Card_Type"]));
            Assert.Equal(new[] { true, false }, cards.Select(c => (bool)c["IsDefault"]));
            // cards[1] is the Visa. Its stored billing holds the city "Town" and payment profile
            // ID 11.
            DataRow first = BusinessDAL.GetExistedPreferredDetails((int)cards[1]["ID"]).Rows[0];
            Assert.Equal("Town", first["City"]);
            Assert.Equal(11L, first["PaymentProfileID"]);

            // Returns 1 and changes the billing name and address.
            Assert.Equal(1, BusinessDAL.Update_CC_BillingDetails("Bob", "Ray", "3 New St", "Apt 4", "City", "NS", "54321", profile));

            // The order's card now shows the new name and address, while the Visa's city stays
            // "Town", so only the default card was changed.
            DataRow paid = Rows(BusinessDAL.GetSubcription_PaymentCardDetails(order)).Single();
            Assert.Equal("Bob", paid["FirstName"]);
            Assert.Equal("3 New St", paid["Address1"]);
            Assert.Equal("Town", BusinessDAL.GetExistedPreferredDetails((int)cards[1]["ID"]).Rows[0]["City"]);
        }

        [Fact]
        public void ACardNeedsItsNumber()
        {
            // A null card number yields SQL Server's message for a procedure parameter given no
            // value.
            var ex = Assert.Throws<Exception>(() => BusinessDAL.Insert_CC_BillingDetails(null, 1, 2030, true, "Ann", "Lee",
                "1 Main St", "", "Town", "ST", "US", "12345", 1L, 1L, "Visa", 1, 1, 123));
            Assert.Contains("expects parameter '@CC_Number'", ex.Message, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void ACustomFormRequestIsRecorded()
        {
            int user = random.Next(100000, 900000);
            int first = BusinessDAL.Insert_RequestCustomFormDetails("A sign-up form", "By Friday", "Volunteer Sign-up", 1, user);
            int second = BusinessDAL.Insert_RequestCustomFormDetails("A report form", "", "Incident Report", 1, user);
            Assert.True(first > 0);
            // Each request gets a new ID, larger than the one before.
            Assert.True(second > first);
        }

        [Fact]
        public void TheStoreListsItsItemsByCategoryAndProductType()
        {
            Assert.Equal(new[] { "500 SMS", "1000 SMS" }, Rows(BusinessDAL.GetStoreItems("SMS", "Addon")).Select(r => (string)r["ItemName"]));
            // A null product type lists the "Apps" items of every type.
            Assert.Equal(new[] { "Sub-app", "Branded App" }, Rows(BusinessDAL.GetStoreItems("Apps", null)).Select(r => (string)r["ItemName"]));
        }

        [Fact]
        public void TheSitesPackagesAreListed()
        {
            DataRow[] packages = Rows(BusinessDAL.GetPackageTypes("example.com"));
            // The site's three packages, in order. The second, "Standard", has ID 102.
            Assert.Equal(new[] { "Starter", "Standard", "Premium" }, packages.Select(r => (string)r["Description"]));
            Assert.Equal(102, packages[1]["PackageID"]);
        }

        [Fact]
        public void AnAffiliateSeesTheInvitationThatBroughtItIn()
        {
            int user = random.Next(100000, 900000);
            string inviterName = "Inviter" + Unique(), lead = Unique();
            int inviter = NewProfile(user, inviterName);
            // Returns the invited profile's ID. The inviting profile's ID and the lead's unique
            // value are passed last.
            int invited = BusinessDAL.InsertAfflicateInvitationRecord("Lead" + Unique(), "www.lead.com", Unique() + "@example.com",
                "d", "1 Side St", "", "Town", "ST", "US", "Retail", false, "12345", "555-0111", "", "", "", "Pending", 1, user, 0,
                inviter, lead);

            // The invitation is found by the invited profile and names its inviter and lead.
            DataRow invitation = Rows(BusinessDAL.GetAffilatesInvitationDetailsbyPID(invited)).Single();
            Assert.Equal(inviterName, invitation["ProfileName"]);
            Assert.Equal(lead, invitation["UniqueID"]);
        }

        [Fact]
        public void ABrandedAppIsMarkedOnTheProfile()
        {
            int profile = NewProfile(random.Next(100000, 900000));
            // The flag starts false on a new profile and becomes true after UpdateUserBrandedApp.
            Assert.Equal(false, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["IsBrandedApp"]);
            BusinessDAL.UpdateUserBrandedApp(profile);
            Assert.Equal(true, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["IsBrandedApp"]);
        }
    }
}
