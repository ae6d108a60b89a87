/*
 * Wraps a set of stored procedures behind static methods on the BusinessDAL partial class. The
 * procedures cover non-registered users, appointments, sales reports, failed transactions,
 * referral codes, web links, mobile buttons and alerts, dashboard flow, invoices and pie-chart
 * reports. Every method has the same shape: take a connection from ConnectionManager.Instance and
 * build a StoredProcedure SqlCommand with named parameters. It then either runs the command with
 * ExecuteNonQuery or ExecuteScalar, or loads its rows through a SqlDataAdapter. Any failure is
 * rethrown as a plain Exception holding only the message, and a finally block hands the connection
 * back on every exit, so methods share no state and each call stands alone.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        #region "Non-Registered User Data"

        /// <summary>
        /// Delete the Non-Registered User
        /// </summary>
        /// <param name="userID">int</param>
        public static void DeleteNonRegisteredUser(int userID)
        {
            // The connection is taken before the try block, so if GetSQLConnection itself throws,
            // neither the catch wrapper nor the release in finally runs for this call. Once it
            // returns, every exit path goes through the finally.
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Setting CommandType.StoredProcedure on the next line makes this text a procedure
                // name. Each AddWithValue parameter is then bound by name to the procedure's
                // parameter, so these names must match the procedure's declaration exactly.
                SqlCommand objComm = new SqlCommand("Usp_DeleteNonRegisteredUser", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR value, so userID is sent as an
                // int.
                objComm.Parameters.AddWithValue("@UserID", userID);
                // ExecuteNonQuery, unlike SqlDataAdapter.Fill, does not open a closed connection,
                // so this path needs GetSQLConnection to hand back an open one. The affected-row
                // count is discarded, so the caller cannot tell whether any row was touched.
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                // Wrapping in a new Exception keeps only the message text. Callers receive a plain
                // Exception with no inner exception, so they cannot catch SqlException or read its
                // error number, and the stack trace starts here.
                throw new Exception(Ex.Message);
            }
            finally
            {
                // Runs after success, after the rethrow above and after a return inside try,
                // handing the connection back to ConnectionManager on each of those paths.
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        #endregion

        #region "Self-Schedules"

        /// <summary>
        /// Decline User Appointment
        /// </summary>
        /// <param name="schID">int</param>
        public static void DeclineUserAppointment(int schID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Same shape as DeleteNonRegisteredUser: one key goes in and nothing comes back,
                // so what a decline changes in the database is decided entirely by
                // Usp_DeclineAppointment.
                SqlCommand objComm = new SqlCommand("Usp_DeclineAppointment", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@SchID", schID);
                // Any error raised by the procedure surfaces from this call and leaves through the
                // catch below as a message-only Exception.
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        #endregion

        #region"Sales Reports"

        /// <summary>
        /// To get the Purchage Order Details
        /// </summary>
        /// <param name="userID">int</param>
        /// <param name="purchageOrderID">int</param>
        /// <returns>data table</returns>
        public static DataTable GetPurchageOrderDetails(int userID, int purchageOrderID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            // The table is created up front so Fill has a target. If the procedure returns no
            // rows, the caller gets this table with the result's columns but no rows, not null.
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("Usp_GetPurchageOrderDetails", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@UserID", userID);
                // Both keys are sent together; how the procedure combines userID and
                // purchageOrderID to select rows is not decided here.
                objComm.Parameters.AddWithValue("@PurchageOrderID", purchageOrderID);
                // The adapter wraps the command as its select command. Fill opens the connection
                // itself if it arrives closed and closes it again afterwards, but leaves an
                // already open connection open for the release in finally.
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                // Returning from inside try still runs the finally, so the connection is released
                // only after Fill has loaded every row into dt.
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To get the sales person commission
        /// </summary>
        /// <param name="purchaseSpid">int</param>
        /// <returns>datatable</returns>
        public static DataTable GetSalesPersonCommission(int purchaseSpid)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("Usp_GetSalesPersonCommission", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // The purchaseSpid argument is sent under the name @SalesPersonID; only the SQL
                // parameter name has to match the procedure, not the C# name.
                objComm.Parameters.AddWithValue("@SalesPersonID", purchaseSpid);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                // Fill(DataTable) loads only the first result set; if the procedure returns
                // several, the rest are not kept.
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To Add the Sales Report
        /// </summary>
        /// <param name="orderID">int</param>
        /// <param name="orderTotal">decimal</param>
        /// <param name="billableAmount">decimal</param>
        /// <param name="salesPersonID">int</param>
        /// <param name="commissionAmount">decimal</param>
        /// <param name="userID">int</param>
        /// <param name="transactionDate">datetime</param>
        /// <param name="percentage">int</param>
        public static void AddSalesReport(int orderID, decimal orderTotal, decimal billableAmount, int salesPersonID, decimal commissionAmount, int userID, DateTime transactionDate, int percentage)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Eight values describing one sales record are passed straight through. No amount,
                // percentage or date is checked or derived in this method, so a commissionAmount
                // that does not equal orderTotal times percentage is not caught here.
                SqlCommand objComm = new SqlCommand("Usp_AddSalesReport", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@OrderID ", orderID);
                objComm.Parameters.AddWithValue("@OrderTotal ", orderTotal);
                objComm.Parameters.AddWithValue("@BillableAmount", billableAmount);
                objComm.Parameters.AddWithValue("@SalesPersonID", salesPersonID);
                objComm.Parameters.AddWithValue("@CommissionAmount ", commissionAmount);
                objComm.Parameters.AddWithValue("@UserID", userID);
                // transactionDate is a DateTime, which AddWithValue maps to SQL datetime. A value
                // outside that type's range, such as DateTime.MinValue, makes the call fail and
                // comes back as a message-only Exception.
                objComm.Parameters.AddWithValue("@TransactionDate", transactionDate);
                objComm.Parameters.AddWithValue("@Percentage", percentage);
                // Nothing is returned, so the caller learns of success only by the absence of an
                // exception.
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion

        #region "Transactions"

        /// <summary>
        /// To add the failed transaction
        /// </summary>
        /// <param name="profileID">int</param>
        /// <param name="userID">int</param>
        /// <param name="package">int</param>
        /// <param name="emails">int</param>
        /// <param name="isAccoutSetup">bool</param>
        /// <param name="isCampaignSetup">bool</param>
        /// <param name="totalAmount">decimal</param>
        /// <param name="billableAmount">decimal</param>
        /// <param name="discount">decimal</param>
        /// <returns>orderid int</returns>
        public static int AddFailedTransactions(int profileID, int userID, int package, int emails, bool isAccoutSetup, bool isCampaignSetup, decimal totalAmount, decimal billableAmount, decimal discount)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            // The name only sets TableName. The table receives the procedure's result, whose first
            // row and first column are read as the new order ID.
            DataTable dt = new DataTable("TransFailed");
            // Starts at 0 and is replaced only by the value read from the result below.
            int orderID = 0;
            try
            {
                SqlCommand objComm = new SqlCommand("Usp_AddFailedTransactions", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@ProfileID", profileID);
                objComm.Parameters.AddWithValue("@UserID", userID);
                objComm.Parameters.AddWithValue("@Package", package);
                objComm.Parameters.AddWithValue("@Emails", emails);
                // The two bool flags are sent as SQL bit parameters.
                objComm.Parameters.AddWithValue("@IsAccoutSetup", isAccoutSetup);
                objComm.Parameters.AddWithValue("@IsCampaignSetup", isCampaignSetup);
                objComm.Parameters.AddWithValue("@TotalAmount", totalAmount);
                objComm.Parameters.AddWithValue("@BillableAmount", billableAmount);
                objComm.Parameters.AddWithValue("@Discount", discount);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                // The first column of the first returned row becomes the order ID through
                // Convert.ToInt32; for example, a single row holding 1042 yields 1042. A result
                // with no rows makes Rows[0] throw, and a NULL cell makes the conversion throw,
                // both reaching the caller as a message-only Exception.
                if (dt != null)
                    orderID = Convert.ToInt32(dt.Rows[0][0]);
                return orderID;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);

            }
        }

        /// <summary>
        /// To Update the failed transaction
        /// </summary>
        /// <param name="orderID">int</param>
        public static void UpdateFailedTransaction(int orderID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Takes only an order ID, the same kind of value AddFailedTransactions returns;
                // what the update changes on that order is left to the procedure.
                SqlCommand objComm = new SqlCommand("Usp_UpdateFailedTransaction", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@OrderID", orderID);
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion

        #region "Referral"

        /// <summary>
        /// To Update the business unique code
        /// </summary>
        /// <param name="uniqueCode">string</param>
        /// <param name="userID">int</param>
        /// <param name="profileID">int</param>
        public static void UpdateBusinessUniqueCode(string uniqueCode, int userID, int profileID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("Usp_UpdateBusinessUniqueCode", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // A null uniqueCode gives a parameter whose Value is null, which ADO.NET leaves
                // out of the call. The procedure then falls back on its own default for
                // @UniqueCode or reports the parameter as missing.
                objComm.Parameters.AddWithValue("@UniqueCode", uniqueCode);
                objComm.Parameters.AddWithValue("@UserID", userID);
                objComm.Parameters.AddWithValue("@ProfileID", profileID);
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion
        #region "WEB LINKS"

        /// <summary>
        /// Loads the web links for one profile through USP_GetWebLinks and returns them as a
        /// DataTable, which holds no rows when the profile has none.
        /// </summary>
        public static DataTable GetWebLinks(int profileID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("USP_GetWebLinks", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // The profile ID is the only filter passed; any ordering or category grouping of
                // the links comes from the procedure.
                objComm.Parameters.AddWithValue("@ProfileId", profileID);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        /// <summary>
        /// To get the web Links By Id
        /// </summary>
        public static DataTable GetWebLinksById(int linkID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("USP_GetWebLinksById", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // A single link ID is sent; the caller gets whatever rows the procedure returns
                // for it, and a table with no rows when none match.
                objComm.Parameters.AddWithValue("@LinkID", linkID);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To do the Create,Delete,Edit the Web Links
        /// </summary>
        /// <param name="linkID">pLinkId</param>
        /// <param name="title">pTitle</param>
        /// <param name="linkUrl">pLinkUrl</param>
        /// <param name="userid">pUserId</param>
        /// <param name="id">pId</param>
        /// <param name="flag">pFlag</param>
        /// <param name="profileID">pProfileID</param>
        /// <param name="pCatID">pCategoryID</param>
        public static int CreateWebLinks(int linkID, string title, string linkUrl, int userid, int id, int flag, int profileID, int pCatID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            // Stays 0 unless the scalar result is converted below.
            int result = 0;
            try
            {
                SqlCommand objComm = new SqlCommand("USP_CreateWebLinks", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@LinkID", linkID);
                objComm.Parameters.AddWithValue("@LTitle", title);
                objComm.Parameters.AddWithValue("@LinkUrl", linkUrl);
                objComm.Parameters.AddWithValue("@USERID", userid);
                objComm.Parameters.AddWithValue("@ID", id);
                // The flag decides nothing in this method. Every flag value sends the same eight
                // parameters, and whether a link is created, edited or deleted is chosen inside
                // USP_CreateWebLinks, so values unused by one operation must still be supplied.
                objComm.Parameters.AddWithValue("@Flag", flag);
                objComm.Parameters.AddWithValue("@ProfileId", profileID);
                objComm.Parameters.AddWithValue("@WebLinkCatID", pCatID);

                // ExecuteScalar returns the first column of the first row and ignores the rest. If
                // the procedure selects nothing it returns null, which Convert.ToInt32 turns into
                // 0. A returned SQL NULL comes back as DBNull and makes the conversion throw; a
                // row holding 57 yields 57.
                result = Convert.ToInt32(objComm.ExecuteScalar());
                return result;
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        #endregion

        #region"MOBILE NAVIGATION"
        /// <summary>
        /// To get the managebuttons by the profile id
        /// </summary>
        /// <param name="pProfileID">int</param>
        /// <returns>datatable</returns>
        public static DataTable GetManageButtonsByProfileID(int pProfileID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("Mob_GetManageButtonsByProfileID", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // Reads the per-profile button set; GetMastermanageButtons below reads the master
                // set by page and domain instead.
                objComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        /// <summary>
        /// To get the Mastermanage button 
        /// </summary>
        /// <param name="pPageName">String</param>
        /// <param name="domainName">String</param>
        /// <returns>datatable</returns>
        public static DataTable GetMastermanageButtons(String pPageName, String domainName)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("Mob_GetMasterManageButtons", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // The pPageName string is sent as @PageNo, so the procedure receives it as an
                // nvarchar and converts it to whatever type @PageNo is declared with. A value that
                // does not convert fails in the database and comes back as a message-only
                // Exception.
                objComm.Parameters.AddWithValue("@PageNo", pPageName);
                // The domain name is passed as given; no trimming or case change is done here.
                objComm.Parameters.AddWithValue("@DomainName", domainName);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To insert and update the managebuttonds
        /// </summary>
        /// <param name="pProfileID">int</param>
        /// <param name="pTabNo">int</param>
        /// <param name="pTabName">String</param>
        /// <param name="pTabID">String</param>
        /// <param name="pOrderNo">int</param>
        /// <param name="id">int</param>
        public static void Inser_Update_ManageButtons(int pProfileID, int pTabNo, string pTabName, string pTabID, int pOrderNo, int id)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Insert and update both go through this one procedure. The method itself never
                // branches, so which one happens depends only on what the procedure does with the
                // values, id among them.
                SqlCommand objComm = new SqlCommand("Mob_Insert_Update_ManageButtons", objCon);
                objComm.CommandType = CommandType.StoredProcedure;

                objComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                objComm.Parameters.AddWithValue("@TabNo", pTabNo);
                objComm.Parameters.AddWithValue("@TabName", pTabName);
                // pTabID is a string while pTabNo and pOrderNo are ints, so it is sent as nvarchar
                // and the order values as int.
                objComm.Parameters.AddWithValue("@TabID", pTabID);
                objComm.Parameters.AddWithValue("@OrderNo", pOrderNo);
                objComm.Parameters.AddWithValue("@ID", id);

                // No result or row count is returned, so a caller cannot tell an insert from an
                // update or detect that nothing changed.
                objComm.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }


        #endregion
        #region "MOBILE NOTIFICATION ALERT"

        /// <summary>
        /// To Get the Notifications
        /// </summary>
        /// <returns>DataTable</returns>
        public static DataTable GetSendNotifications(int profileID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand objComm = new SqlCommand("Mob_GetSendNotifications", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // Only the profile ID is passed; which notifications count as sent is decided by
                // Mob_GetSendNotifications.
                objComm.Parameters.AddWithValue("@ProfileId", profileID);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion

        #region "Alerts For Mobile App"        

        /// <summary>
        ///  To Get the Mobile Newsletters
        /// </summary>
        public static DataTable GetMobileNewsletterAlerts(bool flag, int userID, int? blockedType = null, int ArchiveType = 0)
        {
            // The table is named before the connection is taken; the name sets only TableName and
            // does not affect which rows are loaded.
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetMobileNewsletterAlerts", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@flag", flag);
                objComm.Parameters.AddWithValue("@UserID", userID);
                // When blockedType is null, the boxed value is null and ADO.NET leaves the
                // parameter out of the call, so the procedure's own default for @BlockedType
                // applies, or the call fails if it declares none. A value such as 2 is sent as an
                // int.
                objComm.Parameters.AddWithValue("@BlockedType", blockedType);
                // ArchiveType defaults to 0 when the caller leaves it out and is sent under the
                // name @Archive.
                objComm.Parameters.AddWithValue("@Archive", ArchiveType);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To get the mobile public calls history
        /// </summary>
        public static DataTable GetMobilePublicCallsHistory(bool pIsAllItems, int pHistoryID, int pProfileID, bool? IsRead = false, bool? IsArchive = false)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetAllPublicCallsHistory", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // pIsAllItems and pHistoryID both go through unchanged; whether the procedure
                // returns every item or only the one with that history ID is its own decision.
                objComm.Parameters.AddWithValue("@IsAllItem", pIsAllItems);
                objComm.Parameters.AddWithValue("@HistoryID", pHistoryID);
                objComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                // IsRead and IsArchive default to false. A caller may still pass null, which
                // leaves that parameter out of the call, so the procedure's default applies
                // instead.
                objComm.Parameters.AddWithValue("@IsRead", IsRead);
                objComm.Parameters.AddWithValue("@IsArchive", IsArchive);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To get the mobile private calls history
        /// </summary>
        public static DataTable GetMobilePrivateCallsHistory(bool pIsAllItems, int pHistoryID, int pProfileID, bool? IsRead = false, int ArchiveType = 0)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetAllPrivateCallsHistory", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@IsAllItem", pIsAllItems);
                objComm.Parameters.AddWithValue("@HistoryID", pHistoryID);
                objComm.Parameters.AddWithValue("@ProfileID", pProfileID);
                objComm.Parameters.AddWithValue("@IsRead", IsRead);
                // Unlike the public variant, the archive filter here is an int, ArchiveType,
                // defaulting to 0 and sent under @IsArchive. The same parameter name therefore
                // carries a bool in one method and an int in the other.
                objComm.Parameters.AddWithValue("@IsArchive", ArchiveType);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To Delete the Public call history
        /// </summary>
        /// <param name="historyID">int</param>
        public static void DeletePubicCallHistory(int historyID)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_DeletePublicCallHistory", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // Covers public call history only; nothing in this file deletes private call
                // history.
                objComm.Parameters.AddWithValue("@historyID", historyID);
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// to Select the Mobile Newsletters and updates
        /// </summary>
        public static DataTable SelectMobileNewsletters(int userID, int contactID, bool flag, int id, string Archive)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The command is built empty and then given its connection, text and type one by
                // one. This is equivalent to the two-argument constructor used elsewhere, and all
                // three must be set before Fill runs it.
                SqlCommand objComm = new SqlCommand();
                objComm.Connection = objCon;
                objComm.CommandText = "usp_SelectMobileNewsletters";
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@UserID", userID);
                objComm.Parameters.AddWithValue("@ContactID", contactID);
                // Fill executes the whole procedure, so anything it updates besides selecting
                // happens on every call, even though only its first result set is kept.
                objComm.Parameters.AddWithValue("@flag", flag);
                objComm.Parameters.AddWithValue("@ID", id);
                // Archive is a string here, where the alert methods above pass an int. A null
                // string is left out of the call like any null Value.
                objComm.Parameters.AddWithValue("@Archive", Archive);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To Get The Mobile Tips
        /// </summary>
        public static DataTable GetMobileTips(bool flag, int userID, int? blockedType = null, int ArchiveType = 0)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetMobileTips", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@flag", flag);
                objComm.Parameters.AddWithValue("@UserID", userID);
                objComm.Parameters.AddWithValue("@BlockedType", blockedType);
                // Same inputs as GetMobileNewsletterAlerts, but the archive value is sent as
                // @ArchiveType rather than @Archive, matching this procedure's own parameter name.
                objComm.Parameters.AddWithValue("@ArchiveType", ArchiveType);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To Select the Mobile Tips and or update it
        /// </summary>
        public static DataTable SelectMobileTips(int userID, int contactID, bool flag, int id)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand();
                objComm.Connection = objCon;
                objComm.CommandText = "usp_SelectMobileTips";
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@UserID", userID);
                objComm.Parameters.AddWithValue("@ContactID", contactID);
                objComm.Parameters.AddWithValue("@flag", flag);
                // Unlike SelectMobileNewsletters there is no archive parameter; these four values
                // are the whole input.
                objComm.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion

        #region "Dashboard Flow"

        /// <summary>
        /// To Get the dashboard flow details based on user id
        /// </summary>
        public static DataTable GetDashboardFlow(int userID, int loggedUser)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand();
                objComm.Connection = objCon;
                objComm.CommandText = "USP_GetDashboardFlow";
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@UserID", userID);
                // Two user IDs are sent, the user whose flow is read and the logged-in user. The
                // method does not compare them, so any rule relating the two lives in the
                // procedure.
                objComm.Parameters.AddWithValue("@LoggedUser", loggedUser);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        /// <summary>
        /// To update the dashboard flow
        /// </summary>
        public static void UpdateDashboardFlow(int userID, int type, int loggedUser)
        {
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("USP_UPDATEDashboardFlow", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@UserID", userID);
                // type is passed as an int without any range check here; which step of the flow it
                // marks is defined by the procedure.
                objComm.Parameters.AddWithValue("@Type", type);
                objComm.Parameters.AddWithValue("@LoggedUser", loggedUser);
                objComm.ExecuteNonQuery();
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion

        #region "Past Invoice"
        /// <summary>
        /// To get the Invoice details by Profile id
        /// </summary>
        public static DataTable GetDetailInvoicebyProfileID(int profileID)
        {
            DataTable dt = new DataTable();
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetInvoiceDetailsByProfileID", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // Only the profile ID is sent; the rows and columns of the invoice details come
                // entirely from the procedure.
                objComm.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }

            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// to get the user details by user id
        /// </summary>
        public static DataTable GetUserDtlsByUserID(int userID)
        {
            // The name only sets TableName on the returned table; the rows are whatever the
            // procedure returns for the user ID.
            DataTable dt = new DataTable("validate");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetUserDtlsByUserID", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }

            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To get the Mobile app alerts for the desktop
        /// </summary>
        public static DataTable GetMobileAppAlertsForDesktop(string pSource, int pUserID, int pRowCount)
        {
            DataTable dt = new DataTable("msg");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetMobileAlertsForDesktop", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                // pSource is sent as a string and selects which alerts the procedure returns; no
                // check on its value is made here.
                objComm.Parameters.AddWithValue("@Source", pSource);
                objComm.Parameters.AddWithValue("@UserID", pUserID);
                // pRowCount is sent as @RowsCount. The method does not limit rows itself, so any
                // cap, such as 5 rows, is applied inside the procedure.
                objComm.Parameters.AddWithValue("@RowsCount", pRowCount);
                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion

        #region"UPGRADE"
        /// <summary>
        /// To delete the messages by the message id
        /// </summary>
        /// <param name="messageID">int</param>
        /// <returns>int</returns>
        public static int DeleteMessages(int messageID)
        {

            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            // value is set to 1 and never changed, so a normal return always yields 1. A failure
            // throws rather than returning another number, so the exception is the caller's only
            // sign of failure.
            int value = 1;
            try
            {
                SqlCommand objComm = new SqlCommand("usp_Delete_Messages", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@MessageID", messageID);
                objComm.ExecuteNonQuery();
                objComm.Parameters.Clear();
                return value;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        /// <summary>
        /// To get the piechart data based on the start and end date
        /// </summary>
        /// <param name="profileID">int</param>
        /// <param name="startDate">Datetime</param>
        /// <param name="endDate">Datetime</param>
        /// <param name="totalDownloads">int</param>
        /// <returns>datatable</returns>
        public static DataTable GetPieChartData(int profileID, DateTime startDate, DateTime endDate, out int totalDownloads)
        {
            DataTable dt = new DataTable("piechart");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetPieChartData", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@ProfileID", profileID);
                // startDate and endDate are sent as SQL datetime. The method neither checks that
                // start comes before end nor adjusts either bound, so whether endDate is inclusive
                // is the procedure's rule.
                objComm.Parameters.AddWithValue("@StartDate", startDate);
                objComm.Parameters.AddWithValue("@EndDate", endDate);
                // Direction Output tells ADO.NET to read back the value the procedure assigns to
                // @TotalDownloads. Add returns the new parameter, which lets its direction be set
                // in the same statement.
                objComm.Parameters.Add(new SqlParameter("@TotalDownloads", SqlDbType.Int)).Direction = ParameterDirection.Output;

                SqlDataAdapter da = new SqlDataAdapter(objComm);
                // Fill runs the procedure and reads its results to the end. Output parameter
                // values are available only after that, so the read below must come after Fill.
                da.Fill(dt);
                // The output arrives as an object and is converted through its text. For example,
                // an output of 120 becomes the string 120 and then the int 120. If the procedure
                // leaves it NULL, the value is DBNull and converting its text throws a
                // FormatException, which reaches the caller wrapped.
                totalDownloads = Convert.ToInt32(objComm.Parameters["@TotalDownloads"].Value.ToString());
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        /// <summary>
        /// To get the piechart data between the start and end date for the open report
        /// </summary>
        public static DataTable GetPieChartDataForOpenReport(int profileID, DateTime startDate, DateTime endDate, out int totalDownloads)
        {
            DataTable dt = new DataTable("piechart");
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Same inputs and outputs as GetPieChartData, differing only in the procedure it
                // calls. The same rule holds that @TotalDownloads is read only after Fill has
                // finished.
                SqlCommand objComm = new SqlCommand("usp_GetPieChartDataForOpenReport", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@ProfileID", profileID);
                objComm.Parameters.AddWithValue("@StartDate", startDate);
                objComm.Parameters.AddWithValue("@EndDate", endDate);
                objComm.Parameters.Add(new SqlParameter("@TotalDownloads", SqlDbType.Int)).Direction = ParameterDirection.Output;

                SqlDataAdapter da = new SqlDataAdapter(objComm);
                da.Fill(dt);
                // As in GetPieChartData, a NULL output makes this conversion throw instead of
                // yielding 0.
                totalDownloads = Convert.ToInt32(objComm.Parameters["@TotalDownloads"].Value.ToString());
                return dt;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }

        /// <summary>
        /// To Get the piechart data between the Start and End date for the banner ad report
        /// </summary>
        /// <param name="profileID">int</param>
        /// <param name="startDate">Datetime</param>
        /// <param name="endDate">Datetime</param>
        /// <param name="BannerId">int</param>
        /// <param name="totalDownloads">int</param>
        /// <returns>dataset</returns>
        public static DataSet GetPieChartDataForBannerAdReport(int profileID, DateTime startDate, DateTime endDate, int BannerId, out int totalDownloads)
        {
            // A DataSet rather than a DataTable, so every result set the procedure returns is
            // kept, not just the first.
            DataSet ds = new DataSet();
            SqlConnection objCon = null;
            objCon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objComm = new SqlCommand("usp_GetPieChartDataForBannerAdReport", objCon);
                objComm.CommandType = CommandType.StoredProcedure;
                objComm.Parameters.AddWithValue("@ProfileID", profileID);
                objComm.Parameters.AddWithValue("@StartDate", startDate);
                objComm.Parameters.AddWithValue("@EndDate", endDate);
                // BannerId is sent alongside the profile and date range; the method applies no
                // filtering of its own.
                objComm.Parameters.AddWithValue("@BannerID", BannerId);
                objComm.Parameters.Add(new SqlParameter("@TotalDownloads", SqlDbType.Int)).Direction = ParameterDirection.Output;

                SqlDataAdapter da = new SqlDataAdapter(objComm);
                // Filling a DataSet adds one table per result set, named Table, Table1, Table2 and
                // so on, so callers pick results by that order.
                da.Fill(ds);
                // Read after Fill for the same reason as in the other pie-chart methods, since
                // output values exist only once every result set has been consumed.
                totalDownloads = Convert.ToInt32(objComm.Parameters["@TotalDownloads"].Value.ToString());
                return ds;
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(objCon);
            }
        }
        #endregion
    }
}
