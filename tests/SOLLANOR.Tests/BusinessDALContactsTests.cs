/*
 * Tests the static BusinessDAL methods against a live database, one scenario per test, writing
 * rows through the DAL and reading them back through its own getters. Every test makes its own
 * keys: random ids from NewId and names or emails carrying a 32-digit GUID. The tests therefore
 * share no rows and need no set-up or clean-up order. NewProfile and AddContact fill the many
 * fixed arguments and leave only the owner, email and group to vary. Rows turns a DataTable into
 * an array so that LINQ's Single and Empty can assert exact row counts.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class BusinessDALContactsTests
    {
        /// <summary>
        /// A single Random for the class; seeded from the clock by default, so each run draws new
        /// ids.
        /// </summary>
        static readonly Random random = new Random();

        /// <summary>
        /// Random.Next excludes its upper bound, so ids run from 100000 to 899999. The id names no
        /// created user or profile row; it is only a key unlikely to be in use.
        /// </summary>
        static int NewId() => random.Next(100000, 900000);

        /// <summary>
        /// The profile name gets a GUID in "N" format, 32 hex digits with no dashes, so two calls
        /// never build the same name. Returns the id that AddBusinessProfile gives back.
        /// </summary>
        static int NewProfile(int user, string email = "b@example.com") =>
            BusinessDAL.AddBusinessProfile("Shop" + Guid.NewGuid().ToString("N"), "www.example.com", email, "desc", "1 Main St", "",
                "Town", "ST", "US", "Retail", true, "12345", "555-0100", "", "", "", "Active", 1, user, 0, "", 0);

        /// <summary>
        /// Only the owner, email and group vary. The other fields are fixed, so assertions on
        /// FirstName or CompanyName match these literals.
        /// </summary>
        static void AddContact(int user, string email, string group) =>
            BusinessDAL.AddBusinessContacts("Ann", "Lee", email, "1 Main St", "Town", "ST", "12345", "555-0100", "", "", "Manual",
                user, DateTime.Now, group, "Acme", 0);

        /// <summary>
        /// Copying the rows into an array lets Single fail when there are zero rows or more than
        /// one, not just when the first row is wrong.
        /// </summary>
        static DataRow[] Rows(DataTable table) => table.Rows.Cast<DataRow>().ToArray();

        [Fact]
        public void ProfileDescriptionIsSavedReadBackAndChanged()
        {
            // The random id is used as a profile key with no profile row behind it; the
            // description is stored and looked up by this number alone.
            int profile = NewId();
            // A last argument of 0 inserts and returns a new positive id. The second call passes
            // that id back, updates the same row and returns the same id.
            int id = BusinessDAL.Updateprofiledescription(profile, "5 years", 10, "Chamber", "We bake", "Bread", 0);
            Assert.True(id > 0);
            Assert.Equal(id, BusinessDAL.Updateprofiledescription(profile, "6 years", 12, "Chamber", "We bake more", "Cake", id));

            // Single proves that the second call changed the first row rather than adding another.
            DataRow row = Rows(BusinessDAL.Getprofiledescription(profile)).Single();
            Assert.Equal("6 years", row["Business_duration"]);
            Assert.Equal(12, row["No_Of_Emp"]);
            Assert.Equal("Cake", row["Product_description"]);
        }

        [Fact]
        public void TheUserOfAProfileIsFound()
        {
            string name = "u" + Guid.NewGuid().ToString("N");
            // A real user row is needed here, because the lookup goes from the profile to its
            // owning user. The name is unique, so the UserName assertion can only match this user.
            int user = BusinessDAL.AddBusinessUser(name, "pw", name + "@example.com", "Ann", "Lee", "q1", "a1", "q2", "a2", 2, true,
                "1 Main St", "", "Town", "ST", "US", "12345", "555-0100", 0, "Active", false);
            int profile = NewProfile(user);

            DataRow row = Rows(BusinessDAL.GetuserdetailsByProfileID(profile)).Single();
            Assert.Equal(user, row["UserID"]);
            Assert.Equal(name, row["UserName"]);
        }

        [Fact]
        public void SignInsAndOutsAreTrackedAndTheLastIsRead()
        {
            int user = NewId();
            // An empty logout time with flag 1 records a sign-in. The next call has the same user,
            // a logout time and flag 0, and returns the same TrackID, so it closes that entry
            // rather than adding one.
            int first = BusinessDAL.Usertracking(user, "10.0.0.1", "10:00", "", "2024-01-01", "", 1, "Firefox", "120");
            Assert.Equal(first, BusinessDAL.Usertracking(user, "10.0.0.1", "10:00", "11:00", "2024-01-01", "2024-01-01", 0, "Firefox", "120"));
            Assert.Equal("11:00", Rows(BusinessDAL.GetLastLoginByUserID(user)).Single()["logouttime"]);

            // A new sign-in gets a new TrackID, and GetLastLoginByUserID returns only that newest
            // entry as one row.
            int second = BusinessDAL.Usertracking(user, "10.0.0.2", "12:00", "", "2024-01-02", "", 1, "Chrome", "99");
            Assert.NotEqual(first, second);
            Assert.Equal(second, Rows(BusinessDAL.GetLastLoginByUserID(user)).Single()["TrackID"]);
        }

        [Fact]
        public void AcceptedAffiliatesAreListedCountedAndRemoved()
        {
            int user = NewId(), sender = NewProfile(user);
            string code = Guid.NewGuid().ToString("N");
            // The invitation record makes the receiving profile and ties it to the sender and to
            // the GUID code.
            int receiver = BusinessDAL.InsertAfflicateInvitationRecord("Aff" + code, "", code + "@example.com", "", "", "", "Town", "ST",
                "US", "Retail", true, "12345", "", "", "", "", "Active", 1, NewId(), 0, sender, code);
            // Nothing counts as an affiliate until the invitation is accepted and the link is
            // written.
            Assert.Equal(0, BusinessDAL.Getaffiliatescount(sender));
            // Acceptance is looked up by the code. The count is checked only after both this step
            // and the link insert.
            BusinessDAL.UpdateAffiliateAcceptFlag(code, receiver);
            BusinessDAL.InsertAffilicateDetails(user, receiver, sender, code);

            Assert.Equal(1, BusinessDAL.Getaffiliatescount(sender));
            Assert.Equal("Aff" + code, Rows(BusinessDAL.Gettop3Affiliates(sender)).Single()["ProfileName"]);
            Assert.Equal(sender, Rows(BusinessDAL.GetreceivedAffInvitationsbyID(receiver)).Single()["ProfileID"]);

            // Returns 1 for the one link removed. Both count methods then give 0 for the sender.
            Assert.Equal(1, BusinessDAL.DeleteReceivedaffiliate(sender, receiver));
            Assert.Equal(0, BusinessDAL.Getaffiliatescount(sender));
            Assert.Equal(0, BusinessDAL.GetAffiliateCountprofile(sender));
        }

        [Fact]
        public void AcceptedGeneralTabInvitationsCountAsAgents()
        {
            int user = NewId(), profile = NewProfile(user);
            string code = Guid.NewGuid().ToString("N");
            // The GUID code is the key that UpdateAcceptflagingeneraltab later uses to accept this
            // invitation.
            BusinessDAL.AddGeneraltabInvitation(profile, code + "@example.com", "Agent", "Join", "Hello", 0, user, code);
            Assert.Equal(0, BusinessDAL.Getagentscount(profile));

            // A fresh profile accepts by code, and the inviting profile's agent count goes from 0
            // to 1.
            BusinessDAL.UpdateAcceptflagingeneraltab(code, NewProfile(NewId()));
            Assert.Equal(1, BusinessDAL.Getagentscount(profile));
        }

        [Fact]
        public void WhatNoOneStoredReadsBackEmpty()
        {
            int profile = NewProfile(NewId());
            Assert.Empty(Rows(BusinessDAL.GetTop3ReviewProfile(profile)));
            Assert.Equal(0, BusinessDAL.Getactivecouponscount(profile));
            Assert.Equal(0, BusinessDAL.GetTipsCountbyProfileID(profile));
            // A negative id cannot match any tip, so the read is empty.
            Assert.Empty(Rows(BusinessDAL.GetTipByTipID(-profile)));
        }

        [Fact]
        public void ContactIsSavedReadBackAndItsDuplicateFound()
        {
            int user = NewId();
            string email = Guid.NewGuid().ToString("N") + "@example.com";
            AddContact(user, email, "Friends");

            // The new contact's id is taken from the group listing, the only place it surfaces,
            // and cast to int for the detail read.
            int contact = (int)Rows(BusinessDAL.GetUserContactDetailsbyGroupName("Friends", user)).Single()["ContactID"];
            DataRow row = Rows(BusinessDAL.GetUserContactDetails(contact)).Single();
            Assert.Equal(email, row["Email"]);
            Assert.Equal("Acme", row["CompanyName"]);
            // Upper-casing the email still matches, so the check ignores case. The same email
            // under "Work" gives 0, so the check is made per group.
            Assert.Equal(1, BusinessDAL.CheckUserContactValidation("Friends", email.ToUpper(), user));
            Assert.Equal(0, BusinessDAL.CheckUserContactValidation("Work", email, user));
        }

        [Fact]
        public void ContactIsChangedAndDeleted()
        {
            int user = NewId();
            AddContact(user, "a@example.com", "Friends");
            // "All" with 0 lists contacts of every group.
            int contact = (int)Rows(BusinessDAL.GetAllUserContacts(user, 0, "All")).Single()["ContactID"];

            // The update replaces every field, including the group name, which moves the contact
            // from "Friends" to "Work".
            BusinessDAL.UpdateBusinessContacts(contact, "Bob", "Ray", "b@example.com", "2 High St", "City", "TX", "54321", "1", "2", "3",
                "Work", "Beta", 0);
            DataRow row = Rows(BusinessDAL.GetUserContactDetails(contact)).Single();
            Assert.Equal("Bob", row["FirstName"]);
            Assert.Equal("Work", row["ContactGroupName"]);

            // After the delete the detail read returns no rows.
            BusinessDAL.DeleteBuinessContact(contact);
            Assert.Empty(Rows(BusinessDAL.GetUserContactDetails(contact)));
        }

        [Fact]
        public void ContactsAreListedAllOrOfAGroupOrOfAPrivateModule()
        {
            int user = NewId();
            // "Team" is created as a group of type "Private". "Friends" is used by a contact but
            // never created as a group.
            BusinessDAL.InsertContactGroupName(0, "Team", user, DateTime.Now, DateTime.Now, true, "", 0, "Private", 5, false, false);
            AddContact(user, "t@example.com", "Team");
            AddContact(user, "f@example.com", "Friends");

            Assert.Equal(2, BusinessDAL.GetAllUserContacts(user, 0, "All").Rows.Count);
            Assert.Equal("f@example.com", Rows(BusinessDAL.GetAllUserContacts(user, 0, "Friends")).Single()["Email"]);
            // True keeps only contacts in private-module groups, which here is the Team contact.
            // False keeps the rest, which here is the Friends contact.
            Assert.Equal("t@example.com", Rows(BusinessDAL.GetAllUserContactsbyType(user, 0, "All", true)).Single()["Email"]);
            Assert.Equal("f@example.com", Rows(BusinessDAL.GetAllUserContactsbyType(user, 0, "All", false)).Single()["Email"]);
        }

        [Fact]
        public void ContactGroupIsAddedListedAndRenamedWithItsContacts()
        {
            int user = NewId();
            // The group row is created with description "mine". It is read back with
            // ContactGroupID 1, and its CID is the key for the rename.
            BusinessDAL.InsertContactGroupName(0, "Clients", user, DateTime.Now, DateTime.Now, true, "mine", 0, "", 0, false, false);
            AddContact(user, "c@example.com", "Clients");
            DataRow group = Rows(BusinessDAL.GetUserContactGroupNames(user)).Single();
            Assert.Equal(1, group["ContactGroupID"]);

            // Renaming by CID also changes what the contact is found under: the lookup by "Buyers"
            // returns it.
            BusinessDAL.UpdateContactGroupName("Buyers", (int)group["CID"], DateTime.Now, true, "renamed", 0);
            Assert.Equal("renamed", Rows(BusinessDAL.GetUserContactGroupNames(user)).Single()["Discription"]);
            Assert.Equal("c@example.com", Rows(BusinessDAL.GetUserContactDetailsbyGroupName("Buyers", user)).Single()["Email"]);
        }

        [Fact]
        public void UsageOfADayIsRecordedAndChanged()
        {
            int user = NewId();
            // A random past day, up to 999 days back, so this run's usage row rarely shares a day
            // with another.
            DateTime day = DateTime.Today.AddDays(-random.Next(1, 1000));
            // Of the seven counts, the fifth is the one read back as EmailUsage, as the asserted 5
            // shows.
            BusinessDAL.InsertUserContactUsage(user, NewId(), 1, 2, 3, 4, 5, 6, 7, day, 0);
            Assert.Equal(5, Rows(BusinessDAL.GetUserContactDetailsUsage(day, user)).Single()["EmailUsage"]);

            // Passing 15:00 on the same day still updates the stored row, so usage is matched by
            // calendar date. The next day has no row.
            BusinessDAL.UpdateUserContactUsage(user, 1, 2, 3, 4, 9, 6, 7, day.AddHours(15), 0);
            Assert.Equal(9, Rows(BusinessDAL.GetUserContactDetailsUsage(day, user)).Single()["EmailUsage"]);
            Assert.Empty(Rows(BusinessDAL.GetUserContactDetailsUsage(day.AddDays(1), user)));
        }

        [Fact]
        public void AContactWithAFieldLeftOutIsRefused()
        {
            // ADO.NET does not send a parameter whose value is null, so the database reports
            // @email as not supplied. BusinessDAL surfaces that as a plain Exception whose message
            // keeps the database text.
            var ex = Assert.Throws<Exception>(() => AddContact(NewId(), null, "Friends"));
            Assert.Contains("expects parameter '@email', which was not supplied", ex.Message, StringComparison.OrdinalIgnoreCase);
        }
    }
}
