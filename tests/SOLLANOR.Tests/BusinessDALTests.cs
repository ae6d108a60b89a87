/*
 * Covers BusinessDAL's core user, profile, order and lookup calls, each test working on a fresh
 * user or profile with a GUID-based name or a random id. Users and profiles are created through
 * the helpers. Orders are added to a profile, then activated, cancelled or deleted, and read back
 * by order or by profile. The last tests check that reads with keys no one stored come back empty,
 * and that confirming payment for an order that does not exist throws.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALTests
    {
        static readonly Random random = new Random();

        /// <summary>
        /// Passing userId 0 creates a user; passing an existing id updates that user, which is how
        /// the first test changes the city.
        /// </summary>
        static int NewUser(string name, string password, int userId = 0, string city = "Town") =>
            BusinessDAL.AddBusinessUser(name, password, name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2, true,
                "1 Main St", "", city, "ST", "US", "12345", "555-0100", userId, "Active", false);

        static int NewProfile(int user, string name) =>
            BusinessDAL.AddBusinessProfile(name, "www.example.com", "b@example.com", "desc", "1 Main St", "", "Town", "ST", "US",
                "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Adds a 12-month order with fixed amounts; its last amount, 104, is the one read back as
        /// billAmount.
        /// </summary>
        static int NewOrder(int profile, int user, int subscription) =>
            BusinessDAL.AddBusinessProfileOrder(profile, user, subscription, 99m, 0m, 0m, "", 0m, 99m, 5m, 104m, 12,
                "2024-01-01", "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111",
                "Ann", "Lee", 12, 2030, "123", "Visa", false);

        [Fact]
        public void UserIsSavedReadBackAndChanged()
        {
            string name = "u" + Guid.NewGuid().ToString("N");
            int user = NewUser(name, "pw1");
            Assert.True(user > 0);
            // Saving again with the user's id returns the same id and stores the new city
            // "Elsewhere".
            Assert.Equal(user, NewUser(name, "pw1", user, "Elsewhere"));

            DataRow row = BusinessDAL.GetUserDetailsByUserID(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(name, row["UserName"]);
            Assert.Equal("Elsewhere", row["City"]);
        }

        [Fact]
        public void SignInNeedsTheStoredPassword()
        {
            string name = "u" + Guid.NewGuid().ToString("N");
            int user = NewUser(name, "secret");

            Assert.Equal(user, BusinessDAL.ValidateUser(name, "secret").Rows.Cast<DataRow>().Single()["UserID"]);
            // A wrong password yields no rows rather than an error.
            Assert.Empty(BusinessDAL.ValidateUser(name, "wrong").Rows.Cast<DataRow>());
        }

        [Fact]
        public void ProfileReadsBackByIdUserAndName()
        {
            int user = random.Next(100000, 900000);
            string name = "Shop" + Guid.NewGuid().ToString("N");
            int profile = NewProfile(user, name);

            Assert.Equal(name, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["Profilename"]);
            Assert.Equal(profile, BusinessDAL.GetBusinessProfileByUserID(user).Rows.Cast<DataRow>().Single()["ProfileID"]);
            Assert.Equal(name, BusinessDAL.GetBusinessNameByProfileID(profile));
        }

        [Fact]
        public void ProfileDetailsAndLogoAreUpdated()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user, "Shop" + Guid.NewGuid().ToString("N"));

            Assert.Equal(profile, BusinessDAL.UpdateBusinessProfileDetails("Renamed", "new desc", "Bob", "Mon-Fri", "9-5",
                "2 High St", "", "City", "ST", "54321", "555-0199", "12", "555-0198", user, profile));
            Assert.Equal(profile, BusinessDAL.UpdateBusinessProfileLogo("/logos/a.png", profile, user, user));

            DataRow row = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal("Renamed", row["Profilename"]);
            Assert.Equal("9-5", row["Bhours"]);
            Assert.Equal("12", row["extenction"]);
            Assert.Equal("/logos/a.png", row["LogoPath"]);
        }

        [Fact]
        public void AnOrderIsPendingUntilItsPaymentActivatesIt()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user, "Shop" + Guid.NewGuid().ToString("N"));
            // Reads the id of the seeded "Standard" plan, then checks that it is among the plans
            // of type 1.
            int plan = (int)BusinessDAL.GetSubscriptionDetailsByName("Standard").Rows[0]["SubscriptionID"];
            Assert.Contains(BusinessDAL.GetSubscriptionsbyType(1).Rows.Cast<DataRow>(), r => (int)r["SubscriptionID"] == plan);

            int order = NewOrder(profile, user, plan);
            DataRow pending = BusinessDAL.GetProfileOrderByID(order).Rows[0];
            // A new order stays inactive until its payment status is updated.
            Assert.Equal(false, pending["IsActive"]);
            Assert.Equal(104m, pending["billAmount"]);

            // Marking the payment approved returns the order id, makes the order active and stores
            // the response string.
            Assert.Equal(order, BusinessDAL.UpdateBusinessProfileStatus(order, profile, user, true, "approved"));
            DataRow paid = BusinessDAL.GetOrderSubscriptionByProfileID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(true, paid["IsActive"]);
            Assert.Equal("approved", paid["Responsestr"]);
        }

        [Fact]
        public void CancellingTheRegistrationDeactivatesTheProfileOnce()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user, "Shop" + Guid.NewGuid().ToString("N"));
            int order = NewOrder(profile, user, 1);

            Assert.Equal(1, BusinessDAL.CancelBusinessRegistraionByID(order));
            // A second cancel of the same order returns 0, so only the first call counts.
            Assert.Equal(0, BusinessDAL.CancelBusinessRegistraionByID(order));
            Assert.Equal("Cancelled", BusinessDAL.GetProfileOrderByID(order).Rows[0]["Status"]);
            Assert.Equal(false, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["IsActive"]);
        }

        [Fact]
        public void ADeletedOrderIsGone()
        {
            int user = random.Next(100000, 900000);
            int order = NewOrder(NewProfile(user, "Shop" + Guid.NewGuid().ToString("N")), user, 1);

            BusinessDAL.DeleteSubscriptionOrder(order);
            Assert.Empty(BusinessDAL.GetProfileOrderByID(order).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AViewCountsOnceASession()
        {
            int profile = NewProfile(random.Next(100000, 900000), "Shop" + Guid.NewGuid().ToString("N"));

            // A repeat view from the same address and session leaves the count at 1, while a new
            // session raises it to 2.
            Assert.Equal(1, BusinessDAL.UpdateViewProfileStats("10.0.0.1", profile, "s1"));
            Assert.Equal(1, BusinessDAL.UpdateViewProfileStats("10.0.0.1", profile, "s1"));
            Assert.Equal(2, BusinessDAL.UpdateViewProfileStats("10.0.0.2", profile, "s2"));
        }

        [Fact]
        public void MainIndustryCategoriesAreListed()
        {
            Assert.Contains(BusinessDAL.GetAllMainIndustryCategories().Rows.Cast<DataRow>(), r => (string)r["CategoryName"] == "Retail");
        }

        [Fact]
        public void WhatNoOneStoredReadsBackEmpty()
        {
            int profile = NewProfile(random.Next(100000, 900000), "Shop" + Guid.NewGuid().ToString("N"));
            string email = Guid.NewGuid().ToString("N") + "@example.com";

            Assert.Empty(BusinessDAL.Validategtabinvitations(profile, email).Rows.Cast<DataRow>());
            Assert.Empty(BusinessDAL.Validateaffinvitations(profile, email).Rows.Cast<DataRow>());
            // A user with no invitations still gets one row, whose first column is 0.
            Assert.Equal(0, BusinessDAL.GetAffinvcount(random.Next(100000, 900000)).Rows[0][0]);
            // The negated profile id stands for a review id that does not exist.
            Assert.Empty(BusinessDAL.GetReviewsbyreviewid(-profile).Rows.Cast<DataRow>());
            Assert.Empty(BusinessDAL.GetBusinessAffiliates(true, profile).Rows.Cast<DataRow>());
            Assert.Empty(BusinessDAL.GetBusinessLinks(true, profile).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AnUnknownDiscountCodeGivesNoDiscount()
        {
            Assert.Empty(BusinessDAL.GetDiscountDetailsByCode("NO" + Guid.NewGuid().ToString("N")).Rows.Cast<DataRow>());
        }

        [Fact]
        public void ConfirmingAPaymentOfAnUnknownOrderThrows()
        {
            // An unknown order makes the update throw an Exception rather than return 0.
            Assert.Throws<Exception>(() => BusinessDAL.UpdateBusinessProfileStatus(-1, -1, -1, true, "approved"));
        }
    }
}
