/*
 * Tests the survey helpers against a live database: surveys, questions and answer options,
 * copying, publishing, ordering and empty results. Each test draws random profile and user ids and
 * builds its survey through the helpers, so its rows stay apart. The helpers mirror the call order
 * the data needs: a survey id first, then questions under it, then options under each question.
 * Saving, copying or ordering something absent yields 0 instead of an exception.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace SOLLANOR.Tests
{
    public class SurveyDALTests
    {
        static readonly Random random = new Random();
        /// <summary>
        /// Both are ids the tests assume to be valid: a survey type among the seeded types, and a
        /// single-choice question type.
        /// </summary>
        const int SurveyType = 1, SingleChoice = 1;

        /// <summary>
        /// An id of 0 creates a survey. An existing id updates it and returns that id, and an id
        /// with no survey gives 0.
        /// </summary>
        static int NewSurvey(int profile, int user, string name, int id = 0) =>
            SurveyDAL.Insert_Update_Survey(id, profile, user, name, "desc", SurveyType, "Thanks", null, false, null, null, false, user);

        /// <summary>
        /// Creates a required question and then one option per argument, numbered from 1 in
        /// argument order.
        /// </summary>
        static int NewQuestion(int survey, int user, string text, params string[] options)
        {
            int question = SurveyDAL.Insert_Update_Questions(0, text, SingleChoice, survey, user, true, "Required", "", "");
            for (int i = 0; i < options.Length; i++)
                SurveyDAL.InsertAnswerOptions(question, survey, options[i], i + 1, user);
            return question;
        }

        /// <summary>
        /// Returns option texts as stored, in the order the database returns them.
        /// </summary>
        static string[] Options(int question) =>
            SurveyDAL.GetQuestionOptionsByQID(question).Rows.Cast<DataRow>().Select(r => (string)r["Answer_Option"]).ToArray();

        static string[] Questions(int survey) =>
            SurveyDAL.GetQuestionsBySurveyID(survey).Rows.Cast<DataRow>().Select(r => (string)r["QuestionText"]).ToArray();

        [Fact]
        public void TypesAreListed()
        {
            Assert.Contains(SurveyDAL.GetSurveyTypes().Rows.Cast<DataRow>(), r => (int)r["SurveyTypeID"] == SurveyType);
            DataTable poll = SurveyDAL.GetQuestionTypes("Poll");
            Assert.NotEmpty(poll.Rows.Cast<DataRow>());
            Assert.All(poll.Rows.Cast<DataRow>(), r => Assert.Equal("Poll", r["SType"]));
        }

        [Fact]
        public void SurveyIsSavedReadBackChangedAndListed()
        {
            int profile = random.Next(100000, 900000), user = random.Next(100000, 900000);
            // With no survey for the profile yet, the limit is 0. After one survey exists the test
            // expects 25.
            Assert.Equal(0, SurveyDAL.GetSurveyTypeMaxQuestionsCount(profile));
            int survey = NewSurvey(profile, user, "First");
            Assert.True(survey > 0);

            DateTime expires = new DateTime(2030, 1, 2);
            // The update changes name, text and expiry and records the second user id as the
            // modifier, while still returning the same survey id.
            Assert.Equal(survey, SurveyDAL.Insert_Update_Survey(survey, profile, user, "Renamed", "new", SurveyType, "Bye", expires,
                true, null, null, false, user + 1));
            DataRow row = SurveyDAL.GetSurveyDetailsByID(survey).Rows.Cast<DataRow>().Single();
            Assert.Equal("Renamed", row["Name"]);
            Assert.Equal("Bye", row["ThankseMSG"]);
            Assert.Equal(expires, row["Expiration_Date"]);
            Assert.Equal(user + 1, row["ModifiedUserID"]);

            NewQuestion(survey, user, "Why?");
            // The manage list shows the survey with one question counted. GetSurveys looks it up
            // by the creating user.
            DataRow listed = SurveyDAL.GetManageSurveys(profile).Rows.Cast<DataRow>().Single();
            Assert.Equal(survey, listed["SurveyID"]);
            Assert.Equal(1, listed["QuestionsCount"]);
            Assert.Equal(survey, SurveyDAL.GetSurveys(user).Rows.Cast<DataRow>().Single()["SurveyID"]);
            Assert.Equal(25, SurveyDAL.GetSurveyTypeMaxQuestionsCount(profile));
        }

        [Fact]
        public void QuestionAndOptionsAreSavedChangedAndRemoved()
        {
            int user = random.Next(100000, 900000);
            int survey = NewSurvey(random.Next(100000, 900000), user, "Q");
            int question = NewQuestion(survey, user, "Colour?", "Red", "Blue");
            // Updating the question with "3" stores 3 as an integer answer check count, and the
            // same id comes back.
            Assert.Equal(question, SurveyDAL.Insert_Update_Questions(question, "Favourite colour?", SingleChoice, survey, user, false,
                "", "Max", "3"));

            DataRow row = SurveyDAL.GetQuestionsBySurveyID(survey).Rows.Cast<DataRow>().Single();
            Assert.Equal("Favourite colour?", row["QuestionText"]);
            Assert.Equal(3, row["Answers_CheckCount"]);
            Assert.Equal(new[] { "Red", "Blue" }, Options(question));

            // Clearing the options leaves the question itself in place.
            SurveyDAL.DeleteQuestionOptions(question);
            Assert.Empty(Options(question));
            SurveyDAL.InsertAnswerOptions(question, survey, "Green", 1, user);
            // An option is added back before the delete, so the empty check afterwards shows that
            // deleting a question also removes its options.
            SurveyDAL.DeleteQuestion(question);
            Assert.Empty(Questions(survey));
            Assert.Empty(Options(question));
        }

        [Fact]
        public void CopySurveyCopiesQuestionsAndOptions()
        {
            int user = random.Next(100000, 900000);
            int survey = NewSurvey(random.Next(100000, 900000), user, "Original");
            int question = NewQuestion(survey, user, "Pick", "A", "B");
            NewQuestion(survey, user, "Comment");

            // The one-call copy duplicates the survey, its questions in order and each question's
            // options under new ids.
            int copy = SurveyDAL.CopySurvey(user, user + 1, survey, "Copy");
            Assert.NotEqual(survey, copy);
            Assert.Equal("Copy", SurveyDAL.GetSurveyDetailsByID(copy).Rows[0]["Name"]);
            Assert.Equal(new[] { "Pick", "Comment" }, Questions(copy));
            int copied = (int)SurveyDAL.GetQuestionsBySurveyID(copy).Rows[0]["Question_ID"];
            Assert.NotEqual(question, copied);
            Assert.Equal(new[] { "A", "B" }, Options(copied));
        }

        [Fact]
        public void CopyFromTheManagePageCopiesStepByStep()
        {
            int user = random.Next(100000, 900000), other = random.Next(100000, 900000);
            int survey = NewSurvey(random.Next(100000, 900000), user, "Original");
            int question = NewQuestion(survey, user, "Pick", "A", "B");

            // This copy makes only the survey row, listed under the other user with no questions.
            int copy = SurveyDAL.Copy_Survey(other, survey, "Mine");
            DataRow copiedSurvey = SurveyDAL.GetSurveys(other).Rows.Cast<DataRow>().Single();
            Assert.Equal(copy, copiedSurvey["SurveyID"]);
            Assert.Equal("Mine", copiedSurvey["Name"]);
            Assert.Empty(Questions(copy));

            // Returns one row per copied question, pairing the original id with its copy's id. The
            // copy id is needed for the option step that follows.
            DataRow pair = SurveyDAL.CopySurveyQuestions(survey, copy).Rows.Cast<DataRow>().Single();
            Assert.Equal(question, pair["Question_ID"]);
            int copied = (int)pair["CopyQuestion_ID"];
            // Options are copied from the original question onto the copied question, so this call
            // depends on the pair returned just before.
            SurveyDAL.CopySurveyQuestionsOptions(other, copy, survey, question, copied);

            Assert.Equal(new[] { "Pick" }, Questions(copy));
            Assert.Equal(new[] { "A", "B" }, Options(copied));
        }

        [Fact]
        public void SurveyIsPublishedAndUnpublished()
        {
            int user = random.Next(100000, 900000);
            int survey = NewSurvey(random.Next(100000, 900000), user, "P");
            DateTime when = new DateTime(2030, 5, 6);

            // Publishing stores the flag, date and the first user as publisher.
            SurveyDAL.SurveyPublish_Unpublish(true, user, user + 1, survey, when, true);
            DataRow row = SurveyDAL.GetSurveyDetailsByID(survey).Rows[0];
            Assert.True((bool)row["IsPublished"]);
            Assert.Equal(when, row["Publish_Date"]);
            Assert.Equal(user, row["Published_By"]);

            // Unpublishing with a null date stores DBNull in Publish_Date.
            SurveyDAL.SurveyPublish_Unpublish(false, user, user + 1, survey, null, false);
            row = SurveyDAL.GetSurveyDetailsByID(survey).Rows[0];
            Assert.False((bool)row["IsPublished"]);
            Assert.Equal(DBNull.Value, row["Publish_Date"]);
        }

        [Fact]
        public void SurveysAreReorderedInTheirOwnersList()
        {
            int user = random.Next(100000, 900000), profile = random.Next(100000, 900000);
            int first = NewSurvey(profile, user, "One"), second = NewSurvey(profile, user, "Two");

            // The owner's reorders each report one row changed. Another user's attempt changes
            // nothing and reports 0.
            Assert.Equal(1, SurveyDAL.UpdateSurveysOrder(first, 2, user));
            Assert.Equal(1, SurveyDAL.UpdateSurveysOrder(second, 1, user));
            Assert.Equal(0, SurveyDAL.UpdateSurveysOrder(first, 0, user + 1));
            // Surveys come back by their new order: the second survey, set to 1, before the first,
            // set to 2.
            Assert.Equal(new[] { second, first }, SurveyDAL.GetSurveys(user).Rows.Cast<DataRow>().Select(r => (int)r["SurveyID"]));
        }

        [Fact]
        public void ResultsOfANewSurveyCountNoAnswers()
        {
            int user = random.Next(100000, 900000), profile = random.Next(100000, 900000);
            int survey = NewSurvey(profile, user, "R");
            int question = NewQuestion(survey, user, "Pick", "A", "B");

            Assert.Equal(0, SurveyDAL.GetSurveyAnswersCount(survey));
            // The first column of the first row holds the count, 0 here.
            Assert.Equal(0, SurveyDAL.GetCompletedAnswersCountBySurveyID(survey).Rows[0][0]);
            // A question nobody has answered still gets a skip row with a count of 0.
            DataRow skips = SurveyDAL.GetAnswersSkipCount(survey).Rows.Cast<DataRow>().Single();
            Assert.Equal(question, skips["Question_ID"]);
            Assert.Equal(0, skips["SkippedCount"]);
            DataTable byOption = SurveyDAL.GetSurveyAnswersByQID(question);
            // Each option is listed with a count of 0, while the "Text" variant and the answers
            // for the first option return no rows.
            Assert.Equal(new[] { "A", "B" }, byOption.Rows.Cast<DataRow>().Select(r => (string)r["Answer_Option"]));
            Assert.All(byOption.Rows.Cast<DataRow>(), r => Assert.Equal(0, r["AnswersCount"]));
            Assert.Empty(SurveyDAL.GetSurveyAnswersByQID(question, "Text").Rows.Cast<DataRow>());
            Assert.Empty(SurveyDAL.GetAnswersByOptionID((int)byOption.Rows[0]["OptionID"]).Rows.Cast<DataRow>());
            Assert.Empty(SurveyDAL.GetDeviceCountByPID(profile).Rows.Cast<DataRow>());
        }

        [Fact]
        public void DeletedSurveyIsGoneWithItsQuestions()
        {
            int user = random.Next(100000, 900000);
            int survey = NewSurvey(random.Next(100000, 900000), user, "D");
            int question = NewQuestion(survey, user, "Pick", "A");

            // Deleting the survey also removes its questions and their options.
            SurveyDAL.DeleteSurvey(survey);
            Assert.Empty(SurveyDAL.GetSurveyDetailsByID(survey).Rows.Cast<DataRow>());
            Assert.Empty(Questions(survey));
            Assert.Empty(Options(question));
        }

        [Fact]
        public void SavingOrCopyingWhatIsNotThereGivesZero()
        {
            int user = random.Next(100000, 900000);
            int missing = NewSurvey(random.Next(100000, 900000), user, "M");
            // Deleting the new survey leaves an id that points at nothing.
            SurveyDAL.DeleteSurvey(missing);

            // Saving under the deleted id gives 0, and both copy routes give 0 too.
            Assert.Equal(0, NewSurvey(1, user, "M", missing));
            Assert.Equal(0, SurveyDAL.CopySurvey(user, user, missing, "C"));
            Assert.Equal(0, SurveyDAL.Copy_Survey(user, missing, "C"));
        }

        [Fact]
        public void ANonNumericAnswerCheckCountIsRefused()
        {
            // A non-numeric check count surfaces as an Exception whose message mentions format.
            var ex = Assert.Throws<Exception>(() => SurveyDAL.Insert_Update_Questions(0, "Q", SingleChoice, 1, 1, false, "", "", "three"));
            Assert.Contains("format", ex.Message, StringComparison.OrdinalIgnoreCase);
        }
    }
}
