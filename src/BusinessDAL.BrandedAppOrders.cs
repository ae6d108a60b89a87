/*
 * Static methods on the partial class BusinessDAL, each of which runs one SQL Server stored
 * procedure per call and returns its rows, a single int, or nothing. Every method follows the same
 * path: take a connection from ConnectionManager.Instance, build a SqlCommand of type
 * StoredProcedure, bind the arguments by name with AddWithValue, then either fill a DataTable,
 * read one scalar as an int, or execute a non-query. Any failure is rethrown as a plain Exception
 * that carries only the message. The connection is handed back in a finally block on every path
 * that obtained one. The methods keep no state of their own and share only the connection manager,
 * so they can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        #region Api

        /// <summary>
        /// Runs usp_GetOrderDetailsByOrderID for one order and returns the rows of its first result
        /// set. An OrderID with no match gives a table with no rows rather than null or an
        /// exception.
        /// </summary>
        public static DataTable GetOrderDetailsByOrderID(int OrderID)
        {
            DataTable dt = new DataTable();
            // The connection comes from the shared ConnectionManager.Instance and must go back
            // through ReleaseSQLConnection. It is fetched before the try block, so if
            // GetSQLConnection itself throws, the finally block never runs and nothing is
            // released.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetOrderDetailsByOrderID", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR type, so the int goes out as an
                // int parameter. The name must match the procedure's declared parameter exactly,
                // because a stored-procedure call binds by name.
                cmd.Parameters.AddWithValue("@OrderID", OrderID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                // Fill loads only the first result set into dt. SqlDataAdapter opens a closed
                // connection itself and restores its state afterwards, so this read works whether
                // or not the connection arrives open.
                adp.Fill(dt);

                // The return value is taken before the finally block runs. The connection is
                // therefore released after dt is filled but before the caller receives it; the
                // DataTable is an in-memory copy that needs no connection afterwards.
                return dt;
            }
            catch (Exception ex)
            {
                // Only the message is carried on. The new exception is always of type
                // System.Exception, has no InnerException and starts a fresh stack trace, so
                // callers cannot catch SqlException from any method here and must match on
                // Exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                // This block runs after a normal return and after a throw alike, so each path that
                // obtained the connection releases it exactly once.
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }

        /// <summary>
        /// To update order details
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="userID"></param>
        /// <param name="orderID"></param>
        /// <param name="subPeriod"></param>
        public static void UpdateOrderDetails(int profileID, int userID, int orderID, int subPeriod)
        {
            // Sends four ints to Usp_UpdateOrderDetails and returns nothing. The affected-row
            // count from ExecuteNonQuery is discarded, so the caller cannot tell whether any row
            // matched.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("Usp_UpdateOrderDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@OrderID", orderID);
                cmd.Parameters.AddWithValue("@SubPeriod", subPeriod);
                // Unlike Fill, ExecuteNonQuery does not open the connection; it throws
                // InvalidOperationException when the connection is closed. Every write in this
                // class therefore works only if GetSQLConnection hands the connection back already
                // open.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }
        #endregion

        #region  Custom RFP Requests

        /// <summary>
        /// Reads all rows of usp_GetAll_RFPRequests, with no filter sent.
        /// </summary>
        public static DataTable GetAllRFPCustomForm()
        {
            // The name given here becomes TableName. A named table can be written with WriteXml or
            // added to a DataSet under that name, while the unnamed tables the other readers build
            // cannot be written with WriteXml.
            DataTable dtCustomForm = new DataTable("dtCustomForms");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The command is built in one step with its text and connection. No parameters are
                // added, so the procedure's full result comes back.
                SqlCommand cmd = new SqlCommand("usp_GetAll_RFPRequests", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtCustomForm);

                return dtCustomForm;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }

        public static DataTable GetRFP_CustomDetailsByID(int pRFPID)
        {


            DataTable dtCustomForm = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetRFP_CustomDetailsByID", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@RFPID", pRFPID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtCustomForm);

                return dtCustomForm;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        
        }

        #endregion

        #region Admin Login and create User

        /// <summary>
        /// For Cheking Login within Admin Panel
        /// </summary>
        /// <param name="username"></param>
        /// <returns></returns>
        public static int CheckUserNameandPasswordForCreateUser(string username)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            // returnvalue starts at 0 but is always overwritten before the return. A failure makes
            // the method throw, so 0 is never a sign of error.
            int returnvalue = 0;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("CheckAdminUserNameandPassword", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The procedure receives only @UserName; the method has no password argument to
                // send.
                cmd.Parameters.AddWithValue("@UserName", username);
                // ExecuteScalar returns the first column of the first row. With no row it returns
                // null, and Convert.ToInt32(null) yields 0. A DBNull value instead makes
                // Convert.ToInt32 throw InvalidCastException, which the catch below rewraps.
                returnvalue = Convert.ToInt32(cmd.ExecuteScalar());
                return returnvalue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Writes one admin user through Usp_NewAdminUserInsertion, with each argument bound by
        /// name. A null string argument leaves that parameter's Value null, and SqlClient treats
        /// that as not supplied: the procedure's default applies if it declares one, and otherwise
        /// it raises a missing-parameter error.
        /// </summary>
        public static void NewAdminUserInsertion(string firstName, string lastName, string userName, string pwd, int userID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("Usp_NewAdminUserInsertion", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FirstName", firstName);
                cmd.Parameters.AddWithValue("@LastName", lastName);
                cmd.Parameters.AddWithValue("@UserName", userName);
                // pwd goes into @Password exactly as the caller passes it; no change is made to it
                // here.
                cmd.Parameters.AddWithValue("@Password", pwd);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }

        #endregion

        #region Branded App Process for Admin

        /// <summary>
        /// Get Branded App Process for All Statuses
        /// </summary>
        /// <returns></returns>
        public static DataTable GetBrandedAppProcessAllStatus()
        {
            // Reads usp_GetBrandedAppProcessAllStatus with no parameters, so the result is not
            // narrowed by tab, status or search.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetBrandedAppProcessAllStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Insert/Update Branded AppStatus
        /// </summary>
        /// <param name="pAppOrderID"> BrandedAppOrderID</param>
        /// <param name="pUserID"> BrandedAppOrder UserID</param>
        /// <param name="pProfileID">Client Profile ID</param>
        /// <param name="pLogo">Logo Icon</param>
        /// <param name="pApp_Icon">Branded App Icon</param>
        /// <param name="pApp_Description"> Description</param>
        /// <param name="splashCotent"> Spash Content</param>
        /// <param name="appshortDesc">Short Description</param>
        /// <param name="pAppDisplayName">Display Name</param>
        /// <param name="pApp_Keywords">Keywords</param>
        /// <param name="pIOS_URL"> IOS URL</param>
        /// <param name="pAndroid_URL"> Android URL</param>
        /// <param name="pWindows_URL">Windows URL</param>
        /// <param name="pWebsite_URL">Website URL</param>
        /// <param name="pAppOrderStatusID">Order Status ID</param>
        /// <param name="pAssignedCSID">Assigned CSID</param>
        /// <param name="pAppStoreIcon">App Store Icon</param>
        /// <param name="pPrintableAppStoreIcon"> Printable APP Icon</param>
        /// <param name="pBackgroundIcon">Background Image</param>
        /// <param name="pQRCode_StoreUrl">QR Code StoreURL</param>
        public static void Insert_Update_AppProcessStatus(int pAppOrderID, int pUserID, int pProfileID, string pLogo, string pApp_Icon, string pApp_Description, string splashCotent, string appshortDesc,
            string pAppDisplayName, string pApp_Keywords, string pIOS_URL, string pAndroid_URL, string pWindows_URL, string pWebsite_URL, int pAppOrderStatusID, int? pAssignedCSID, string pAppStoreIcon,
            string pPrintableAppStoreIcon, string pBackgroundIcon, string pQRCode_StoreUrl)
        {
            // All twenty arguments go to usp_Insert_Update_BrandedAppOrderStatus in one call.
            // Nothing here chooses between insert and update; that choice is left to the
            // procedure.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_Insert_Update_BrandedAppOrderStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AppOrderID", pAppOrderID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@logo", pLogo);
                cmd.Parameters.AddWithValue("@AppIcon", pApp_Icon);
                cmd.Parameters.AddWithValue("@AppDescription", pApp_Description);
                // The parameter name @SplashCotent is sent exactly as spelled and must match the
                // procedure's declaration. A different spelling would fail with a missing- or
                // unknown-parameter error.
                cmd.Parameters.AddWithValue("@SplashCotent", splashCotent);
                cmd.Parameters.AddWithValue("@AppShortDescription", appshortDesc);
                cmd.Parameters.AddWithValue("@AppKeywords", pApp_Keywords);
                cmd.Parameters.AddWithValue("@IOS_URL", pIOS_URL);
                cmd.Parameters.AddWithValue("@Android_URL", pAndroid_URL);
                cmd.Parameters.AddWithValue("@Windows_URL", pWindows_URL);
                cmd.Parameters.AddWithValue("@Website_URL", pWebsite_URL);
                cmd.Parameters.AddWithValue("@AppOrderStatusID", pAppOrderStatusID);
                // pAssignedCSID is nullable. When it has no value, the parameter is sent as DBNull.
                cmd.Parameters.AddWithValue("@Assigned_CS", (object)pAssignedCSID ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@AppStoreIcon", pAppStoreIcon);
                cmd.Parameters.AddWithValue("@PrintableAppStoreIcon", pPrintableAppStoreIcon);
                // Parameters of a stored-procedure call are bound by name, so adding
                // @AppDisplayName here rather than in signature order has no effect on which value
                // reaches which parameter.
                cmd.Parameters.AddWithValue("@AppDisplayName", pAppDisplayName);
                cmd.Parameters.AddWithValue("@BackgroundIcon", pBackgroundIcon);
                cmd.Parameters.AddWithValue("@QRCode_Store_Url", pQRCode_StoreUrl);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }

        /// <summary>
        /// Inset / Replace Changes in Check Box fields in Edit Brand App
        /// </summary>
        /// <param name="chkReplaceAppNameData"></param>
        /// <param name="chkReplaceSlashData"></param>
        /// <param name="chkReplaceShortDescData"></param>
        /// <param name="chkReplaceDescData"></param>
        /// <param name="chkReplaceKeyWordsData"></param>
        /// <param name="chkLogo"></param>
        /// <param name="chkAppIcon"></param>
        /// <param name="chkBackIcon"></param>
        /// <param name="chkReplaceAppUpdate"></param>
        /// <param name="AppDisplayName"></param>
        /// <param name="AppKeywords"></param>
        /// <param name="AppDescription"></param>
        /// <param name="SplashContent"></param>
        /// <param name="AppShortDescription"></param>
        /// <param name="AppUpdateNotes"></param>
        /// <param name="Logo"></param>
        /// <param name="App_Icon"></param>
        /// <param name="BackgroundIcon"></param>
        /// <param name="BrandedApp_OrderId"></param>
        public static void Insert_Update_CheckedAppProcessStatus(bool chkReplaceAppNameData, bool chkReplaceSlashData, bool chkReplaceShortDescData, bool chkReplaceDescData,
            bool chkReplaceKeyWordsData, bool chkLogo, bool chkAppIcon, bool chkBackIcon, bool chkReplaceAppUpdate,
            string AppDisplayName, string AppKeywords, string AppDescription, string SplashContent, string AppShortDescription, string AppUpdateNotes, string Logo, string App_Icon, string BackgroundIcon, int BrandedApp_OrderId)
        {
            // Sends nine bool flags, nine string values and the order ID to
            // usp_Insert_Update_CheckedBrandedAppOrderStatus in one call.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_Insert_Update_CheckedBrandedAppOrderStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Each bool goes out as a bit. Every string value is sent whatever its flag says,
                // so a false flag does not withhold any value; any selection between the values
                // happens inside the procedure.
                cmd.Parameters.AddWithValue("@chkReplaceAppNameData", chkReplaceAppNameData);
                cmd.Parameters.AddWithValue("@chkReplaceSlashData", chkReplaceSlashData);
                cmd.Parameters.AddWithValue("@chkReplaceShortDescData", chkReplaceShortDescData);
                cmd.Parameters.AddWithValue("@chkReplaceDescData", chkReplaceDescData);
                cmd.Parameters.AddWithValue("@chkReplaceKeyWordsData", chkReplaceKeyWordsData);
                cmd.Parameters.AddWithValue("@chkLogo", chkLogo);
                cmd.Parameters.AddWithValue("@chkAppIcon", chkAppIcon);
                cmd.Parameters.AddWithValue("@chkBackIcon", chkBackIcon);

                cmd.Parameters.AddWithValue("@AppDescription", AppDescription);
                cmd.Parameters.AddWithValue("@SplashContent", SplashContent);
                cmd.Parameters.AddWithValue("@AppShortDescription", AppShortDescription);
                cmd.Parameters.AddWithValue("@AppKeywords", AppKeywords);
                cmd.Parameters.AddWithValue("@AppDisplayName", AppDisplayName);

                // The three image values are sent as strings. A null one counts as not supplied,
                // as with the other string parameters in this class.
                cmd.Parameters.AddWithValue("@Logo", Logo);
                cmd.Parameters.AddWithValue("@App_Icon", App_Icon);
                cmd.Parameters.AddWithValue("@BackgroundIcon", BackgroundIcon);

                cmd.Parameters.AddWithValue("@BrandedApp_OrderId", BrandedApp_OrderId);

                // Added after the order ID rather than next to the other flags; since binding is
                // by name, the position changes nothing.
                cmd.Parameters.AddWithValue("@chkReplaceAppUpdate", chkReplaceAppUpdate);
                cmd.Parameters.AddWithValue("@AppUpdateNotes", AppUpdateNotes);


                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }


        /// <summary>
        /// Insert / Update Branded App Additional Status in Add Notiification
        /// </summary>
        /// <param name="BrandedApp_OrderId"> Order status ID</param>
        /// <param name="StatusID"> Selected Status from Dropdown</param>
        /// <param name="BrandedApp_RequestID"> Request ID</param>
        public static void usp_Insert_Update_BrandedAppAdditionalStatus(int BrandedApp_OrderId, int StatusID, int BrandedApp_RequestID)
        {
            // Sends three ints to the procedure whose name this method shares and returns nothing.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_Insert_Update_BrandedAppAdditionalStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BrandedApp_OrderId", BrandedApp_OrderId);
                cmd.Parameters.AddWithValue("@StatusID", StatusID);
                cmd.Parameters.AddWithValue("@BrandedApp_RequestID", BrandedApp_RequestID);

                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }



        /// <summary>
        /// Get Manage Branded App Process Status by Each TabType
        /// </summary>
        /// <param name="pTabType">Each Tab ID</param>
        /// <param name="pSearchText">Entered Text in Search Box</param>
        /// <param name="pVertical">Selected Vertical</param>
        /// <returns></returns>
        public static DataTable GetManageBrandedAppOrderStatus(int pTabType, string pSearchText, string pVertical)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetManageBrandedAppProcessStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // @TabType is passed through unchecked; the set of valid tab numbers is defined
                // only by the procedure.
                cmd.Parameters.AddWithValue("@TabType", pTabType);
                // An empty pSearchText is sent as an empty nvarchar, while a null pSearchText
                // leaves the parameter unsupplied. The procedure may treat these two cases
                // differently.
                cmd.Parameters.AddWithValue("@SearchText", pSearchText);
                cmd.Parameters.AddWithValue("@Vertical", pVertical);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Get Branded App Order Status Details By AppOrderStatusID in Edit Brand App Process
        /// </summary>
        /// <param name="pAppOrderStatusID"> Branded AppOrderStatusID</param>
        /// <returns></returns>
        public static DataTable GetBrandedAppOrderStatusDetails(int pAppOrderStatusID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetBrandedAppOrderStatusDetails", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Fetches the status details for one AppOrderStatusID. An unknown ID gives an
                // empty table, not an exception.
                cmd.Parameters.AddWithValue("@AppOrderStatusID", pAppOrderStatusID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }




        /// <summary>
        /// Updating App Order Status in Add Notificaion 
        /// </summary>
        /// <param name="pAppOrderID"> Branded App ID</param>
        /// <param name="pStatusID"> Selected Status</param>
        public static void ChangeBrandedAppOrderStatus(int pAppOrderID, int pStatusID)
        {
            // Sends the new status for one order to usp_ChangeAppOrderStatus and returns nothing.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_ChangeAppOrderStatus", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The method's pAppOrderID is sent under the name @AppStatusOrderID.
                cmd.Parameters.AddWithValue("@AppStatusOrderID", pAppOrderID);
                cmd.Parameters.AddWithValue("@StatusID", pStatusID);
                // @Assigned_CS is sent as NULL: a status change leaves the order's agent as it is.
                cmd.Parameters.AddWithValue("@Assigned_CS", DBNull.Value);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }


        /// <summary>
        /// Get BrandedApp OrderStatus by OrderStatusID 
        /// </summary>
        /// <param name="pStatusID">Branded App OrderStatus ID</param>
        /// <param name="pTabType">Tab ID</param>
        /// <returns></returns>
        public static DataTable GetAppOrderStatusByStatusID(int pStatusID, int pTabType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetAppOrderStatusByStatusID", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The parameter name @StatuID is sent as it stands and must match the procedure's
                // declaration.
                cmd.Parameters.AddWithValue("@StatuID", pStatusID);
                // The same TabType numbering as GetManageBrandedAppOrderStatus is sent here,
                // alongside the status.
                cmd.Parameters.AddWithValue("@TabType", pTabType);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// For Branded App Order Status in Select Store Name for Admin Menu
        /// </summary>
        /// <param name="UserId"></param>
        /// <returns></returns>
        public static DataTable GetStoreDetailsById(int UserId)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetStoreDetailsById", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Reads the store rows for one user; a user with no stores yields an empty table.
                cmd.Parameters.AddWithValue("@UserId", UserId);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        #endregion

        #region Weblinks Category For Branded App Order Status Reporting

        /// <summary>
        /// Get WebLinksCategory in Branded App Order Status Reporting by ProfileID
        /// </summary>
        /// <param name="pProfileID">ClientProfileID</param>
        /// <returns></returns>
        public static DataTable GetWebLinksCategories(int pProfileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetWebLinksCategories", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The profile ID goes out under the short name @PID, unlike the @ProfileID name
                // the other weblink methods use.
                cmd.Parameters.AddWithValue("@PID", pProfileID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Insert/Update WebLinks Category
        /// </summary>
        /// <param name="pWebLinkCatID">WebLinksCutegoryID</param>
        /// <param name="pCatName">Entered WeblinkCategory</param>
        /// <param name="pUserID">UserID</param>
        /// <param name="pProfileID">ProfileID</param>
        /// <returns></returns>
        public static int Insert_Update_WeblinksCategory(int pWebLinkCatID, string pCatName, int pUserID, int pProfileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("Insert_Update_Weblink_Categories", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@WeblinkCatID", pWebLinkCatID);
                cmd.Parameters.AddWithValue("@CatName", pCatName);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                // Returns the first column of the first row as an int, or 0 when the procedure
                // selects nothing. A NULL in that cell throws InvalidCastException, which the
                // catch below rewraps.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }

        /// <summary>
        /// Geting WebLinks Item in ManageWeblinksCategory 
        /// </summary>
        /// <param name="pProfileID">ClientProfileID</param>
        /// <returns></returns>
        public static DataTable GetManageWeblinksCategories(int pProfileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetManageWeblinksCategories", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // Lists the weblink categories for one profile through a different procedure than
                // GetWebLinksCategories, although both take the profile ID.
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Delete Weblink Category by WeblinkCategoryID
        /// </summary>
        /// <param name="pWeblinkCategoryID"> Weblink CategoryID</param>
        public static void DeleteWeblinkCategory(int pWeblinkCategoryID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_DeleteWeblinkCategory", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The parameter name @WeblinkCatgoryID is spelled differently from the
                // @WeblinkCatID used by the other weblink methods, and each spelling must match
                // its own procedure.
                cmd.Parameters.AddWithValue("@WeblinkCatgoryID", pWeblinkCategoryID);
                // No row count or status is returned, so deleting an ID that does not exist raises
                // no error here unless the procedure raises one.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }

        /// <summary>
        /// Geting WebLinkCategory in Geting WebLinkCategory By ID (Edit option)
        /// </summary>
        /// <param name="pWeblinkCategoryID"> Weblink CategoryID</param>
        /// <returns></returns>
        public static DataTable GetWeblinkCategoryDetailsByID(int pWeblinkCategoryID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetWeblinksCategoryDetailsByID", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Returns the row for one category ID, which edit screens can use to pre-fill
                // values. An unknown ID gives an empty table.
                cmd.Parameters.AddWithValue("@WeblinkCatID", pWeblinkCategoryID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        #endregion

        #region Add Desk Notes in Branded App Order Status

        /// <summary>
        /// Getting Desk Notes by Branded App ID
        /// </summary>
        /// <param name="pBrandedAppOrderID"> BrandedAppID</param>
        /// <returns></returns>
        public static DataTable GetBrandedAppDeskNotes(int pBrandedAppOrderID)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetBrandedAppDeskNotesByAppID", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The parameter name @EditBranedApp_ID is sent as it stands. The insert method
                // below uses the same name, so both desk-note procedures receive the order ID
                // under one parameter name.
                cmd.Parameters.AddWithValue("@EditBranedApp_ID", pBrandedAppOrderID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }



        /// <summary>
        /// Inserting  Desk Notes in Branded App Order Status Reporting
        /// </summary>
        /// <param name="pBrandedAppID">BrandedApp ID</param>
        /// <param name="pNotes">Entered Notes</param>
        /// <param name="pNotes_by">Notes by Admin</param>
        /// <param name="pAdminiUserName"> AdminUser Name</param>
        public static void InsertBrandedAppDeskNotes(int pBrandedAppID, string pNotes, string pNotes_by, string pAdminiUserName)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_InsertBrandedAppDeskNotes", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // One call adds a single note. pNotes_by and pAdminiUserName are sent as two
                // separate values, and nothing here checks that they relate to each other.
                cmd.Parameters.AddWithValue("@EditBranedApp_ID", pBrandedAppID);
                cmd.Parameters.AddWithValue("@Notes", pNotes);
                cmd.Parameters.AddWithValue("@Notes_By", pNotes_by);
                cmd.Parameters.AddWithValue("@AdminUserName", pAdminiUserName);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        #endregion

        #region Reports Module

        /// <summary>
        /// Getting mobile app download reports
        /// </summary>
        /// <param name="criteria">Vertical</param>
        /// <param name="criteriaType"></param>
        /// <param name="userType"></param>
        /// <param name="isGenericApps"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <returns></returns>
        public static DataTable GetProfileDetails(string criteria, string criteriaType, string userType, bool isGenericApps, DateTime startDate, DateTime endDate)
        {
            // This method runs the mobile-app download report procedure, whatever the method name
            // suggests. It returns the first result set only.
            DataTable dt = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_GetMobileAppDownloadReports", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // The criteria argument goes out as @Vertical.
                cmd.Parameters.AddWithValue("@Vertical", criteria);
                cmd.Parameters.AddWithValue("@CriteriaType", criteriaType);
                cmd.Parameters.AddWithValue("@UserType", userType);
                // The bool is sent as a bit, 1 for true and 0 for false.
                cmd.Parameters.AddWithValue("@isGenericApps", isGenericApps);
                // AddWithValue maps DateTime to SQL datetime. A value below that type's minimum,
                // such as DateTime.MinValue, makes the command throw SqlTypeException when it
                // executes, which the catch rewraps.
                cmd.Parameters.AddWithValue("@startDate", startDate);
                cmd.Parameters.AddWithValue("@endDate", endDate);

                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }

        #endregion

        #region  Email

        /// <summary>
        /// To get inquiry alerts from SP 
        /// </summary>
        /// <param name="UserID">Unique User ID</param>
        /// <param name="ContactID"></param>
        /// <returns></returns>
        public static DataTable SelectInquiryAlerts(int UserID, int ContactID)
        {
            // The table is named "msg" and returned even when the procedure yields no rows.
            DataTable dt = new DataTable("msg");


            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                // The connection and the command text are set as properties instead of through the
                // constructor, with the same result as the other methods.
                cmd.Connection = con;

                // The procedure run here is usp_Select_EmailContacts, filtered by both user and
                // contact.
                cmd.CommandText = "usp_Select_EmailContacts";

                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@ContactID", ContactID);

                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);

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
        #endregion

        #region Menu
        /// <summary>
        /// To insert custom modules into the database
        /// </summary>
        /// <param name="ProfileID"></param>
        /// <param name="UserID"></param>
        /// <param name="createdUser"></param>
        /// <param name="module"></param>
        /// <param name="appIcon"></param>
        /// <param name="tabName"></param>
        /// <param name="isActive"></param>
        /// <param name="createdDate"></param>
        /// <param name="modifyDate"></param>
        /// <param name="expiredDate"></param>
        /// <param name="pButtonType"></param>
        /// <param name="purchaseType"></param>
        /// <param name="manageUrl"></param>
        /// <param name="isHasChilds"></param>
        /// <returns></returns>
        public static int InsertUserCustomModules(int ProfileID, int UserID, int createdUser, int module, string appIcon,
            string tabName, bool isActive, DateTime createdDate, DateTime modifyDate, DateTime expiredDate, string pButtonType, string purchaseType, string manageUrl, bool isHasChilds)
        {
            // Inserts one custom module row through usp_InsertUserCustomModules and returns the
            // procedure's first scalar as an int.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertUserCustomModules", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                cmd.Parameters.AddWithValue("@ModuleID", module);
                cmd.Parameters.AddWithValue("@appIcon", appIcon);
                cmd.Parameters.AddWithValue("@tabName", tabName);
                cmd.Parameters.AddWithValue("@IsActive", isActive);
                // The three DateTime arguments follow the same SQL datetime range rule as the
                // report dates: one below that type's minimum fails at execution.
                cmd.Parameters.AddWithValue("@createdDate", createdDate);
                cmd.Parameters.AddWithValue("@modifyDate", modifyDate);
                cmd.Parameters.AddWithValue("@expiredDate", expiredDate);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                cmd.Parameters.AddWithValue("@PurchaseType", purchaseType);
                // A null manageUrl is treated as not supplied; pass an empty string to send an
                // empty value instead.
                cmd.Parameters.AddWithValue("@ManageUrl", manageUrl);
                cmd.Parameters.AddWithValue("@IsHasChilds", isHasChilds);
                // Returns 0 when the procedure selects no row, and throws when the selected value
                // is NULL.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// To check whether the profile has the default add-on for the given button type
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="buttonType"></param>
        /// <returns></returns>
        public static int CheckDefaultAddonForLite(int profileID, string buttonType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_CheckDefaultAddonForLite", conn);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@ButtonType", buttonType);

                // The result is the procedure's first scalar as an int, or 0 when it returns no
                // row; any meaning given to particular numbers lives in the procedure.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// To get icons to display on the dashboard
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="isLitevVersion"></param>
        /// <param name="domain"></param>
        /// <returns></returns>
        public static DataTable DashboardIcons(int userID, bool isLitevVersion, string domain)
        {
            // The table is named "msg", like the one from SelectInquiryAlerts, and is filled by
            // exactly one of the two branches below.
            DataTable dt = new DataTable("msg");

            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The isLitevVersion flag picks the procedure: false runs usp_GetDashboardIcons
                // and true runs usp_Lite_GetDashboardIcons. Both branches fill the same table, so
                // callers receive whichever result set the chosen procedure returns.
                if (!isLitevVersion)
                {
                    SqlCommand cmd = new SqlCommand("usp_GetDashboardIcons", con);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserID", userID);

                    SqlDataAdapter adp = new SqlDataAdapter(cmd);
                    adp.Fill(dt);
                }
                else
                {
                    SqlCommand cmd = new SqlCommand("usp_Lite_GetDashboardIcons", con);
                    cmd.CommandType = System.Data.CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@UserID", userID);
                    // domain is sent only on this branch; on the other branch it is ignored.
                    cmd.Parameters.AddWithValue("@Domain", domain);

                    SqlDataAdapter adp = new SqlDataAdapter(cmd);
                    adp.Fill(dt);
                }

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
        /// To set short or long logo
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="isShortLogo"></param>
        public static void UpdateShortorLongLogo(int userID, bool isShortLogo)
        {
            // Writes the logo choice for one user; isShortLogo goes out as a bit and nothing is
            // returned.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd = new SqlCommand("usp_ChangeLogoType", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@IsShortLogo", isShortLogo);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        #endregion

        #region Push Notifications

        /// <summary>
        /// Reads one push notification by its ID into a table named "Notification". An ID with no
        /// match gives an empty table.
        /// </summary>
        public static DataTable GetSendNotificationByID(int pushNotifyID)
        {
            DataTable dt = new DataTable("Notification");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The procedure name is written as USP_GetPushNotificationByID, in a different
                // case from the usp_ prefix used elsewhere in this class.
                SqlCommand cmd = new SqlCommand("USP_GetPushNotificationByID", con);
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PushNotifyID", pushNotifyID);

                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);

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

        #endregion
    }
}
