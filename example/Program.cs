using System;
using System.Data;
using SOLLANOR;

namespace Example
{
    /// <summary>
    /// Saves two mobile app settings for a user, reads them back, and lists the categories and a
    /// search, through the data access layer.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            int userID = 42;
            MobileAppSettings.InsertMobileAppSettings(1, "Notifications on", userID, true, 0, "911", null);
            MobileAppSettings.InsertMobileAppSettings(2, "Theme blue", userID, true, 0, null, "555-0100");

            Console.WriteLine("Settings of user " + userID + ":");
            foreach (DataRow row in MobileAppSettings.GetMobileAppSetting(userID).Rows)
                Console.WriteLine("  " + row["M_SettingID"] + ": " + row["M_SettingValue"]);

            Console.WriteLine("Categories:");
            foreach (DataRow row in MobileAppSettings.GetAllCategories().Rows)
                Console.WriteLine("  " + row["CategoryName"]);

            Console.WriteLine("Restaurants matching \"pizza\": " + MobileAppSettings.GetSearchResult("pizza", "Restaurants").Rows.Count);
        }
    }
}
