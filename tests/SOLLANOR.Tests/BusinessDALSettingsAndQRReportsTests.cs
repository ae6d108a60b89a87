/*
 * Exercises the page-settings and saved-report calls of BusinessDAL against a live data store;
 * each test creates its own rows under freshly drawn or negative ids so that it reads back only
 * what it wrote. Settings and reports both follow the same pattern: passing id 0 creates a row and
 * returns its id, and passing that id again updates the same row. The tests then check the reads
 * by page, by button and by report id, the name-uniqueness check, and deletion.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALSettingsAndQRReportsTests
    {
        static readonly Random random = new Random();

        /// <summary>
        /// Copies a DataTable's rows into an array so that results can be checked with LINQ Single,
        /// Select and the Empty assertions.
        /// </summary>
        static DataRow[] Rows(DataTable t) => t.Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void PageSettingsAreSavedChangedAndReadByPageAndButton()
        {
            // The profile id is negative while user and module ids come from 100000–899999, so the
            // reads below, which are keyed by this profile, are expected to return only this
            // test's two rows.
            int profile = -random.Next(1, 100000000), user = random.Next(100000, 900000), module = random.Next(100000, 900000);
            int first = BusinessDAL.UserCustomizeSettings(0, profile, user, "Dashboard", "{\"a\":1}", module);
            int second = BusinessDAL.UserCustomizeSettings(0, profile, user, "Dashboard", "{\"b\":1}", module + 1);
            // Passing an existing id updates that row and returns the same id; the value becomes
            // {"a":2}, which the per-button read below checks.
            Assert.Equal(first, BusinessDAL.UserCustomizeSettings(first, profile, user, "Dashboard", "{\"a\":2}", module));
            // Updating the row with a profile that does not own it is expected to return 0 instead
            // of the id.
            Assert.Equal(0, BusinessDAL.UserCustomizeSettings(first, profile - 1, user, "Dashboard", "{}", module));

            Assert.Equal(new[] { first, second }.OrderBy(i => i),
                Rows(BusinessDAL.GetPrepoulatesettings(profile, "Dashboard")).Select(r => (int)r["CustomizeSettingsID"]).OrderBy(i => i));
            // Only the first setting was saved under this module; the second used module + 1, so
            // Single holds here.
            Assert.Equal("{\"a\":2}", Rows(BusinessDAL.GetDisplayReadFirst(profile, "Dashboard", module)).Single()["XMLValue"]);
            Assert.Empty(Rows(BusinessDAL.GetPrepoulatesettings(profile, "CampaignList")));
        }

        [Fact]
        public void AReportIsSavedChangedListedAndDeleted()
        {
            int profile = random.Next(100000, 900000), module = -random.Next(1, 100000000);
            // The module id is negative and unique to this run, so the later list by module
            // contains exactly this report.
            int id = BusinessDAL.Insert_Update_QRReports(0, profile, module, "Weekly", "1,2", "Week", true, false, true, "<r/>", 5, 5);
            Assert.Equal(id, BusinessDAL.Insert_Update_QRReports(id, profile, module, "Weekly", "3", "Month", false, true, true, "<r/>", 5, 6));

            DataRow report = Rows(BusinessDAL.GetQRSavedReports(module)).Single();
            // Each field is checked against the values from the update, not the insert: categories
            // "3", frequency "Month" and modified user 6.
            Assert.Equal(new object[] { id, "3", "Month", 6 }, new[] { report["ReportID"], report["CategoryIds"], report["Frequency"], report["ModifiedUser"] });
            Assert.Equal(true, Rows(BusinessDAL.GetQRSavedReportsByReportID(id)).Single()["IsIncludeGraph"]);

            BusinessDAL.Delete_QRReports(id);
            Assert.Empty(Rows(BusinessDAL.GetQRSavedReportsByReportID(id)));
        }

        [Fact]
        public void AReportNameIsTakenOnlyByAnotherReportOfTheButton()
        {
            int module = -random.Next(1, 100000000);
            int id = BusinessDAL.Insert_Update_QRReports(0, 1, module, "Daily", "", "Day", false, false, false, "", 5, 5);
            // The lookup is expected to ignore case, so "daily" matches the stored "Daily" when no
            // report is excluded (id 0).
            Assert.True(BusinessDAL.CheckExistReportName(module, "daily", 0));
            // Passing the report's own id excludes it, so renaming a report to its current name is
            // not treated as a clash.
            Assert.False(BusinessDAL.CheckExistReportName(module, "Daily", id));
            Assert.False(BusinessDAL.CheckExistReportName(module - 1, "Daily", 0));
        }
    }
}
