/*
 * Each fact runs BusinessDAL's static methods for users, activation codes, general-tab
 * invitations, profile codes, categories, orders and search fields, then checks the DataTable
 * columns or scalars they return. Each fact makes its own users and profiles with GUID-based
 * names, so rows left by earlier runs don't collide and lookups can use Single(). NewUser creates
 * a user when userId is 0 and updates that user when given an existing id. Some facts pin how
 * missing rows behave, including the exact Exception type and message text. Facts share no state
 * except the rows they write.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALActivationAndCategoriesTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so every call returns a different
        /// name or code.
        /// </summary>
        static string Unique(string prefix) => prefix + Guid.NewGuid().ToString("N");

        /// <summary>
        /// With userId 0 this creates a user and returns the new id; with an existing id it updates
        /// that user and returns the same id. The email and forum name are built from name, so they
        /// are unique whenever name is. Country is fixed to "US", which the country check in
        /// UserNameIsTakenInItsCountryOnly depends on.
        /// </summary>
        static int NewUser(string name, bool active, int userId = 0, string password = "pw1") =>
            BusinessDAL.AddBusinessUser1(name, password, name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2, active,
                "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", userId, "Active", "forum" + name);

        /// <summary>
        /// User 0 makes a profile that belongs to no test user; the result is the new ProfileID.
        /// </summary>
        static int NewProfile(int user, string name) =>
            BusinessDAL.AddBusinessProfile(name, "www.example.com", "b@example.com", "desc", "1 Main St", "", "Town", "ST", "US",
                "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Casts each row's column to int, so a DBNull or non-int value throws instead of being
        /// skipped.
        /// </summary>
        static int[] Ids(DataTable table, string column) => table.Rows.Cast<DataRow>().Select(r => (int)r[column]).ToArray();

        [Fact]
        public void UserIsSavedChangedAndItsCredentialsReadBack()
        {
            string name = Unique("u");
            int user = NewUser(name, true);
            Assert.True(user > 0);
            // Saving again with the same id and a new password must return that id, which shows
            // the row was updated rather than duplicated.
            Assert.Equal(user, NewUser(name, true, user, "pw2"));

            // Single() fails the fact if the id matches no row or more than one.
            DataRow row = BusinessDAL.GetUserNameAndPaswwordForUserID(user).Rows.Cast<DataRow>().Single();
            Assert.Equal(name, row["UserName"]);
            Assert.Equal("pw2", row["Password"]);
        }

        [Fact]
        public void UserNameIsTakenInItsCountryOnly()
        {
            string name = Unique("u");
            NewUser(name, true);
            // The upper-cased name still counts as taken (1), so the match ignores case; under
            // "CA" it gives 0 because the user was saved with country "US".
            Assert.Equal(1, BusinessDAL.CheckUserNameandPasswordForVaildUser(name.ToUpper(), "Business", "US"));
            Assert.Equal(0, BusinessDAL.CheckUserNameandPasswordForVaildUser(name, "Business", "CA"));
        }

        [Fact]
        public void ActivationCodeEnablesItsUser()
        {
            string name = Unique("u"), code = Unique("c");
            // The user starts inactive, so the final IsActive of true can only come from
            // EnableUserFlag.
            int user = NewUser(name, false);
            BusinessDAL.InsertUserActivationCode(user, code);

            Assert.True(BusinessDAL.CheckUserActivationCode(code));
            Assert.Equal(code, BusinessDAL.GetUserActivationcode(name));
            Assert.Equal(code, BusinessDAL.CheckUserActivationCodeForRegistration(user));
            // Before EnableUserFlag the code maps to its user; afterwards the same lookup gives 0,
            // so it only finds codes that have not yet activated anyone.
            Assert.Equal(user, BusinessDAL.CheckUserActivationCodeForActivateProfile(code));

            BusinessDAL.EnableUserFlag(code);
            Assert.Equal(0, BusinessDAL.CheckUserActivationCodeForActivateProfile(code));
            DataRow row = BusinessDAL.GetUserDetailsByUserActivationCode(code).Rows.Cast<DataRow>().Single();
            Assert.Equal(user, row["UserID"]);
            Assert.Equal(true, row["IsActive"]);
        }

        [Fact]
        public void AWrongActivationCodeIsRefused()
        {
            int user = NewUser(Unique("u"), false);
            BusinessDAL.InsertUserActivationCode(user, Unique("c"));
            // This code is never inserted, so every lookup below runs against a value the store
            // has never seen.
            string wrong = Unique("c");

            Assert.False(BusinessDAL.CheckUserActivationCode(wrong));
            Assert.Equal(0, BusinessDAL.CheckUserActivationCodeForActivateProfile(wrong));
            Assert.Empty(BusinessDAL.GetUserDetailsByUserActivationCode(wrong).Rows.Cast<DataRow>());
        }

        [Fact]
        public void GeneraltabInviteeProfileIsSavedAndItsInvitationAccepted()
        {
            int owner = NewProfile(0, Unique("Owner"));
            string name = Unique("Agent"), email = name + "@example.com", unique = Guid.NewGuid().ToString();
            // Creates the invitee profile and an invitation from owner carrying unique as its
            // code; the returned value is the new ProfileID.
            int profile = BusinessDAL.InsertGeneraltabInvitationRecord(name, "", email, "desc", "1 Main St", "", "Town", "ST",
                "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, 0, 0, owner, unique, "lead1");
            Assert.Equal(name, BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0]["Profilename"]);

            // The code is padded with spaces and still matches, so surrounding blanks are ignored;
            // the returned value is the invitation id, checked against the validation row below.
            int invitation = BusinessDAL.UpdateAcceptflagingeneraltab(" " + unique + " ", profile);
            DataRow row = BusinessDAL.Validategtabinvitations(owner, email).Rows.Cast<DataRow>().Single();
            Assert.Equal(invitation, row["InvitationID"]);
            Assert.Equal("Accepted", row["Status"]);
            Assert.Equal(profile, row["ReceiveProfileID"]);
            // The owner's link to the member is BusinessDAL.AffiliatesAndGeneralTab's InsertGeneraltabDetails, not made here.
            Assert.Equal(0, BusinessDAL.VerifyGeneraltabDetailsByProfileID(owner, profile));
        }

        [Fact]
        public void AcceptingAnUnknownGeneraltabInvitationThrows()
        {
            // Assert.Throws matches the exact type, so the method must throw a plain Exception
            // rather than a subclass, with that text in its message.
            var ex = Assert.Throws<Exception>(() => BusinessDAL.UpdateAcceptflagingeneraltab(Guid.NewGuid().ToString(), 1));
            Assert.Contains("no row at position 0", ex.Message);
        }

        [Fact]
        public void ProfileCodeCountsAsTakenForOtherProfiles()
        {
            string code = Unique("code");
            int first = NewProfile(0, Unique("Shop")), second = NewProfile(0, Unique("Shop"));
            // After this, CheckBuinessName gives 1 when another profile asks for the code, in any
            // case, and 0 when its owner asks.
            BusinessDAL.UpdateBuinessName(code, first, 0);

            Assert.Equal(1, BusinessDAL.CheckBuinessName(code.ToUpper(), second));
            Assert.Equal(0, BusinessDAL.CheckBuinessName(code, first));
        }

        [Fact]
        public void StateCodeIsFoundByStateName()
        {
            // The state name is matched regardless of case; an unknown name gives an empty string,
            // not null.
            Assert.Equal("TX", BusinessDAL.GetStateCodeForState("texas"));
            Assert.Equal("", BusinessDAL.GetStateCodeForState("Atlantis"));
        }

        [Fact]
        public void IndustriesAreListedByCategoryAndFoundByNameAndId()
        {
            // The top-level list holds parent categories only: "Bakeries" is missing there but is
            // listed under "restaurants", a parent name given in lower case.
            var categories = BusinessDAL.GetAllBusiness_Categories().Rows.Cast<DataRow>().Select(r => (string)r["CategoryName"]);
            Assert.Contains("Restaurants", categories);
            Assert.DoesNotContain("Bakeries", categories);
            Assert.Contains(BusinessDAL.GetAllBusiness_Subcategory("restaurants").Rows.Cast<DataRow>(),
                r => (string)r["CategoryName"] == "Bakeries");

            // Round trip: name to id, then id back to the same name.
            int id = (int)BusinessDAL.GetCategoryIDForCategoryName("Bakeries").Rows[0]["CategoryID"];
            Assert.Equal("Bakeries", BusinessDAL.GetCategorynameForCategoryID(id));
        }

        [Fact]
        public void NewProfileIsAmongAllAndLatestProfilesAndItsUserAmongBusinessUsers()
        {
            int user = NewUser(Unique("u"), true);
            int profile = NewProfile(user, Unique("Shop"));

            Assert.Contains(profile, Ids(BusinessDAL.GetAllBusinessProfiles(), "ProfileID"));
            Assert.Contains(profile, Ids(BusinessDAL.GetLatestprofiles(), "ProfileID"));
            Assert.Contains(user, Ids(BusinessDAL.Getallbusinessusers(), "UserID"));
        }

        [Fact]
        public void OrdersOfAUserAreListedAndTheirAmountsChanged()
        {
            int user = NewUser(Unique("u"), true);
            int profile = NewProfile(user, Unique("Shop"));
            // The user is new, so Getorderidbyuserid must return exactly this order and nothing
            // else.
            int order = BusinessDAL.AddBusinessProfileOrder(profile, user, 2, 99m, 0m, 0m, "", 0m, 99m, 5m, 104m, 12,
                "2024-01-01", "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111",
                "Ann", "Lee", 12, 2030, "123", "Visa", false);
            Assert.Equal(new[] { order }, Ids(BusinessDAL.Getorderidbyuserid(user), "OrderID"));

            // The date strings are read month first: the first field of the start string becomes
            // the month of StartDate.
            BusinessDAL.UpdateUserProfileOrder(order, "02/01/2025", "01/31/2026", 50m, 60m, 5m, 6m);
            DataRow row = BusinessDAL.GetProfileOrderByID(order).Rows[0];
            Assert.Equal(new object[] { 50m, 60m, 5m, 6m, new DateTime(2025, 2, 1) },
                new[] { row["Price"], row["BillAmount"], row["Ecitycost"], row["EInduscost"], row["StartDate"] });

            // This update is keyed by profile, not order, yet it changes this order's Price,
            // DiscAmount and BillAmount, because the order is the profile's only one.
            BusinessDAL.UpdateProfileOrderInReg(profile, 80m, 10m, 70m);
            row = BusinessDAL.GetProfileOrderByID(order).Rows[0];
            Assert.Equal(new object[] { 80m, 10m, 70m }, new[] { row["Price"], row["DiscAmount"], row["BillAmount"] });
        }

        [Fact]
        public void SearchCitiesAndIndustriesAreUpdated()
        {
            int profile = NewProfile(0, Unique("Shop"));
            // The six-text overload writes the city, state, zip and city-state lists; the
            // four-text call writes the category ids and names and leaves the first call's columns
            // as they were.
            BusinessDAL.UpdateDBUpdateCitiesAndIndustries(profile, 0, "Austin,Dallas", "TX", "73301,75201", "Austin-TX,Dallas-TX");
            BusinessDAL.UpdateDBUpdateCitiesAndIndustries(profile, 0, "7,8", "Bakeries,Pharmacies");

            DataRow row = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal(new object[] { "Austin,Dallas", "TX", "73301,75201", "Austin-TX,Dallas-TX", "7,8", "Bakeries,Pharmacies" },
                new[] { row["SearchCities"], row["SearchStates"], row["SearchZipcodes"], row["Searchcity_state"], row["Catlistvals"], row["Categories"] });
        }

        [Fact]
        public void ReadsOfRowsNoMethodHereWritesComeBackEmpty()
        {
            // No DAL method writes alerts, referrals, test accounts or reviews.
            int user = NewUser(Unique("u"), true);
            Assert.Empty(BusinessDAL.GetAlertByAlertID(-1).Rows.Cast<DataRow>());
            // No alert -1 exists, yet Deletealert returns 1; the fact pins that result as it
            // stands.
            Assert.Equal(1, BusinessDAL.Deletealert(-1));
            Assert.Equal(0, BusinessDAL.Getcountfromreferafriend(NewProfile(user, Unique("Shop"))));
            Assert.Empty(BusinessDAL.GettestuserDetailsByUserID(user).Rows.Cast<DataRow>());
            // The top-review list may be empty but never has more than ten rows.
            Assert.True(BusinessDAL.GettopReview().Rows.Count <= 10);
        }

        [Fact]
        public void RegistrationCheckOfAnUnknownUserThrows()
        {
            // An unknown user id makes the method throw a plain Exception with null-reference text
            // in its message.
            var ex = Assert.Throws<Exception>(() => BusinessDAL.CheckUserActivationCodeForRegistration(-1));
            Assert.Contains("Object reference not set", ex.Message);
        }
    }
}
