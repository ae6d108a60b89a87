/*
 * Exercises BusinessDAL for orders and invoices, affiliate and general-tab invitations and links,
 * profile settings, user lookup and activation, category mapping and search fields. Profiles are
 * real rows made by NewProfile, while user ids are random numbers where no user row is read back.
 * An invitation goes through fixed steps: it is saved with a lead code and inviter profile, found
 * again by inviter and email, and then accepted by that code, which fills in the receiving
 * profile. Unknown codes and unaccepted invitations show up as plain Exceptions whose message text
 * the facts check.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALAffiliatesAndGeneralTabTests
    {
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        static int NewProfile(int user, string name = null) =>
            BusinessDAL.AddBusinessProfile(name ?? "Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St",
                "", "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Creates the invited profile record with lead as its code and inviter as the inviting
        /// profile, and returns the invited ProfileID.
        /// </summary>
        static int Invite(int user, int inviter, string email, string lead) =>
            BusinessDAL.InsertAfflicateInvitationRecord("Lead" + Unique(), "www.lead.com", email, "d", "1 Side St", "", "Town",
                "ST", "US", "Retail", false, "12345", "555-0111", "", "", "", "Pending", 1, user, 0, inviter, lead);

        [Fact]
        public void AnOrderReadsBackOnItsInvoiceAndAsTheProfilesSubscription()
        {
            int user = random.Next(100000, 900000);
            string name = "Shop" + Unique();
            int profile = NewProfile(user, name);
            // The plan id is looked up by the name "Standard", and the invoice lookup by that id
            // gives the same name back.
            int plan = (int)BusinessDAL.GetSubscriptionDetailsByName("Standard").Rows[0]["SubscriptionID"];
            Assert.Equal("Standard", BusinessDAL.GetInvoiceDetailsBySubTypeID(plan).Rows[0]["SubName"]);

            // The bill amount of 107 is the 102 subtotal plus 5. The card month and year go in as
            // strings, and the month later reads back as the int 12.
            int order = BusinessDAL.AddBusinessProfileOrder1(profile, user, plan, 99m, 1m, 2m, "", 0m, 102m, 5m, 107m, 12,
                "2024-01-01", "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111",
                "Ann Lee", "12", "2030", true);
            Assert.True(order > 0);

            DataRow invoice = BusinessDAL.GetDetailInvoicebyOrderID(order).Rows.Cast<DataRow>().Single();
            Assert.Equal("Standard", invoice["SubName"]);
            Assert.Equal(name, invoice["ProfileName"]);
            Assert.Equal(107m, invoice["billAmount"]);
            Assert.Equal(true, invoice["IsActive"]);

            // The profile's subscription row points at this order, and the end date string reads
            // back as a DateTime.
            DataRow subscription = BusinessDAL.GetProfileDetailsByProfileID1(profile).Rows[0];
            Assert.Equal(order, subscription["OrderID"]);
            Assert.Equal(new DateTime(2024, 12, 31), subscription["EndDate"]);
            Assert.Equal(12, BusinessDAL.GetOrderSubscriptionByProfileID(profile).Rows[0]["ccmonth"]);
        }

        [Fact]
        public void AnAffiliateInvitationIsRecordedAndAcceptedByItsCode()
        {
            int user = random.Next(100000, 900000);
            int inviter = NewProfile(user);
            string email = Unique() + "@example.com", lead = Unique();
            int invited = Invite(user, inviter, email, lead);
            Assert.Equal(lead, BusinessDAL.GetProfileDetailsByProfileID(invited).Rows[0]["LeadCode"]);

            int invitation = (int)BusinessDAL.Validateaffinvitations(inviter, email).Rows.Cast<DataRow>().Single()["InvitationID"];
            // Not accepted yet: no receiving profile, and the int cast of the NULL fails.
            Assert.Contains("cast", Assert.Throws<Exception>(() => BusinessDAL.GetReceiveProfileIDByInvitationID(invitation)).Message);

            // The lead code is padded with spaces and still matches. The return value is the
            // invitation id, after which the invitation reports the invited profile as its
            // receiver.
            Assert.Equal(invitation, BusinessDAL.UpdateAffiliateAcceptFlag(" " + lead + " ", invited));
            Assert.Equal(invited, BusinessDAL.GetReceiveProfileIDByInvitationID(invitation));
            Assert.Equal(inviter, BusinessDAL.GetProfileIDByInvitationID(invitation));
        }

        [Fact]
        public void AcceptingAnUnknownInvitationCodeFails()
        {
            // An unknown code throws a plain Exception whose message mentions no row at position
            // 0.
            var ex = Assert.Throws<Exception>(() => BusinessDAL.UpdateAffiliateAcceptFlag(Unique(), 1));
            Assert.Contains("no row at position 0", ex.Message);
        }

        [Fact]
        public void AnAffiliateLinkIsVerifiedCountedAndListed()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user), affiliate = NewProfile(user, "Aff" + Unique());
            // Before any link exists, the check gives 0; afterwards it gives the link id.
            Assert.Equal(0, BusinessDAL.VerifyAffiliateDetailsByProfileID(profile, affiliate));

            int link = BusinessDAL.InsertAffilicateDetails(user, affiliate, profile, Unique());
            Assert.True(link > 0);
            Assert.Equal(link, BusinessDAL.VerifyAffiliateDetailsByProfileID(profile, affiliate));
            Assert.Equal(1, BusinessDAL.GetAffiliateCountprofile(profile));
            DataRow row = BusinessDAL.GetAffiliateDetails(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(affiliate, row["AffiliateID"]);
        }

        [Fact]
        public void ProfileSettingsAreSavedThenChangedInTheSameRow()
        {
            int profile = NewProfile(random.Next(100000, 900000));
            // Id 0 inserts the settings and returns the new id; passing that id updates the same
            // row and returns it again, so only one row reads back. It shows the second call's
            // values.
            int settings = BusinessDAL.InsertProfileSetting(profile, true, true, true, true, true, true, true, true, true,
                "General", 0, false, false, false, false, false, 1);
            Assert.True(settings > 0);
            Assert.Equal(settings, BusinessDAL.InsertProfileSetting(profile, false, true, true, true, true, true, true, true,
                true, "Agents", settings, true, false, true, false, true, 1));

            DataRow row = BusinessDAL.GetProfileSettingsByprofileID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal("Agents", row["TabName"]);
            Assert.Equal(false, row["AddressFlag"]);
            Assert.Equal(true, row["BGMPlayerEnabled"]);
        }

        [Fact]
        public void AUserIsFoundByEmailAndTheirProfileByUser()
        {
            string name = "u" + Unique();
            int user = BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                true, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);
            int profile = NewProfile(user);

            // The email is matched regardless of case, and the row pairs the user with their
            // profile.
            DataRow row = BusinessDAL.GetAuthenticateUserProfileID(name.ToUpper() + "@example.com").Rows.Cast<DataRow>().Single();
            Assert.Equal(user, row["UserID"]);
            Assert.Equal(profile, row["ProfileID"]);
            Assert.Equal(profile, BusinessDAL.GetProfileIDByUserID1(user).Rows.Cast<DataRow>().Single()["ProfileID"]);
        }

        [Fact]
        public void AUserIsDeactivatedAndActivated()
        {
            string name = "u" + Unique();
            int user = BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                true, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);

            // The flag can be switched off and on again on the same user.
            BusinessDAL.ActivateUserDetails(user, false);
            Assert.Equal(false, BusinessDAL.GetUserDetailsByUserID(user).Rows[0]["IsActive"]);
            BusinessDAL.ActivateUserDetails(user, true);
            Assert.Equal(true, BusinessDAL.GetUserDetailsByUserID(user).Rows[0]["IsActive"]);
        }

        [Fact]
        public void AnIndustryGivesItsMainCategoryAndAnUnknownOneNone()
        {
            // A subcategory name in any case gives its parent, a top-level name gives itself, and
            // an unknown name gives null.
            Assert.Equal("Restaurants", BusinessDAL.GetProfileCategory("bakeries"));
            Assert.Equal("Retail", BusinessDAL.GetProfileCategory("Retail"));
            Assert.Null(BusinessDAL.GetProfileCategory("No such " + Unique()));
        }

        [Fact]
        public void SearchCitiesAndIndustriesAreUpdated()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user);
            // Here the fifth text is the city-state list and the sixth the zip list, as the
            // assertions below show; the four-text call writes category ids and names.
            BusinessDAL.UpdateCitiesAndIndustries(profile, user, "Austin,Dallas", "TX", "Austin-TX,Dallas-TX", "73301,75201");
            BusinessDAL.UpdateCitiesAndIndustries(profile, user, "7,8", "Bakeries,Pharmacies");

            DataRow row = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal("Austin,Dallas", row["SearchCities"]);
            Assert.Equal("Austin-TX,Dallas-TX", row["Searchcity_state"]);
            Assert.Equal("73301,75201", row["SearchZipcodes"]);
            Assert.Equal("7,8", row["Catlistvals"]);
            Assert.Equal("Bakeries,Pharmacies", row["Categories"]);
        }

        [Fact]
        public void AGeneraltabInvitationIsListedAndDeletedOnce()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user);
            string email = Unique() + "@example.com";
            // Returns the new invitation id, which is later used to delete it.
            int invitation = BusinessDAL.AddGeneraltabInvitation(profile, email, "Shop", "Join us", "Hello", 0, user, Unique());
            Assert.True(invitation > 0);

            DataRow row = BusinessDAL.GetGeneraltabInvitationsbyID(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(email, row["SendTo"]);
            Assert.Equal("Join us", row["Subject"]);

            // The delete returns the number of rows removed: 1 the first time and 0 once the
            // invitation is gone.
            Assert.Equal(1, BusinessDAL.DeleteGeneraltabInvitation(invitation));
            Assert.Equal(0, BusinessDAL.DeleteGeneraltabInvitation(invitation));
            Assert.Empty(BusinessDAL.GetGeneraltabInvitationsbyID(profile).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AGeneraltabMemberIsListed()
        {
            int user = random.Next(100000, 900000);
            int profile = NewProfile(user), member = NewProfile(user, "Member" + Unique());

            // The link id comes back as Profile_Generaltab_ID, and the member profile as
            // GeneraltabID.
            int link = BusinessDAL.InsertGeneraltabDetails(user, member, profile, Unique());
            Assert.True(link > 0);
            DataRow row = BusinessDAL.GetGeneraltabDetails(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(member, row["GeneraltabID"]);
            Assert.Equal(link, row["Profile_Generaltab_ID"]);
        }
    }
}
