/*
 * Tests the mobile app settings helpers against a live database: saving and updating per-user
 * settings, listing seeded categories, and keyword search by category. A random user id keeps each
 * run's settings apart. The search test creates a profile whose name ends in a fresh GUID, so only
 * that profile can match.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class MobileAppSettingsTests
    {
        [Fact]
        public void SavedSettingsReadBackAndAnUpdateKeepsTheRow()
        {
            int user = new Random().Next(100000, 900000);
            // An id of 0 inserts a row and returns its new id.
            int first = MobileAppSettings.InsertMobileAppSettings(1, "on", user, true, 0, "911", null);
            int second = MobileAppSettings.InsertMobileAppSettings(2, "blue", user, true, 0, null, null);
            Assert.True(first > 0);
            Assert.NotEqual(first, second);

            // Passing the first id back updates that row and returns the same id. The null
            // emergency number leaves the stored value in place, as the check on the first row
            // shows.
            Assert.Equal(first, MobileAppSettings.InsertMobileAppSettings(1, "off", user, false, first, null, "555"));

            DataTable settings = MobileAppSettings.GetMobileAppSetting(user);
            // Rows come back in insert order, with the first row holding the updated value.
            Assert.Equal(new[] { "off", "blue" }, settings.Rows.Cast<DataRow>().Select(r => (string)r["M_SettingValue"]));
            Assert.Equal("911", settings.Rows[0]["Emergency_Number"]);
            Assert.Equal("555", settings.Rows[0]["AlternatePhone"]);
        }

        [Fact]
        public void CategoriesAreListed()
        {
            DataTable categories = MobileAppSettings.GetAllCategories();
            Assert.Equal("Categories", categories.TableName);
            Assert.Contains(categories.Rows.Cast<DataRow>(), r => (string)r["CategoryName"] == "Retail");
        }

        [Fact]
        public void SearchFindsTheKeywordInTheCategory()
        {
            string name = "Bakery" + Guid.NewGuid().ToString("N");
            BusinessDAL.AddBusinessProfile(name, "", "b@example.com", "fresh bread", "", "", "Town", "ST", "US", "Restaurants",
                true, "12345", "", "", "", "", "Active", 1, 1, 0, "", 0);

            // Substring(6) strips the six-letter prefix, leaving the GUID part as the keyword. It
            // is found under the profile's own category and not under another.
            Assert.Equal(1, MobileAppSettings.GetSearchResult(name.Substring(6), "Restaurants").Rows.Count);
            Assert.Empty(MobileAppSettings.GetSearchResult(name.Substring(6), "Retail").Rows.Cast<DataRow>());
        }

        [Fact]
        public void AServerErrorReachesTheCallerWithTheServersMessage()
        {
            // A null keyword is not sent, and the procedure has no default for it.
            var ex = Assert.Throws<Exception>(() => MobileAppSettings.GetSearchResult(null, "Retail"));
            Assert.Contains("expects parameter '@Keyword', which was not supplied", ex.Message, StringComparison.OrdinalIgnoreCase);
        }
    }
}
