/*
 * Wraps SQL Server stored procedures for add-on modules, published items, scheduled item
 * campaigns, app buttons, and private and public call-index groups and contacts, one procedure per
 * method. Each method follows the same path: it borrows a connection from
 * ConnectionManager.Instance, builds a SqlCommand of type StoredProcedure, and binds its arguments
 * by name with AddWithValue. It then fills a DataTable or DataSet, reads one scalar, or runs a
 * non-query. Any failure inside the try is rethrown as a plain Exception carrying only the
 * message, and a finally block hands the connection back whether the call succeeded or not. No
 * AddOnDAL method calls another; one forwards to CommonDAL.
 */
#region NameSpaces
using System;
using System.Data;
using System.Data.SqlClient;
#endregion

namespace SOLLANOR
{
    /// <summary>
    /// Has no fields, only static methods and one nested enum, so nothing is remembered between
    /// calls. Each call builds its own command and adapter, and the only thing calls share is the
    /// ConnectionManager singleton they borrow connections from.
    /// </summary>
    public class AddOnDAL
    {

        #region Manage Buttons
        /// <summary>
        /// Returns the first result set of USP_GetAddOnById for one custom module id. An id with no
        /// match gives a table with zero rows rather than null, so callers should test Rows.Count
        /// instead of checking for null.
        /// </summary>
        public static DataTable GetAddOnById(int customModuleId)
        {
            // Created before the try so that the instance Fill writes into is the one returned; on
            // a normal return it is never null.
            DataTable dtManggeAddOns = new DataTable();

            // Acquired outside the try. If GetSQLConnection itself throws, that exception reaches
            // the caller unwrapped and the finally below never runs, so nothing is released for a
            // connection that was never obtained.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetAddOnById", con);
                // With StoredProcedure, SqlClient sends the text as a procedure name plus named
                // parameters. The order of the Add calls therefore does not matter, but every name
                // must match a parameter the procedure declares, or the server rejects the call.
                command.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR value, so an int argument becomes
                // an int parameter and a string becomes nvarchar sized to the value.
                command.Parameters.AddWithValue("@CustomModuleId", customModuleId);

                // The adapter uses the command as its SelectCommand. Nothing is sent to the server
                // until Fill runs.
                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                // Fill opens the connection itself if it is closed and restores that state
                // afterwards, so this path works whether or not GetSQLConnection hands back an
                // open connection. A DataTable keeps only the first result set; any later ones
                // from the procedure are dropped.
                dAdapter.Fill(dtManggeAddOns);

                // Returning from inside the try still runs the finally before control leaves, so
                // the table goes back to the caller only after the connection has been released.
                return dtManggeAddOns;
            }
            catch (Exception ex)
            {
                // Rewrapping discards the original exception type and stack trace. A SqlException
                // from the procedure reaches callers as System.Exception with the same Message, so
                // callers cannot catch SqlException or read its error Number. The same holds for
                // every catch block in this class.
                throw new Exception(ex.Message);

            }
            finally
            {
                // Runs on success and on failure, after the return value is computed, so the
                // connection is handed back once per call.
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }

        }

        /// <summary>
        /// Lists add-ons through USP_GetAllManageAddOns, narrowed by a numeric filter, a category
        /// string, the user and the custom module. This method only passes these through; what a
        /// given filter value selects is decided in the procedure.
        /// </summary>
        public static DataTable GetAllManageAddOns(int filter, string category, int userID,int customModuleId)
        {
            DataTable dtManggeAddOns = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetAllManageAddOns", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@Filter", filter);
                // If category is a null reference, the parameter's Value is null, which SqlClient
                // treats as not supplied: the procedure's default applies, or it raises a
                // missing-parameter error if none is declared. An empty string, by contrast, is
                // sent as an empty nvarchar. The same applies to every string argument in this
                // class.
                command.Parameters.AddWithValue("@Category", category);
                command.Parameters.AddWithValue("@UserID", userID);
                command.Parameters.AddWithValue("@CustomModuleId", customModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                // The table is created without a name, so it keeps the default empty TableName
                // rather than a name taken from the result.
                dAdapter.Fill(dtManggeAddOns);

                return dtManggeAddOns;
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

        public static DataTable GetCustomModuleByID(int customID)
        {
            DataTable dtCMData = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCustomModuleByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // The id is passed through unchecked; zero or a negative id simply reaches the
                // procedure and usually yields an empty table.
                cmd.Parameters.AddWithValue("@CustomID", customID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtCMData);

                return dtCMData;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Runs USP_DeleteCustomModule and discards the affected-row count. A call for an id that
        /// does not exist therefore finishes silently; only a database error surfaces, as a wrapped
        /// Exception.
        /// </summary>
        public static void DeleteCustomModule(int customID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeleteCustomModule", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customID);

                // ExecuteNonQuery, unlike Fill, does not open the connection. This call, and every
                // ExecuteNonQuery or ExecuteScalar call below, depends on GetSQLConnection
                // returning an open connection; given a closed one it throws
                // InvalidOperationException, which the catch rewraps.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Sends the publish state of one item: flag, the owning and modifying user ids, the
        /// optional publish date and isPublished go to USP_UpdateCustomModulePublish in one call.
        /// Nothing comes back, so the caller cannot see from here how many rows changed.
        /// </summary>
        public static void UpdateCustomModulePublish(bool flag, int userID, int mUserID, int customID, DateTime? publishDate, bool isPublished)
        {

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_UpdateCustomModulePublish", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // flag and isPublished are separate bools, and both are sent as given; the method
                // does not require them to agree.
                cmd.Parameters.AddWithValue("@Flag", flag);
                cmd.Parameters.AddWithValue("@UserID", userID);
                // mUserID is bound as @ModifiedUserID and userID as @UserID. Swapping them at a
                // call site changes which user is recorded in each role, and no error is raised.
                cmd.Parameters.AddWithValue("@ModifiedUserID", mUserID);
                cmd.Parameters.AddWithValue("@CustomID", customID);
                // A null publishDate is sent as DBNull.
                cmd.Parameters.AddWithValue("@PublishDate", (object)publishDate ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsPublished", isPublished);

                // The affected-row count is dropped, as in DeleteCustomModule.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

        /// <summary>
        /// Returns the row count from ExecuteNonQuery rather than a value selected by the
        /// procedure. For example, one row whose OrderNo changes gives 1. If the procedure sets
        /// NOCOUNT ON, the result is -1 whatever changed, so callers comparing against 0 must know
        /// which behaviour the procedure has.
        /// </summary>
        public static int UpdateOrder(int customID, int orderNo, int id)
        {
            int response = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The procedure name starts with Usp_ rather than USP_. SQL Server resolves object
                // names by the database collation, so the spelling here must match under a
                // case-sensitive collation.
                SqlCommand cmd = new SqlCommand("Usp_UpdateOrder", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customID);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@ID", id);
                // Assigned and returned straight away. The initial 0 above is never returned,
                // because any failure throws rather than falling through.
                response = cmd.ExecuteNonQuery();
                return response;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

        /// <summary>
        /// Reads published items filtered by user and custom module into a DataTable; neither
        /// argument is an item id, despite the name. A user with nothing published gives zero rows.
        /// </summary>
        public static DataTable GetPublishedItemsByID(int userID, int customModuleID)
        {
            DataTable dtBulletinData = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetPublishedItemsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // customModuleID is bound as @CustomModuleID, with a capital D, the spelling
                // Usp_GetPublishedItemsByID expects.
                cmd.Parameters.AddWithValue("@CustomModuleID", customModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtBulletinData);

                return dtBulletinData;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

       

        /// <summary>
        /// Sends a proposed name, a type string, the user and the module to Usp_CheckCMAvailability
        /// and returns whatever rows come back. The method draws no conclusion itself, so the
        /// caller decides whether an empty or a non-empty table means the name is free.
        /// </summary>
        public static DataTable CheckAvailability(int userID, string bulletinName, string type, int customModuleID)
        {
            DataTable dtBulletinData = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckCMAvailability", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // bulletinName is sent unchanged; any trimming or case folding before comparing
                // names must happen in the caller or the procedure.
                cmd.Parameters.AddWithValue("@BulletinName", bulletinName);
                cmd.Parameters.AddWithValue("@Type", type);
                cmd.Parameters.AddWithValue("@CustomModuleID", customModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                // As with the other fills, an empty result is a table with zero rows, not null.
                da.Fill(dtBulletinData);

                return dtBulletinData;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

        public static int CopyItem(int customID, string bulletinTitle, int userID, int cUserID)
        {
            int response = 0;

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // customID identifies the source item, and bulletinTitle is the title given to the
                // copy.
                SqlCommand cmd = new SqlCommand("Usp_CopyItem", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customID);
                cmd.Parameters.AddWithValue("@BulletinTitle", bulletinTitle);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CUserID", cUserID);

                // ExecuteScalar returns null when the procedure yields no rows and DBNull.Value
                // when the first cell is NULL. Any other columns or rows are ignored.
                object obj = cmd.ExecuteScalar();
                // For a null result, obj.ToString() throws NullReferenceException. For DBNull, the
                // empty string it produces makes Convert.ToInt32 throw FormatException. Both are
                // rewrapped by the catch. A result of 57 or the string "57" becomes 57.
                response = Convert.ToInt32(obj.ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
            // Unlike most methods here, the return comes after the finally. The result is the
            // same: the catch always throws, so this line is reached only on success, after the
            // connection has been released.
            return response;
        }
        #endregion

        #region Campaign Item

        /// <summary>
        /// Check for Scheduling for that user
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static int CheckforItemSchedule(int userID, int customModuleID)
        {
            // Counts scheduled items for the user within the custom module. Convert.ToInt32 turns
            // a null scalar, which appears when the procedure returns no rows, into 0. A NULL
            // first cell arrives as DBNull instead and makes it throw InvalidCastException.
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetSchItemCount", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CustomModuleID", customModuleID);

                // Convert.ToInt32 also narrows other numeric results: a bigint 3 or a decimal 3.0
                // becomes 3, and a decimal 2.5 rounds to even, giving 2. A value above
                // Int32.MaxValue throws OverflowException.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Email Max Scheduling Date for that user
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static string GetItemMaxScheduleingDate(int userID, int customModuleID)
        {
            // Returns the latest scheduling date as text, not as a DateTime. The string.Empty
            // start value is never returned, because the assignment below always replaces it on
            // success.
            string maxDate = string.Empty;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetItemMaxSchedulingDate", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CustomModuleID", customModuleID);

                // Convert.ToString gives an empty string both when no row comes back and when the
                // cell is NULL, so callers cannot tell those two cases apart. A DateTime value is
                // formatted with the current thread culture, so parsing the text back needs that
                // same culture; the same date may read day-first under one culture and month-first
                // under another.
                maxDate = Convert.ToString(cmd.ExecuteScalar());

                return maxDate;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Check for Email Sending Count Based on Sending Date
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="eventSendingDate"></param>
        /// <returns></returns>
        public static int CheckItemSendingCountforSendingDate(int userID, DateTime eventSendingDate, int customModuleID)
        {
            // Counts items for one user, module and sending date. The DateTime goes over with its
            // time part intact, so the procedure decides whether only the calendar day is
            // compared. No row gives 0; a NULL cell throws.
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckEmailsCountOnSendingDateForItem", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // @SendingDate is added before @UserID, the reverse of the signature; binding by
                // name keeps each value with the right parameter.
                cmd.Parameters.AddWithValue("@SendingDate", eventSendingDate);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@customModuleID", customModuleID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Schedule a Email Event
        /// </summary>
        /// <param name="customID"></param>
        /// <param name="senderProfileID"></param>
        /// <param name="senderUserID"></param>
        /// <param name="schduleBulletinSubject"></param>
        /// <param name="receiverEmailID"></param>
        /// <param name="sendingDate"></param>
        /// <param name="scheduleDate"></param>
        /// <param name="sentFlag"></param>
        /// <param name="isToday"></param>
        /// <returns></returns>
        public static int InsertItemScheduleDetails(int customID, int senderProfileID, int senderUserID, string schduleBulletinSubject, string receiverEmailID, DateTime sendingDate, DateTime scheduleDate, int sentFlag, bool isToday, string groupID, bool contactuschecked, string shareBulletin, int id, int verticalID, bool storeLinksChecked)
        {
            // Creates one schedule entry from fifteen arguments and returns the first cell of the
            // procedure's result as an int, 0 if no row comes back. The method checks none of the
            // values; every rule about them lives in Usp_InsertItemScheduleDetails.
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertItemScheduleDetails", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customID);
                cmd.Parameters.AddWithValue("@SenderProfileID", senderProfileID);
                cmd.Parameters.AddWithValue("@SenderUserID", senderUserID);
                cmd.Parameters.AddWithValue("@SchduleBulletinSubject", schduleBulletinSubject);
                // receiverEmailID, groupID and shareBulletin are single strings, so any list held
                // in them is formatted by the caller and read by the procedure. A null in any of
                // them leaves that parameter unsupplied.
                cmd.Parameters.AddWithValue("@ReceiverEmailID", receiverEmailID);
                // sendingDate and scheduleDate are sent separately. The method neither compares
                // them nor checks that either lies in the future.
                cmd.Parameters.AddWithValue("@SendingDate", sendingDate);
                cmd.Parameters.AddWithValue("@ScheduleDate", scheduleDate);
                cmd.Parameters.AddWithValue("@SentFlag", sentFlag);
                cmd.Parameters.AddWithValue("@IsToday", isToday);
                // groupID is bound under @Group_ID, with an underscore, unlike the other names in
                // this call.
                cmd.Parameters.AddWithValue("@Group_ID", groupID);
                cmd.Parameters.AddWithValue("@Contactuschecked", contactuschecked);
                cmd.Parameters.AddWithValue("@ShareBulletin", shareBulletin);
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@VerticalID", verticalID);
                cmd.Parameters.AddWithValue("@StoreLinksChecked", storeLinksChecked);

                // The returned int is whatever the procedure selects first. For example, a newly
                // created row id of 812 comes back as 812, and nothing returned comes back as 0.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Unsusbcribe Task for Opt Out Email Events
        /// </summary>
        /// <param name="customID"></param>
        /// <param name="userID"></param>
        /// <param name="userEmail"></param>
        /// <returns></returns>
        public static int UnsubscribeItemForSchMasterHisIDandUserID(int customID, int userID, string userEmail)
        {
            // Sends the customID argument under @SchHisID, so callers pass a schedule history id
            // through a parameter named customID. The procedure's first cell comes back as an int.
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UnSubscribeItemEmail", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // Only the parameter name links this value to the procedure; renaming the C#
                // argument changes nothing, but renaming @SchHisID breaks the call.
                cmd.Parameters.AddWithValue("@SchHisID", customID);
                cmd.Parameters.AddWithValue("@UserEmail", userEmail);

                // No row gives 0 and a NULL cell throws, as with the other scalar reads.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Cancel Item Campaign
        /// </summary>
        /// <param name="customID"></param>
        public static void CancelItemCampaign(int customID)
        {
            // Like the unsubscribe method, it sends the customID argument as @SchHisID. Nothing is
            // returned, so a caller cannot tell from here whether any campaign was actually
            // cancelled.
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CancelItemCampaign", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // This is the only value sent; the procedure alone decides which related schedule
                // rows are affected.
                cmd.Parameters.AddWithValue("@SchHisID", customID);

                // The affected-row count is discarded.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Items Scheduled Details for Edit Page
        /// </summary>
        /// <param name="customID"></param>
        public static DataTable GetScheduledDetailsByCustomID(int customID)
        {
            // Unlike the two @SchHisID methods around it, this one binds its argument as
            // @CustomID. The table has no name and keeps only the first result set.
            DataTable dt = new DataTable();
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetScheduledDetailsByCustomID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // An unknown id gives zero rows rather than an error.
                cmd.Parameters.AddWithValue("@CustomID", customID);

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
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Scheduled Details
        /// </summary>
        /// <param name="customID"></param>
        /// <returns></returns>
        public static DataTable GetCampaignItemDetailsByDates(int customID)
        {
            // Takes no dates despite its name. The single id goes in as @SchHisID, and the
            // procedure picks the rows.
            DataTable dt = new DataTable("user");
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetScheduledItemDetailsbyScheduledID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // The table is constructed with the name "user", and Fill keeps that TableName
                // instead of replacing it.
                cmd.Parameters.AddWithValue("@SchHisID", customID);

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
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Count for Item Sending on Particular Day
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="sendingDate"></param>
        /// <param name="customID"></param>
        /// <returns></returns>
        public static int GetItemCountforDayforUserDateAndCustomID(int userID, DateTime sendingDate, int customID)
        {
            // Counts items for a user on a given date. customID is bound as @SchID, and the
            // DateTime is bound as @Date with its time part.
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetItemCountforDayandUserID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@Date", sendingDate);
                // Because customID is sent as @SchID, callers must pass the schedule id here, not
                // a module id.
                cmd.Parameters.AddWithValue("@SchID", customID);

                // No row gives 0; a NULL first cell throws InvalidCastException, which is
                // rewrapped below.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Sent Items
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static DataTable GetSendItemsByProfileID(int profileID, int customerModuleID)
        {
            // Lists sent items for a profile within a customer module into an unnamed DataTable.
            DataTable dtSentBulletins = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Built with the parameterless constructor; Connection, CommandType and
                // CommandText are then set one by one. The result matches the two-argument
                // constructor used elsewhere, because none of these settings is checked until the
                // command runs.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = sqlcon;
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.CommandText = "Usp_GetSentItems";
                // The names @profileid and @CustomerModuleID are spelled differently from those in
                // the other calls; each must match what Usp_GetSentItems declares.
                cmd.Parameters.AddWithValue("@profileid", profileID);
                cmd.Parameters.AddWithValue("@CustomerModuleID", customerModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtSentBulletins);

                return dtSentBulletins;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Opt Out Count for Items
        /// </summary>
        /// <param name="customID"></param>
        /// <returns></returns>
        public static DataTable GetOptOutCountForItems(int customID)
        {
            // Returns opt-out figures as a DataTable named "user" rather than as a single int,
            // keeping every row and column the first result set has.
            DataTable dt = new DataTable("user");
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetOptOutCountForItems", sqlcon);
                // The parameter is added before CommandType is set, which SqlCommand allows, since
                // the two are only combined when the command executes.
                cmd.Parameters.AddWithValue("@CustomId", customID);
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
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Campaign Count
        /// </summary>
        /// <param name="customID"></param>
        /// <param name="flag"></param>
        /// <param name="profileID"></param>
        /// <returns></returns>

        public static DataSet GetItemsCount(int customID, int flag, int profileID)
        {
            // Fills a DataSet, so every result set of Usp_GetItemsCount is kept: the first becomes
            // Tables[0], named Table, the second Table1, and so on. Callers index these tables by
            // position, so changing the order of results in the procedure changes which table
            // holds which figure.
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            DataSet ds = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetItemsCount", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomId", customID);
                // flag is an int bound as @flag; the procedure decides what each value selects,
                // and no range is enforced here.
                cmd.Parameters.AddWithValue("@flag", flag);
                cmd.Parameters.AddWithValue("@profileId", profileID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                // With no result sets, the DataSet comes back with zero tables, so Tables[0] would
                // throw IndexOutOfRangeException in the caller.
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Get Item Details by Schedule ID fro Cancel Page
        /// </summary>
        /// <param name="schID"></param>
        /// <returns></returns>
        public static DataTable GetItemDetailsBySchID(int schID)
        {
            // Loads item details for one schedule id into a table named BusinessUpdatesInfo. An
            // unknown id gives zero rows rather than an error.
            DataTable dtItemDetails = new DataTable("BusinessUpdatesInfo");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetItemDetailsBySchID", sqlcon);
                // schID is bound as @SchID, the same name used by the per-day count method.
                cmd.Parameters.AddWithValue("@SchID", schID);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtItemDetails);
                return dtItemDetails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }
        #endregion

        #region Common

        /// <summary>
        /// Saves an item from twenty-one arguments and returns the int the procedure selects.
        /// customID is passed through as given, and USP_AddUpdateItem decides whether to add a row
        /// or change one.
        /// </summary>
        public static int AddUpdateItem(int profileID, int userID, int cUserID, int customID, int customModuleId, int moduleID, string bulletinTitle, string bulletinHtml, string bulletinXml, bool isArchive, bool isCall, bool isPhotoCapture, bool isContactUs, DateTime? expiryDate, bool isPublished, DateTime? publishDate, int? publishedBy, string categoryName, string printerHtml, string customXML, string listDescription)
        {
            int response = 0;

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AddUpdateItem", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // These procedure parameters use underscores, for example @Profile_ID and
                // @User_ID, unlike most procedures in this class.
                cmd.Parameters.AddWithValue("@Profile_ID", profileID);
                cmd.Parameters.AddWithValue("@User_ID", userID);
                // cUserID goes in as @Created_User, separate from @User_ID.
                cmd.Parameters.AddWithValue("@Created_User", cUserID);
                cmd.Parameters.AddWithValue("@Custom_ID", customID);
                // customModuleId and moduleID are distinct values bound as @CustomModule_ID and
                // @ModuleID; passing one in place of the other raises no error here.
                cmd.Parameters.AddWithValue("@CustomModule_ID", customModuleId);
                cmd.Parameters.AddWithValue("@ModuleID", moduleID);
                cmd.Parameters.AddWithValue("@Bulletin_Title", bulletinTitle);
                cmd.Parameters.AddWithValue("@Bulletin_HTML", bulletinHtml);
                cmd.Parameters.AddWithValue("@Bulletin_XML", bulletinXml);
                cmd.Parameters.AddWithValue("@IsArchive", isArchive);
                cmd.Parameters.AddWithValue("@IsCall", isCall);
                cmd.Parameters.AddWithValue("@IsPhotoCapture", isPhotoCapture);
                cmd.Parameters.AddWithValue("@IsContactUs", isContactUs);
                // expiryDate, publishDate and publishedBy are nullable. When they are null the
                // parameter is sent as DBNull.
                cmd.Parameters.AddWithValue("@Expiration_Date", (object)expiryDate ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@IsPublished", isPublished);
                cmd.Parameters.AddWithValue("@Publish_Date", (object)publishDate ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@Published_By", (object)publishedBy ?? DBNull.Value);
                // printerHtml, customXML and listDescription are sent as given. A null leaves the
                // parameter unsupplied rather than sending DBNull, unlike the three nullable
                // values above.
                cmd.Parameters.AddWithValue("@PrinterHtml", printerHtml);
                cmd.Parameters.AddWithValue("@CustomXML", customXML);
                cmd.Parameters.AddWithValue("@ListDescription", listDescription);
                // categoryName is bound last, as @Bulletin_Category, although it comes earlier in
                // the signature; binding by name makes the order irrelevant.
                cmd.Parameters.AddWithValue("@Bulletin_Category", categoryName);

                // The first cell is converted to an int. For example, a returned id of 1024
                // becomes 1024; no row gives 0, and a NULL cell throws.
                response = Convert.ToInt32(cmd.ExecuteScalar());
                return response;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        #endregion

        #region Add Ons
        /// <summary>
        /// Lists the custom modules of one user.
        /// </summary>
        public static DataTable GetUserCustomModules(int userID)
        {
            // The table is named custommodules, and Fill keeps that name.
            DataTable dtCM = new DataTable("custommodules");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetUserCustomModules", sqlcon);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtCM);
                return dtCM;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static DataTable GetUserCustomModuleById(int userModuleID)
        {
            DataTable dtCM = new DataTable("custommodule");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetUserCustomModuleById", sqlcon);
                // An id with no matching module gives a custommodule table with zero rows.
                cmd.Parameters.AddWithValue("@CustomModuleId", userModuleID);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtCM);
                return dtCM;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Updates a module's tab name, icon and visibility in one call. The signature order
        /// (userModuleID, isVisible, tabName, appIcon, onlyVisible, cUserID) differs from the order
        /// the parameters are added, which makes no difference because they bind by name.
        /// </summary>
        public static void UpdateCustomModuleIcon(int userModuleID, bool isVisible, string tabName, string appIcon, bool onlyVisible, int cUserID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_UpdateCustomModuleIcon", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // userModuleID is bound as @UserModuleID here, whereas the read methods above send
                // a similar id as @CustomModuleId.
                cmd.Parameters.AddWithValue("@UserModuleID", userModuleID);
                cmd.Parameters.AddWithValue("@AppIcon", appIcon);
                cmd.Parameters.AddWithValue("@TabName", tabName);
                cmd.Parameters.AddWithValue("@IsVisible", isVisible);
                // onlyVisible is sent independently of isVisible; the procedure decides how it
                // limits what is updated.
                cmd.Parameters.AddWithValue("@OnlyVisible", onlyVisible);
                cmd.Parameters.AddWithValue("@CUserID", cUserID);

                // Nothing is returned, so the caller learns nothing about how many rows changed.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists active forms for a module, optionally tied to an item.
        /// </summary>
        public static DataTable GetActiveForms(int userModuleID, int? customID)
        {
            DataTable dtForms = new DataTable("activeforms");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetActiveForms", sqlcon);
                cmd.Parameters.AddWithValue("@CustomModuleId", userModuleID);
                // customID is an int?. When it is null, the boxed value is a null reference, so
                // the parameter has no value and SqlClient omits it, leaving the procedure's
                // default for @CustomID in effect. This differs from the explicit DBNull handling
                // in AddUpdateItem.
                cmd.Parameters.AddWithValue("@CustomID", customID);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtForms);
                return dtForms;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists the forms not yet active for a module, narrowed by a domain name and a user.
        /// </summary>
        public static DataTable GetRemainingForms(int userModuleID, string domainName, int userID)
        {
            DataTable dtForms = new DataTable("remainingforms");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetRemainingForms", sqlcon);
                cmd.Parameters.AddWithValue("@CustomModuleId", userModuleID);
                // domainName is a string; null leaves @DomainName unsupplied, and an empty string
                // is sent as empty text.
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtForms);
                return dtForms;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static void InsertPurchasedForms(int formID, int userModuleID, int moduleID, int createdUser, bool isActive)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertPurchasedForms", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // The method does not check whether the form is already recorded; a repeat call
                // reaches the procedure unchanged.
                cmd.Parameters.AddWithValue("@ID", formID);
                cmd.Parameters.AddWithValue("@UserModuleID", userModuleID);
                cmd.Parameters.AddWithValue("@ModuleID", moduleID);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                // Nothing is returned and the affected-row count is discarded.
                cmd.Parameters.AddWithValue("@IsActivated", isActive);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns a DataSet, so each result set of USP_GetManageAddOns surfaces as Table, Table1
        /// and so on, in the procedure's order.
        /// </summary>
        public static DataSet GetManageAddOns(int userID, int? userModuleID)
        {
            DataSet dtAddOns = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetManageAddOns", sqlcon);
                cmd.Parameters.AddWithValue("@UserID", userID);
                // userModuleID is an int?; null leaves @UserModuleID unsupplied, as in
                // GetActiveForms.
                cmd.Parameters.AddWithValue("@UserModuleID", userModuleID);
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                // Zero result sets give a DataSet with no tables.
                da.Fill(dtAddOns);
                return dtAddOns;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns the affected-row count for setting one app button's OrderNo, or -1 if the
        /// procedure suppresses counts.
        /// </summary>
        public static int UpdateAppButtnOrder(int userModuleID, int orderNo, int cuserID)
        {
            int response = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateAppButtnOrder", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", userModuleID);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@CUserID", cuserID);
                // Returned directly from ExecuteNonQuery; the procedure's own SELECT results, if
                // any, are not read.
                response = cmd.ExecuteNonQuery();
                return response;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

        #endregion

        #region Initial Setup

        /// <summary>
        /// Sets up the starting app buttons for a profile and user from a domain name. Nothing is
        /// returned, and the method does not check whether buttons already exist before calling.
        /// </summary>
        public static void InsertDefaultAppButtons(int profileID, int userID, string domainName, int cuserID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertDefaultAppButtons", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                // domainName is sent as given; a null leaves @DomainName unsupplied.
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                cmd.Parameters.AddWithValue("@CUserID", cuserID);

                // The affected-row count is discarded.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Reads the initial add-ons for a domain, button type and user into a table named
        /// InitialAddOns.
        /// </summary>
        public static DataTable GetInitialAddOns(string domainName, string buttonType, int userID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            // Created after the connection, unlike most methods here; neither object depends on
            // the other until Fill runs.
            DataTable dtAddOns = new DataTable("InitialAddOns");

            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetInitialAddOns", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                cmd.Parameters.AddWithValue("@ButtonType", buttonType);
                cmd.Parameters.AddWithValue("@UserID", userID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtAddOns);
                return dtAddOns;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Records one default button against a module for a user and profile. Nothing is returned.
        /// </summary>
        public static void InsertInitialAddOns(int defaultButtonID, int moduleID, int userID, int profileID, int cuserID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("USP_InsertInitialAddOns", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DefaultButtonID", defaultButtonID);
                cmd.Parameters.AddWithValue("@ModuleID", moduleID);
                // profileID is added before userID, the reverse of the signature; binding by name
                // keeps each value with the right parameter.
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CUserID", cuserID);

                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Adds a tab for a domain, profile and button type. The signature order is domainName,
        /// profileID, buttonType, the reverse of the binding order, so call sites must follow the
        /// signature.
        /// </summary>
        public static void AddAdditionalTab(string domainName, int profileID, string buttonType)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AddAdditionalTab", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // buttonType and domainName are strings; a null in either leaves that parameter
                // unsupplied.
                cmd.Parameters.AddWithValue("@ButtonType", buttonType);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@DomainName", domainName);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }
        #endregion

        #region Manage Call Add On

        /// <summary>
        /// Has the same shape as GetAllManageAddOns but takes no filter or category: only the user
        /// and the custom module narrow the call-index add-on list.
        /// </summary>
        public static DataTable GetAllManageCallIndexAddOns(int pUserID, int pCustomModuleId)
        {
            DataTable dtManggeAddOns = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetAllManageCallIndexAddOns", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserID", pUserID);
                command.Parameters.AddWithValue("@CustomModuleId", pCustomModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtManggeAddOns);

                return dtManggeAddOns;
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
        /// Sends only the item id and the modifying user, with no target state, so the new
        /// visibility is decided inside the procedure. The returned int is the procedure's first
        /// cell.
        /// </summary>
        public static int ChangeCallAddOnVisiblity(int customId, int modifiedUser)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_ChangeCallAddOnVisiblity", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customId);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);

                // No row gives 0 and a NULL cell throws, so a caller cannot tell an empty result
                // from a procedure that returned 0.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        #endregion

        #region Call Index

        /// <summary>
        /// Returns the group names of a user module as a DataSet, keeping every result set of
        /// USP_GetAllGroupNames as Table, Table1 and so on.
        /// </summary>
        public static DataSet GetGroupsData(int UserModuleID)
        {
            DataSet dsGroups = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetAllGroupNames", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                // A module with no groups still produces Tables[0] with zero rows if the procedure
                // runs its SELECT, and no table at all if it returns no result set.
                da.Fill(dsGroups);

                return dsGroups;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Saves a call-index item from thirty-three arguments and returns the procedure's first
        /// cell as an int. Email, push notification and SMS each have a flag, a description, a
        /// subject and a group-id string; flags and texts are sent independently, so a description
        /// is sent even when its flag is false.
        /// </summary>
        public static int InsertUpdateCallIndexData(int CustomID, int ProfileID, int UserID, string Title, string ImageUrls, string MobileNumber, bool IsAutoEmail, string Email_Description, string Email_GroupIDs, bool IsAutoPushNotification, string PushNotification_Description, string PushNotification_GroupIDs, bool IsAutoTextMessage, string SMS_Description, string SMS_GroupIDs, bool IsGPSInformation, bool IsAllPhoneInformation, bool IsActive, int CreatedUser, int ModifyUser, int UserModuleID, bool IsDeleted, bool IsPublish, bool IsPublic, string Email_Subject, string PushNotification_Subject, string SMS_Subject, string Description, string PreviewHtml, bool IsVisible, bool IsInitiatesPhoneCall, bool IsPredefinedMessage, bool IsUploadImage)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertCallIndexData", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@Title", Title);
                // ImageUrls and the three group-id strings are single text values; any separator
                // inside them is set by the caller and read by the procedure, not checked here.
                cmd.Parameters.AddWithValue("@ImageUrls", ImageUrls);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                // Each bool becomes a bit parameter: true is sent as 1 and false as 0.
                cmd.Parameters.AddWithValue("@IsAutoEmail", IsAutoEmail);
                cmd.Parameters.AddWithValue("@Email_Description", Email_Description);
                cmd.Parameters.AddWithValue("@Email_GroupIDs", Email_GroupIDs);
                cmd.Parameters.AddWithValue("@IsAutoPushNotification", IsAutoPushNotification);
                cmd.Parameters.AddWithValue("@PushNotification_Description", PushNotification_Description);
                cmd.Parameters.AddWithValue("@PushNotification_GroupIDs", PushNotification_GroupIDs);
                cmd.Parameters.AddWithValue("@IsAutoTextMessage", IsAutoTextMessage);
                cmd.Parameters.AddWithValue("@SMS_Description", SMS_Description);
                cmd.Parameters.AddWithValue("@SMS_GroupIDs", SMS_GroupIDs);
                cmd.Parameters.AddWithValue("@IsGPSInformation", IsGPSInformation);
                cmd.Parameters.AddWithValue("@IsAllPhoneInformation", IsAllPhoneInformation);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@ModifyUser", ModifyUser);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@IsPublish", IsPublish);
                cmd.Parameters.AddWithValue("@IsPublic", IsPublic);
                cmd.Parameters.AddWithValue("@Email_Subject", Email_Subject);
                cmd.Parameters.AddWithValue("@PushNotification_Subject", PushNotification_Subject);
                cmd.Parameters.AddWithValue("@SMS_Subject", SMS_Subject);
                cmd.Parameters.AddWithValue("@Description", Description);
                // PreviewHtml is bound as @Preview_HTML, the only parameter in this call whose
                // name differs from its argument.
                cmd.Parameters.AddWithValue("@Preview_HTML", PreviewHtml);
                cmd.Parameters.AddWithValue("@IsVisible", IsVisible);
                cmd.Parameters.AddWithValue("@IsInitiatesPhoneCall", IsInitiatesPhoneCall);
                cmd.Parameters.AddWithValue("@IsPredefinedMessage", IsPredefinedMessage);
                cmd.Parameters.AddWithValue("@IsUploadImage", IsUploadImage);
                // For example, a returned id of 4301 becomes 4301; no row gives 0, and a NULL cell
                // throws.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists call-index buttons for a profile, optionally narrowed to one user module.
        /// </summary>
        public static DataTable GetCallIndex_Buttons(int pProfileID, int? userModuleId)
        {
            DataTable dtCallIndex_Buttons = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("usp_m_GetCallIndexButtons", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ProfileID", pProfileID);
                // userModuleId is an int?; null leaves @UserModuleId unsupplied, so the
                // procedure's default decides whether every module is included.
                command.Parameters.AddWithValue("@UserModuleId", userModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtCallIndex_Buttons);

                return dtCallIndex_Buttons;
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
        /// Returns a DataTable from USP_GetCallIndexDetailByID, singular Detail. GetCallIndexByID
        /// calls USP_GetCallIndexDetailsByID, plural, and returns a DataSet, so these are two
        /// different procedures.
        /// </summary>
        public static DataTable GetCallIndexDetailsByID(int pCustomID)
        {
            DataTable dtCallIndexDetails = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetCallIndexDetailByID", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@CustomID", pCustomID);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtCallIndexDetails);

                return dtCallIndexDetails;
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
        /// Deletes a call-index item and passes along the user making the change. No count comes
        /// back, so a missing id cannot be told apart from a deleted one.
        /// </summary>
        public static void DeleteCallIndexItem(int pCustomID, int UserID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeleteCallIndexItem", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", pCustomID);
                cmd.Parameters.AddWithValue("@UserID", UserID);

                // Only a database error reaches the caller, wrapped as a plain Exception.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists the groups available when sending invitations for a module and user.
        /// </summary>
        public static DataTable GetGroupNamesForSendInvitation(int pUserModuleID, int pUserID)
        {
            // The table is named vtable, and Fill keeps that name.
            DataTable dtGroups = new DataTable("vtable");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetGroupNamesForCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtGroups);

                return dtGroups;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists contacts for a module, narrowed by a group-id string and a value string, into a
        /// table named vtable.
        /// </summary>
        public static DataTable GetAllContactsForSendInvitation(int pUserModuleID, int pUserID, string pGroupID, string pValue)
        {
            DataTable dtContacts = new DataTable("vtable");

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetContactsForCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // pGroupID is a single string bound as @GroupIDs, plural; its format is agreed
                // between caller and procedure.
                cmd.Parameters.AddWithValue("@GroupIDs", pGroupID);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                // pValue is bound as @VALUE; whether it is matched exactly or as a pattern is
                // decided in the procedure.
                cmd.Parameters.AddWithValue("@VALUE", pValue);
                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns a module's call-index groups as a DataSet; each result set becomes its own
        /// table, in order.
        /// </summary>
        public static DataSet GetCallIndexGroups(int userModuleId)
        {
            DataSet dsGroupInfo = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallIndexGroups", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleId", userModuleId);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsGroupInfo);

                return dsGroupInfo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Saves a group from nine arguments and returns the procedure's first cell as an int.
        /// GroupID is passed as given, and the procedure decides whether it refers to an existing
        /// group.
        /// </summary>
        public static int AddGroup(int GroupID, string GroupName, string GroupDescription, bool IsActive, bool IsDeleted, int UserModuleID, int ProfileID, int CreatedUser, int UserID)
        {

            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AddGroup", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // IsActive and IsDeleted are sent separately, so the method lets both be true at
                // once; any rule between them lives in the procedure.
                cmd.Parameters.AddWithValue("@GroupID", GroupID);
                cmd.Parameters.AddWithValue("@GroupName", GroupName);
                cmd.Parameters.AddWithValue("@GroupDescription", GroupDescription);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                // No row gives 0; a NULL cell throws.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists active contacts for a module within the groups named in GroupIDs, a single string.
        /// </summary>
        public static DataTable GetActiveContacts(int UserModuleID, string GroupIDs)
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetActiveContacts", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                // A null GroupIDs leaves @GroupIDs unsupplied rather than meaning "all groups"; an
                // empty string is sent as empty text.
                cmd.Parameters.AddWithValue("@GroupIDs", GroupIDs);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Only the module id narrows Usp_GetContacts, unlike GetActiveContacts, which also takes
        /// group ids.
        /// </summary>
        public static DataTable GetAllContacts(int UserModuleID)
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetContacts", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Deletes the groups listed in one string. Nothing is returned, so a caller cannot tell
        /// how many groups were removed.
        /// </summary>
        public static void DeleteGroups(string groupIds)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeleteGroup", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // The whole string goes over as one parameter value; splitting it into ids is up
                // to the procedure.
                cmd.Parameters.AddWithValue("@GroupIDs", groupIds);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Saves a contact from twenty-two arguments and returns the procedure's first cell as an
        /// int. contactID is passed as given, so the procedure decides whether it matches an
        /// existing contact.
        /// </summary>
        public static int InsertUpdateContacts(int contactID, string FirstName, string LastName, string EmailID, string CompanyName, string Address, string City, string State, string Zipcode, string Landline, string MobileNumber, string FaxNumber, bool IsActive, bool IsDeleted, int UserModuleID, int ProfileID, int UserID, int CreatedUser, string Position, string Organization, bool IsAllowedToSendIvitation, bool IsEmail_SMS_Unsubscribe)
        {

            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AddContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                // Each string is sent as-is, with no trimming or validation; null leaves that
                // parameter unsupplied.
                cmd.Parameters.AddWithValue("@FirstName", FirstName);
                cmd.Parameters.AddWithValue("@LastName", LastName);
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@CompanyName", CompanyName);
                cmd.Parameters.AddWithValue("@Address", Address);
                cmd.Parameters.AddWithValue("@City", City);
                cmd.Parameters.AddWithValue("@State", State);
                cmd.Parameters.AddWithValue("@Zipcode", Zipcode);
                cmd.Parameters.AddWithValue("@Landline", Landline);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                cmd.Parameters.AddWithValue("@FaxNumber", FaxNumber);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@Position", Position);
                cmd.Parameters.AddWithValue("@Organization", Organization);
                // The two consent flags are separate bools sent as bits; the method does not
                // relate them to IsActive or IsDeleted.
                cmd.Parameters.AddWithValue("@IsAllowedToSendIvitation", IsAllowedToSendIvitation);
                cmd.Parameters.AddWithValue("@IsEmail_SMS_Unsubscribe", IsEmail_SMS_Unsubscribe);

                // No row gives 0; a NULL cell throws.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Saves an imported contact from twenty-one arguments. It differs from
        /// InsertUpdateContacts by taking a groupId and a Title and omitting Position and the two
        /// consent flags, so the target group travels with the contact in the same call.
        /// </summary>
        public static int InsertImportContacts(int contactID, string FirstName, string LastName, string EmailID, string CompanyName, string Address, string City, string State, string Zipcode, string Landline, string MobileNumber, string FaxNumber, bool IsActive, bool IsDeleted, int UserModuleID, int ProfileID, int UserID, int CreatedUser, int groupId, string Title, string Organization)
        {

            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertImportContacts", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                cmd.Parameters.AddWithValue("@FirstName", FirstName);
                cmd.Parameters.AddWithValue("@LastName", LastName);
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@CompanyName", CompanyName);
                cmd.Parameters.AddWithValue("@Address", Address);
                cmd.Parameters.AddWithValue("@City", City);
                cmd.Parameters.AddWithValue("@State", State);
                cmd.Parameters.AddWithValue("@Zipcode", Zipcode);
                cmd.Parameters.AddWithValue("@Landline", Landline);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                cmd.Parameters.AddWithValue("@FaxNumber", FaxNumber);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                // groupId is an int bound as @GroupId; a single call links the contact to one
                // group only.
                cmd.Parameters.AddWithValue("@GroupId", groupId);
                cmd.Parameters.AddWithValue("@Title", Title);
                cmd.Parameters.AddWithValue("@Organization", Organization);
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static int AssignGroupContactID(int assignID, int GroupID, int contactID)
        {
            int count = 0;

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AssignGroupContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // assignID is passed as given; the procedure decides whether it refers to an
                // existing link.
                cmd.Parameters.AddWithValue("@Assign_Group_Contact_ID", assignID);
                cmd.Parameters.AddWithValue("@GroupID", GroupID);
                cmd.Parameters.AddWithValue("@ContactID", contactID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Deletes the contacts listed in one string. Unlike DeleteGroups, it returns a value: the
        /// first cell converted to an int.
        /// </summary>
        public static int DeleteContacts(string contactIds)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeleteContacts", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactIDs", contactIds);

                // No row gives 0; a NULL cell throws InvalidCastException.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Asks whether a contact belongs to a group and returns the first cell as an int. If the
        /// procedure returns no row for an unlinked pair, the result reads as 0.
        /// </summary>
        public static int CheckAssignGroupToContact(int contactID, int GroupID)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_CheckAssignGroupToContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                cmd.Parameters.AddWithValue("@GroupID", GroupID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Searches a module's contacts by email text and returns the matching rows.
        /// </summary>
        public static DataTable SearchEmailID(string searchText, int UserModuleID)
        {

            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_SearchContactEmail", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                // searchText is passed unchanged; any wildcard or partial matching happens in the
                // procedure. An empty string is sent as empty text, not omitted.
                cmd.Parameters.AddWithValue("@SearchEmail", searchText);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

        /// <summary>
        /// Returns the group names of a contact as one string, with whatever joining the procedure
        /// applies.
        /// </summary>
        public static string GetCallContactGroups(int contactId)
        {
            string groupName = "";

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallContactGroups", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@contactId", contactId);

                // Convert.ToString gives "" when no row comes back and also when the cell is NULL,
                // so an empty result never throws here.
                groupName = Convert.ToString(cmd.ExecuteScalar());

                return groupName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns one group's details as a DataSet, keeping every result set of
        /// USP_GetGroupDetailsByID.
        /// </summary>
        public static DataSet GetGroupByID(int GroupID)
        {
            DataSet dsGroups = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetGroupDetailsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@GroupID", GroupID);



                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsGroups);

                return dsGroups;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns one contact's details as a DataSet; an unknown id gives empty tables or none,
        /// depending on what the procedure returns.
        /// </summary>
        public static DataSet GetContactByID(int ContactID)
        {
            DataSet dsContact = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetContactDetailsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", ContactID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsContact);

                return dsContact;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns a call item from USP_GetCallIndexDetailsByID, plural, as a DataSet, so secondary
        /// result sets such as related rows are kept as Table1 and later.
        /// </summary>
        public static DataSet GetCallIndexByID(int CustomID)
        {
            DataSet dtCallIndex = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallIndexDetailsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtCallIndex);

                return dtCallIndex;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static DataTable GetGroupContactsByID(int CustomID)
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetGroupContactsById", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtContacts);

                return dtContacts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Sends an email, a mobile number, a module and a contact id together and returns the
        /// first cell as an int. The variable named emailid holds that result; this method does not
        /// interpret it.
        /// </summary>
        public static int CheckEmailExists(string EmailID, int UserModuleID, int pContactID, string MobileNumber)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            int emailid = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckEmailExists", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                // pContactID travels with the email and mobile number, so the procedure can relate
                // the check to that contact.
                cmd.Parameters.AddWithValue("@ContactID", pContactID);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                // No row gives 0; a NULL cell throws.
                emailid = Convert.ToInt32(cmd.ExecuteScalar());

                return emailid;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Sets one call add-on's OrderNo. Unlike UpdateOrder, it returns nothing, so the
        /// affected-row count is lost.
        /// </summary>
        public static void UpdateCallAddonOrder(int customID, int orderNo, int modifiedUserId)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateCallAddonOrder", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customID);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@ModifiedUserId", modifiedUserId);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists a module's call-index add-ons in the order the procedure sorts them; this method
        /// adds no sorting of its own.
        /// </summary>
        public static DataTable GetAllCallIndexAddOnsByOrder(int userModuleId)
        {
            DataTable dtCallAddOns = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetAllCallIndexAddOnsByOrder", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserModuleId", userModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtCallAddOns);

                return dtCallAddOns;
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
        /// Returns the private call add-on buttons for one user as a DataSet, one table per result
        /// set.
        /// </summary>
        public static DataSet GetPrivateCallAddOnsButtons(int userID)
        {
            DataSet dsCallOnsButtons = new DataSet();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("usp_GetPrivateCallAddOnsButtons", con);
                command.Parameters.AddWithValue("@UserID", userID);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dsCallOnsButtons);

                return dsCallOnsButtons;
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

        public static DataTable GetCallModuleDefaultitems(string domainName, string pModuleType)
        {
            DataTable dtButtons = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallModuleDefaultItems", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                cmd.Parameters.AddWithValue("@ModuleType", pModuleType);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtButtons);

                return dtButtons;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static DataSet GetCallIndexActiveGroups(int UserModuleID)
        {
            DataSet dsGroups = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallIndexActiveGroups", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleId", UserModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsGroups);

                return dsGroups;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        #endregion

        #region Public Call Index

        /// <summary>
        /// Saves a public call item from thirty-two arguments and returns the first cell as an int.
        /// Compared with InsertUpdateCallIndexData, it drops the push-notification fields and adds
        /// IsAnonymous, AppUserAnonymousType and CategoryID.
        /// </summary>
        public static int InsertUpdatePublicCallIndexData(int CustomID, int ProfileID, int UserID, string Title, string ImageUrls, string MobileNumber, bool IsAutoEmail, string Email_Description, string Email_GroupIDs, bool IsAutoTextMessage, string SMS_Description, string SMS_GroupIDs, bool IsGPSInformation, bool IsAllPhoneInformation, bool IsActive, int CreatedUser, int ModifyUser, int UserModuleID, bool IsDeleted, bool IsPublish, bool IsPublic, string Email_Subject, string SMS_Subject, string Description, string PreviewHtml, bool IsVisible, bool IsInitiatesPhoneCall, bool IsPredefinedMessage, bool IsAnonymous, bool IsUploadImage, int AppUserAnonymousType, int CategoryID)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertPublicCallIndexData", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@Title", Title);
                cmd.Parameters.AddWithValue("@ImageUrls", ImageUrls);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                // As in the private version, the email and SMS texts are sent whether or not their
                // flags are set.
                cmd.Parameters.AddWithValue("@IsAutoEmail", IsAutoEmail);
                cmd.Parameters.AddWithValue("@Email_Description", Email_Description);
                cmd.Parameters.AddWithValue("@Email_GroupIDs", Email_GroupIDs);
                cmd.Parameters.AddWithValue("@IsAutoTextMessage", IsAutoTextMessage);
                cmd.Parameters.AddWithValue("@SMS_Description", SMS_Description);
                cmd.Parameters.AddWithValue("@SMS_GroupIDs", SMS_GroupIDs);
                cmd.Parameters.AddWithValue("@IsGPSInformation", IsGPSInformation);
                cmd.Parameters.AddWithValue("@IsAllPhoneInformation", IsAllPhoneInformation);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@ModifyUser", ModifyUser);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@IsPublish", IsPublish);
                cmd.Parameters.AddWithValue("@IsPublic", IsPublic);
                cmd.Parameters.AddWithValue("@Email_Subject", Email_Subject);
                cmd.Parameters.AddWithValue("@SMS_Subject", SMS_Subject);
                cmd.Parameters.AddWithValue("@Description", Description);
                cmd.Parameters.AddWithValue("@Preview_HTML", PreviewHtml);
                cmd.Parameters.AddWithValue("@IsVisible", IsVisible);
                cmd.Parameters.AddWithValue("@IsInitiatesPhoneCall", IsInitiatesPhoneCall);
                cmd.Parameters.AddWithValue("@IsPredefinedMessage", IsPredefinedMessage);
                cmd.Parameters.AddWithValue("@IsAnonymous", IsAnonymous);
                cmd.Parameters.AddWithValue("@IsUploadImage", IsUploadImage);
                // Arrives as a plain int. Callers holding the nested enum cast it, so
                // AppIdentityChoose sends 112; the value is not range-checked here.
                cmd.Parameters.AddWithValue("@AppUserAnonymousType", AppUserAnonymousType);
                // CategoryID is passed as given; 0 is sent as 0, not as NULL.
                cmd.Parameters.AddWithValue("@CategoryID", CategoryID);
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns a public call item as a DataSet from USP_GetPublicCallIndexDetailsByID, plural;
        /// GetPublicCallIndexDetailsByID below uses the singular procedure and returns a DataTable.
        /// </summary>
        public static DataSet GetPublicCallIndexByID(int CustomID)
        {
            DataSet dtCallIndex = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetPublicCallIndexDetailsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtCallIndex);

                return dtCallIndex;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns the public call group names of a module as a DataSet.
        /// </summary>
        public static DataSet GetPublicGroupsData(int UserModuleID)
        {
            DataSet dsGroups = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetAllPublicCallGroupNames", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsGroups);

                return dsGroups;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static int CheckEmailExistsForPublicCall(string EmailID, int UserModuleID, int pContactID, string PhoneNumber)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            int emailid = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckEmailExistsForPublicCall", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ContactID", pContactID);
                // Binding by name means the argument's different name has no effect on the call.
                cmd.Parameters.AddWithValue("@MobileNumber", PhoneNumber);

                emailid = Convert.ToInt32(cmd.ExecuteScalar());

                return emailid;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// The public counterpart of GetCallContactGroups. It returns "" when no row comes back or
        /// the cell is NULL.
        /// </summary>
        public static string GetCallContactGroupsForPublicCallIndex(int contactId)
        {
            string groupName = "";

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallContactGroupsForPublicCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@contactId", contactId);

                groupName = Convert.ToString(cmd.ExecuteScalar());

                return groupName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Takes the same twenty-two arguments and binds the same parameter names as
        /// InsertUpdateContacts; only the procedure differs. Both methods work only while both
        /// procedures declare that same parameter set.
        /// </summary>
        public static int InsertUpdatePublicCallContacts(int contactID, string FirstName, string LastName, string EmailID, string CompanyName, string Address, string City, string State, string Zipcode, string Landline, string MobileNumber, string FaxNumber, bool IsActive, bool IsDeleted, int UserModuleID, int ProfileID, int UserID, int CreatedUser, string Position, string Organization, bool IsAllowedToSendIvitation, bool IsEmail_SMS_Unsubscribe)
        {

            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AddContactForPublicCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                cmd.Parameters.AddWithValue("@FirstName", FirstName);
                cmd.Parameters.AddWithValue("@LastName", LastName);
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@CompanyName", CompanyName);
                cmd.Parameters.AddWithValue("@Address", Address);
                cmd.Parameters.AddWithValue("@City", City);
                cmd.Parameters.AddWithValue("@State", State);
                cmd.Parameters.AddWithValue("@Zipcode", Zipcode);
                cmd.Parameters.AddWithValue("@Landline", Landline);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                cmd.Parameters.AddWithValue("@FaxNumber", FaxNumber);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@Position", Position);
                cmd.Parameters.AddWithValue("@Organization", Organization);
                cmd.Parameters.AddWithValue("@IsAllowedToSendIvitation", IsAllowedToSendIvitation);
                cmd.Parameters.AddWithValue("@IsEmail_SMS_Unsubscribe", IsEmail_SMS_Unsubscribe);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// The public counterpart of AssignGroupContactID. It binds the same three names and
        /// returns the first cell as an int.
        /// </summary>
        public static int AssignPublicCallIndexGroupContactID(int assignID, int GroupID, int contactID)
        {
            int count = 0;

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AssignPublicCallGroupContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Assign_Group_Contact_ID", assignID);
                cmd.Parameters.AddWithValue("@GroupID", GroupID);
                cmd.Parameters.AddWithValue("@ContactID", contactID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns a module's public call groups as a DataSet, one table per result set.
        /// </summary>
        public static DataSet GetPublicCallIndexGroups(int userModuleId)
        {
            DataSet dsGroupInfo = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetPublicCallIndexGroups", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleId", userModuleId);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsGroupInfo);

                return dsGroupInfo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Saves a public call group from the same nine arguments as AddGroup and returns the first
        /// cell as an int; no row gives 0.
        /// </summary>
        public static int AddGroupForPublicCallIndex(int GroupID, string GroupName, string GroupDescription, bool IsActive, bool IsDeleted, int UserModuleID, int ProfileID, int CreatedUser, int UserID)
        {

            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_AddGroupForPublicCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@GroupID", GroupID);
                cmd.Parameters.AddWithValue("@GroupName", GroupName);
                cmd.Parameters.AddWithValue("@GroupDescription", GroupDescription);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@UserID", UserID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Lists the active public-call contacts of a module within the groups named in one string;
        /// a null GroupIDs leaves that parameter unsupplied.
        /// </summary>
        public static DataTable GetActiveContactsForPublicCall(int UserModuleID, string GroupIDs)
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetActiveContactsForPublicCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@GroupIDs", GroupIDs);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Deletes the public-call groups listed in one string. Nothing is returned.
        /// </summary>
        public static void DeleteGroupsForPublicCallIndex(string groupIds)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeleteGroupForPublicCallIndex", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@GroupIDs", groupIds);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns one public call group's details as a DataSet.
        /// </summary>
        public static DataSet GetPublicCallIndexGroupByID(int GroupID)
        {
            DataSet dsGroups = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetPublicCallGroupDetailsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@GroupID", GroupID);



                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsGroups);

                return dsGroups;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Returns one public-call contact's details as a DataSet.
        /// </summary>
        public static DataSet GetPublicCallIndexContactByID(int ContactID)
        {
            DataSet dsContact = new DataSet();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetPublicCallIndexContactDetailsByID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", ContactID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dsContact);

                return dsContact;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Deletes the public-call contacts listed in one string and returns the first cell as an
        /// int; no row gives 0, and a NULL cell throws.
        /// </summary>
        public static int DeletePublicCallIndexContacts(string contactIds)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeletePublicCallIndexContacts", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactIDs", contactIds);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Searches a module's public-call contacts by email text. searchText is sent unchanged,
        /// and matching rules live in the procedure.
        /// </summary>
        public static DataTable SearchPublicCallContactEmail(string searchText, int UserModuleID)
        {

            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_SearchPublicCallContactEmail", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SearchEmail", searchText);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }

        }

        public static int InsertImportContactsForPublicCall(int contactID, string FirstName, string LastName, string EmailID, string CompanyName, string Address, string City, string State, string Zipcode, string Landline, string MobileNumber, string FaxNumber, bool IsActive, bool IsDeleted, int UserModuleID, int ProfileID, int UserID, int CreatedUser, int groupId, string Title, string Organization)
        {

            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertImportContactsForPublicCall", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                cmd.Parameters.AddWithValue("@FirstName", FirstName);
                cmd.Parameters.AddWithValue("@LastName", LastName);
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@CompanyName", CompanyName);
                cmd.Parameters.AddWithValue("@Address", Address);
                cmd.Parameters.AddWithValue("@City", City);
                cmd.Parameters.AddWithValue("@State", State);
                cmd.Parameters.AddWithValue("@Zipcode", Zipcode);
                cmd.Parameters.AddWithValue("@Landline", Landline);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                cmd.Parameters.AddWithValue("@FaxNumber", FaxNumber);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@GroupId", groupId);
                cmd.Parameters.AddWithValue("@Title", Title);
                cmd.Parameters.AddWithValue("@Organization", Organization);
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        #endregion

        #region
        public static DataTable GetPublicCallIndex_Buttons(int pProfileID, int? userModuleId)
        {
            DataTable dtCallIndex_Buttons = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("usp_m_GetPublicCallIndexButtons", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ProfileID", pProfileID);
                command.Parameters.AddWithValue("@UserModuleId", userModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtCallIndex_Buttons);

                return dtCallIndex_Buttons;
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
        /// Lists public call add-ons for a user within a custom module, with no filter or category.
        /// </summary>
        public static DataTable GetAllManagePublicCallIndexAddOns(int pUserID, int pCustomModuleId)
        {
            DataTable dtManggeAddOns = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetAllManagePublicCallIndexAddOns", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserID", pUserID);
                command.Parameters.AddWithValue("@CustomModuleId", pCustomModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtManggeAddOns);

                return dtManggeAddOns;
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
        /// Lists a module's public call add-ons in the order the procedure returns them.
        /// </summary>
        public static DataTable GetAllPublicCallIndexAddOnsByOrder(int userModuleId)
        {
            DataTable dtCallAddOns = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetAllPublicCallIndexAddOnsByOrder", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserModuleId", userModuleId);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtCallAddOns);

                return dtCallAddOns;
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
        /// Returns a public call item as a DataTable from the singular
        /// USP_GetPublicCallIndexDetailByID; only the first result set is kept.
        /// </summary>
        public static DataTable GetPublicCallIndexDetailsByID(int pCustomID)
        {
            DataTable dtCallIndexDetails = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("USP_GetPublicCallIndexDetailByID", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@CustomID", pCustomID);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtCallIndexDetails);

                return dtCallIndexDetails;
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
        /// Changes a public call add-on's visibility with no target state passed, so the procedure
        /// decides the new value. The first cell comes back as an int.
        /// </summary>
        public static int ChangePublicCallAddOnVisiblity(int customId, int modifiedUser)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_ChangePublicCallAddOnVisiblity", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customId);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);

                // No row gives 0; a NULL cell throws.
                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Deletes a public call item, passing along the user making the change. Nothing is
        /// returned.
        /// </summary>
        public static void DeletePublicCallIndexItem(int pCustomID, int UserID)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_DeletePublicCallIndexItem", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", pCustomID);
                cmd.Parameters.AddWithValue("@UserID", UserID);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Sets one public call add-on's OrderNo and discards the affected-row count.
        /// </summary>
        public static void UpdatePublicCallAddonOrder(int customID, int orderNo, int modifiedUserId)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdatePublicCallAddonOrder", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", customID);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@ModifiedUserId", modifiedUserId);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static DataTable GetPublicCallGroupContactsByID(int CustomID)
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetPublicCallGroupContactsById", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtContacts);

                return dtContacts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Loads a public call item's details by id into a table named dtItems.
        /// </summary>
        public static DataTable GetPublicCallOnsDetailsByCustomID(int pCustomID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            // Created after the connection; the order makes no difference, since the table is only
            // touched by Fill.
            DataTable dtItems = new DataTable("dtItems");
            try
            {
                SqlCommand command = new SqlCommand("usp_m_GetPublicCallOnsDetailsByCustomID", con);
                command.Parameters.AddWithValue("@CustomID", pCustomID);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtItems);

                return dtItems;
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
        /// Reads sender details for a public call add-on from a unique-id string, an app id, a PID,
        /// a user module and a further id.
        /// </summary>
        public static DataTable GetPubliceCallOns_SenderDetails(string pUniqueID, int pAppID, int pPID, int pUserModuleID, int pPushTypeID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtItems = new DataTable("dtItems");
            try
            {
                SqlCommand command = new SqlCommand("usp_m_PublicCallAddOns_SenderDetails", con);
                command.Parameters.AddWithValue("@UniqueID", pUniqueID);
                command.Parameters.AddWithValue("@AppID", pAppID);
                command.Parameters.AddWithValue("@PID", pPID);
                command.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                // pPushTypeID is bound as @CustomID, so the value named as a push type is the one
                // the procedure receives as the custom id.
                command.Parameters.AddWithValue("@CustomID", pPushTypeID);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtItems);

                return dtItems;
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
        /// Opens no connection of its own: it forwards vertical and country, in that order, to
        /// CommonDAL and returns its result unchanged.
        /// </summary>
        public static string GetDomainNameByCountryVertical(string vertical, string country)
        {
            // Exceptions from CommonDAL pass through without the rewrapping the other methods
            // apply.
            return CommonDAL.GetDomainNameByCountryVertical(vertical, country);
        }

        /// <summary>
        /// Creates a default contact for an item and user. ExecuteScalar is used, but its result is
        /// discarded, so the call behaves like a non-query that returns nothing.
        /// </summary>
        public static void InsertDefaultContact(int customid, int userid)
        {
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertDefaultContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomId", customid);
                cmd.Parameters.AddWithValue("@UserID", userid);


                // Like ExecuteNonQuery, ExecuteScalar needs an open connection and does not open
                // one itself.
                cmd.ExecuteScalar();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }
        #endregion

        #region

       public static DataTable GetAppVerionDetailsByUMID(int pUserID, int pProfileID, int pUMID)
        {
            DataTable dtAppVersionDetails = new DataTable();

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("usp_GetAppVersionDetails", con);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserID", pUserID);
                command.Parameters.AddWithValue("@ProfileID", pProfileID);
                // All three ids are plain ints, sent unchecked.
                command.Parameters.AddWithValue("@UMID", pUMID);

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtAppVersionDetails);

                return dtAppVersionDetails;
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
        /// The private counterpart of GetPubliceCallOns_SenderDetails, with the same five
        /// arguments.
        /// </summary>
        public static DataTable GetPrivateCallOns_SenderDetails(string pUniqueID, int pAppID, int pPID, int pUserModuleID, int pPushTypeID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtItems = new DataTable("dtItems");
            try
            {
                SqlCommand command = new SqlCommand("usp_m_PrivateAddOns_SenderDetails", con);
                command.Parameters.AddWithValue("@UniqueID", pUniqueID);
                command.Parameters.AddWithValue("@AppID", pAppID);
                command.Parameters.AddWithValue("@PID", pPID);
                command.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                // Here pPushTypeID is bound as @PrivateCallOns_CustomID, unlike the @CustomID used
                // by the public variant.
                command.Parameters.AddWithValue("@PrivateCallOns_CustomID", pPushTypeID);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtItems);

                return dtItems;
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
        /// Loads a private call item's details into dtItems from usp_m_GetCallOnsDetailsByCustomID,
        /// whose name does not include Private.
        /// </summary>
        public static DataTable GetPrivateCallOnsDetailsByCustomID(int pCustomID, int pPushNotifyID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtItems = new DataTable("dtItems");
            try
            {
                SqlCommand command = new SqlCommand("usp_m_GetCallOnsDetailsByCustomID", con);
                command.Parameters.AddWithValue("@CustomID", pCustomID);
                // A second id, pPushNotifyID, is sent as @PushNotifyID, so one item can yield
                // different rows for different notifications.
                command.Parameters.AddWithValue("@PushNotifyID", pPushNotifyID);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtItems);

                return dtItems;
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
        /// Reads private call history rows into dtItems. The single argument is a history id,
        /// despite CustomID in the method name.
        /// </summary>
        public static DataTable GetPrivateCallOnsHistoryDetailsByCustomID(int pHistory)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtItems = new DataTable("dtItems");
            try
            {
                SqlCommand command = new SqlCommand("usp_GetPrivateCallOnsHistoryDetailsByCustomID", con);
                // pHistory is bound as @HistoryID.
                command.Parameters.AddWithValue("@HistoryID", pHistory);
                command.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter dAdapter = new SqlDataAdapter(command);

                dAdapter.Fill(dtItems);

                return dtItems;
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
        /// Lists a module's contacts, optionally narrowed by search text.
        /// </summary>
        public static DataTable GetSmartConnectContactsbyUserModuleID(int UserModuleID, string SearchText = "")
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetSmartConnectContactsbyUserModuleID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                // SearchText defaults to "", which is sent as an empty string; passing null
                // explicitly would instead leave @SearchText unsupplied.
                cmd.Parameters.AddWithValue("@SearchText", SearchText);

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// Asks whether a public-call contact belongs to a group within a module. Unlike
        /// CheckAssignGroupToContact, it also sends the module id; no row gives 0.
        /// </summary>
        public static int CheckPublicAssignGroupToContact(int chkContactId, int groupId, int UserModuleID)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_CheckPublicAssignGroupToContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", chkContactId);
                cmd.Parameters.AddWithValue("@GroupID", groupId);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        /// <summary>
        /// The call-index counterpart of the check above, with the same three values under the same
        /// names; the first cell comes back as an int.
        /// </summary>
        public static int CheckCallIndexAssignGroupToContact(int chkContactId, int groupId, int UserModuleID)
        {
            int count = 0;
            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_CheckCallIndexAssignGroupToContact", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", chkContactId);
                cmd.Parameters.AddWithValue("@GroupID", groupId);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                count = Convert.ToInt32(cmd.ExecuteScalar());

                return count;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }

        public static DataTable GetCallIndexContactsbyUserModuleID(int UserModuleID, string SearchText = "")
        {
            DataTable dtContacts = new DataTable();

            SqlConnection sqlcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallIndexContactsbyUserModuleID", sqlcon);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@SearchText", SearchText);
                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtContacts);

                return dtContacts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlcon);
            }
        }
        #endregion

        /// <summary>
        /// Nested inside AddOnDAL, so outside code refers to it as AddOnDAL.AppUserAnonymousType.
        /// Its values are cast to int before being sent. Because they start at 111,
        /// default(AppUserAnonymousType), which is 0, matches no named member.
        /// </summary>
        public enum AppUserAnonymousType : int
        {
            /// <summary>
            /// 111; the three members take consecutive values.
            /// </summary>
            AppIdentityMandatory = 111,
            AppIdentityChoose = 112,
            /// <summary>
            /// 113, the highest member; a cast from any int outside 111 to 113 still compiles but
            /// names no member.
            /// </summary>
            AppAnonymous = 113,
        }
    }
}
