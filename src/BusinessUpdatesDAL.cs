/*
 * Wraps the stored procedures behind business updates (lists, single-update reads, inserts and
 * edits, status and order changes, e-mail scheduling, usage limits, opt-outs, opens, bounces and
 * publishing) as a set of static calls. Each method takes a SqlConnection from the
 * ConnectionManager singleton, binds its arguments by name to one stored procedure, and returns a
 * DataTable, a DataSet, a scalar converted to int, bool or string, or nothing. No state is shared
 * between methods beyond the connection manager, so calls can be made in any order, and each
 * returns its connection in a finally block. Reads go through SqlDataAdapter.Fill, while writes
 * and counts go through ExecuteNonQuery or ExecuteScalar. Exceptions raised inside each try block
 * reach callers as a plain Exception carrying only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace SOLLANOR
{
    /// <summary>
    /// Every member is static and keeps no fields, so each call stands alone on its own connection
    /// and nothing carries over from one call to the next.
    /// </summary>
    public class BusinessUpdatesDAL:DataAccess
    {
        /// <summary>
        /// Get Updates List
        /// </summary>
        /// <returns>Updates List</returns>
        public static DataTable GetAllBusinessUpdates(int profileid)
        {

            // The table starts empty and Fill adds both columns and rows from the procedure's
            // first result set, so a profile with no updates gives a table that has columns but
            // zero rows rather than null.
            DataTable dt = new DataTable();
            // The connection is taken before the try, so if getting it fails, that exception
            // reaches the caller unwrapped and the finally block, which would release it, never
            // runs.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("usp_GetAllBusinessUpdates", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR int. Because CommandType is
                // StoredProcedure, ADO.NET matches this to the procedure's parameter by its name,
                // not by its position.
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill opens the connection itself when it is closed and puts it back in its
                // earlier state afterwards, so this path works whether or not the manager hands
                // the connection over open.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                // Callers receive a base Exception with the same message text, without the
                // original type or an inner exception, so code above must catch Exception rather
                // than SqlException to see database failures.
                throw new Exception(ex.Message);
            }
            finally
            {
                // This runs on the return path and the throw path alike, handing the connection
                // back to the manager in both cases.
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Get Active updates list
        /// </summary>
        /// <returns>updates List</returns>
        public static DataTable GetActiveBusinessUpdates(int profileid)
        {

            DataTable dt = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // The method has the same shape as the all-updates read, and only the procedure
                // name changes. Which updates count as active is decided in the database, not in
                // this code.
                SqlCommand cmd = new SqlCommand("usp_GetActiveBusinessUpdates", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Insert Update details
        /// </summary>
        public static int InsertBusinessUpdateDetails(int updateID, int profileID, string title, string businessType, bool status, string businessdesc, string updateName)
        {
            // This value is fixed at 1 and never changed. A return of 1 only means ExecuteNonQuery
            // did not throw, not that a row was written or how many were.
            int result = 1;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("usp_InsertBusinessUpdateDetails", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // @UpdateId travels with the profile id. Both are ints, so passing them in swapped
                // order compiles and silently sends the wrong values.
                cmd.Parameters.AddWithValue("@UpdateId", updateID);
                cmd.Parameters.AddWithValue("@Profileid", profileID);
                // The C# names and SQL names differ: businessdesc feeds @updateText and
                // businessType feeds @updateType. Keep this mapping intact when adding or renaming
                // arguments.
                cmd.Parameters.AddWithValue("@updateText", businessdesc);
                cmd.Parameters.AddWithValue("@updateType", businessType);
                cmd.Parameters.AddWithValue("@updateTitle", title);
                cmd.Parameters.AddWithValue("@UpdateName", updateName);
                // The bool goes to the procedure as a SQL bit, so true arrives as 1 and false as
                // 0.
                cmd.Parameters.AddWithValue("@status", status);
                // Unlike Fill, ExecuteNonQuery does not open the connection, so every
                // ExecuteNonQuery and ExecuteScalar path in this class relies on the manager
                // returning an open connection.
                cmd.ExecuteNonQuery();
                return result;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Getting update details
        /// </summary>
        /// <param name="updateID">update id</param>
        public static DataTable UpdateBusinessUpdateDetails(int updateID)
        {
            // "UpdateId" only sets the DataTable's TableName. The columns still come from whatever
            // the procedure selects.
            DataTable dt = new DataTable("UpdateId");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // Despite the method's name, the C# side only reads here: it runs a Get procedure
                // for one update id and returns the rows it selects.
                SqlCommand cmd = new SqlCommand("usp_GetBusinessUpdateWithUpdateId", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // When the procedure returns more than one result set, Fill into a single
                // DataTable keeps only the first.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }
        
        /// <summary>
        /// Deleting Update Details
        /// </summary>
        /// <param name="updateId">Update id</param>
        public static int DeleteBusinessUpdateDetails(int updateId)
        {
            SqlConnection cn = ConnectionManager.Instance.GetSQLConnection();
            // As in the insert, this count is preset to 1 and returned unchanged, so it does not
            // reflect whether the id existed or how many rows the delete touched.
            int totalcount = 1;
            try
            {

                SqlCommand cmd = new SqlCommand("usp_Delete_BusinessUpdateDetails", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateId);
                // Any failure inside the procedure, for example a constraint it raises, reaches
                // the caller as the wrapped Exception from the catch below.
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return totalcount;
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cn);
            }
        }

        /// <summary>
        /// get business update text
        /// </summary>
        /// <param name="updateId">Update Id</param>
        public static DataTable UpdateBusinessUpdatesText(int updateId)
        {
            // The table is labelled "UpdateId" here too, and the name has no effect on what Fill
            // loads.
            DataTable dt = new DataTable("UpdateId");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // This reads the update's text by id through its own procedure and returns the
                // first result set unchanged.
                SqlCommand cmd = new SqlCommand("usp_GetUpdateBusinessUpdatesText", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateId);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Updating the status for business Updates
        /// </summary>
        /// <param name="updateId">update ID</param>
        /// <param name="statusChg">to disable or enable</param>
        public static int StatusBusinessUpdateDetails(int updateId, bool statusChg)
        {
            SqlConnection cn = ConnectionManager.Instance.GetSQLConnection();
            // The return value is again a constant 1, so callers cannot learn from it whether the
            // status actually changed.
            int totalcount = 1;
            try
            {

                SqlCommand cmd = new SqlCommand("usp_StatusChg_BusinessUpdateDetails", cn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateId);
                // statusChg is sent as a SQL bit. Passing the value the update already has is
                // still sent to the procedure, and this code makes no check against the current
                // state.
                cmd.Parameters.AddWithValue("@Status", statusChg);
                cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return totalcount;
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cn);
            }
        }

        /// <summary>
        /// Inserting Business Update Scheduling details to table
        /// </summary>
        /// <param name="businessUpdateID">Business Update ID</param>
        /// <param name="senderProfileID">Sender Profile ID</param>
        /// <param name="senderUserID">Sender User ID</param>
        /// <param name="businessUpdateSubject">Business Update Subject</param>
        /// <param name="receiverEmailID">Receiver Email ID's</param>
        /// <param name="sendingDate">Sending Date</param>        
        /// <param name="sentFlag">SentFlag</param>
        /// <param name="isToday">isToday</param>
        public static int InsertBusinessUpdateScheduleDetails(int businessUpdateID, int senderProfileID, int senderUserID, string businessUpdateSubject, string receiverEmailID, DateTime sendingDate, DateTime scheduleDate, int sentFlag, bool isToday,bool contactuschecked,string shareUpdate,int id,int verticalID)
        {
            // This stays 0 when the procedure selects no row, because Convert.ToInt32(null)
            // returns 0. A NULL in the first cell is DBNull, which makes Convert throw instead.
            int schID = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // This procedure receives thirteen named parameters. They are matched by name, so
                // their order here does not matter, but every name must match the procedure's
                // declaration exactly.
                SqlCommand cmd = new SqlCommand("Usp_InsertBusinessUpdateSchduleDetails", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BusinessUpdateId", businessUpdateID);
                cmd.Parameters.AddWithValue("@SenderProfileID", senderProfileID);
                cmd.Parameters.AddWithValue("@SenderUserID", senderUserID);
                cmd.Parameters.AddWithValue("@BusinessUpdateSubject", businessUpdateSubject);
                // The receiver string is passed as one value. This method neither splits it nor
                // checks the addresses in it.
                cmd.Parameters.AddWithValue("@ReceiverEmailID", receiverEmailID);
                // Both dates are sent with their time parts and no time zone conversion, exactly
                // as the caller built them.
                cmd.Parameters.AddWithValue("@SendingDate", sendingDate);
                cmd.Parameters.AddWithValue("@ScheduleDate", scheduleDate);
                cmd.Parameters.AddWithValue("@SentFlag", sentFlag);
                cmd.Parameters.AddWithValue("@IsToday", isToday);
                cmd.Parameters.AddWithValue("@Contactuschecked", contactuschecked);
                cmd.Parameters.AddWithValue("@ShareUpdate", shareUpdate);
                // id and verticalID are passed through unchanged, and nothing in this class reads
                // them back.
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@VerticalID", verticalID);
                // ExecuteScalar returns the first column of the first row the procedure selects.
                // That value becomes the schedule id, so a row holding 57 makes this method return
                // 57.
                schID = Convert.ToInt32(cmd.ExecuteScalar());
                return schID;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Checking whether the user has any pending scheduling
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <returns>Count of Business Update Scheduling for the Given UserID</returns>
        public static int CheckforBusinessUpdateSchedule(int userID)
        {
            // This count is 0 both when the procedure selects zero and when it selects no row at
            // all, so callers cannot tell those two cases apart.
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetSchBusinessUpdateCount", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // Convert.ToInt32 accepts any numeric scalar. A non-numeric value would throw, and
                // the catch would wrap it.
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Getting Last Date for Sending BusinessUpdate for user connection.
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <returns>Last Scheduling date</returns>
        public static string GetBusinessUpdateMaxScheduleingDate(int userID)
        {
            // This starts as an empty string and is replaced by the procedure's scalar.
            string result = string.Empty;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetBusinessUpdateMaxSchedulingDate", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // Convert.ToString turns both a missing row (null) and a NULL column (DBNull) into
                // an empty string. A DateTime scalar is formatted with the current thread culture,
                // so parsing it back must use the same culture.
                result = Convert.ToString(cmd.ExecuteScalar());
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Cancelling Pending Email Campaign
        /// </summary>
        /// <param name="businessUpdateID"> Business Update Scheduling Master History ID</param>
        public static void CancelBusinessUpdateCampaign(int businessUpdateID)
        {
            // The method returns nothing, so callers learn about failure only through the
            // exception.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CancelBusinessUpdateCampaign", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The argument named businessUpdateID is bound to @SchHisID, so callers must pass
                // the scheduling history id the procedure expects under that name.
                cmd.Parameters.AddWithValue("@SchHisID", businessUpdateID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Updating the Business Update Usage in Business Updates UsageDetails Table.
        /// </summary>
        /// <param name="userID"> User ID</param>
        /// <param name="usageDate">Usage Date</param>
        public static void UpdateBusinessUpdateUsageByUserID(int userID, DateTime usageDate)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The command is built through property setters instead of the constructor. The
                // result is the same command that the other methods create.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandText = "Usp_UpdateBusinessUpdateDayLimitCount";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // The full DateTime, including its time of day, is sent. This code does not
                // truncate it to a date before the procedure uses it.
                cmd.Parameters.AddWithValue("@UsageDate", usageDate);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Getting Business details from Masterhistory for business updates.
        /// </summary>
        /// <param name="businessUpdateID"> Business Update Scheduling Master History ID</param>
        /// <returns>Business Update Details</returns>
        public static DataTable GetCampaignBusinessDetailsByDates(int businessUpdateID)
        {
            // The table is named "user", which has no effect on which columns Fill loads.
            DataTable dt = new DataTable("user");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetScheduledBusinessUpdateDetailsbyScheduledID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // As in the cancel method, the id here is bound to @SchHisID.
                cmd.Parameters.AddWithValue("@SchHisID", businessUpdateID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// To check Usage Count for the Day
        /// </summary>
        /// <param name="userID">user ID</param>
        /// <param name="sendingDate">Sending date</param>
        /// <returns>Usage Count</returns>
        public static int GetBusinessupdateCountforDayforUserDateAndUpdateID(int userID, DateTime sendingDate,int businessUpdateID)
        {
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // This counts for one user, one date and one schedule. A missing row gives 0, so a
                // 0 can mean nothing was sent or nothing matched.
                SqlCommand cmd = new SqlCommand("Usp_GetBusinessUpdateCountforDayandUserID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@Date", sendingDate);
                // Here the argument named businessUpdateID is bound to @SchID, a third name for
                // the same kind of argument in this class, so check the procedure before passing
                // an update id.
                cmd.Parameters.AddWithValue("@SchID", businessUpdateID);
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }


        /// <summary>
        /// Unsubscribing BusinessUpdate
        /// </summary>
        /// <param name="businessUpdateID">Business Update Master History ID</param>
        /// <param name="userID">User ID</param>
        /// <param name="userEmail">Email</param>
        /// <returns>Success Value</returns>
        public static int UnsubscribeBusinessUpdateForSchMasterHisIDandUserID(int businessUpdateID, int userID, string userEmail)
        {
            // The success value is whatever first column the procedure selects, converted to int,
            // and 0 if it selects no row.
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UnSubscribeBusinessEmail", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@SchHisID", businessUpdateID);
                // The e-mail string is sent as given, with no trimming or case change, so any
                // matching rules live in the procedure.
                cmd.Parameters.AddWithValue("@UserEmail", userEmail);
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Getting Opt outs for given business update ID
        /// </summary>
        /// <param name="businessUpdateID">Business Update Master History ID</param>
        /// <returns>Count</returns>
        public static int GetOptCountForBusinessUpdateHisID(int businessUpdateID, int userID)
        {
            // The argument order is history id first and user id second. Both are ints, so a
            // swapped call compiles and queries the wrong record.
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetAllOptoutsCountforBusinessUpdateMasterID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@SchHisID", businessUpdateID);
                // A null scalar makes this 0, so a history id that does not exist looks the same
                // as one that has no opt-outs.
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Updating Business Update Master History on Sending Emails
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="businessUpdateID">Business Update Scheduling Master History ID</param>
        /// <param name="totalCount">Total Count</param>
        /// <param name="selectedCount"> Selected Count</param>
        /// <param name="sendingDate">Sending Date</param>
        public static void UpdateBusinessUpdateMasterSentCount(int userID, int businessUpdateID, int totalCount, int selectedCount, DateTime sendingDate,int id)
        {
            // The argument order here is user id first and history id second, the reverse of the
            // opt-out and unsent-e-mail checks. Since both are ints, a mix-up is not caught at
            // compile time.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandText = "Usp_UpdateMasterBusinessUpdateSchCount";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SchHisID", businessUpdateID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                // totalCount and selectedCount go to the procedure exactly as the caller counted
                // them, and this method does no arithmetic on them.
                cmd.Parameters.AddWithValue("@TotalCount", totalCount);
                cmd.Parameters.AddWithValue("@SelectedCount", selectedCount);
                cmd.Parameters.AddWithValue("@SentDate", sendingDate);
                // id is passed through as @ID, and its use is defined only by the procedure.
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }


        /// <summary>
        /// Checking Pending Emails in BusinessUpdatemasterhistory with the same sending date.
        /// </summary>
        /// <param name="userID">User ID</param>
        /// <param name="businessUpdateSendingDate">Sending Date</param>
        /// <returns>Pending Emails count</returns>
        public static int CheckBusinessUpdatesSendingCountforSendingDate(int userID, DateTime businessUpdateSendingDate)
        {
            // This counts pending e-mails for a user on the given date. A missing row is reported
            // as 0.
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckEmailsCountOnSendingDateForBusinessUpdate", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The DateTime is sent with its time part, so two values on the same day but at
                // different times reach the procedure as different values.
                cmd.Parameters.AddWithValue("@SendingDate", businessUpdateSendingDate);
                cmd.Parameters.AddWithValue("@UserID", userID);
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Update Sending date for business update
        /// </summary>
        /// <param name="businessUpdateID">Business Update Scheduling Master History ID</param>
        /// <param name="sendindDate">Sending Date</param>
        public static void UpdateBusinessUpdateSendingDate(int businessUpdateID, DateTime sendindDate)
        {
            // This method returns nothing, and errors surface only as the wrapped exception.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateBusinessUpdateSendingDate", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // Here the argument is bound to @BusinessUpdateId and not to @SchHisID, even
                // though the doc comment calls it a scheduling history id.
                cmd.Parameters.AddWithValue("@BusinessUpdateId", businessUpdateID);
                cmd.Parameters.AddWithValue("@SendingDate", sendindDate);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// To check number of emails in user session for given business update ID
        /// </summary>
        /// <param name="businessUpdateID">Business Update Master ID</param>
        /// <returns>pending email count</returns>
        public static int CheckBusinessUpdateCampaignCount(int businessUpdateID)
        {
            // A 0 result covers both an empty count and a procedure that selects no row.
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetBusinessUpdateCampaignCount", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // The id is bound to @BusinessUpdateHisID, one more spelling of a history id in
                // this class, so check the procedure's declared name before changing it.
                cmd.Parameters.AddWithValue("@BusinessUpdateHisID", businessUpdateID);
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Getting Info about the given business update
        /// </summary>
        /// <param name="businessUpdateID">Business Update ID</param>
        /// <returns>Business Update Details </returns>
        public static DataTable GetBusinessUpdateDetailsByBusinessUpdateID(int businessUpdateID)
        {
            // This reads the master details for one update id and returns the first result set.
            DataTable dt = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetBusinessUpdateMasterDetailsByBusinessUpdateID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BusinessUpdateID", businessUpdateID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Checking if any unsent Emails are available for the Business Update
        /// </summary>
        /// <param name="businessUpdateID">Business Update Scheduling Master History ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>Count of unsent Emails</returns>
        public static int CheckForUnsentBusinessUpdateEmailsforDelete(int businessUpdateID, int userID)
        {
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The check takes both the update id and the user, in that order, and returns 0
                // when the procedure selects no row.
                SqlCommand cmd = new SqlCommand("Usp_CheckUnsentEmailsforBusinessUpdateDelete", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BusinessUpdateID", businessUpdateID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                totalCount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Getting Max Business Update ID
        /// </summary>
        /// <returns>Max Update ID</returns>
        public static int GetMaxBusinessUpdateUpdateID()
        {
            // This starts at 0, and a missing or null-free empty result leaves it at 0 through
            // Convert.ToInt32(null).
            int Result = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The call takes no parameters, so the value depends only on the database's state
                // and not on anything the caller passes.
                SqlCommand cmd = new SqlCommand("Usp_GetMaxBusinessUpdateIDForBusinessUpdate", con);
                cmd.CommandType = CommandType.StoredProcedure;
                Result = Convert.ToInt32(cmd.ExecuteScalar());
                return Result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Get the Opt out Count for the given Business Update
        /// </summary>
        /// <param name="businessUpdateID">Business Update ID</param>
        /// <returns>Business Update Opt out Count</returns>
        public static DataTable GetOptOutCountForUpdateID(int businessUpdateID)
        {
            // The table is labelled "user", and what it holds is the opt-out rows or counts the
            // procedure selects for the update.
            DataTable dt = new DataTable("user");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetOptOutCountForBusinessUpdates", con);
                // Parameters are added before CommandType is set. That order is harmless because
                // the command type is only used when the adapter executes the command.
                cmd.Parameters.AddWithValue("@UpdateId", businessUpdateID);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Get the Opened Emails Count for the Updates Sent
        /// </summary>
        /// <param name="userID">User Id</param>
        /// <returns>Business Update Opend Emails Count</returns>
        public static int GetOpenedMailsForID(int moduleID, int userID, string mailType)
        {
            // This count starts at 0 and stays 0 if the procedure selects no row.
            int totalcount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetOpenedMailsForID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@ModuleID", moduleID);
                // mailType is a free string sent unchanged, so the values the procedure recognises
                // decide which kind of mail is counted.
                cmd.Parameters.AddWithValue("@MailType", mailType);
                totalcount = Convert.ToInt32(cmd.ExecuteScalar());
                return totalcount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Get the Opened Emails Count for the Business Update
        /// </summary>
        /// <param name="mailID">Mail ID</param>
        /// <returns>Business Update Opend Emails Count</returns>
        public static DataTable GetOpenedMailsForUpdateID(int mailID, string mailType)
        {
            // The table is named "user", and its columns are whatever the procedure selects for
            // the mail id and type.
            DataTable dt = new DataTable("user");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetOpenedMailsForUpdateID", con);
                // The mail id and type go in as @MailID and @MailType, the same pair the
                // bounced-mail read below uses.
                cmd.Parameters.AddWithValue("@MailID", mailID);
                cmd.Parameters.AddWithValue("@MailType", mailType);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Get Top1 businessupdates information
        /// </summary>
        /// <param name="profileID">Profile ID</param>
        public static DataTable GetTop1ProfileBusinessUpdatesInfoByProfileID(int profileID)
        {
            // The table is named BusinessUpdatesInfo. The number of rows is whatever the procedure
            // returns, and this code neither limits nor checks it.
            DataTable dattUpdatesInfo = new DataTable("BusinessUpdatesInfo");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdUpdatesInfo = new SqlCommand("Usp_GetTOP1ProfileBusinessUpdatesInfoByProfileID", cnn);
                // @ProfileID is added before CommandType is set, which works because the type is
                // only read when Fill executes.
                cmdUpdatesInfo.Parameters.AddWithValue("@ProfileID", profileID);
                cmdUpdatesInfo.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dap = new SqlDataAdapter(cmdUpdatesInfo);
                dap.Fill(dattUpdatesInfo);
                return dattUpdatesInfo;
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// <summary>
        /// Get updates count
        /// </summary>
        /// <param name="profileid">Profile Id</param>
        /// <returns>Count</returns>
        public static int GetActiveBusinessUpdatesCount(int profileid)
        {
            // The count is read from a filled table rather than through ExecuteScalar, so it comes
            // from the first cell of the first result set.
            DataTable dtUpdates = new DataTable("ActiveBusinessUpdates");
            int Count = 0;
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetActiveBusinessUpdatesCountByProfileId", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtUpdates);
                // The table was created above, so this check always passes. A single row holding 4
                // returns 4, but a result with zero rows makes Rows[0] throw, and the caller sees
                // the wrapped Exception.
                if (dtUpdates != null)
                    Count = Convert.ToInt32(dtUpdates.Rows[0][0]);
                return Count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// <summary>
        /// updateBusinessUpdatestatus
        /// </summary>
        public static int UpdateBusinessUpdateStatus(int updateId, bool status, int profileId,int id)
        {
            // This is preset to 1 and returned unchanged after the procedure runs, so it says
            // nothing about rows affected.
            int result = 1;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("USP_UpdateBusinessUpdateStatus", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateId);
                cmd.Parameters.AddWithValue("@Status", status);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                // The profile id and @ID are sent alongside the update and status. Their use in
                // matching rows is defined by the procedure.
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.ExecuteNonQuery();
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Reads the rows the procedure selects for one schedule id into a table named
        /// BusinessUpdatesInfo, and keeps only the first result set.
        /// </summary>
        public static DataTable GetBusinessUpdateDetailsBySchID(int schID)
        {
            DataTable dattUpdatesInfo = new DataTable("BusinessUpdatesInfo");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdUpdatesInfo = new SqlCommand("Usp_GetBusinessUpdateDetailsBySchID", cnn);
                cmdUpdatesInfo.Parameters.AddWithValue("@SchID", schID);
                cmdUpdatesInfo.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter dap = new SqlDataAdapter(cmdUpdatesInfo);
                dap.Fill(dattUpdatesInfo);
                return dattUpdatesInfo;
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// <summary>
        /// Saves an update together with its publishing fields through one procedure and returns
        /// the first value it selects, converted to int, which is 0 when no row comes back.
        /// pIsDesktopPOC defaults to false for callers that leave it out.
        /// </summary>
        public static int InsertBusinessUpdateDetailsNew(int updateId, int profileid, string title, bool status, string businessdesc, string updateName, bool progressLevel, bool isPublic, int id, DateTime? pPublishDate, string pEditHtml, int? publishedBy, string pListDescription, DateTime? pExDate, bool pIsCall, bool pIsContactUs, bool pIsDesktopPOC = false)
        {
            int result = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("usp_InsertBusinessUpdateDetailsNew", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateId);
                cmd.Parameters.AddWithValue("@Profileid", profileid);
                cmd.Parameters.AddWithValue("@updateText", businessdesc);
                cmd.Parameters.AddWithValue("@updateTitle", title);
                cmd.Parameters.AddWithValue("@UpdateName", updateName);
                cmd.Parameters.AddWithValue("@status", status);
                // progressLevel is bound to @IsPublished, so the C# argument name and the SQL
                // meaning differ. Keep this pairing when you reorder the arguments.
                cmd.Parameters.AddWithValue("@IsPublished", progressLevel);
                cmd.Parameters.AddWithValue("@IsPublic", isPublic);
                cmd.Parameters.AddWithValue("@ID", id);
                // The nullable values (publish date, published-by, expiry date) are sent as DBNull
                // when they are null.
                cmd.Parameters.AddWithValue("@Publish_Date", (object)pPublishDate ?? DBNull.Value);
                // pEditHtml is passed as given, so a null string is not converted to DBNull the
                // way the three nullable values are.
                cmd.Parameters.AddWithValue("@EditHTML", pEditHtml);
                cmd.Parameters.AddWithValue("@Published_By", (object)publishedBy ?? DBNull.Value);
                // pListDescription is likewise passed unchanged, with no null-to-DBNull mapping.
                cmd.Parameters.AddWithValue("@ListDescription", pListDescription);
                cmd.Parameters.AddWithValue("@ExDate", (object)pExDate ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsCall", pIsCall);
                cmd.Parameters.AddWithValue("@IsContactUs", pIsContactUs);
                cmd.Parameters.AddWithValue("@IsDesktopPOC", pIsDesktopPOC);
                // A numeric first cell such as 12 returns 12. A NULL first cell would make
                // Convert.ToInt32 throw, and the catch would wrap that.
                result = Convert.ToInt32(cmd.ExecuteScalar());
                return result;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Fill on a DataSet adds one table per result set, named Table, Table1 and so on, so
        /// callers pick each count by index. flag is sent as-is, and its meaning lives in the
        /// procedure.
        /// </summary>
        public static DataSet GetUpdatesCounts(int updateID, int flag, int profileID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataSet dsUpdateCounts = new DataSet();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetUpdatesCount", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateId", updateID);
                cmd.Parameters.AddWithValue("@flag", flag);
                cmd.Parameters.AddWithValue("@profileId", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // If the procedure returns no result sets, the DataSet comes back with no tables
                // instead of being null.
                da.Fill(dsUpdateCounts);
                return dsUpdateCounts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Loads the updates already sent for a profile and builds the command through property
        /// setters; the procedure's first result set becomes the returned table.
        /// </summary>
        public static DataTable GetSendUpdatesByProfileID(int profileID)
        {
            DataTable dt = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Usp_GetSentBusinessUpdates";
                cmd.Parameters.AddWithValue("@profileid", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// to check The counts for campaign for the provide id
        /// </summary>
        /// <param name="updateID">update ID</param>
        /// <param name="moduleType">module Type</param>
        /// <returns>sessions</returns>
        public static DataTable CheckBusinessUpdateCampaignCountByID(int updateID, string moduleType)
        {
            // This reads the scheduled e-mail rows for an update, and callers derive counts from
            // the rows returned.
            DataTable dt = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = con;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Usp_GetSchedulesEmailsByUpateID";
                cmd.Parameters.AddWithValue("@UpdateID", updateID);
                // moduleType is a free string that is not checked here, so its accepted values are
                // whatever the procedure handles.
                cmd.Parameters.AddWithValue("@ModuleType", moduleType);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Checking whether the update name is available.
        /// </summary>
        public static bool CheckUpdateNameAvailable(string updateName, int userID)
        {
            // This stays false unless the scalar converts to true. A bit 1 or any non-zero number
            // gives true, a null result gives false, and DBNull throws.
            bool IsUpdateNameAvailable = false;
            // The using blocks dispose the command and the connection when they end, which happens
            // after the finally has already handed the connection back to the manager.
            using (SqlConnection con = ConnectionManager.Instance.GetSQLConnection())
            {
                using (SqlCommand cmd = new SqlCommand("usp_CheckUpdateNameAvailable", con))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@Update_Name", updateName);
                    cmd.Parameters.AddWithValue("@UserID", userID);
                    // The parameters are added before this try, so only the ExecuteScalar call and
                    // its conversion are covered by the wrapping catch.
                    try
                    {
                        IsUpdateNameAvailable = Convert.ToBoolean(cmd.ExecuteScalar());
                    }
                    catch (Exception ex)
                    { throw new Exception(ex.Message); }

                    finally
                    {
                        ConnectionManager.Instance.ReleaseSQLConnection(con);
                    }
                }
            }
            return IsUpdateNameAvailable;
        }

        /// <summary>
        /// Copy Existing Update Details
        /// </summary>
        /// <param name="senderUserID">Sender User ID</param>
        /// <param name="oldUpdateId">Update ID to copy</param>
        public static int CopyUpdateDetails(int senderUserID, int oldUpdateId, string updateName)
        {
            // The id of the copy is taken from the procedure's scalar, and it stays 0 if no row is
            // returned.
            int updateId = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CopyUpdateDetails", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Sender_UserID", senderUserID);
                cmd.Parameters.AddWithValue("@OldUpdateId", oldUpdateId);
                // The new name is sent to the copy procedure. Whether it must be unique is up to
                // the database, though CheckUpdateNameAvailable can test it beforehand.
                cmd.Parameters.AddWithValue("@Update_Name", updateName);
                updateId = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
            // The return sits after the finally block, so the connection is already released by
            // the time the value goes back.
            return updateId;
        }

        /// <summary>
        /// Reads bounced-e-mail rows for a mail id and type into a table named "user", using the
        /// same parameter pair as the opened-mail read.
        /// </summary>
        public static DataTable GetBouncedEailsForUpdateID(int mailID, string mailType)
        {
            DataTable dt = new DataTable("user");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetBouncedEmailsForUpdateID", con);
                cmd.Parameters.AddWithValue("@MailID", mailID);
                cmd.Parameters.AddWithValue("@MailType", mailType);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Sends a flag, an owner user and a modifying user, the update id, an optional publish
        /// date and the published state to one procedure, and returns nothing.
        /// </summary>
        public static void UpdatePublishedUpdates(bool flag,int userID,int mUserID, int updateId, DateTime? publishDate, bool isPublished)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdatePublishedUpdates", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // flag is a bool sent as a bit. Which branch of the procedure it selects is
                // defined there, not here.
                cmd.Parameters.AddWithValue("@Flag", flag);
                cmd.Parameters.AddWithValue("@UserID",userID);
                cmd.Parameters.AddWithValue("@ModifiedUserID", mUserID);
                cmd.Parameters.AddWithValue("@UpdateId", updateId);
                // A null publishDate becomes DBNull, so the procedure receives SQL NULL rather
                // than a default date.
                cmd.Parameters.AddWithValue("@PublishDate", (object)publishDate ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsPublished", isPublished);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Lists updates for a user id and returns the first result set, with columns only and no
        /// rows when nothing matches.
        /// </summary>
        public static DataTable GetUpdates(int userID)
        {
            DataTable dt = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetUpdates", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Sets an update's position, and unlike the fixed-1 methods above it returns the real
        /// count from ExecuteNonQuery.
        /// </summary>
        public static int UpdateBusinessUpdatesOrder(int updateID, int orderNo,int id)
        {
            int totalCount = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_UpdateBusinessUpdatesOrder", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UpdateID", updateID);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@ID", id);
                // ExecuteNonQuery reports the rows the procedure affected, for example 1 for one
                // reordered row, or -1 if the procedure turns on SET NOCOUNT.
                totalCount = cmd.ExecuteNonQuery();
                return totalCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }
    }
}
