/*
 * Each data method runs exactly one named stored procedure on a connection borrowed from
 * ConnectionManager.Instance, and a finally block hands that connection back once it has been
 * obtained. The methods follow three patterns: writes run ExecuteNonQuery and return nothing,
 * reads fill a new DataTable through a SqlDataAdapter, and checks read ExecuteScalar and convert
 * it with Convert.ToInt32 or Convert.ToBoolean. Arguments pass through AddWithValue largely
 * unchanged. A few nullable ids become DBNull, and one string is parsed to int. Every failure
 * inside the try block is rethrown as a plain Exception carrying only the message. The methods
 * share no state and need no call order; the static App_Icon value is separate from the database
 * calls.
 */
#region USING DIRECTIVES

using System;
using System.Data.SqlClient;
using System.Data;

#endregion

namespace SOLLANOR
{
    /// <summary>
    /// Business Methods of DataAccess Layer
    /// </summary>
    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        /// Inserts a banner ad by passing all eight arguments unchanged to usp_Insert_BannerAds and
        /// reads nothing back. adTimeSpan is sent as text, so any format rule for it lives in the
        /// caller or the procedure. A null hyperlinkUrl or adTimeSpan becomes a parameter whose
        /// Value is a C# null, which ADO.NET treats as not supplied rather than as SQL NULL.
        /// </summary>
        public static void Insert_BannerAds(int bannerAdId, int profileId, int userId, string hyperlinkUrl,int orderNo,string adTimeSpan,bool isAppDisplay,int createdUser)
        {
            // The connection is taken before the try block, so if GetSQLConnection itself throws,
            // neither the catch nor the finally runs and nothing is released. ExecuteNonQuery
            // needs an open connection, so the write methods depend on ConnectionManager returning
            // one that is already open.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Insert_BannerAds", con);
                // Without CommandType.StoredProcedure the name would be sent as SQL text, and the
                // named parameters would not bind to the procedure's arguments.
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from each value's .NET type, so an int goes as
                // int and a bool as bit. Changing an argument's C# type changes what the procedure
                // receives.
                cmd.Parameters.AddWithValue("@BannerAdId", bannerAdId);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@UserId", userId);
                cmd.Parameters.AddWithValue("@HyperlinkUrl", hyperlinkUrl);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@AdTimeSpan", adTimeSpan);
                cmd.Parameters.AddWithValue("@IsAppDisplay", isAppDisplay);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                // The affected-row count from ExecuteNonQuery is discarded, so a call that inserts
                // or matches nothing still returns normally.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with only the message text. The original
                // exception type, such as SqlException, and its inner details are not attached, so
                // callers can only catch Exception. Every method below wraps errors the same way.
                throw new Exception(ex.Message);
            }
            finally
            {
                // This runs on every path, including the rethrow, so the connection is always
                // handed back to ConnectionManager.
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Loads the rows for one banner ad id into a new DataTable named BannerAd. Fill builds the
        /// columns from the procedure's result set, so an id with no match yields a table with
        /// columns and zero rows, not null.
        /// </summary>
        public static DataTable GetBannerAdById(int bannerAdId)
        {
            DataTable dtBannerAdById = new DataTable("BannerAd");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetBannerAdById", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BannerAdId", bannerAdId);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // SqlDataAdapter.Fill opens the connection itself if it is closed and restores
                // that state afterwards. Reads therefore do not need an already open connection
                // the way ExecuteNonQuery does.
                da.Fill(dtBannerAdById);
                // Returning from inside try still runs the finally block, so the connection is
                // released before the caller gets the table. The table is created fresh on each
                // call and belongs to the caller.
                return dtBannerAdById;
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
        /// Sends the ad id and the modifying user to Usp_UpdateBannerAdDelete. Whether the row is
        /// removed or only marked is decided in SQL, not here.
        /// </summary>
        public static void UpdateBannerAdDelete(int bannerAdId, int modifiedUser)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateBannerAdDelete", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BannerAdId", bannerAdId);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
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

        public static void UpdateSponsorAdDelete(int bannerAdId, int modifiedUser)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateSponsorAdDelete", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BannerAdId", bannerAdId);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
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
        /// Returns the first column of the first row as a bool. Trace: a bit or int 1 gives true,
        /// and 0 gives false. No rows makes ExecuteScalar return null, which Convert.ToBoolean
        /// turns into false. A DBNull value throws InvalidCastException, which the catch rewraps.
        /// </summary>
        public static bool CheckingIsSponsorForBannerAds(int pAssociateUserID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_CheckingIsSponsorForBannerAds", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AssociateUserID", pAssociateUserID);
                // The conversion runs inside try, so a conversion failure is also rewrapped and
                // the connection is still released.
                return Convert.ToBoolean(cmd.ExecuteScalar());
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
        public static void Insert_SilentPushMessages(int ProfileId, DateTime CreatedDate, bool Sent_Flag, int? ContentType_Id, string ContentType, string ActionType)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Ser_InsertSilentPushMessages", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Profile_Id", ProfileId);
                cmd.Parameters.AddWithValue("@Publish_Date", CreatedDate);
                cmd.Parameters.AddWithValue("@Sent_Flag", Sent_Flag);
                // GetValueOrDefault maps null to 0, so both null and 0 are sent as DBNull and any
                // other value is sent as an int. Trace: null gives 0, then DBNull; 0 gives DBNull;
                // 17 gives 17. The cast to object is needed because both branches of the
                // conditional must have one type.
                cmd.Parameters.AddWithValue("@ContentType_Id", ContentType_Id.GetValueOrDefault() == 0 ? System.DBNull.Value : (object)ContentType_Id.Value);
                cmd.Parameters.AddWithValue("@ContentType", ContentType);
                cmd.Parameters.AddWithValue("@ActionType", ActionType);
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
        /// Fills a table named dtItems with the rows usp_m_GetButtonTypeByInvitationID returns for
        /// the invitation id and unique id. A null pUniqueID is treated as not supplied.
        /// </summary>
        public static DataTable GetButtonDetails(int pInvitationID, string pUniqueID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable tbl = new DataTable("dtItems");
            try
            {
                SqlCommand cmd = new SqlCommand("usp_m_GetButtonTypeByInvitationID", con);
                cmd.Parameters.AddWithValue("@InvitationID", pInvitationID);
                cmd.Parameters.AddWithValue("@UniqueID", pUniqueID);
                // CommandType is set after the parameters here. The order does not matter, because
                // nothing runs until Fill.
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(tbl);
                return tbl;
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
        /// Getting BusinessProfile by Profile_ID
        /// </summary>
        /// <param name="ProfileID">Profile ID</param>
        /// <returns></returns>
        public static DataTable GetBusinessProfileByProfileID(int ProfileID)
        {
            // This table has no name, unlike most tables in this class. Its columns come entirely
            // from Usp_GetBusinessProfileByProfileID, and an unknown id gives an empty table.
            DataTable dtProfile = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetBusinessProfileByProfileID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Profile_ID", ProfileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtProfile);
                return dtProfile;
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
        public static void Insert_Update_BrandedAppRequest(int pAppRequestID, int pAppOrderID, int pUserID, int pProfileID, string pLogo, string pApp_Icon, string pApp_Description, string pApp_SplashCotent, string appshortDesc, string pAppDisplayName, string pApp_Keywords, string pAppUpdate, int pAppOrderStatusID, int? pAssignedCSID, string pRequestAction, string pLogoNotes, string pAppNameNotes, string pSplashNotes, string pShortDescNotes, string pDescNotes, string pKeywordsNotes, string pAppUpdateNotes,string pAppStoreIcon,string pPrintableAppStoreIcon, string pBackgroundIcon)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Insert_Update_BrandedAppRequest", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BrandedApp_RequestID", pAppRequestID);
                cmd.Parameters.AddWithValue("@BrandedApp_OrderID", pAppOrderID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@logo", pLogo);
                cmd.Parameters.AddWithValue("@AppIcon", pApp_Icon);
                cmd.Parameters.AddWithValue("@AppDescription", pApp_Description);
                cmd.Parameters.AddWithValue("@SplashCotent", pApp_SplashCotent);
                cmd.Parameters.AddWithValue("@AppShortDescription", appshortDesc);
                cmd.Parameters.AddWithValue("@AppKeywords", pApp_Keywords);
                cmd.Parameters.AddWithValue("@AppUpdate", pAppUpdate);
                cmd.Parameters.AddWithValue("@AppOrderStatusID", pAppOrderStatusID);
                // A null pAssignedCSID has to become DBNull.Value, because a parameter holding a
                // C# null counts as not supplied. The cast to object lets ?? combine a boxed int
                // with DBNull. Trace: null gives DBNull, and 8 gives 8.
                cmd.Parameters.AddWithValue("@Assigned_CS", (object)pAssignedCSID ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@AppStoreIcon", pAppStoreIcon);
                cmd.Parameters.AddWithValue("@PrintableAppStoreIcon", pPrintableAppStoreIcon);
                cmd.Parameters.AddWithValue("@AppDisplayName", pAppDisplayName);
                cmd.Parameters.AddWithValue("@BackgroundIcon", pBackgroundIcon);
                cmd.Parameters.AddWithValue("@RequestAction", pRequestAction);
                cmd.Parameters.AddWithValue("@LogoNotes", pLogoNotes);
                cmd.Parameters.AddWithValue("@AppNameNotes", pAppNameNotes);
                cmd.Parameters.AddWithValue("@SplashNotes", pSplashNotes);
                cmd.Parameters.AddWithValue("@ShortDescNotes", pShortDescNotes);
                cmd.Parameters.AddWithValue("@DescNotes", pDescNotes);
                cmd.Parameters.AddWithValue("@KeywordsNotes", pKeywordsNotes);
                cmd.Parameters.AddWithValue("@AppUpdateNotes", pAppUpdateNotes);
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
        /// Backing store for App_Icon. It is static, so one value is shared by every caller in the
        /// process.
        /// </summary>
        static object appIcon;
        /// <summary>
        /// The getter and setter only store and return the object, with no copying, validation or
        /// database access.
        /// </summary>
        public static object App_Icon
        {
            get { return appIcon; }
            set { appIcon = value; }
        }
        /// <summary>
        /// Fills a table with the rows USP_GetAppOrderStatusByBrandedAppRequestID returns for one
        /// branded app request id. An unknown id yields zero rows.
        /// </summary>
        public static DataTable GetAppOrderStatusByBrandedAppRequestID(int BrandedApp_RequestID)
        {
            DataTable dtAppOrderStatus = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetAppOrderStatusByBrandedAppRequestID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BrandedApp_RequestID", BrandedApp_RequestID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtAppOrderStatus);
                return dtAppOrderStatus;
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
        /// Takes no input and returns whatever rows and columns usp_GetUniqueProfileID produces in
        /// an unnamed table.
        /// </summary>
        public static DataTable GetUniqueProfileID()
        {
            DataTable dtProfile = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetUniqueProfileID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtProfile);
                return dtProfile;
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
        /// Returns the scalar as an int. If the procedure returns no rows, ExecuteScalar gives null
        /// and Convert.ToInt32 turns that into 0. A DBNull value throws InvalidCastException. A
        /// decimal such as 12.5 is rounded half to even, giving 12.
        /// </summary>
        public static int GetCallTotalSMSOptIns(int profileId)
        {
            int result = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetCallTotalSMSOptIns", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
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

        public static DataTable GetISAUpgradeUsers(int pProfileID)
        {
            DataTable dtISAUpgrade = new DataTable("dtISAUpgradeUsers");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetISAUpgradeUsers", con);
                cmd.Parameters.AddWithValue("@PID", pProfileID);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtISAUpgrade);
                return dtISAUpgrade;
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
        /// Sends the three strings to CheckUserNameandDomainName and returns the first column of
        /// the first row as an int. The meaning of the number is set by the procedure. No rows
        /// gives 0, and a null argument is treated as not supplied.
        /// </summary>
        public static int CheckUserNameandDomainForUpgradeUser(string username, string vertical, string country)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();

            int result = 0;
            try
            {

                // This procedure name has no usp_ prefix, unlike most here. It must match the
                // database object exactly.
                SqlCommand cmd = new SqlCommand("CheckUserNameandDomainName", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserName", username);
                cmd.Parameters.AddWithValue("@Vertical", vertical);
                cmd.Parameters.AddWithValue("@Country", country);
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
        /// Returns the int from usp_CheckUpgradeAccountShowMessage for the profile id. The same
        /// conversion rules as in GetCallTotalSMSOptIns apply: no rows gives 0, and DBNull throws.
        /// </summary>
        public static int ShowMessageForISAUpgrade(int pPID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            int result = 0;
            try
            {
                SqlCommand cmd = new SqlCommand("usp_CheckUpgradeAccountShowMessage", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PID", pPID);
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
        /// Fills a table with the web links USP_GetWebLinksByCategoryID returns for one category
        /// id. An unknown id gives an empty table.
        /// </summary>
        public static DataTable GetWebLinksByCategoryID(int lnkWeblinkCategory_ID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtWebLinks = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetWebLinksByCategoryID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Category_ID", lnkWeblinkCategory_ID);
                SqlDataAdapter ad = new SqlDataAdapter(cmd);
                ad.Fill(dtWebLinks);
                return dtWebLinks;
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
        /// Sends thirteen values to usp_InsertApprovalProccessDetails. Only UserID is nullable. The
        /// other ids, such as surveyID, EventId and BulletinID, are sent as given, including 0. A
        /// Publish_Date outside the SQL datetime range makes the call fail, and null strings are
        /// treated as not supplied.
        /// </summary>
        public static void InsertApprovalProccessDetails(string Remarks, DateTime Publish_Date, int Uid, string Initials, int? UserID, int surveyID, string hdnProcess, string IDType, int BusinessUpdateID, int EventId, int CustomID, string CalenderType, int BulletinID)
        {
            int result = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertApprovalProccessDetails", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Remarks ", Remarks);
                cmd.Parameters.AddWithValue("@Publish_Date ", Publish_Date);
                cmd.Parameters.AddWithValue("@Uid ", Uid);
                cmd.Parameters.AddWithValue("@Initials ", Initials);
                // A null UserID is sent as DBNull.
                cmd.Parameters.AddWithValue("@UserId  ", (object)UserID ?? DBNull.Value);
                cmd.Parameters.AddWithValue("@surveyID ", surveyID);
                cmd.Parameters.AddWithValue("@hdnProcess ", hdnProcess);
                cmd.Parameters.AddWithValue("@IDType ", IDType);
                cmd.Parameters.AddWithValue("@BusinessUpdateID ", BusinessUpdateID);
                cmd.Parameters.AddWithValue("@EventId ", EventId);
                cmd.Parameters.AddWithValue("@CustomID ", CustomID);
                cmd.Parameters.AddWithValue("@CalenderType ", CalenderType);
                cmd.Parameters.AddWithValue("@BulletinID ", BulletinID);
                // The scalar is converted inside try. A DBNull or non-numeric first value throws,
                // and the error is rewrapped like any other.
                result = Convert.ToInt32(cmd.ExecuteScalar());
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
        /// Fills the ManageContentActivityLog table from the schema-qualified dashboard procedure.
        /// Start and End are passed unchanged, and how they bound the result is up to the
        /// procedure.
        /// </summary>
        public static DataTable getManageContentActivityLogs(string vertical, int Start, int End,int profileID) 
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable activityDT = new DataTable("ManageContentActivityLog");
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.Usp_GetManageContentActivityLogs_Dashboard", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileID", profileID);
                cmd.Parameters.AddWithValue("@Vertical", vertical);
                cmd.Parameters.AddWithValue("@Start", Start);
                cmd.Parameters.AddWithValue("@End", End);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(activityDT);
                return activityDT;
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
        /// When DomainName is omitted, an empty string is sent, not DBNull. An explicit null would
        /// instead be treated as not supplied. The table name matches the dashboard method, but
        /// each call creates its own table.
        /// </summary>
        public static DataTable GetManageLogByActivityID(int ActivityID, string DomainName = "")
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            DataTable activityDT = new DataTable("ManageContentActivityLog");
            try
            {
                SqlCommand cmd = new SqlCommand("dbo.Usp_GetManageContentActivityLogs", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ActivityID", ActivityID);
                cmd.Parameters.AddWithValue("@DomainName", DomainName);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(activityDT);
                return activityDT;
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
        /// Get Sponsor Ad Users
        /// </summary>
        /// <returns>Datatable</returns>
        public static DataTable GetSponsorAdUsers()
        {
            // Takes no input and fills dtSponsorAdUsers with whatever usp_getSponsorAdUsers
            // returns.
            DataTable dt = new DataTable("dtSponsorAdUsers");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_getSponsorAdUsers", con);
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
        /// Sends the recurring billing values to Usp_UpdateRecurringDetails. The amounts go as
        /// decimal, with precision and scale inferred from each value. expirationDate goes as
        /// datetime, so DateTime.MinValue or another out-of-range date makes the call fail. A null
        /// discountCode is treated as not supplied.
        /// </summary>
        public static void UpdateRecurringDetails(int subOrderID, decimal discount, decimal billableAmt, decimal totalAmt, int cUserID, DateTime expirationDate, string discountCode, int subPeriod)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateRecurringDetails", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SubOrderID", subOrderID);
                cmd.Parameters.AddWithValue("@Discount", discount);
                cmd.Parameters.AddWithValue("@BillableAmt", billableAmt);
                cmd.Parameters.AddWithValue("@TotalAmt", totalAmt);
                cmd.Parameters.AddWithValue("@CUserID", cUserID);
                cmd.Parameters.AddWithValue("@ExpirationDate", expirationDate);
                cmd.Parameters.AddWithValue("@DiscountCode", discountCode);
                cmd.Parameters.AddWithValue("@SubPeriod", subPeriod);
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


        public static void Insert_Update_AppProcessStatus(int pAppOrderID, int pUserID, int pProfileID, string pLogo, string pApp_Icon, string pApp_Description, string splashCotent, string appshortDesc, string pApp_Keywords, string pIOS_URL, string pAndroid_URL, string pWindows_URL, string pWebsite_URL, int pAppOrderStatusID, int pAssignedCSID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Insert_Update_BrandedAppOrderStatus", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AppOrderID", pAppOrderID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@logo", pLogo);
                cmd.Parameters.AddWithValue("@AppIcon", pApp_Icon);
                cmd.Parameters.AddWithValue("@AppDescription", pApp_Description);
                cmd.Parameters.AddWithValue("@SplashCotent", splashCotent);
                cmd.Parameters.AddWithValue("@AppShortDescription", appshortDesc);
                cmd.Parameters.AddWithValue("@AppKeywords", pApp_Keywords);
                cmd.Parameters.AddWithValue("@IOS_URL", pIOS_URL);
                cmd.Parameters.AddWithValue("@Android_URL", pAndroid_URL);
                cmd.Parameters.AddWithValue("@Windows_URL", pWindows_URL);
                cmd.Parameters.AddWithValue("@Website_URL", pWebsite_URL);
                cmd.Parameters.AddWithValue("@AppOrderStatusID", pAppOrderStatusID);
                cmd.Parameters.AddWithValue("@Assigned_CS", pAssignedCSID);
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
        public static DataTable GetOrderDetailsByProfileID_RequestType(int pPID, int pRequestTypeID)
        {
            DataTable dtOrderDetails = new DataTable("orderdetails");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetOrderDetailsByPID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PID", pPID);
                cmd.Parameters.AddWithValue("@RequestType", pRequestTypeID); 
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtOrderDetails);
                return dtOrderDetails;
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
        public static void UpdateSponsorAdAppDisplay(int bananerAdId, bool updateFlag, int modifiedUser,bool IsAdMob,int OrderNo,string ProfileID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateSponsorAdAppDisplay", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BananerAdId", bananerAdId);
                cmd.Parameters.AddWithValue("@AppDisplay", updateFlag);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
                cmd.Parameters.AddWithValue("@IsAdMob", IsAdMob);
                cmd.Parameters.AddWithValue("@OrderNo", OrderNo);
                // int.Parse runs before ExecuteNonQuery, so bad input never reaches the database.
                // Trace: "42" gives 42, and " 42 " also gives 42 because surrounding whitespace is
                // allowed. "abc" throws FormatException, null throws ArgumentNullException, and a
                // value beyond int range throws OverflowException. Each of these is inside try, so
                // it is rewrapped and the connection is released.
                cmd.Parameters.AddWithValue("@ProfileID", int.Parse(ProfileID));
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
        /// Has the same eight values as Insert_BannerAds, plus the IsAdMob bit, but sends them to
        /// usp_Insert_Sponsor.
        /// </summary>
        public static void Insert_SponsorAds(int bannerAdId, int profileId, int userId, string hyperlinkUrl, int orderNo, string adTimeSpan, bool isAppDisplay, int createdUser, bool IsAdMob)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Insert_Sponsor", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@BannerAdId", bannerAdId);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@UserId", userId);
                cmd.Parameters.AddWithValue("@HyperlinkUrl", hyperlinkUrl);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@AdTimeSpan", adTimeSpan);
                cmd.Parameters.AddWithValue("@IsAppDisplay", isAppDisplay);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                cmd.Parameters.AddWithValue("@IsAdMob",IsAdMob);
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
        public static void InsertUpdateBillingInfo(string Name, string LastName,string BillingEmail, string Address1, string Address2,string CityCapital, string City, string Zipcode, int UserID, int ProfileID, int BillingInfoID,int AddressId)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertUpdateBillingInfo", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Name", Name);
                cmd.Parameters.AddWithValue("@LastName", LastName);
                cmd.Parameters.AddWithValue("@MailID", BillingEmail);
                cmd.Parameters.AddWithValue("@Address1", Address1);
                cmd.Parameters.AddWithValue("@Address2", Address2);
                cmd.Parameters.AddWithValue("@CityCapital", CityCapital);
                cmd.Parameters.AddWithValue("@City", City);
                cmd.Parameters.AddWithValue("@Zipcode", Zipcode);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@BillingInfoID", BillingInfoID);
                cmd.Parameters.AddWithValue("@AddressID", AddressId);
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
        /// Fills an unnamed table with the rows usp_GetInvoiceDetails returns for one user id. A
        /// user with no invoices gives zero rows, not null.
        /// </summary>
        public static DataTable GetInvoiceDetailsbyUserID(int userid)
        {

            DataTable dtresults = new DataTable();
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetInvoiceDetails", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtresults);
                return dtresults;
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
