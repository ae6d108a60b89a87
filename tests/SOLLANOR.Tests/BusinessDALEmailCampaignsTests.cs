/*
 * Tests BusinessDAL's email side against a live database: scheduled sendings and their history,
 * open tracking and opt-out, daily email usage, unsubscribes, and affiliate and general-tab
 * invitations. It also covers profile and order updates. Sending wraps InsertScheduledEmail. A
 * sending is tied to a history row from InsertEmailScheduleHistory and to an email id, and later
 * reads go through those ids. Every test makes its own random ids and GUID names, so the tests
 * share no state.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALEmailCampaignsTests
    {
        static readonly Random random = new Random();

        static string Unique() => Guid.NewGuid().ToString("N");

        /// <summary>
        /// NewUser creates no user row; it draws a random id in 100000 to 899999. Tests also use it
        /// as an email id.
        /// </summary>
        static int NewUser() => random.Next(100000, 900000);

        /// <summary>
        /// A null name gives a GUID-based one, so only tests that pass a name can assert on it.
        /// </summary>
        static int NewProfile(int user, string name = null) =>
            BusinessDAL.AddBusinessProfile(name ?? "Shop" + Unique(), "www.example.com", "b@example.com", "desc", "1 Main St",
                "", "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Subject and body are fixed. Callers set the addresses, day, sent flag, history id and
        /// email id, and get back the new SchID.
        /// </summary>
        static int Sending(int profile, int user, string emails, DateTime day, int sent, int history, int email) =>
            BusinessDAL.InsertScheduledEmail(profile, user, "News", emails, "Hello", day, sent, false, "", history, email,
                DateTime.Now, 0);

        [Fact]
        public void AnEmailsSendingsAndCampaignsAreListedCountedAndCancelled()
        {
            int user = NewUser(), profile = NewProfile(user), email = NewUser();
            // Fixed dates, with day2 one day after day1, so the max-date assertions compare exact
            // values.
            DateTime day1 = new DateTime(2031, 3, 4, 9, 0, 0), day2 = day1.AddDays(1);
            // Both contact counts are 3, and ContactCount later reads back 3.
            int history = BusinessDAL.InsertEmailScheduleHistory(profile, user, 3, 3, email, 0, DateTime.Now, DateTime.Now);
            int first = Sending(profile, user, "a@example.com,b@example.com", day1, 0, history, email);
            int second = Sending(profile, user, "c@example.com", day2, 0, history, email);

            // GetCampaignEmailDetails lists both sendings for the email id, first then second.
            Assert.Equal(new[] { first, second },
                BusinessDAL.GetCampaignEmailDetails(email).Rows.Cast<DataRow>().Select(r => (int)r["SchID"]));
            // Only first, which has two addresses, falls on day1, and the count is 2. Passing
            // first as the last argument leaves it out, and the count drops to 0.
            Assert.Equal(2, BusinessDAL.GetSchduleEmailCountforDate(user, day1.Date, 0));
            Assert.Equal(0, BusinessDAL.GetSchduleEmailCountforDate(user, day1, first));
            // The max date comes back as a string and is parsed for comparison; here it is day2.
            Assert.Equal(day2, DateTime.Parse(BusinessDAL.GetMaxSchDateforEmail(profile)));

            // Cancelling second removes it from the max date, which falls back to day1, and from
            // day2's count.
            BusinessDAL.CancelEmailCampaign(second);
            Assert.Equal(day1, DateTime.Parse(BusinessDAL.GetMaxSchDateforEmail(profile)));
            Assert.Equal(0, BusinessDAL.GetSchduleEmailCountforDate(user, day2, 0));

            Assert.Equal(3, BusinessDAL.GetEmailSentHistory(email, profile).Rows.Cast<DataRow>().Single()["ContactCount"]);
            Assert.Equal(1, BusinessDAL.GetEmailScheuleCountforEmailID(email, profile));
            // A profile with no sendings gives an empty string rather than null.
            Assert.Equal("", BusinessDAL.GetMaxSchDateforEmail(NewProfile(user)));
        }

        [Fact]
        public void OpensOfASentEmailAreTrackedCountedAndOptedOut()
        {
            int user = NewUser(), profile = NewProfile(user), email = NewUser();
            int history = BusinessDAL.InsertEmailScheduleHistory(profile, user, 1, 1, email, 1, DateTime.Now, DateTime.Now);
            int sending = Sending(profile, user, "r@example.com", DateTime.Today, 1, history, email);
            // Sendings from other tests may be newer, so only a lower bound is asserted.
            Assert.True(BusinessDAL.GetTopScheduleEmailIDforEmailTrack() >= sending);
            Assert.Equal("r@example.com", BusinessDAL.GetEmailSchduleDetailsbySchduleID(sending).Rows[0]["Emails"]);

            BusinessDAL.InsertEmailTrackingHistroy(sending, history, profile, "r@example.com", "Town, ST", "Firefox", "30.1",
                "-97.7", 1, "10.0.0.1");
            // View_Count then reads 3, so the call stores the value it is given.
            BusinessDAL.UpdateEmailTrackViewCount(sending, 3);
            DataRow open = BusinessDAL.GetEmailReceiverTrackRreport(sending).Rows.Cast<DataRow>().Single();
            Assert.Equal(3, open["View_Count"]);
            Assert.Equal("Firefox", open["BrowserType"]);
            Assert.Equal(1, BusinessDAL.GetTrackedEmailCountForSchHisID(history));

            // The history id is passed as a string; a string that is not a number throws, as the
            // last test shows.
            Assert.Equal(0, BusinessDAL.GetEmailTrackOptOutFlagCount(history.ToString()));
            // Opting out is done by sending id, and it raises the count for that sending's history
            // from 0 to 1.
            BusinessDAL.UpdateEmailTrackingOptout(sending);
            Assert.Equal(1, BusinessDAL.GetEmailTrackOptOutFlagCount(history.ToString()));
        }

        [Fact]
        public void EachCallCountsOneEmailInTheDaysUsage()
        {
            int user = NewUser();
            // Two calls at different hours of one day count as 2 in that day's EmailUsage, so
            // usage is keyed by date.
            BusinessDAL.UpdateEmailUsageByUserID(user, new DateTime(2031, 1, 2, 8, 0, 0));
            BusinessDAL.UpdateEmailUsageByUserID(user, new DateTime(2031, 1, 2, 17, 0, 0));
            Assert.Equal(2, BusinessDAL.GetUserContactDetailsUsage(new DateTime(2031, 1, 2), user).Rows[0]["EmailUsage"]);
        }

        [Fact]
        public void AnUnknownCodeGivesNoDiscount()
        {
            // An unknown code gives a discount of 0, not an exception.
            Assert.Equal(0m, BusinessDAL.GetResellerDiscountAmount("NO" + Unique()));
        }

        [Fact]
        public void AnAddressIsUnsubscribedOnceAndSubscribedAgain()
        {
            int user = NewUser();
            string email = Unique() + "@example.com";
            Assert.Equal(0, BusinessDAL.CheckForEmailOptFlagCount(email, user));
            BusinessDAL.UnSubscribeUserEmails(email, user);
            // The same address in upper case does not add a second opt-out; the count stays at 1.
            BusinessDAL.UnSubscribeUserEmails(email.ToUpper(), user);
            Assert.Equal(1, BusinessDAL.CheckForEmailOptFlagCount(email, user));
            // Subscribing again clears the opt-out, and the count returns to 0.
            BusinessDAL.SubscribeUserEmails(email, user);
            Assert.Equal(0, BusinessDAL.CheckForEmailOptFlagCount(email, user));
        }

        [Fact]
        public void AContactsAddressIsFoundAmongTheUsersContacts()
        {
            int user = NewUser();
            string email = Unique() + "@example.com";
            BusinessDAL.AddBusinessContacts("Ann", "Lee", email, "", "", "", "", "", "", "", "manual", user, DateTime.Now,
                "Friends", "", 0);
            // The match ignores case. Another user id does not see this contact.
            Assert.Equal(1, BusinessDAL.CheckEmailIDForDefaultGroup(email.ToUpper(), user));
            Assert.Equal(0, BusinessDAL.CheckEmailIDForDefaultGroup(email, NewUser()));
        }

        [Fact]
        public void TheUngroupedContactsGroupIsAdded()
        {
            int user = NewUser();
            // The check is 0 before the group is added and 1 after.
            Assert.Equal(0, BusinessDAL.CheckForUngroupedContactsGroup(user));
            BusinessDAL.AddUnGroupedContactsGroup(user);
            Assert.Equal(1, BusinessDAL.CheckForUngroupedContactsGroup(user));
        }

        [Fact]
        public void AnAffiliateInvitationIsPendingUntilAcceptedThenDeleted()
        {
            int user = NewUser(), inviter = NewProfile(user);
            string email = Unique() + "@example.com", lead = Unique();
            // The profile made here is the receiver. inviter is the sender, and lead is the code
            // used to accept.
            int invited = BusinessDAL.InsertAfflicateInvitationRecord("Lead" + Unique(), "www.lead.com", email, "d", "1 Side St",
                "", "Town", "ST", "US", "Retail", false, "12345", "555-0111", "", "", "", "Pending", 1, user, 0, inviter, lead);
            DataRow pending = BusinessDAL.GetPendingInvitationsbyProfileID(inviter).Rows.Cast<DataRow>().Single();
            Assert.Equal(email, pending["SendTo"]);
            // Before acceptance nothing links the two profiles.
            Assert.Empty(BusinessDAL.GetAffInvbyProfileAndReceiveprofileIDs(inviter, invited).Rows.Cast<DataRow>());

            // Acceptance by code returns the invitation id. The invitation then leaves the pending
            // list and is found by the pair of profiles.
            int invitation = BusinessDAL.UpdateAffiliateAcceptFlag(lead, invited);
            Assert.Empty(BusinessDAL.GetPendingInvitationsbyProfileID(inviter).Rows.Cast<DataRow>());
            Assert.Equal(invitation,
                BusinessDAL.GetAffInvbyProfileAndReceiveprofileIDs(inviter, invited).Rows.Cast<DataRow>().Single()["InvitationID"]);

            // The delete returns 0, yet the following read shows the row is gone.
            Assert.Equal(0, BusinessDAL.DeleteAffInvbyInvitationID(invitation));
            Assert.Empty(BusinessDAL.GetAffInvbyProfileAndReceiveprofileIDs(inviter, invited).Rows.Cast<DataRow>());
        }

        [Fact]
        public void NewAffiliatesAreCountedUntilSeenAndALinkIsReadAndDeleted()
        {
            int user = NewUser(), profile = NewProfile(user);
            string name = "Aff" + Unique();
            // Two affiliate links to profile. The first is under a known name and its link id is
            // kept.
            int link = BusinessDAL.InsertAffilicateDetails(user, NewProfile(user, name), profile, Unique());
            BusinessDAL.InsertAffilicateDetails(user, NewProfile(user), profile, Unique());
            Assert.Equal(2, BusinessDAL.GetNewAffiliatesCount(profile));
            // Marking new affiliates seen drops the new count from 2 to 0.
            BusinessDAL.UpdateNewAffiliateStatus(profile);
            Assert.Equal(0, BusinessDAL.GetNewAffiliatesCount(profile));

            Assert.Equal(name, BusinessDAL.GetAffiliatebyProfile_Affiliate_ID(link).Rows[0]["ProfileName"]);
            // DeleteAffiliate returns 1, and the link can no longer be read.
            Assert.Equal(1, BusinessDAL.DeleteAffiliate(link));
            Assert.Empty(BusinessDAL.GetAffiliatebyProfile_Affiliate_ID(link).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AProfilesSecondUrlAndSiteDetailsAreUpdated()
        {
            int profile = NewProfile(NewUser());
            BusinessDAL.UpdateProfileSecondUrl(profile, "www.second.example.com", 0);
            // Returns 1 for the one profile updated. An unknown id such as -1 returns 0.
            Assert.Equal(1, BusinessDAL.UpdatenewsiteIntiation(profile, "9 Oak Ave", "Fresh bread", "Austin", "TX", "US", "73301",
                30.25, -97.75, 0));

            DataRow row = BusinessDAL.GetProfileDetailsByProfileID(profile).Rows[0];
            Assert.Equal("www.second.example.com", row["ProfileSecondURL"]);
            Assert.Equal("9 Oak Ave", row["Address1"]);
            Assert.Equal("Fresh bread", row["Description"]);
            // The longitude reads back as the same double that was passed.
            Assert.Equal(-97.75, row["longitude1"]);
            Assert.Equal(0, BusinessDAL.UpdatenewsiteIntiation(-1, "x", "x", "x", "x", "x", "x", 0, 0, 0));
        }

        [Fact]
        public void AGeneraltabInvitationIsReadByIdAndAsTheInviteesNewInvitation()
        {
            int user = NewUser(), profile = NewProfile(user);
            string email = Unique() + "@example.com";
            int invitation = BusinessDAL.AddGeneraltabInvitation(profile, email, "Shop", "Join us", "Hello", 0, user, Unique());

            Assert.Equal("Join us", BusinessDAL.GetGeneralTabInvitationDetailsByInvitationID(invitation).Rows[0]["Subject"]);
            // The invitee email matches without regard to case. Adding an "x" in front gives no
            // match, so the comparison is on the whole address.
            Assert.Equal(invitation,
                BusinessDAL.GetnewGeneraltabinvitation(profile, email.ToUpper()).Rows.Cast<DataRow>().Single()["InvitationID"]);
            Assert.Empty(BusinessDAL.GetnewGeneraltabinvitation(profile, "x" + email).Rows.Cast<DataRow>());
        }

        [Fact]
        public void AUsersSubscriptionTypeIsSet()
        {
            string name = "u" + Unique();
            int user = BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2,
                true, "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);
            // Returns the type it set, and the user row shows it.
            Assert.Equal(2, BusinessDAL.UpdateSubscriptionTypeinUserstable(2, user));
            Assert.Equal(2, BusinessDAL.GetUserDetailsByUserID(user).Rows[0]["Subscription_Type"]);
        }

        [Fact]
        public void AnOrdersEndDateAndPeriodAreUpdated()
        {
            int user = NewUser(), profile = NewProfile(user);
            // Creates an order with a period of 12 and an end date. Its id is the key for the
            // update.
            int order = BusinessDAL.AddBusinessProfileOrder1(profile, user, 2, 99m, 0m, 0m, "", 0m, 99m, 0m, 99m, 12,
                "2024-01-01", "2024-12-31", "1 Main St", "", "Town", "ST", "12345", "US", "card", "4111111111111111",
                "Ann Lee", "12", "2030", true);
            // The update returns the order id it changed.
            Assert.Equal(order, BusinessDAL.UpdateProfileOrderdetails(order, "2025-06-30", 18));

            DataRow row = BusinessDAL.GetProfileOrderByID(order).Rows[0];
            // The end date, passed as text, is stored and read back as a DateTime.
            Assert.Equal(new DateTime(2025, 6, 30), row["EndDate"]);
            Assert.Equal(18, row["Period"]);
        }

        [Fact]
        public void SettingTheSubscriptionTypeOfAnUnknownUserThrows()
        {
            // For an unknown user the DAL reads row 0 of an empty table. The resulting DataTable
            // error text comes back inside a plain Exception.
            var ex = Assert.Throws<Exception>(() => BusinessDAL.UpdateSubscriptionTypeinUserstable(2, -1));
            Assert.Contains("no row at position 0", ex.Message);
        }

        [Fact]
        public void ACampaignIdThatIsNotANumberIsRefused()
        {
            Assert.Throws<Exception>(() => BusinessDAL.GetEmailTrackOptOutFlagCount("abc"));
        }
    }
}
