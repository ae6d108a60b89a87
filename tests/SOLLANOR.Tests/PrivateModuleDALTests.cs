/*
 * Tests the private-module invitee and invitation helpers against a live database. Each test draws
 * large random profile and module ids, so its invitees and invitations stay apart from other runs.
 * The two helpers insert with id 0 and return the new id. Later calls pass that id back to update,
 * act on or read the same rows. An invitation is tied to an invitee and its one-time code.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class PrivateModuleDALTests
    {
        static readonly Random random = new Random();

        /// <summary>
        /// Derives the email from the first name. An id of 0 inserts, and the new invitee id is
        /// returned.
        /// </summary>
        static int NewInvitee(int pid, int module, string first) =>
            PrivateModuleDAL.Insert_Update_Invitees(first, "Lee", first + "@example.com", pid, module, 0, "PrivateCallAddOns");

        /// <summary>
        /// Each invitation gets a unique GUID-based value and a fixed mobile number, and starts as
        /// "Pending".
        /// </summary>
        static int NewInvitation(int invitee, int pid, int module, string otp) =>
            PrivateModuleDAL.Insert_Update_Invitation(invitee, "Pending", "dev1", "u" + Guid.NewGuid().ToString("N"), otp,
                "Android", 0, module, pid, "555-0100", "PrivateCallAddOns");

        [Fact]
        public void InviteesAreAddedChangedAndListed()
        {
            // The module bound stops one below int.MaxValue, so the largest module is int.MaxValue
            // - 2. The module + 1 below therefore cannot overflow.
            int pid = random.Next(1000000, int.MaxValue), module = random.Next(1000000, int.MaxValue - 1);
            int ann = NewInvitee(pid, module, "Ann");
            int bob = NewInvitee(pid, module, "Bob");
            Assert.True(ann > 0);
            Assert.NotEqual(ann, bob);
            // Passing the invitee's id updates the name and returns the same id.
            Assert.Equal(bob, PrivateModuleDAL.Insert_Update_Invitees("Bobby", "Ray", "bob@example.com", pid, module, bob, "PrivateCallAddOns"));

            DataTable inviters = PrivateModuleDAL.GetInviters(pid, 0);
            // Invitees come back in insert order with the updated name. A module of 0 is not used
            // as a filter, while the real module lists both invitees and the next module lists
            // none.
            Assert.Equal(new[] { "Ann Lee", "Bobby Ray" }, inviters.Rows.Cast<DataRow>().Select(r => r["FirstName"] + " " + r["LastName"]));
            Assert.Equal(bob, inviters.Rows[1]["InviterID"]);
            Assert.Equal(2, PrivateModuleDAL.GetInviters(pid, module).Rows.Count);
            Assert.Empty(PrivateModuleDAL.GetInviters(pid, module + 1).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AnInvitationIsAcceptedWithItsOtpAndListed()
        {
            int pid = random.Next(1000000, int.MaxValue), module = random.Next(1000000, int.MaxValue - 1);
            int invitee = NewInvitee(pid, module, "Cy");
            int invitation = NewInvitation(invitee, pid, module, "4711");
            Assert.True(invitation > 0);

            // The update passes the matching code and null for the value, mobile and type. The
            // listing still shows the original mobile number, so nulls keep the stored values.
            Assert.Equal(invitation, PrivateModuleDAL.Insert_Update_Invitation(invitee, "Accepted", "dev2", null, "4711", "iOS",
                invitation, module, pid, null, null));

            DataRow mine = PrivateModuleDAL.GetInvitationsByInvitorID(invitee).Rows.Cast<DataRow>().Single();
            Assert.Equal("Accepted", mine["Status"]);
            Assert.Equal("iOS", mine["DeviceType"]);
            Assert.Equal("555-0100", mine["MobileNumber"]);

            DataRow listed = PrivateModuleDAL.GetPrivateModuleInvitaions(pid, module).Rows.Cast<DataRow>().Single();
            Assert.Equal(invitation, listed["InvitationID"]);
            Assert.Equal("Cy", listed["FirstName"]);
        }

        [Fact]
        public void InvitationsAreDeactivatedAndDeleted()
        {
            int pid = random.Next(1000000, int.MaxValue), module = random.Next(1000000, int.MaxValue - 1);
            int invitee = NewInvitee(pid, module, "Di");
            int first = NewInvitation(invitee, pid, module, "1");
            NewInvitation(invitee, pid, module, "2");

            // "Active" with false deactivates just the given invitation and reports one row
            // changed.
            Assert.Equal(1, PrivateModuleDAL.InvitationsAction("Active", first, false, invitee));
            // Invitations are listed in creation order, so the deactivated first one comes before
            // the still-active second.
            Assert.Equal(new[] { false, true },
                PrivateModuleDAL.GetInvitationsByInvitorID(invitee).Rows.Cast<DataRow>().Select(r => (bool)r["IsActive"]));

            // "Delete" with id 0 removes every invitation of the invitee, two here.
            Assert.Equal(2, PrivateModuleDAL.InvitationsAction("Delete", 0, false, invitee));
            Assert.Empty(PrivateModuleDAL.GetInvitationsByInvitorID(invitee).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AppDisplayNameIsTheProfilesName()
        {
            string name = "App" + Guid.NewGuid().ToString("N");
            int pid = BusinessDAL.AddBusinessProfile(name, "", "b@example.com", "", "", "", "Town", "ST", "US", "Retail",
                true, "12345", "", "", "", "", "Active", 1, random.Next(100000, 900000), 0, "", 0);

            // For a profile created here, the app display name equals the profile's name.
            Assert.Equal(name, PrivateModuleDAL.GetAppDisplayName(pid).Rows[0]["AppDisplayName"]);
        }

        [Fact]
        public void AWrongOtpDoesNotAcceptTheInvitation()
        {
            int pid = random.Next(1000000, int.MaxValue), module = random.Next(1000000, int.MaxValue - 1);
            int invitee = NewInvitee(pid, module, "Ed");
            int invitation = NewInvitation(invitee, pid, module, "9999");

            // A code that differs from the stored one makes the update return 0 and leaves the
            // status "Pending".
            Assert.Equal(0, PrivateModuleDAL.Insert_Update_Invitation(invitee, "Accepted", "dev", null, "1234", "iOS",
                invitation, module, pid, null, null));
            Assert.Equal("Pending", PrivateModuleDAL.GetInvitationsByInvitorID(invitee).Rows[0]["Status"]);
        }
    }
}
