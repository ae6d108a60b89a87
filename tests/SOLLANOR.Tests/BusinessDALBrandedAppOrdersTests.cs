/*
 * Integration tests of BusinessDAL's branded app order handling: process records and their edits,
 * status tabs, additional statuses, desk notes, custom form requests, admin user names, weblink
 * categories, the download report, dashboard add-ons and logo type. NewAppOrder makes a user ID, a
 * profile, an order and a new process record, then finds it on tab 1 by its unique app name. Most
 * tests start from the row it returns and use that row's AppOrderStatusID for the edits and reads
 * that follow. Statuses, tabs and dashboard buttons come from reference data in the store.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALBrandedAppOrdersTests
    {
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// A random ID with no user row behind it.
        /// </summary>
        static int NewUser() => random.Next(100000, 900000);

        static int NewProfile(int user) =>
            BusinessDAL.AddBusinessProfile("Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St", "", "Town",
                "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// An order with no sub-apps and a 12-month period.
        /// </summary>
        static int NewOrder(int user, int profile) =>
            BusinessDAL.InsertOrderDetails(profile, user, 1, 2, 120m, 20m, 100m, DateTime.Today, user, DateTime.Today,
                DateTime.Today.AddYears(1), 1, null, null, 12, null, 90m, false, null, " ");

        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        // Saves the process of a new branded app order (status 'New Order', tab 1), named by a unique app name; returns its record.
        static DataRow NewAppOrder(out string name)
        {
            int user = NewUser(), profile = NewProfile(user);
            name = "App" + Unique();
            // A 0 for the AppOrderStatusID, the argument before the null, makes a new record.
            // Passing an existing ID there instead updates it.
            BusinessDAL.Insert_Update_AppProcessStatus(NewOrder(user, profile), user, profile, "logo.png", "icon.png", "Long text",
                "Welcome", "Short", name, "shop", "", "", "", "http://www.example.com", 0, null, "store.png", "print.png", "bg.png", "");
            // The app name is unique, so Single finds exactly this order.
            return Rows(BusinessDAL.GetManageBrandedAppOrderStatus(1, name, null)).Single();
        }

        [Fact]
        public void AnOrdersChangedPeriodReadsBack()
        {
            int user = NewUser(), profile = NewProfile(user);
            int order = NewOrder(user, profile);

            // The period changes from 12 to 6.
            BusinessDAL.UpdateOrderDetails(profile, user, order, 6);
            DataRow row = Rows(BusinessDAL.GetOrderDetailsByOrderID(order)).Single();
            Assert.Equal(new object[] { profile, 6 }, new[] { row["ProfileID"], row["Subscription_Period"] });
        }

        [Fact]
        public void ARequestedCustomFormIsListedAndReadsBackById()
        {
            int user = NewUser(), profile = NewProfile(user);
            int rfp = BusinessDAL.Insert_RequestCustomFormDetails("A sign-up form", "By Friday", "Volunteer Sign-up", profile, user);

            Assert.Contains(Rows(BusinessDAL.GetAllRFPCustomForm()), r => (int)r["RFPID"] == rfp);
            DataRow row = Rows(BusinessDAL.GetRFP_CustomDetailsByID(rfp)).Single();
            Assert.Equal(new object[] { "Volunteer Sign-up", "A sign-up form", profile }, new[] { row["FormType"], row["Description"], row["ProfileID"] });
            // ProfileName comes from the profile, whose name starts with "Shop".
            Assert.StartsWith("Shop", (string)row["ProfileName"]);
        }

        [Fact]
        public void AnAdminUserNameIsTakenOnceCreated()
        {
            string name = "admin" + Unique();
            Assert.Equal(0, BusinessDAL.CheckUserNameandPasswordForCreateUser(name));
            BusinessDAL.NewAdminUserInsertion("Ann", "Lee", name, "pw", 1);
            // The upper-cased name is found, so the check ignores case.
            Assert.Equal(1, BusinessDAL.CheckUserNameandPasswordForCreateUser(name.ToUpperInvariant()));
        }

        [Fact]
        public void TheProcessStatusesAreListed()
        {
            Assert.Contains(Rows(BusinessDAL.GetBrandedAppProcessAllStatus()), r => (string)r["StatusName"] == "Published");
        }

        [Fact]
        public void ABrandedAppOrderIsSavedAndEditedInItsRecord()
        {
            DataRow row = NewAppOrder(out string name);
            int id = (int)row["AppOrderStatusID"];
            Assert.Equal(new object[] { "New Order", "logo.png", "http://www.example.com" }, new[] { row["StatusName"], row["Logo"], row["Website_URL"] });

            // The process ID goes in the update position. Fields passed as null keep their values,
            // so the app name and description are unchanged.
            BusinessDAL.Insert_Update_AppProcessStatus((int)row["AppOrderID"], (int)row["UserID"], (int)row["ProfileID"], "logo2.png", null, null,
                null, null, null, null, "http://ios.example.com", null, null, null, id, null, null, null, null, "http://qr.example.com");
            row = Rows(BusinessDAL.GetBrandedAppOrderStatusDetails(id)).Single();
            Assert.Equal(new object[] { "logo2.png", "http://ios.example.com", "http://qr.example.com", name, "Long text" },
                new[] { row["Logo"], row["IOS_URL"], row["QRCode_Store_Url"], row["AppDisplayName"], row["AppDescription"] });
        }

        [Fact]
        public void CheckedValuesReplaceOnlyTheirFields()
        {
            int id = (int)NewAppOrder(out string name)["AppOrderStatusID"];

            // Three flags are true. The row then shows a new display name, icon and update notes,
            // while the logo, keywords and splash text keep their values.
            BusinessDAL.Insert_Update_CheckedAppProcessStatus(true, false, false, false, false, false, true, false, true,
                "New name", "kw", "desc", "splash", "short", "Fixed a bug", "logo9.png", "icon9.png", "bg9.png", id);
            DataRow row = Rows(BusinessDAL.GetBrandedAppOrderStatusDetails(id)).Single();
            Assert.Equal(new object[] { "New name", "icon9.png", "Fixed a bug", "logo.png", "shop", "Welcome" },
                new[] { row["AppDisplayName"], row["AppIcon"], row["AppUpdateNotes"], row["Logo"], row["AppKeywords"], row["SplashCotent"] });
        }

        [Fact]
        public void AChangedStatusMovesTheOrderToItsTabAndKeepsItsAdmin()
        {
            DataRow row = NewAppOrder(out string name);
            int id = (int)row["AppOrderStatusID"];
            // Only the assigned admin (9) is set. Every other field is null and stays as it was.
            BusinessDAL.Insert_Update_AppProcessStatus((int)row["AppOrderID"], (int)row["UserID"], (int)row["ProfileID"], null, null, null,
                null, null, null, null, null, null, null, null, id, 9, null, null, null, null);

            BusinessDAL.ChangeBrandedAppOrderStatus(id, 5);
            // The status change keeps the assigned admin.
            Assert.Equal(9, Rows(BusinessDAL.GetBrandedAppOrderStatusDetails(id)).Single()["Assigned_CS"]);
            // Status 5 moves the order off tab 1 and onto tab 2. The filter there is "" rather
            // than null.
            Assert.Empty(Rows(BusinessDAL.GetManageBrandedAppOrderStatus(1, name, null)));
            Assert.Equal(id, Rows(BusinessDAL.GetManageBrandedAppOrderStatus(2, name, "")).Single()["AppOrderStatusID"]);
            Assert.Contains(Rows(BusinessDAL.GetAppOrderStatusByStatusID(5, 2)), r => (int)r["AppOrderStatusID"] == id);
        }

        [Fact]
        public void AnAdditionalStatusIsSetAndChanged()
        {
            int id = (int)NewAppOrder(out string name)["AppOrderStatusID"];

            // Two calls for the same order. The second replaces additional status 7 with 6 and
            // leaves StatusID at 1.
            BusinessDAL.usp_Insert_Update_BrandedAppAdditionalStatus(id, 7, 3);
            BusinessDAL.usp_Insert_Update_BrandedAppAdditionalStatus(id, 6, 3);
            DataRow row = Rows(BusinessDAL.GetBrandedAppOrderStatusDetails(id)).Single();
            Assert.Equal(new object[] { 6, "Update Requested", 1 }, new[] { row["AdditionalStatusID"], row["AdditionalStatusName"], row["StatusID"] });
        }

        [Fact]
        public void DeskNotesReadBackNewestFirst()
        {
            int id = (int)NewAppOrder(out string name)["AppOrderStatusID"];

            BusinessDAL.InsertBrandedAppDeskNotes(id, "Called the client", "Ann", "ann");
            BusinessDAL.InsertBrandedAppDeskNotes(id, "Sent the icons", "Bob", "bob");
            DataRow[] notes = Rows(BusinessDAL.GetBrandedAppDeskNotes(id));
            // The later note is listed first.
            Assert.Equal(new[] { "Sent the icons", "Called the client" }, notes.Select(r => (string)r["Notes"]));
            Assert.Equal("Bob", notes[0]["Notes_By"]);
        }

        [Fact]
        public void TheUsersStoresAreListed()
        {
            int user = NewUser(), profile = NewProfile(user);
            // The stores are found by the owner's user ID.
            Assert.Equal(profile, Rows(BusinessDAL.GetStoreDetailsById(user)).Single()["ProfileID"]);
        }

        [Fact]
        public void AWeblinkCategoryIsAddedRenamedAndCounted()
        {
            int user = NewUser(), profile = NewProfile(user);
            int cat = BusinessDAL.Insert_Update_WeblinksCategory(0, "Menus", user, profile);
            Assert.True(cat > 0);
            // One link is filed under the category, so its count reads 1.
            BusinessDAL.CreateWebLinks(0, "Lunch", "http://www.example.com/lunch", user, user, 1, profile, cat);

            // Passing the existing ID renames the category and returns the same ID.
            Assert.Equal(cat, BusinessDAL.Insert_Update_WeblinksCategory(cat, "Food", user, profile));
            Assert.Equal("Food", Rows(BusinessDAL.GetWeblinkCategoryDetailsByID(cat)).Single()["CatName"]);
            Assert.Equal(cat, Rows(BusinessDAL.GetWebLinksCategories(profile)).Single()["WeblinkCatID"]);
            DataRow row = Rows(BusinessDAL.GetManageWeblinksCategories(profile)).Single();
            Assert.Equal(new object[] { "Food", 1 }, new[] { row["CatName"], row["LinksCount"] });
        }

        [Fact]
        public void ADeletedWeblinkCategoryIsGone()
        {
            int user = NewUser(), profile = NewProfile(user);
            int cat = BusinessDAL.Insert_Update_WeblinksCategory(0, "Menus", user, profile);

            // After deletion, neither the category's details nor the profile's list of categories
            // returns it.
            BusinessDAL.DeleteWeblinkCategory(cat);
            Assert.Empty(Rows(BusinessDAL.GetWeblinkCategoryDetailsByID(cat)));
            Assert.Empty(Rows(BusinessDAL.GetManageWeblinksCategories(profile)));
        }

        [Fact]
        public void TheDownloadReportListsGenericAndBrandedApps()
        {
            int user = NewUser(), profile = NewProfile(user);
            // Reports today's profiles of all types, with the flag choosing generic or branded
            // apps, and keeps only this profile's row.
            Func<bool, DataRow[]> report = generic => Rows(BusinessDAL.GetProfileDetails(null, "All", null, generic, DateTime.Today, DateTime.Today))
                .Where(r => (int)r["ProfileID"] == profile).ToArray();
            // A new profile is in the generic list with 0 downloads. Once marked branded, it moves
            // to the branded list.
            Assert.Equal(0, report(true).Single()["Downloads"]);

            BusinessDAL.UpdateUserBrandedApp(profile);
            Assert.Empty(report(true));
            Assert.Single(report(false));
        }

        [Fact]
        public void AnAddedLiteAddonIsCheckedAndShownOnTheDashboard()
        {
            int user = NewUser(), profile = NewProfile(user);
            // Finds the lite dashboard's Survey button for the site. UserModuleID is DBNull until
            // the add-on is added.
            Func<DataRow> survey = () => Rows(BusinessDAL.DashboardIcons(user, true, "example.com")).Single(r => (string)r["ButtonType"] == "Survey");
            Assert.Equal(DBNull.Value, survey()["UserModuleID"]);
            Assert.Equal(0, BusinessDAL.CheckDefaultAddonForLite(profile, "Survey"));

            // Adds the add-on using the button's DefaultButtonID and ModuleID. The check then
            // gives 1 for Survey and still 0 for Calendar.
            AddOnDAL.InsertInitialAddOns((int)survey()["DefaultButtonID"], (int)survey()["ModuleID"], user, profile, user);
            Assert.Equal(1, BusinessDAL.CheckDefaultAddonForLite(profile, "Survey"));
            Assert.Equal(0, BusinessDAL.CheckDefaultAddonForLite(profile, "Calendar"));
            int button = (int)survey()["UserModuleID"];
            // The non-lite dashboard lists the new module under its UserModuleID as a Survey
            // button.
            Assert.Equal("Survey", Rows(BusinessDAL.DashboardIcons(user, false, null)).Single(r => (int)r["UserModuleID"] == button)["ButtonType"]);
        }

        [Fact]
        public void TheLogoTypeIsStoredForTheUsersBusiness()
        {
            int user = NewUser();
            NewProfile(user);
            // Sets the short-logo flag on the business profile of the given user.
            BusinessDAL.UpdateShortorLongLogo(user, true);
            Assert.Equal(true, Rows(BusinessDAL.GetBusinessProfileByUserID(user)).Single()["IsShortLogo"]);
        }

        [Fact]
        public void UnknownIdsReadBackEmptyOrZero()
        {
            // A negative ID from -999,999 to -1, which matches no record.
            int id = -random.Next(1, 1000000);
            Assert.Empty(Rows(BusinessDAL.GetSendNotificationByID(id)));
            Assert.Empty(Rows(BusinessDAL.GetOrderDetailsByOrderID(id)));
            Assert.Empty(Rows(BusinessDAL.GetBrandedAppOrderStatusDetails(id)));
            // 2000000000 - id lies between 2,000,000,001 and 2,000,999,999, which is within int
            // range. Updating that unknown category returns 0.
            Assert.Equal(0, BusinessDAL.Insert_Update_WeblinksCategory(2000000000 - id, "None", 1, 1));
        }

        [Fact]
        public void AnAdminUserWithoutANameIsRefused()
        {
            var ex = Assert.Throws<Exception>(() => BusinessDAL.NewAdminUserInsertion("Ann", "Lee", null, "pw", 1));
            // A null user name yields SQL Server's message for a procedure parameter given no
            // value.
            Assert.Contains("expects parameter '@UserName', which was not supplied", ex.Message, StringComparison.OrdinalIgnoreCase);
        }
    }
}
