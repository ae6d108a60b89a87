/*
 * Wraps stored procedures for bulletins, their schedules and mail campaigns, favorites, crisis log
 * downloads and related lookups as static methods that each make exactly one database call. Each
 * method takes a connection from ConnectionManager.Instance and builds a SqlCommand of type
 * StoredProcedure with named parameters added through AddWithValue. It then fills a DataTable or
 * DataSet through a SqlDataAdapter, reads a single scalar, or runs a non-query. The connection is
 * handed back in a finally block whether the call succeeds or fails, and the class holds no
 * fields, so it imposes no call order of its own. Any exception raised inside a call reaches the
 * caller as a plain Exception that carries only the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Security.Cryptography;

namespace SOLLANOR
{
    /// <summary>
    /// A static-only class with no fields, so calls share no state here beyond whatever
    /// ConnectionManager.Instance hands out; every method follows the same take, run, release
    /// pattern.
    /// </summary>
    public class BulletinDAL
    {
        /// <summary>
        /// Returns the rows Usp_GetBulletinCategories selects for a user within a vertical. The
        /// columns come entirely from the procedure, because Fill creates them in the empty table.
        /// A call that matches nothing returns an empty table, not null.
        /// </summary>
        public static DataTable GetBulletinCategories(int userID, string vertical)
        {
            DataTable tableResult = new DataTable();
            // The connection is taken before the try, so if GetSQLConnection itself throws,
            // neither the catch nor the finally runs: nothing is released, and that exception
            // reaches the caller unwrapped.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinCategories", sqlConn);
                // Without StoredProcedure the name would run as a text batch, and the parameters
                // added below would not be passed into the procedure.
                sqlComm.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR value: an int becomes Int, a bool
                // becomes Bit, and a string becomes NVarChar sized from its length.
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                sqlComm.Parameters.AddWithValue("@Vertical", vertical);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                // Fill opens the connection if it is closed and closes it again afterwards. If
                // GetSQLConnection hands it over already open, Fill leaves it open and
                // ReleaseSQLConnection deals with it.
                sqlAdap.Fill(tableResult);
                // Returning inside the try still runs the finally block first, so the connection
                // is released before the caller receives the table.
                return tableResult;    
            }
            catch (Exception exc)
            {
                // Only the message survives this rethrow. Callers cannot catch SqlException by
                // type or read its error number, and the original stack trace and inner exception
                // are not attached.
                throw new Exception(exc.Message);
            }
            finally
            {
                // Runs after a normal return and after any exception thrown inside the try, so
                // each connection taken above is handed back exactly once per call.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Narrows the listing by category as well as user and vertical. It calls
        /// Usp_GetAllBulletins, which is a different procedure from the one the single-argument
        /// GetBulletins overload uses, so the two overloads are not interchangeable.
        /// </summary>
        public static DataTable GetBulletins(int userID, int categoryID, string vertical)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetAllBulletins", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                // categoryID is sent as given. What a zero or negative value selects is decided by
                // the procedure, not checked here.
                sqlComm.Parameters.AddWithValue("@CategoryID", categoryID);
                sqlComm.Parameters.AddWithValue("@Vertical", vertical);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Runs Usp_CheckBulletin and hands back whatever rows it selects. No yes or no answer is
        /// derived here, so the caller must read the meaning from the returned rows.
        /// </summary>
        public static DataTable CheckBulletin(int userID, string bulletinName, int templateBid, string type)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_CheckBulletin", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                sqlComm.Parameters.AddWithValue("@BulletinName", bulletinName);
                sqlComm.Parameters.AddWithValue("@TemplateBID", templateBid);
                // @Type is a free string, so the set of accepted values is defined by the
                // procedure and is not validated on this side.
                sqlComm.Parameters.AddWithValue("@Type", type);
              
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// The parameters are added in the order filter, category, user, which differs from the
        /// signature of most methods here. Stored procedure parameters bind by name, so the order
        /// of the Add calls has no effect on which value reaches which parameter.
        /// </summary>
        public static DataTable GetManageBulletins(int filter, string category, int userID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetManageBulletins", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // @Filter is an int code passed straight through. Its meaning lives in the
                // procedure.
                sqlComm.Parameters.AddWithValue("@Filter", filter);
                sqlComm.Parameters.AddWithValue("@Category", category);
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Runs the delete procedure and discards the rows-affected count, so deleting an ID that
        /// does not exist completes without error unless the procedure raises one itself.
        /// </summary>
        public static void DeleteBulletin(int bulletinID)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_DeleteBulletin", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                // Unlike Fill, ExecuteNonQuery does not open the connection. This call therefore
                // depends on GetSQLConnection returning an open connection; a closed one makes it
                // throw InvalidOperationException, which the catch below rewraps.
                sqlComm.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }


        /// <summary>
        /// Copies a bulletin under a new title and returns the new bulletin ID. That ID is read
        /// from the first column of the first row the procedure selects.
        /// </summary>
        public static int CopyBulletin(int bulletinID, string bulletinTitle, int userID)
        {
            // Starts at 0 only because it is read after the try. Any path that reaches the return
            // below has already assigned it from the procedure result.
            int newBulletinID = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_CopyBulletin", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                sqlComm.Parameters.AddWithValue("@BulletinTitle", bulletinTitle);
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                // ExecuteScalar yields null when the procedure returns no row, and DBNull.Value
                // when the first column of that row is NULL.
                object result = sqlComm.ExecuteScalar();
                // Converting through ToString gives these outcomes: a null result throws
                // NullReferenceException, DBNull becomes an empty string and fails with
                // FormatException, and a result of 42 becomes "42" and then 42. Each failure is
                // rewrapped by the catch below.
                newBulletinID = Convert.ToInt32(result.ToString());

            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
            // Reached only when no exception escaped the try, and after the finally block has
            // already released the connection.
            return newBulletinID;
        }

        //Rename Content
        public static int RenameContent(int contentID, string contentTitle, int modifiedUser, string contentType, int profileid)
        {
            // Renames one content item and returns the procedure's scalar as an int.
            // Convert.ToInt32 maps a null result (no row returned) to 0 but throws
            // InvalidCastException on DBNull, so a NULL first column surfaces as an exception
            // rather than 0.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_RenameContent", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@ContentID", contentID);
                sqlComm.Parameters.AddWithValue("@ContentTitle", contentTitle);
                sqlComm.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
                // contentType and profileid are passed through unchecked; their allowed values are
                // defined by the procedure.
                sqlComm.Parameters.AddWithValue("@ContentType", contentType);
                sqlComm.Parameters.AddWithValue("@ProfileID", profileid);
                // The conversion runs inside the try, so a cast failure is rewrapped like a
                // database error, and the connection is released before the value is returned.
                return Convert.ToInt32(sqlComm.ExecuteScalar());
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Fetches a bulletin by ID through Usp_GetBulletinByID. If the procedure selects nothing
        /// for that ID, the returned table simply has no rows.
        /// </summary>
        public static DataTable GetBulletinByID(int bulletinID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinByID", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// The only lookup here that takes no parameters, so its result does not depend on the
        /// caller's arguments.
        /// </summary>
        public static DataTable GetBulletinLabelData()
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinLabelData", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }



        /// <summary>
        /// Label data filtered by a name string. Whether the match is exact or partial is decided
        /// by the procedure.
        /// </summary>
        public static DataTable GetBulletinLabelDataByName(string name)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinLabelDataByName", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // A null name is not sent as SQL NULL; the parameter is left out of the call, so
                // the procedure must declare a default for @Name or the call fails.
                sqlComm.Parameters.AddWithValue("@Name", name);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetBulletinDetailsByID(int pBulletinID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetBulletinDetailsByID", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@Bulletin_ID", pBulletinID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Saves a bulletin through a single procedure and returns the int that procedure selects.
        /// The method itself never branches between insert and update; that choice is made inside
        /// the procedure from the values passed. If a caller omits pIsDesktopPOC, false is sent,
        /// not NULL.
        /// </summary>
        public static int Insert_Update_BulletinDetails(int pBulletinID, int pTemplateBid, string pBulletinTitle, string pBulletinHtml, string pBulletinXml, int pCreatedUser, int pModifyUser, bool pIsArchive, int pUserID, int pProfileID, bool pIsCall, bool pIsPhotoCapture, bool pIsContactUs, bool pIsPrivate, DateTime? pExpiryDate, DateTime? pPublishDate, string category, bool isPublic, int? publishedBy, string printerHtml, string pCustomXML, string pListDescription, bool pIsDesktopPOC = false)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_Insert_Update_BulletinDetails", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // Each of the 23 arguments becomes one named parameter. The Add order does not
                // matter for binding, but every name must exist in the procedure.
                sqlComm.Parameters.AddWithValue("@Bulletin_ID", pBulletinID);
                sqlComm.Parameters.AddWithValue("@Template_BID", pTemplateBid);
                sqlComm.Parameters.AddWithValue("@Bulletin_Title", pBulletinTitle);
                // The HTML and XML bodies are sent as NVarChar sized from each string's length.
                // Any length limit is the one the procedure declares for the parameter.
                sqlComm.Parameters.AddWithValue("@Bulletin_HTML", pBulletinHtml);
                sqlComm.Parameters.AddWithValue("@Bulletin_XML", pBulletinXml);
                sqlComm.Parameters.AddWithValue("@Created_User", pCreatedUser);
                sqlComm.Parameters.AddWithValue("@Modified_User", pModifyUser);
                // The bool flags on this and the next lines are sent as Bit values of 1 or 0.
                // Because bool is non-nullable, none of these flags can arrive as NULL.
                sqlComm.Parameters.AddWithValue("@IsArchive", pIsArchive);
                sqlComm.Parameters.AddWithValue("@User_ID", pUserID);
                sqlComm.Parameters.AddWithValue("@Profile_ID", pProfileID);
                sqlComm.Parameters.AddWithValue("@IsCall", pIsCall);
                sqlComm.Parameters.AddWithValue("@IsPhotoCapture", pIsPhotoCapture);
                sqlComm.Parameters.AddWithValue("@IsContactUs", pIsContactUs);
                sqlComm.Parameters.AddWithValue("@IsPrivate", pIsPrivate);
                // A null pExpiryDate, pPublishDate or publishedBy is sent as DBNull.Value (SQL NULL).
                // A null string argument is still sent as DEFAULT, so the procedure's default
                // applies, or the call fails if the procedure has none.
                sqlComm.Parameters.AddWithValue("@Expiration_Date", (object)pExpiryDate ?? DBNull.Value);
                // The (object) cast gives both operands of ?? a common type. A DateTime? that has
                // a value is boxed as a plain DateTime and sent as a DateTime parameter.
                sqlComm.Parameters.AddWithValue("@Publish_Date", (object)pPublishDate ?? DBNull.Value);
                sqlComm.Parameters.AddWithValue("@Category", category);
                sqlComm.Parameters.AddWithValue("@IsPublic", isPublic);
                // When publishedBy is set, it is boxed as an int and sent as Int; when it is null,
                // it is sent as NULL rather than 0.
                sqlComm.Parameters.AddWithValue("@Published_By", (object)publishedBy ?? DBNull.Value);
                sqlComm.Parameters.AddWithValue("@PrinterHtml", printerHtml);
                sqlComm.Parameters.AddWithValue("@CustomXML", pCustomXML);
                sqlComm.Parameters.AddWithValue("@ListDescription", pListDescription);
                // Because the optional argument defaults to false, the procedure always receives
                // this parameter.
                sqlComm.Parameters.AddWithValue("@IsDesktopPOC", pIsDesktopPOC);

                // Convert.ToInt32 turns a missing row into 0 and throws on a NULL first column.
                // For example, a procedure that selects 57 makes the method return 57.
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Keyed by profile rather than by user. Which bulletins count as active is determined by
        /// the procedure's own filter.
        /// </summary>
        public static DataTable GetActiveBulletinsByProfileID(int pProfileID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetActiveBulletinsByProfileID", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Overload resolution picks this version for a single int argument. It calls
        /// Usp_GetBulletins, a different procedure from the three-argument overload, so the two can
        /// return different rows for the same user.
        /// </summary>
        public static DataTable GetBulletins(int userID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletins", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Returns ExecuteNonQuery's rows-affected total, summed over the procedure's statements.
        /// If the procedure sets NOCOUNT ON, the value is -1 even when rows changed, so -1 alone
        /// does not mean nothing was updated.
        /// </summary>
        public static int UpdateBulletinsOrder(int bulletinID,int orderNo, int id)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_UpdateBulletinsOrder", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                sqlComm.Parameters.AddWithValue("@OrderNo", orderNo);
                // @ID travels alongside the bulletin ID and the new order number. How the three
                // combine is defined by the procedure.
                sqlComm.Parameters.AddWithValue("@ID", id);
                result = sqlComm.ExecuteNonQuery();
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static void UpdateBulletinPublish(bool flag, int userID, int mUserID, int bulletinID, DateTime? publishDate, bool isPublished)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_UpdateBulletinPublish", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // @Flag and @IsPublished are both Bit values. How they interact is decided in the
                // procedure.
                sqlComm.Parameters.AddWithValue("@Flag", flag);
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                sqlComm.Parameters.AddWithValue("@ModifiedUserID", mUserID);
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                // A null publishDate is sent as SQL NULL, as in the insert/update method above.
                sqlComm.Parameters.AddWithValue("@PublishDate", (object)publishDate ?? DBNull.Value);
                sqlComm.Parameters.AddWithValue("@IsPublished", isPublished);
                sqlComm.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }


        /// <summary>
        /// Returns the scalar from Usp_GetSchBulletinCount as an int. An empty result becomes 0
        /// through Convert.ToInt32(null), so 0 can mean either a zero count or no row at all.
        /// </summary>
        public static int CheckforBulletinSchedule(int userID)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetSchBulletinCount", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Returns the scalar as text, not as a DateTime. Convert.ToString maps both null and
        /// DBNull to an empty string, so "no value" reaches the caller as "". A datetime scalar is
        /// formatted with the current thread culture, so the text format follows that culture.
        /// </summary>
        public static string GetBulletinMaxScheduleingDate(int userID)
        {
            string result = string.Empty;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinMaxSchedulingDate", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                result = Convert.ToString(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static int CheckBulletinSendingCountforSendingDate(int userID, DateTime eventSendingDate)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_CheckEmailsCountOnSendingDateForBulletin", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@SendingDate", eventSendingDate);
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Records one schedule entry and returns the procedure's scalar as an int. The 15
        /// arguments map one to one onto named parameters, and the Add order has no effect on
        /// binding.
        /// </summary>
        public static int InsertBulletinScheduleDetails(int bulletinID, int senderProfileID, int senderUserID, string schduleBulletinSubject, string receiverEmailID, DateTime sendingDate, DateTime scheduleDate, int sentFlag, bool isToday, string groupID, bool contactuschecked, string shareBulletin, int id, int verticalID, bool storeLinksChecked)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_InsertBulletinScheduleDetails", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                sqlComm.Parameters.AddWithValue("@SenderProfileID", senderProfileID);
                sqlComm.Parameters.AddWithValue("@SenderUserID", senderUserID);
                // The parameter name must match the procedure's declaration character for
                // character, so it cannot be renamed on this side alone.
                sqlComm.Parameters.AddWithValue("@SchduleBulletinSubject", schduleBulletinSubject);
                sqlComm.Parameters.AddWithValue("@ReceiverEmailID", receiverEmailID);
                // Both dates are non-nullable, so neither can be sent as NULL. AddWithValue types
                // them as DateTime, and a value before the year 1753, such as DateTime.MinValue,
                // fails with an overflow before the procedure runs.
                sqlComm.Parameters.AddWithValue("@SendingDate", sendingDate);
                sqlComm.Parameters.AddWithValue("@ScheduleDate", scheduleDate);
                // sentFlag is an int, not a bool, so the procedure can receive more than two
                // states.
                sqlComm.Parameters.AddWithValue("@SentFlag", sentFlag);
                sqlComm.Parameters.AddWithValue("@IsToday", isToday);
                // groupID is a string, so it is sent as NVarChar even if the procedure compares it
                // with numeric keys.
                sqlComm.Parameters.AddWithValue("@Group_ID", groupID);
                sqlComm.Parameters.AddWithValue("@Contactuschecked", contactuschecked);
                sqlComm.Parameters.AddWithValue("@ShareBulletin", shareBulletin);
                sqlComm.Parameters.AddWithValue("@ID", id);
                sqlComm.Parameters.AddWithValue("@VerticalID", verticalID);
                sqlComm.Parameters.AddWithValue("@StoreLinksChecked", storeLinksChecked);


                // As elsewhere, a missing row yields 0 and a NULL first column throws.
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        public static DataTable GetCampaignBulletinDetailsByDates(int bulletinID)
        {
            // The name "user" only sets the table's TableName. Fill adds columns and rows
            // regardless of that name.
            DataTable tableResult = new DataTable("user");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetScheduledBulletinDetailsbyScheduledID", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@SchHisID", bulletinID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static void CancelBulletinCampaign(int bulletinID)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_CancelBulletinCampaign", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@SchHisID", bulletinID);
                sqlComm.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Calls Usp_GetBulletinMasterDetailsByBulletinID, a different procedure from the ones
        /// behind GetBulletinByID and GetBulletinDetailsByID, even though all three are keyed by a
        /// bulletin ID. Each returns the columns its own procedure selects.
        /// </summary>
        public static DataTable GetBulletinDetailsByBulletinID(int bulletinID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinMasterDetailsByBulletinID", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static int GetBulletinCountforDayforUserDateAndBulletinID(int userID, DateTime sendingDate, int bulletinID)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinCountforDayandUserID", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                sqlComm.Parameters.AddWithValue("@Date", sendingDate);
                sqlComm.Parameters.AddWithValue("@SchID", bulletinID);
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetBulletinDetailsBySchID(int schID)
        {
            // The table name is only a label. It matters only if the caller adds the table to a
            // DataSet or looks it up by that name.
            DataTable tableResult = new DataTable("BusinessUpdatesInfo");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinDetailsBySchID", sqlConn);
                // The parameter is added before CommandType is set. That order is harmless,
                // because the command type is only used when Fill executes the command.
                sqlComm.Parameters.AddWithValue("@SchID", schID);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }


        public static int UnsubscribeBulletinForSchMasterHisIDandUserID(int bulletinID, int userID, string userEmail)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_UnSubscribeBulletinEmail", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                sqlComm.Parameters.AddWithValue("@SchHisID", bulletinID);
                sqlComm.Parameters.AddWithValue("@UserEmail", userEmail);
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Builds the command through property setters instead of the constructor. This produces
        /// the same command as the other methods, since nothing runs until Fill.
        /// </summary>
        public static DataTable GetSendBulletinsByProfileID(int profileID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand();
                sqlComm.Connection = sqlConn;
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.CommandText = "Usp_GetSentBusinessBulletins";
                // The parameter is named @profileid in lower case, unlike @ProfileID elsewhere in
                // this class. It is written here exactly as it appears in the code.
                sqlComm.Parameters.AddWithValue("@profileid", profileID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// updates business bulletin status
        /// </summary>
        /// <param name="bulletinID"></param>
        /// <param name="status"></param>
        /// <returns></returns>
        public static int UpdateBusinessBulletinStatus(int bulletinID, bool status, int profileID, int id)
        {
            // The return value is always 1 whenever the procedure runs without error. It does not
            // reflect how many rows changed.
            int flag = 1;
            // Uses different variable names from the rest of the class, but the handling is the
            // same: the connection is taken outside the try and released in the finally block.
            SqlConnection sqlConnction = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("USP_UpdateBusinessBulletinStatus", sqlConnction);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@BulletinId", bulletinID);
                sqlCommand.Parameters.AddWithValue("@Status", status);
                sqlCommand.Parameters.AddWithValue("@ProfileId", profileID);
                // The four values go in as Int, Bit, Int and Int, bound by name.
                sqlCommand.Parameters.AddWithValue("@ID", id);
                sqlCommand.ExecuteNonQuery();
                return flag;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnction);
            }
        }



        /// <summary>
        /// Despite the "Update" in its name, this method only reads. It fills a table from
        /// usp_GetBusinessBulletinWithBulletinId and changes nothing itself.
        /// </summary>
        public static DataTable UpdateBusinessBulletinDetails(int bulletinID)
        {
            DataTable dBulletin = new DataTable("UpdateId");
            SqlConnection sqlConnction = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The square brackets only quote the procedure name. With StoredProcedure, the
                // bracketed name resolves to the same procedure as the bare name.
                SqlCommand sqlCommand = new SqlCommand("[usp_GetBusinessBulletinWithBulletinId]", sqlConnction);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@Bulletin_ID", bulletinID);
                SqlDataAdapter ad = new SqlDataAdapter(sqlCommand);
                ad.Fill(dBulletin);
                return dBulletin;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnction);
            }
        }

        /// <summary>
        /// mailID and mailType together select which mail's open records are listed. mailType is a
        /// string that the procedure interprets.
        /// </summary>
        public static DataTable GetOpenedMailsForBulletinID(int mailID, string mailType)
        {
            DataTable tableResult = new DataTable("user");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetOpenedMailsForUpdateID", sqlConn);
                sqlComm.Parameters.AddWithValue("@MailID", mailID);
                sqlComm.Parameters.AddWithValue("@MailType", mailType);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Fills a DataSet instead of a DataTable, so each result set the procedure returns becomes
        /// its own table. For example, three result sets arrive as Tables[0], Tables[1] and
        /// Tables[2], named Table, Table1 and Table2, and callers must index them in that order.
        /// </summary>
        public static DataSet GetBulletinsCounts(int bulletinID, int flag, int profileID)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataSet dataSet = new DataSet();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBulletinsCount", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UpdateId", bulletinID);
                // @flag is an int passed through unchecked. Which counts the procedure returns for
                // each value is defined there.
                sqlComm.Parameters.AddWithValue("@flag", flag);
                sqlComm.Parameters.AddWithValue("@profileId", profileID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(dataSet);
                return dataSet;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }


        /// <summary>
        /// The opt-out figure comes back as a table, not as a scalar. The caller reads it from
        /// whatever row and column the procedure defines.
        /// </summary>
        public static DataTable GetOptOutCountForBulletinID(int bulletinID)
        {
            DataTable tableResult = new DataTable("user");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetOptOutCountForBulletins", sqlConn);
                sqlComm.Parameters.AddWithValue("@UpdateId", bulletinID);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        public static DataTable GetBusinessBulletinDetailsByBusinessBulletinID(int bulletinID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The bracket quoting works as in UpdateBusinessBulletinDetails: the brackets do
                // not change which procedure runs.
                SqlCommand sqlComm = new SqlCommand("[Usp_GetBusinessBulletinMasterDetailsByBusinessBulletinID]", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@BulletinID", bulletinID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Takes the same two parameters as GetOpenedMailsForBulletinID but calls the bounced-email
        /// procedure, so the two results share keys but not necessarily columns.
        /// </summary>
        public static DataTable GetBouncedEMailsForBulletinID(int mailID, string mailType)
        {
            DataTable tableResult = new DataTable("user");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetBouncedEmailsForUpdateID", sqlConn);
                sqlComm.Parameters.AddWithValue("@MailID", mailID);
                sqlComm.Parameters.AddWithValue("@MailType", mailType);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// A lookup keyed by profile ID. The table name calleragency matters only if the caller
        /// adds the table to a DataSet or finds it by name.
        /// </summary>
        public static DataTable GetCallerAgencyByPID(int pProfileID)
        {
            DataTable tableResult = new DataTable("calleragency");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetCallerTypeAgencyByProfileID", sqlConn);
                sqlComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetAllRegionsByPID(int pProfileID, string pType)
        {
            DataTable tableResult = new DataTable("regions");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetAllRegions", sqlConn);
                sqlComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                sqlComm.Parameters.AddWithValue("@Type", pType);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Looks up by region name rather than by ID. Spelling and case rules therefore follow the
        /// comparison inside the procedure.
        /// </summary>
        public static DataTable GetOfficersByRegionName(string pRegionName)
        {
            DataTable tableResult = new DataTable("officers");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_OfficersByRegionName", sqlConn);
                sqlComm.Parameters.AddWithValue("@Region_Name", pRegionName);
                sqlComm.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Unlike GetBulletinCategories, this takes only the vertical code, passes no user, and
        /// calls a different procedure.
        /// </summary>
        public static DataTable GetBulletinCategoriesData(string pVerticalCode)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_m_GetBulletinCategoriesByVerticalName", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@Vertical", pVerticalCode);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Retrieves details of all bulletins 
        /// for a particular profile profile Id
        /// between 2 dates.
        /// </summary>
        /// <param name="pProfileID"></param>
        /// <param name="pFromDate"></param>
        /// <param name="pToDate"></param>
        public static DataTable GetBulletinDetailsByDates(string pFromDate, string pToDate, int pProfileID)
        {
            // Both dates arrive as strings and are sent as NVarChar. Any conversion to a date type
            // happens on the server, so the text must be in a form SQL Server can parse under its
            // language and date-format settings; an ISO form such as yyyy-MM-dd avoids day and
            // month ambiguity.
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlCommand = new SqlCommand("usp_GetBulletinDetailsByDates", sqlConn);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@fromDate", pFromDate);
                sqlCommand.Parameters.AddWithValue("@toDate", pToDate);
                sqlCommand.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlCommand);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Returns the procedure's scalar as an int. The dates go in as DateTime values exactly as
        /// given, so a start date after the end date is not rejected here.
        /// </summary>
        public static int InsertCrisisLogDownloads(DateTime pStartDate, DateTime pEndDate, bool pIsActive, int pUserID)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_InsertCrisisLogDownloads", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // A DateTime.MinValue start or end date fails with an overflow when the parameter
                // is sent, before the procedure runs.
                sqlComm.Parameters.AddWithValue("@Start_Date", pStartDate);
                sqlComm.Parameters.AddWithValue("@End_Date", pEndDate);
                sqlComm.Parameters.AddWithValue("@IsActive", pIsActive);
                sqlComm.Parameters.AddWithValue("@UserID", pUserID);
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetCrisiLogDownloads(int pUserID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetCrisisLogDownloads", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", pUserID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetOfficerTypes(int pProfileID, string DepartmentType)
        {
            DataTable tableResult = new DataTable("dtOfficerTypes");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetOfficerType", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@PID", pProfileID);
                sqlComm.Parameters.AddWithValue("@DepartmentType", DepartmentType);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetCrimeWeeklyReportsDetailsByDates(DateTime pFromDate, DateTime pToDate, int pPID, bool pStatus)
        {
            DataTable tableResult = new DataTable("dtCrime");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetCrimeDetailsReportsByDates", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@FromDate", pFromDate);
                sqlComm.Parameters.AddWithValue("@ToDate", pToDate);
                sqlComm.Parameters.AddWithValue("@PID", pPID);
                sqlComm.Parameters.AddWithValue("@Status", pStatus);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetBulletinBlankTemplateDetails(string pProfileID)
        {
            DataTable tableResult = new DataTable("dtBlankTemp");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetBulletinBlankTemplateDetails", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@PID", pProfileID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static DataTable GetPOC_ModuleContentHistory(int pPID)
        {
            DataTable tableResult = new DataTable("dtModuleHistory");
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetPOC_ModuleContentHistory", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@PID", pPID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Returns one table of the rows Usp_GetFavoriteCategories selects for the user. Any
        /// further result sets are not collected, because Fill targets a single DataTable.
        /// </summary>
        public static DataTable GetFavoriteCategories(int userID)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetFavoriteCategories", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Uses a DataSet so that every result set from the procedure is kept, as Table, Table1 and
        /// so on, in the order the procedure returns them.
        /// </summary>
        public static DataSet GetAvailableFavorites(int userId)
        {
            DataSet dataSet = new DataSet();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetAvailableFavorites", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userId);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(dataSet);
                return dataSet;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        public static int AddFavoriteTemplate(int profileId, int userId, int createduser, int templateId, string moduleType)
        {
            int result = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("USP_AddFavourite", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@ProfileID", profileId);
                sqlComm.Parameters.AddWithValue("@UserID", userId);
                sqlComm.Parameters.AddWithValue("@TemplateID", templateId);
                sqlComm.Parameters.AddWithValue("@ModuleType", moduleType);
                // Sends createduser under the @ModifiedUser name; no parameter named for a
                // creating user is passed.
                sqlComm.Parameters.AddWithValue("@ModifiedUser", createduser);
                result = Convert.ToInt32(sqlComm.ExecuteScalar());
                return result;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Favorites filtered by user and category. Both ints are passed unchecked to the
        /// procedure.
        /// </summary>
        public static DataTable GetFavoriteBulletins(int userId, int categoryId)
        {
            DataTable tableResult = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("USP_GetFavoriteBulletins", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", userId);
                sqlComm.Parameters.AddWithValue("@CategoryId", categoryId);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(tableResult);
                return tableResult;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Uses a DataSet like GetAvailableFavorites, so multiple result sets come back as
        /// positional tables for the caller to index.
        /// </summary>
        public static DataSet GetRemoveFavoritesList(int UserID)
        {
            DataSet dataSet = new DataSet();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_GetRemoveFavoritesList", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", UserID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(dataSet);
                return dataSet;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Removes by template ID alone. No user or profile is passed, so the procedure alone
        /// decides which favorite rows that ID covers, and the rows-affected count is discarded.
        /// </summary>
        public static void RemoveFavoriteTemplate(int TemplateId)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("Usp_RemoveFavoriteTemplate", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@TemplateID", TemplateId);
                sqlComm.ExecuteNonQuery();
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        /// <summary>
        /// Fills a DataSet per user. Each result set the procedure returns becomes the next table
        /// by position, which the caller must rely on to find each category's templates.
        /// </summary>
        public static DataSet GetAllCategoryTemplates(int UserID)
        {
            DataSet dataSet = new DataSet();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("USP_GetAllCategoryTemplates", sqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@UserID", UserID);
                SqlDataAdapter sqlAdap = new SqlDataAdapter(sqlComm);
                sqlAdap.Fill(dataSet);
                return dataSet;
            }
            catch (Exception exc)
            {
                throw new Exception(exc.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
    }
}
