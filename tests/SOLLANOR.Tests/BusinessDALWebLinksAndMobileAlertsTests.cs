/*
 * Tests BusinessDAL's web-link, app-button, failed-order, sales-commission, unique-code,
 * user-cleanup, dashboard-flow and invoice calls, plus the empty reads of mobile alerts and
 * charts. CreateWebLinks takes an action number: the tests use 1 to create, 2 to edit and 3 to
 * delete, and each returns the link id, or 0 for an unknown id. Most tests make a fresh profile
 * through NewProfile and then read back through the calls keyed by that profile, user or order.
 * The closing tests use a profile with no app activity and expect every list to be empty and every
 * chart total to be zero.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALWebLinksAndMobileAlertsTests
    {
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// The active flag decides whether the user counts as registered, which the delete test
        /// relies on.
        /// </summary>
        static int NewUser(bool active) =>
            BusinessDAL.AddBusinessUser("u" + Unique(), "pw", Unique() + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                active, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);

        static int NewProfile(int user) =>
            BusinessDAL.AddBusinessProfile("Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St", "", "Town",
                "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        static DataRow[] Rows(DataTable table) => table.Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void AnAddedWebLinkReadsBackByIdAndWithTheProfile()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            // Action 1 creates the link under category 7, and the new id is expected to be
            // positive.
            int link = BusinessDAL.CreateWebLinks(0, "Menu", "http://www.example.com/menu", user, user, 1, profile, 7);
            Assert.True(link > 0);

            DataRow row = Rows(BusinessDAL.GetWebLinksById(link)).Single();
            Assert.Equal(new object[] { profile, "Menu", "http://www.example.com/menu", 7 },
                new[] { row["ProfileId"], row["LTitle"], row["LinkUrl"], row["WebLinkCatID"] });
            Assert.Equal(link, Rows(BusinessDAL.GetWebLinks(profile)).Single()["LinkID"]);
            // With its first argument false, GetBusinessLinks is expected to list this link along
            // with the profile's other links.
            Assert.Equal(link, Rows(BusinessDAL.GetBusinessLinks(false, profile)).Single()["LinkID"]);
        }

        [Fact]
        public void AnEditedWebLinkKeepsItsId()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            int link = BusinessDAL.CreateWebLinks(0, "Menu", "http://www.example.com/menu", user, user, 1, profile, 7);

            // Action 2 edits the existing link and returns its id unchanged.
            Assert.Equal(link, BusinessDAL.CreateWebLinks(link, "Hours", "http://www.example.com/hours", user, user, 2, profile, 8));
            DataRow row = Rows(BusinessDAL.GetWebLinksById(link)).Single();
            Assert.Equal(new object[] { "Hours", "http://www.example.com/hours", 8 }, new[] { row["LTitle"], row["LinkUrl"], row["WebLinkCatID"] });
        }

        [Fact]
        public void ADeletedWebLinkIsGone()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            int link = BusinessDAL.CreateWebLinks(0, "Menu", "http://www.example.com/menu", user, user, 1, profile, 7);

            // Action 3 with null title and URL removes the link but still returns its id.
            Assert.Equal(link, BusinessDAL.CreateWebLinks(link, null, null, user, user, 3, profile, 0));
            Assert.Empty(Rows(BusinessDAL.GetWebLinks(profile)));
        }

        [Fact]
        public void EditingAnUnknownWebLinkGivesZero()
        {
            // A negative id matches no link, so the edit returns 0.
            Assert.Equal(0, BusinessDAL.CreateWebLinks(-random.Next(1, 1000000), "T", "http://www.example.com", 1, 1, 2, 1, 0));
        }

        [Fact]
        public void SavedAppButtonsReadBackInOrderAndASecondSaveOfATabUpdatesIt()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            BusinessDAL.Inser_Update_ManageButtons(profile, 1, "Home", "tabHome", 2, user);
            BusinessDAL.Inser_Update_ManageButtons(profile, 2, "Events", "tabEvents", 1, user);
            // Saving tab 1 again updates its name and order to 3, so the list, ordered by OrderNo,
            // ends with "Start".
            BusinessDAL.Inser_Update_ManageButtons(profile, 1, "Start", "tabHome", 3, user);

            DataRow[] buttons = Rows(BusinessDAL.GetManageButtonsByProfileID(profile));
            Assert.Equal(new[] { "Events", "Start" }, buttons.Select(r => (string)r["TabName"]));
            Assert.Equal(new object[] { 1, "tabHome", 3 }, new[] { buttons[1]["TabNo"], buttons[1]["TabID"], buttons[1]["OrderNo"] });
        }

        [Fact]
        public void ThePagesMasterButtonsAreListed()
        {
            DataRow[] buttons = Rows(BusinessDAL.GetMastermanageButtons("App", "example.com"));
            // The "App" page's master buttons are seeded rows, expected in the order Home, Events,
            // Contact Us.
            Assert.Equal(new[] { "Home", "Events", "Contact Us" }, buttons.Select(r => (string)r["TabName"]));
        }

        [Fact]
        public void AFailedOrderReadsBackToItsUserAndIsClearedOncePaid()
        {
            int user = random.Next(100000, 900000);
            // Records a failed purchase of package 2 with 500 emails; amounts 120, 100 and 20 are
            // stored as total, billable and discount.
            int order = BusinessDAL.AddFailedTransactions(user, user, 2, 500, true, false, 120m, 100m, 20m);
            Assert.True(order > 0);

            DataRow row = Rows(BusinessDAL.GetPurchageOrderDetails(user, order)).Single();
            Assert.Equal(new object[] { 2, 500, true, false, 120m, 100m, 20m, true },
                new[] { row["Package"], row["Emails"], row["IsAccoutSetup"], row["IsCampaignSetup"], row["TotalAmount"],
                    row["BillableAmount"], row["Discount"], row["IsFailed"] });
            // The order is visible only to the user who placed it.
            Assert.Empty(Rows(BusinessDAL.GetPurchageOrderDetails(user + 1, order)));

            // Clearing the failure keeps the order but sets IsFailed to false.
            BusinessDAL.UpdateFailedTransaction(order);
            Assert.Equal(false, BusinessDAL.GetPurchageOrderDetails(user, order).Rows[0]["IsFailed"]);
        }

        [Fact]
        public void AReportedSaleIsAmongTheSalesPersonsCommissions()
        {
            int seller = random.Next(100000, 900000), user = random.Next(100000, 900000);
            BusinessDAL.AddSalesReport(41, 120m, 100m, seller, 10m, user, new DateTime(2024, 3, 1), 10);
            BusinessDAL.AddSalesReport(42, 60m, 50m, seller, 5m, user, new DateTime(2024, 4, 1), 10);

            DataRow[] rows = Rows(BusinessDAL.GetSalesPersonCommission(seller));
            // Commissions are expected latest first: order 42, dated April, precedes order 41,
            // dated March.
            Assert.Equal(new[] { 42, 41 }, rows.Select(r => (int)r["OrderID"]));
            Assert.Equal(new object[] { 60m, 50m, 5m, user, 10 },
                new[] { rows[0]["OrderTotal"], rows[0]["BillableAmount"], rows[0]["CommissionAmount"], rows[0]["UserID"], rows[0]["Percentage"] });
        }

        [Fact]
        public void TheUniqueCodeIsSetOnTheUsersProfileOnly()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            string code = "C" + Unique();
            BusinessDAL.UpdateBusinessUniqueCode(code, user, profile);
            // A call with another user id is expected to leave the code unchanged, since the
            // profile belongs to the first user only.
            BusinessDAL.UpdateBusinessUniqueCode("other", user + 1, profile);

            Assert.Equal(code, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["UniqueCode"]);
        }

        [Fact]
        public void AUserReadsBackWithTheProfile()
        {
            int user = NewUser(true), profile = NewProfile(user);
            DataRow row = Rows(BusinessDAL.GetUserDtlsByUserID(user)).Single();
            Assert.Equal(new object[] { "Ann", "Town", profile }, new[] { row["FirstName"], row["City"], row["ProfileID"] });
        }

        [Fact]
        public void ANonRegisteredUserIsDeletedWithTheProfileButAnActiveUserIsKept()
        {
            int pending = NewUser(false), profile = NewProfile(pending), active = NewUser(true);
            BusinessDAL.DeleteNonRegisteredUser(pending);
            // The user created as active is expected to survive this delete, while the
            // unregistered one loses both the user row and the profile.
            BusinessDAL.DeleteNonRegisteredUser(active);

            Assert.Empty(Rows(BusinessDAL.GetUserDtlsByUserID(pending)));
            Assert.Empty(Rows(BusinessDAL.GetProfileDetailsByProfileID(profile)));
            Assert.Single(Rows(BusinessDAL.GetUserDtlsByUserID(active)));
        }

        [Fact]
        public void TheDashboardFlowKeepsTheLatestStepOfEachSignedInUser()
        {
            int user = random.Next(100000, 900000);
            BusinessDAL.UpdateDashboardFlow(user, 1, user);
            BusinessDAL.UpdateDashboardFlow(user, 3, user);
            // The flow is kept per user and per signed-in id, and a later step replaces an earlier
            // one, so (user, user) reads 3 and (user, user + 1) reads 2.
            BusinessDAL.UpdateDashboardFlow(user, 2, user + 1);

            Assert.Equal(3, Rows(BusinessDAL.GetDashboardFlow(user, user)).Single()["Type"]);
            Assert.Equal(2, Rows(BusinessDAL.GetDashboardFlow(user, user + 1)).Single()["Type"]);
        }

        [Fact]
        public void TheProfilesInvoicesAreListedLatestFirst()
        {
            int user = random.Next(100000, 900000), profile = NewProfile(user);
            // Both orders use subscription 3; the newer one, for 199, is expected first and is
            // named "Premium".
            int first = Order(profile, user, 99m), second = Order(profile, user, 199m);

            DataRow[] rows = Rows(BusinessDAL.GetDetailInvoicebyProfileID(profile));
            Assert.Equal(new[] { second, first }, rows.Select(r => (int)r["OrderID"]));
            Assert.Equal(new object[] { 199m, "Premium" }, new[] { rows[0]["BillAmount"], rows[0]["SubName"] });
        }

        /// <summary>
        /// Adds a 12-month order for subscription 3 whose billable and total amounts both equal the
        /// amount given.
        /// </summary>
        static int Order(int profile, int user, decimal amount) =>
            BusinessDAL.AddBusinessProfileOrder(profile, user, 3, amount, 0m, 0m, "", 0m, amount, 0m, amount, 12, "2024-01-01",
                "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111", "Ann", "Lee", 12, 2030,
                "123", "Visa", false);

        [Fact]
        public void WhatNoAppUserSentReadsBackEmpty()
        {
            // A negative id drawn for this run matches no alert, message or call history.
            int user = random.Next(100000, 900000), profile = NewProfile(user), id = -random.Next(1, 1000000);
            Assert.Empty(Rows(BusinessDAL.GetSendNotifications(profile)));
            Assert.Empty(Rows(BusinessDAL.GetMobileNewsletterAlerts(true, user)));
            Assert.Empty(Rows(BusinessDAL.GetMobileNewsletterAlerts(false, user, 1, 1)));
            Assert.Empty(Rows(BusinessDAL.SelectMobileNewsletters(user, 0, true, id, "0")));
            Assert.Empty(Rows(BusinessDAL.GetMobileTips(false, user)));
            Assert.Empty(Rows(BusinessDAL.SelectMobileTips(user, 0, true, id)));
            Assert.Empty(Rows(BusinessDAL.GetMobileAppAlertsForDesktop("Tip", user, 5)));
            Assert.Empty(Rows(BusinessDAL.GetMobilePublicCallsHistory(true, 0, profile, null, null)));
            Assert.Empty(Rows(BusinessDAL.GetMobilePrivateCallsHistory(false, id, profile)));
            BusinessDAL.DeletePubicCallHistory(id);
            BusinessDAL.DeclineUserAppointment(id);
            // DeleteMessages is expected to return 1 even though no message has this id.
            Assert.Equal(1, BusinessDAL.DeleteMessages(id));
        }

        [Fact]
        public void TheChartsOfAnAppWithoutActivityAreEmptyWithZeroTotals()
        {
            int profile = NewProfile(random.Next(100000, 900000));
            DateTime start = new DateTime(2024, 1, 1), end = new DateTime(2024, 12, 31);

            // Each chart read also returns its total through an out parameter, and all totals are
            // checked together at the end.
            Assert.Empty(Rows(BusinessDAL.GetPieChartData(profile, start, end, out int downloads)));
            Assert.Empty(Rows(BusinessDAL.GetPieChartDataForOpenReport(profile, start, end, out int opens)));
            DataSet banner = BusinessDAL.GetPieChartDataForBannerAdReport(profile, start, end, 1, out int views);
            // The banner report holds two tables, and both are empty for an app with no activity.
            Assert.Equal(new[] { 0, 0 }, banner.Tables.Cast<DataTable>().Select(t => t.Rows.Count));
            Assert.Equal(new[] { 0, 0, 0 }, new[] { downloads, opens, views });
        }
    }
}
