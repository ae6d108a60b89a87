/*
 * Wraps each survey, question, answer-option and reporting operation in a single stored-procedure
 * call against SQL Server. Every method follows one path: take a freshly opened connection from
 * ConnectionManager.Instance, build a SqlCommand of type StoredProcedure with its parameters, then
 * either fill a DataTable through a SqlDataAdapter, read the first value with ExecuteScalar, or
 * run ExecuteNonQuery. The finally block hands the connection back to ReleaseSQLConnection, and
 * any failure inside the try is rethrown as a plain Exception carrying only the original message.
 * No state is kept between calls, and since each call uses its own connection with no
 * SqlTransaction, no two calls share a transaction.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace SOLLANOR
{
    public class SurveyDAL
    {
        #region Manage SurveyTypes

        /// <summary>
        /// Runs usp_GetSurveyTypes with no parameters and returns the rows of its first result set;
        /// a result with no rows yields an empty table, not null.
        /// </summary>
        public static DataTable GetSurveyTypes()
        {
            DataTable dt = new DataTable();
            // The connection is opened before the try, so a failure to open escapes unwrapped and
            // the finally, which would release a connection that was never returned, does not run;
            // every method here keeps that order.
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // No CommandTimeout is set on any command in this class, so each one uses the
                // SqlCommand default of 30 seconds.
                SqlCommand cmdsql = new SqlCommand("usp_GetSurveyTypes", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                // Fill finds the connection already open and leaves it open, so closing it is left
                // to the finally block.
                dasql.Fill(dt);
                // Returning from inside the try still runs the finally first, so the connection is
                // closed before the caller receives the table.
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static DataTable GetQuestionTypes(string pSType)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetQuestionTypes", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SType", pSType);

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Sends all survey fields to the procedure and returns the first column of the first row
        /// it selects, converted to int. Convert.ToInt32 turns a missing row (ExecuteScalar gives
        /// null) into 0 but throws on a database NULL, which the catch rewraps. Reassigning
        /// pSurveyID changes only the local copy, not the caller's variable, since the int is
        /// passed by value.
        /// </summary>
        public static int Insert_Update_Survey(int pSurveyID, int pProfileID, int pUserID, string pSurveyName, string pDescription, int pSurveyTypeID, string pThanksMessage, DateTime? pExDate, bool pIsPrivate, DateTime? pPublishDate, int? pPublishBy, bool pIsPublish,int cUserId)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // With CommandType.StoredProcedure the command text is sent as a procedure name,
                // not as SQL, so it must match the name defined in the database exactly.
                SqlCommand cmdsql = new SqlCommand("usp_Insert_Update_Suvery", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SurveyID", pSurveyID);
                cmdsql.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmdsql.Parameters.AddWithValue("@UserID", pUserID);
                // String values such as the name, description and thanks message are passed as
                // given and are not mapped to DBNull, unlike the three nullable values below.
                cmdsql.Parameters.AddWithValue("@Name", pSurveyName);
                cmdsql.Parameters.AddWithValue("@Description", pDescription);
                cmdsql.Parameters.AddWithValue("@SurveyTypeID", pSurveyTypeID);
                cmdsql.Parameters.AddWithValue("@ThankseMSG", pThanksMessage);
                // A null pExDate, pPublishDate or pPublishBy is sent as DBNull.
                cmdsql.Parameters.AddWithValue("@Expiration_Date", (object)pExDate ?? DBNull.Value);
                cmdsql.Parameters.AddWithValue("@IsPrivate", pIsPrivate);
                cmdsql.Parameters.AddWithValue("@Publish_Date", (object)pPublishDate ?? DBNull.Value);
                cmdsql.Parameters.AddWithValue("@Published_By", (object)pPublishBy ?? DBNull.Value);
                cmdsql.Parameters.AddWithValue("@IsPublished", pIsPublish);
                cmdsql.Parameters.AddWithValue("@CUserId", cUserId);

                pSurveyID = Convert.ToInt32(cmdsql.ExecuteScalar());

                return pSurveyID;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Returns whatever rows usp_GetSurveyDetails selects for pSurveyID; the table is never
        /// null but may hold no rows, so reading Rows[0] needs a count check first.
        /// </summary>
        public static DataTable GetSurveyDetailsByID(int pSurveyID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetSurveyDetails", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SurveyID", pSurveyID);

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static DataTable GetManageSurveys(int pProfileID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetMangeSurveys", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@ProfileID", pProfileID);

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Runs usp_DeleteSurvey and discards the count ExecuteNonQuery reports, so the caller gets
        /// no sign of how many rows, if any, were affected; only an error raised during the call
        /// surfaces, as a plain Exception.
        /// </summary>
        public static void DeleteSurvey(int pSurveyID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_DeleteSurvey", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@SurveyID", pSurveyID);

                cmdsql.ExecuteNonQuery();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static int GetSurveyTypeMaxQuestionsCount(int pProfileID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            int pMaxQueCount = 0;
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetSurveyTypeMaxQuestions", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@PID", pProfileID);

                pMaxQueCount = Convert.ToInt32(cmdsql.ExecuteScalar());

                return pMaxQueCount;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Saves one question and returns the integer the procedure selects first, using the same
        /// ExecuteScalar conversion as Insert_Update_Survey.
        /// </summary>
        public static int Insert_Update_Questions(int pQuestionID, string pQuestionText, int pQuestionTypeID, int pSurveyID, int pUserID, bool pIsRequired, string pErrorMessage, string pAnswerCheckType, string pAnswerCheckCount)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // An empty answer-check count is turned into "0" so the conversion below succeeds:
                // "" becomes 0 and "3" becomes 3, a null string also converts to 0, while text
                // like "abc" throws FormatException, rewrapped by the catch; the connection is
                // already open by then, so the finally still closes it.
                if (pAnswerCheckCount == "") { pAnswerCheckCount = "0"; }
                SqlCommand cmdsql = new SqlCommand("usp_Insert_Update_Question", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@Question_ID", pQuestionID);
                cmdsql.Parameters.AddWithValue("@QuestionText", pQuestionText);
                cmdsql.Parameters.AddWithValue("@QuestionType", pQuestionTypeID);
                cmdsql.Parameters.AddWithValue("@SurveyID", pSurveyID);
                cmdsql.Parameters.AddWithValue("@UserID", pUserID);
                cmdsql.Parameters.AddWithValue("@IsRequired", pIsRequired);
                cmdsql.Parameters.AddWithValue("@Error_Message", pErrorMessage);
                cmdsql.Parameters.AddWithValue("@Answers_CheckType", pAnswerCheckType);
                cmdsql.Parameters.AddWithValue("@Answers_CheckCount", Convert.ToInt32(pAnswerCheckCount));

                pQuestionID = Convert.ToInt32(cmdsql.ExecuteScalar());
                return pQuestionID;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Sends the sender's user id, the source survey id and the new name to
        /// usp_CopyManageSurveys and returns the first selected value as int, or 0 if no row comes
        /// back.
        /// </summary>
        public static int Copy_Survey(int UserID, int SurveyID, string SurveyName)
        {
            int newSID = 0;
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_CopyManageSurveys", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@Sender_UserID", UserID);
                cmdsql.Parameters.AddWithValue("@SurveyID", SurveyID);
                cmdsql.Parameters.AddWithValue("@SurveyName", SurveyName);

                newSID = Convert.ToInt32(cmdsql.ExecuteScalar());
                return newSID;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static void DeleteQuestionOptions(int pQID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_Delete_QuestionOptions", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@Question_ID", pQID);

                cmdsql.ExecuteNonQuery();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// All five ids go through unchecked to usp_CopyQuestionsOptions, so which rows are copied,
        /// and under which question, is decided wholly by the procedure.
        /// </summary>
        public static void CopySurveyQuestionsOptions(int UserID, int InsertedSurveyID, int SurveyID, int QuestionID, int CopyQuestionID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_CopyQuestionsOptions", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@UserID", UserID);
                cmdsql.Parameters.AddWithValue("@InsertedSurveyID", InsertedSurveyID);
                cmdsql.Parameters.AddWithValue("@SurveyID", SurveyID);
                cmdsql.Parameters.AddWithValue("@Question_ID", QuestionID);
                cmdsql.Parameters.AddWithValue("@CopyQuestion_ID", CopyQuestionID);

                cmdsql.ExecuteNonQuery();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Inserts one answer option with pOrderNo sent unchanged and no check here for gaps or
        /// repeats. Each call runs on its own connection without a shared transaction, so inserting
        /// several options one call at a time can stop part way with the earlier ones already
        /// stored.
        /// </summary>
        public static void InsertAnswerOptions(int pQuestionID, int pSurveyID, string pAnswerOption, int pOrderNo, int pUserID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_Insert_QuestionOptions", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@Question_ID", pQuestionID);
                cmdsql.Parameters.AddWithValue("@SurveyID", pSurveyID);
                cmdsql.Parameters.AddWithValue("@Answer_Option", pAnswerOption);
                cmdsql.Parameters.AddWithValue("@Order_No", pOrderNo);
                cmdsql.Parameters.AddWithValue("@UserID", pUserID);

                cmdsql.ExecuteNonQuery();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Returns the rows usp_GetQuestionsBySurveyID selects for one survey; nothing is sorted
        /// here, so row order is whatever the procedure's query produces.
        /// </summary>
        public static DataTable GetQuestionsBySurveyID(int pSurveyID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetQuestionsBySurveyID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SurveyID", pSurveyID);

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Unlike the other copy calls, this one reads back a table: the procedure gets both the
        /// source SurveyID and the InsertedSurveyID, and whatever rows it selects are returned to
        /// the caller.
        /// </summary>
        public static DataTable CopySurveyQuestions(int SurveyID, int InsertedSurveyID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_CopySurveyQuestionsBySurveyID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SurveyID", SurveyID);
                cmdsql.Parameters.AddWithValue("@InsertedSurveyID", InsertedSurveyID);

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static DataTable GetQuestionOptionsByQID(int pQID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetQuestionOptionsByQuestionID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@QuestionID", pQID);

                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// pQuestionType defaults to an empty string, and that empty string, not DBNull, is what
        /// the procedure receives when the caller leaves it out.
        /// </summary>
        public static DataTable GetSurveyAnswersByQID(int pQID, string pQuestionType="")
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetSurveyAnswersByQID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@QuestionID", pQID);
                cmdsql.Parameters.AddWithValue("@QuestionType", pQuestionType);
                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static DataTable GetAnswersByOptionID(int pOptionID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetAnswersByOptionID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@OptionID", pOptionID);
                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Copies a survey through usp_CopySurvey, sending userID and createdUser as separate
        /// parameters, and returns the id read by ExecuteScalar. The return sits after the finally
        /// here, but the effect matches the other methods: the connection is closed first, and a
        /// failure throws rather than returning the initial 0.
        /// </summary>
        public static int CopySurvey(int userID, int createdUser, int oldSureveyID, string newSurveyName)
        {
            int newSID = 0;
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_CopySurvey", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@UserID", userID);
                cmdsql.Parameters.AddWithValue("@CreatedUserID", createdUser);
                cmdsql.Parameters.AddWithValue("@OldSurveyID", oldSureveyID);
                cmdsql.Parameters.AddWithValue("@NewSurveyName", newSurveyName);

                newSID = Convert.ToInt32(cmdsql.ExecuteScalar());
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }

            return newSID;
        }
        #endregion

        public static DataTable GetAnswersSkipCount(int pSID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable("dtAnswerSkips");
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetAnswersSkipCount", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SID", pSID);
                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static void DeleteQuestion(int pQID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_DeleteQuestion", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@QID", pQID);

                cmdsql.ExecuteNonQuery();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// A null publishDate is sent as DBNull, as in Insert_Update_Survey. flag and
        /// isPublished both go through unchanged.
        /// </summary>
        public static void SurveyPublish_Unpublish(bool flag, int userID, int mUserID, int SID,DateTime? publishDate, bool isPublished)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("Usp_Survey_Publish_Unpublish", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@Flag", flag);
                cmdsql.Parameters.AddWithValue("@UserID", userID);
                cmdsql.Parameters.AddWithValue("@ModifiedUserID", mUserID);
                cmdsql.Parameters.AddWithValue("@SID", SID);
                cmdsql.Parameters.AddWithValue("@PublishDate", (object)publishDate ?? DBNull.Value);
                cmdsql.Parameters.AddWithValue("@IsPublished", isPublished);

                // The affected-row count is discarded, so a SID that matches no survey gives the
                // caller no signal.
                cmdsql.ExecuteNonQuery();
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Same named-table pattern as GetAnswersSkipCount: the rows from usp_DeviceCountByPID come
        /// back in a table called dtDeviceCounts.
        /// </summary>
        public static DataTable GetDeviceCountByPID(int pProfileID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable("dtDeviceCounts");
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_DeviceCountByPID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@PID", pProfileID);
                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Returns the procedure's first value directly from inside the try, converted to int: no
        /// row gives 0 and a NULL value throws, and the finally closes the connection before the
        /// value reaches the caller.
        /// </summary>
        public static int GetSurveyAnswersCount(int surveyID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetSurveyAnswersCount", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;

                cmdsql.Parameters.AddWithValue("@SurveyID", surveyID);
                return Convert.ToInt32(cmdsql.ExecuteScalar());
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Returns a whole table rather than a single number, so callers read the counts out of its
        /// rows and columns as the procedure defines them.
        /// </summary>
        public static DataTable GetCompletedAnswersCountBySurveyID(int surveyID)
        {
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmdsql = new SqlCommand("usp_GetCompletedAnswersCountBySurveyID", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@SurveyID", surveyID);
                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        public static DataTable GetSurveys(int userID)
        {
            DataTable dt = new DataTable();
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("Usp_GetSurveys", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter dasql = new SqlDataAdapter(cmdsql);
                dasql.Fill(dt);
                return dt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

        /// <summary>
        /// Returns the affected-row count from ExecuteNonQuery, so one updated row gives 1; if the
        /// procedure sets NOCOUNT ON, the count is -1 whatever it changed.
        /// </summary>
        public static int UpdateSurveysOrder(int SurveyID, int orderNo, int id)
        {
            int cnt = 0;
            SqlConnection cnSql = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdsql = new SqlCommand("Usp_UpdateSurveysOrder", cnSql);
                cmdsql.CommandType = CommandType.StoredProcedure;
                cmdsql.Parameters.AddWithValue("@SurveyID", SurveyID);
                cmdsql.Parameters.AddWithValue("@OrderNo", orderNo);
                cmdsql.Parameters.AddWithValue("@ID", id);
                cnt = cmdsql.ExecuteNonQuery();
                return cnt;
            }
            catch (Exception ex) { throw new Exception(ex.Message); }
            finally
            { ConnectionManager.Instance.ReleaseSQLConnection(cnSql); }
        }

    }
}
