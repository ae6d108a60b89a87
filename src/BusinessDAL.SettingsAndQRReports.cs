/*
 * Runs SQL Server stored procedures that save and read per-profile page display settings, and that
 * list, save, name-check, fetch and delete saved QR reports. It also declares plain property-bag
 * types for tool flags, subscription pricing, billing data and order lines. Every data method
 * follows the same pattern: it takes a connection from ConnectionManager, builds a StoredProcedure
 * command with named parameters, and runs it with ExecuteScalar, ExecuteNonQuery or a
 * SqlDataAdapter fill. It then hands the connection back to ConnectionManager in finally. Settings
 * saved by UserCustomizeSettings are read back through GetDisplayReadFirst and
 * GetPrepoulatesettings, which call the same read procedure. Every database error reaches the
 * caller as a plain Exception carrying only the original message.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Data;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        ///this will help to save the  User Customize Settings    
        /// </summary>
        /// <param name="CustomizeSettingsID"> Default value (0)   when Zero for saving new values and Not Zero for Updating  User Customize Settings</param>         
        /// <param name="UserID"> Login UserID id from tblUsers</param>
        /// <param name="PageType">Dashboard, CampaignList, CampaignReport</param>
        /// <param name="XMLValue">Json Value to save UserCustomizeSettings</param>
        public static int UserCustomizeSettings(int CustomizeSettingsID, int ProfileID, int UserID, string PageType, string XMLValue, int UserModuleID)
        {
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            // Receives the procedure's scalar. Convert.ToInt32 turns a null scalar (the procedure
            // returned no row) into 0, while a DBNull scalar makes Convert throw
            // InvalidCastException, which the catch then rewraps.
            int returnID = 0;
            // A return inside try still runs finally before control leaves. The connection is
            // therefore released after ExecuteScalar has produced the value, and it is released in
            // the same way when ExecuteScalar or Convert throws.
            try
            {
                // One procedure serves both the new-row and existing-row cases, so the
                // CustomizeSettingsID passed in alone steers the database. The ProfileID, PageType
                // and UserModuleID sent with it are the same values GetDisplayReadFirst later
                // passes when reading settings back.
                SqlCommand cmd = new SqlCommand("usp_InsertUserCustomizeSettings", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomizeSettingsID", CustomizeSettingsID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                // AddWithValue infers NVarChar from a string. A null PageType or XMLValue leaves
                // the parameter's Value null, which SqlClient sends as not supplied, so the
                // procedure then uses that parameter's declared default or raises an error.
                cmd.Parameters.AddWithValue("@PageType", PageType);
                cmd.Parameters.AddWithValue("@XMLValue", XMLValue);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                // ExecuteScalar reads only the first column of the first row of the first result
                // set and ignores everything else. It needs the connection from GetSQLConnection
                // to be open already, because unlike SqlDataAdapter.Fill it does not open a closed
                // connection itself.
                returnID = Convert.ToInt32(cmd.ExecuteScalar());
                return returnID;
            }
            catch (Exception ex)
            {
                // Wrapping in a new Exception keeps only the message text. The SqlException type,
                // its Number and the original stack are not carried along, so code above can only
                // inspect Message. The other methods here use the same catch.
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        ///this will help to get the  ReadPublicCalls     
        /// </summary>  
        public static DataTable GetReadPublicCalls(int ProfileID, bool IsRead,bool IsArchive)
        {
            // Created before the try so Fill can load into it. If Fill throws, this table is
            // discarded and only the rewrapped exception reaches the caller.
            DataTable DT = new DataTable();
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Both flags travel as SQL bit values (true as 1, false as 0). Every combination
                // of IsRead and IsArchive is passed through unchanged, and how they filter the
                // profile's rows is decided by the procedure.
                SqlCommand cmd = new SqlCommand("usp_GetReadPublicCalls", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@IsRead", IsRead);
                cmd.Parameters.AddWithValue("@IsArchive", IsArchive);

                // SqlDataAdapter.Fill opens the connection if it is closed and closes it again
                // afterwards, but leaves an already open connection open. It loads the first
                // result set into DT, so a query that matches nothing still yields a table with
                // the result's columns and zero rows.
                SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                SDA.Fill(DT);
                return DT;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        ///This GetDisplayReadFirst procedures using for dashboard page display settings
        /// </summary>  
        /// <param name="ProfileID"> ProfileID</param> 
        /// <param name="PageType"> Dashboard/CampaignList/CampaignReport</param> 
        public static DataTable GetDisplayReadFirst(int ProfileID, string PageType, int UserModuleID)
        {
            // Same table-filling pattern as GetReadPublicCalls. The caller receives the raw rows
            // and does any parsing of the saved value itself.
            DataTable DT = new DataTable();
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Calls the same procedure as GetPrepoulatesettings but also sends UserModuleID,
                // so the procedure receives the module alongside ProfileID and PageType. These are
                // the three keys UserCustomizeSettings writes with.
                SqlCommand cmd = new SqlCommand("usp_GetUserCustomizeSettings", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@PageType", PageType);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);

                // No column is read or converted here. Whatever shape the procedure returns is
                // handed back as is, and an empty table means the procedure returned no rows for
                // these keys.
                SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                SDA.Fill(DT);
                return DT;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        ///This GetPrepoulatesettings procedures using for page display settings
        /// </summary>  
        /// <param name="ProfileID"> ProfileID</param> 
        /// <param name="PageType"> Dashboard/CampaignList/CampaignReport</param> 
        public static DataTable GetPrepoulatesettings(int ProfileID, string PageType)
        {
            // Filled and returned the same way as in GetDisplayReadFirst.
            DataTable DT = new DataTable();
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Same procedure as GetDisplayReadFirst, but @UserModuleID is never added. SQL
                // Server then applies that parameter's declared default, or raises an error if it
                // has none, so the two methods can return different rows for the same ProfileID
                // and PageType.
                SqlCommand cmd = new SqlCommand("usp_GetUserCustomizeSettings", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@PageType", PageType);

                SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                SDA.Fill(DT);
                return DT;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        ///This Get QRSavedReports
        /// </summary>  
        /// <param name="UserModuleID"> UserModuleID</param> 
        public static DataTable GetQRSavedReports(int UserModuleID)
        {
            // Starts empty, and Fill adds the columns and rows of the procedure's first result
            // set.
            DataTable DT = new DataTable();
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Lists reports by UserModuleID alone. ProfileID is not sent here, although
                // Insert_Update_QRReports stores it with every report.
                SqlCommand cmd = new SqlCommand("usp_GetQRSavedReports", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
               
                SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                SDA.Fill(DT);
                return DT;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        ///This Insert_Update_QRReports
        /// </summary>     
        public static int Insert_Update_QRReports(int ReportID, int ProfileID, int UserModuleID, string ReportName, string CategoryIds, string Frequency, bool IsIncludeArchive, bool IsIncludeGraph, bool IsIncludeColumns, string xmlValue, int CreatedUser, int ModifiedUser)
        {
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            // Receives the procedure's scalar. A null scalar becomes 0 through Convert.ToInt32, so
            // a 0 result looks the same as a procedure that selected nothing.
            int returnID = 0;
            try
            {
                // A single save procedure covers new and existing reports. ReportID is passed
                // through unchanged, and the procedure alone decides which path the row takes.
                SqlCommand cmd = new SqlCommand("usp_Insert_Update_QRReports", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ReportID", ReportID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ReportName", ReportName);
                // CategoryIds and Frequency go as single NVarChar strings. Any list format inside
                // CategoryIds is left to the caller and the procedure, since nothing here splits
                // or validates it.
                cmd.Parameters.AddWithValue("@CategoryIds", CategoryIds);
                cmd.Parameters.AddWithValue("@Frequency", Frequency);

                // The three include flags are sent as independent bit values, and no combination
                // of them is rejected before the call.
                cmd.Parameters.AddWithValue("@IsIncludeArchive", IsIncludeArchive);
                cmd.Parameters.AddWithValue("@IsIncludeGraph", IsIncludeGraph);  
                cmd.Parameters.AddWithValue("@IsIncludeColumns", IsIncludeColumns);  
                // Like the other strings, a null xmlValue is sent as not supplied, so the
                // procedure's default or an error follows, as described for UserCustomizeSettings.
                cmd.Parameters.AddWithValue("@xmlValue", xmlValue);
                // Both user IDs are sent on every call whether the report is new or existing.
                // Which of them the procedure stores is decided there.
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@ModifiedUser", ModifiedUser);  
                // As in UserCustomizeSettings, this needs an already open connection and keeps
                // only the first column of the first row. That value is converted to int and
                // returned before finally releases the connection.
                returnID = Convert.ToInt32(cmd.ExecuteScalar());
                return returnID;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        ///This Get GetQRSavedReportsByReportID
        /// </summary>  
        /// <param name="ReportID"> ReportID</param> 
        public static DataTable GetQRSavedReportsByReportID(int ReportID)
        {
            // Starts empty, and Fill adds the columns and rows the procedure returns for this
            // report.
            DataTable DT = new DataTable();
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The lookup key is ReportID alone. Neither UserModuleID nor ProfileID is sent, so
                // the procedure receives no module or profile to match against.
                SqlCommand cmd = new SqlCommand("usp_GetQRSavedReportsByReportID", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ReportID", ReportID);

                SqlDataAdapter SDA = new SqlDataAdapter(cmd);
                SDA.Fill(DT);
                return DT;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        ///This Delete_QRReports
        /// </summary>  
        /// <param name="ReportID"> ReportID</param> 
        public static void Delete_QRReports(int ReportID)
        {
            
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The affected-row count from ExecuteNonQuery is discarded and the method returns
                // void. Deleting an ID that matches no row therefore finishes without any signal,
                // and only a database error reaches the caller, as a rewrapped Exception.
                SqlCommand cmd = new SqlCommand("usp_Delete_QRReports", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ReportID", ReportID);
                cmd.ExecuteNonQuery();               
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        ///This CheckExistReportName
        /// </summary>  
        /// <param name="UserModuleID"> UserModuleID</param> 
        /// <param name="ReportName"> ReportName</param> 
        public static bool CheckExistReportName(int UserModuleID, string ReportName, int ReportID)
        {
            // Starts false. Convert.ToBoolean(null) is also false, so a procedure that returns no
            // row reads the same as one reporting that the name is not taken.
            bool ReName = false;
            // declare a SQL Connection
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // ReportID travels with UserModuleID and ReportName, so the same check can be made
                // both for a new report and for one being edited. How each ReportID value is
                // treated is decided by the procedure.
                SqlCommand cmd = new SqlCommand("usp_CheckExistReportName", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@ReportName", ReportName);
                cmd.Parameters.AddWithValue("@ReportID", ReportID);              
                // Convert.ToBoolean accepts a bit or numeric scalar, where any non-zero value is
                // true, and the strings "True" or "False". Other strings such as "1" throw
                // FormatException, and a DBNull scalar throws InvalidCastException, which the
                // catch rewraps.
                ReName = Convert.ToBoolean(cmd.ExecuteScalar());
                return ReName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // dispose objects, ConnectionManager will take care of database connection object
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// A plain property bag with no logic. Each property reads and writes only its own backing
        /// field, nothing is validated, and unset members stay false, 0 or null.
        /// </summary>
        public class ToolsEntities
        {
            private int _UserID;
            private Boolean _IsWebsite;
            private Boolean _IsFlyers;
            private Boolean _IsUpdate;
            private Boolean _IsCoupon;
            private Boolean _IsEventCalendar;
            private Boolean _IsAutoSend;
            private Boolean _IsAppointmentCalendar;
            private Boolean _IsSocialMediaAnalytics;
            private Boolean _IsMedia;
            private Boolean _IsCustomDomain;
            private Boolean _IsUpgrades;
            private Boolean _IsMessages;
            /// <summary>
            /// TotalEmails and SelectedEmailsCount are independent counts, and nothing here keeps
            /// the selected count at or below the total.
            /// </summary>
            private int _TotalEmails;
            private int _SelectedEmailsCount;
            /// <summary>
            /// Total, Discount and Amount are held as text, unlike the decimal amounts in
            /// SubscriptionTypes. Any parsing or formatting of them happens outside this class.
            /// </summary>
            private string _Total;
            private string _Discount;
            private string _Amount;
            private string _TransactionQuery;
            private Boolean _IsReports;
            private Boolean _IsLiveChat;
            private Boolean _IsPhoneSupport;
            private Boolean _IsContactManager;
            /// <summary>
            /// An int that defaults to 0 when never set, and no range is checked on assignment.
            /// </summary>
            private int _PackageNumber;
            private bool _IsAccountSetup;
            private bool _IsCampaignSetup;

            public int UserID
            {
                get { return this._UserID; }
                set { this._UserID = value; }
            }
            public Boolean IsWebsite
            {
                get { return this._IsWebsite; }
                set { this._IsWebsite = value; }
            }
            public Boolean IsFlyers
            {
                get { return this._IsFlyers; }
                set { this._IsFlyers = value; }
            }
            public Boolean IsUpdate
            {
                get { return this._IsUpdate; }
                set { this._IsUpdate = value; }
            }
            public Boolean IsCoupon
            {
                get { return this._IsCoupon; }
                set { this._IsCoupon = value; }
            }
            public Boolean IsEventCalendar
            {
                get { return this._IsEventCalendar; }
                set { this._IsEventCalendar = value; }
            }
            public Boolean IsAutoSend
            {
                get { return this._IsAutoSend; }
                set { this._IsAutoSend = value; }
            }
            public Boolean IsAppointmentCalendar
            {
                get { return this._IsAppointmentCalendar; }
                set { this._IsAppointmentCalendar = value; }
            }
            public Boolean IsSocialMediaAnalytics
            {
                get { return this._IsSocialMediaAnalytics; }
                set { this._IsSocialMediaAnalytics = value; }
            }
            public Boolean IsMedia
            {
                get { return this._IsMedia; }
                set { this._IsMedia = value; }
            }
            public Boolean IsCustomDomain
            {
                get { return this._IsCustomDomain; }
                set { this._IsCustomDomain = value; }
            }
            public Boolean IsUpgrades
            {
                get { return this._IsUpgrades; }
                set { this._IsUpgrades = value; }
            }
            public Boolean IsMessages
            {
                get { return this._IsMessages; }
                set { this._IsMessages = value; }
            }

            public int TotalEmails
            {
                get { return this._TotalEmails; }
                set { this._TotalEmails = value; }
            }
            public int SelectedEmailsCount
            {
                get { return this._SelectedEmailsCount; }
                set { this._SelectedEmailsCount = value; }
            }
            public string Total
            {
                get { return this._Total; }
                set { this._Total = value; }
            }
            public string Discount
            {
                get { return this._Discount; }
                set { this._Discount = value; }
            }
            public string Amount
            {
                get { return this._Amount; }
                set { this._Amount = value; }
            }
            public string TransactionQuery
            {
                get { return this._TransactionQuery; }
                set { this._TransactionQuery = value; }
            }
            public Boolean IsReports
            {
                get { return this._IsReports; }
                set { this._IsReports = value; }
            }
            public Boolean IsLiveChat
            {
                get { return this._IsLiveChat; }
                set { this._IsLiveChat = value; }
            }
            public Boolean IsPhoneSupport
            {
                get { return this._IsPhoneSupport; }
                set { this._IsPhoneSupport = value; }
            }
            public Boolean IsContactManager
            {
                get { return this._IsContactManager; }
                set { this._IsContactManager = value; }
            }
            public int PackageNumber
            {
                get { return this._PackageNumber; }
                set { this._PackageNumber = value; }
            }
            public bool IsAccountSetup
            {
                get { return this._IsAccountSetup; }
                set { this._IsAccountSetup = value; }
            }
            public bool IsCampaignSetup
            {
                get { return this._IsCampaignSetup; }
                set { this._IsCampaignSetup = value; }
            }
        }

        /// <summary>
        /// A decimal pricing record keyed by profile and user. BillableAmount is stored exactly as
        /// set and is never computed from SubscriptionPrice and DiscountAmount, so a caller that
        /// changes one amount must keep the others consistent itself.
        /// </summary>
        public class SubscriptionTypes
        {
            private int _ProfileID;
            private int _UserID;
            private int _SuscriptionType;
            private decimal _SubscriptionPrice;
            private decimal _DiscountAmount;
            private decimal _BillableAmount;

            public int ProfileID
            {
                get { return this._ProfileID; }
                set { this._ProfileID = value; }
            }
            public int UserID
            {
                get { return this._UserID; }
                set { this._UserID = value; }
            }
            public int SuscriptionType
            {
                get { return this._SuscriptionType; }
                set { this._SuscriptionType = value; }
            }
            public decimal SubscriptionPrice
            {
                get { return this._SubscriptionPrice; }
                set { this._SubscriptionPrice = value; }
            }
            public decimal DiscountAmount
            {
                get { return this._DiscountAmount; }
                set { this._DiscountAmount = value; }
            }
            public decimal BillableAmount
            {
                get { return this._BillableAmount; }
                set { this._BillableAmount = value; }
            }
        }

        /// <summary>
        /// Holds billing contact, card, order and renewal data as independent settable properties.
        /// No member checks that the values agree with each other, and setters copy nothing, so a
        /// list assigned to OrderDetailsList stays the same object the assigner holds.
        /// </summary>
        public class BillingInfo
        {
            private string _FirtstName;
            private string _LastName;
            private string _BillingEmail;
            private string _Address1;
            private string _Address2;
            private string _City;
            private string _CityCapital;
            private string _UserState;
            private string _Zipcode;
            private string _State;
            private string _Country;
            private int _SubOrderID;
            private bool _IsEdited;
            private string _PromoCode;
            /// <summary>
            /// Total, BillableAmount and Discount are strings here, while OrderDetails keeps its
            /// amounts as decimal, so moving values between the two types needs explicit
            /// conversion.
            /// </summary>
            private string _Total;
            private string _BillableAmount;
            private string _Discount;

            private string _Type;
            private string _Number;
            private string _NumberC;
            private string _Month;
            private string _Year;
            private string _Name;
            private bool _IsCard;

            private string _ProfileIDC;
            private string _SubscriptionIDC;
            private string _OrderID;
            private string _OrderDescription;
            /// <summary>
            /// SubApps, SubscriptionType and SubPeriod are plain ints that read 0 until assigned.
            /// Nothing distinguishes an unset value from a deliberate 0.
            /// </summary>
            private int _SubApps;
            private bool _IsRecurring;
            private int _SubscriptionType;
            private int _SubPeriod;
            /// <summary>
            /// StartDate and RenewalDate are non-nullable DateTime values, so an unset date reads
            /// as DateTime.MinValue rather than null.
            /// </summary>
            private DateTime _StartDate;
            private DateTime _RenewalDate;
            /// <summary>
            /// Nullable, so a missing PurchageOrderNo is null and stays distinct from the number 0.
            /// </summary>
            private int? _PurchageOrderNo;
            private bool _IsLiteVersion;
            private bool _IsLiteUpgrade;
            /// <summary>
            /// Null on a new instance until a list is assigned, so enumerating it without a null
            /// check throws NullReferenceException.
            /// </summary>
            private List<BusinessDAL.OrderDetails> _OrderDetailsList;
            private string _PayPalPairID;
            private string _PaymentMode;
            private int _PackageID;
            /// <summary>
            /// OrderDetails declares a field with the same name. The two are separate values, and
            /// nothing here keeps them in step.
            /// </summary>
            private bool _IsLifeTimeRenewal;

            public string FirtstName
            {
                get { return this._FirtstName; }
                set { this._FirtstName = value; }
            }
            public string LastName
            {
                get { return this._LastName; }
                set { this._LastName = value; }
            }
            public string BillingEmail
            {
                get { return this._BillingEmail; }
                set { this._BillingEmail = value; }
            }
            public string Address1
            {
                get { return this._Address1; }
                set { this._Address1 = value; }
            }
            public string Address2
            {
                get { return this._Address2; }
                set { this._Address2 = value; }
            }
            public string City
            {
                get { return this._City; }
                set { this._City = value; }
            }
            public string CityCapital
            {
                get { return this._CityCapital; }
                set { this._CityCapital = value; }
            }      
            public string UserState
            {
                get { return this._UserState; }
                set { this._UserState = value; }
            }       
            public string Zipcode
            {
                get { return this._Zipcode; }
                set { this._Zipcode = value; }
            }
            public string State
            {
                get { return this._State; }
                set { this._State = value; }
            }
            public string Country
            {
                get { return this._Country; }
                set { this._Country = value; }
            }
            public int SubOrderID
            {
                get { return this._SubOrderID; }
                set { this._SubOrderID = value; }
            }
            public bool IsEdited
            {
                get { return this._IsEdited; }
                set { this._IsEdited = value; }
            }
            public string PromoCode
            {
                get { return this._PromoCode; }
                set { this._PromoCode = value; }
            }
            public string Total
            {
                get { return this._Total; }
                set { this._Total = value; }
            }
            public string BillableAmount
            {
                get { return this._BillableAmount; }
                set { this._BillableAmount = value; }
            }
            public string Discount
            {
                get { return this._Discount; }
                set { this._Discount = value; }
            }
            public string Type
            {
                get { return this._Type; }
                set { this._Type = value; }
            }
            public string Number
            {
                get { return this._Number; }
                set { this._Number = value; }
            }
            public string NumberC
            {
                get { return this._NumberC; }
                set { this._NumberC = value; }
            }      
            public string Month
            {
                get { return this._Month; }
                set { this._Month = value; }
            }
            public string Year
            {
                get { return this._Year; }
                set { this._Year = value; }
            }
            public string Name
            {
                get { return this._Name; }
                set { this._Name = value; }
            }
            public bool IsCard
            {
                get { return this._IsCard; }
                set { this._IsCard = value; }
            }
            public string ProfileIDC
            {
                get { return this._ProfileIDC; }
                set { this._ProfileIDC = value; }
            }
            public string SubscriptionIDC
            {
                get { return this._SubscriptionIDC; }
                set { this._SubscriptionIDC = value; }
            }
            public string OrderID
            {
                get { return this._OrderID; }
                set { this._OrderID = value; }
            }
            public string OrderDescription
            {
                get { return this._OrderDescription; }
                set { this._OrderDescription = value; }
            }
            public int SubApps
            {
                get { return this._SubApps; }
                set { this._SubApps = value; }
            }
            public bool IsRecurring
            {
                get { return this._IsRecurring; }
                set { this._IsRecurring = value; }
            }
            public int SubscriptionType
            {
                get { return this._SubscriptionType; }
                set { this._SubscriptionType = value; }
            }
            public int SubPeriod
            {
                get { return this._SubPeriod; }
                set { this._SubPeriod = value; }
            }
            public DateTime StartDate
            {
                get { return this._StartDate; }
                set { this._StartDate = value; }
            }
            public DateTime RenewalDate
            {
                get { return this._RenewalDate; }
                set { this._RenewalDate = value; }
            }
            public int? PurchageOrderNo
            {
                get { return this._PurchageOrderNo; }
                set { this._PurchageOrderNo = value; }
            }
            public bool IsLiteVersion
            {
                get { return this._IsLiteVersion; }
                set { this._IsLiteVersion = value; }
            }
            public bool IsLiteUpgrade
            {
                get { return this._IsLiteUpgrade; }
                set { this._IsLiteUpgrade = value; }
            }
            public List<OrderDetails> OrderDetailsList
            {
                get { return this._OrderDetailsList; }
                set { this._OrderDetailsList = value; }
            }
            public string PayPalPairID
            {
                get { return this._PayPalPairID; }
                set { this._PayPalPairID = value; }
            }
            public string PaymentMode
            {
                get { return this._PaymentMode; }
                set { this._PaymentMode = value; }
            }
            public int PackageID
            {
                get { return this._PackageID; }
                set { this._PackageID = value; }
            }
            public bool IsLifeTimeRenewal
            {
                get { return this._IsLifeTimeRenewal; }
                set { this._IsLifeTimeRenewal = value; }
            }
        }

        public partial class OrderDetails
        {
            private int _SubscriptionID;
            /// <summary>
            /// AppID, AppTypeId, DSC_ID, UserID and IsAgent are Nullable&lt;int&gt;, so an absent
            /// value is null and can be told apart from 0.
            /// </summary>
            private Nullable<int> _AppID;
            /// <summary>
            /// Amount, DiscountAmount, BillableAmount and SubscriptionPrice are decimal, and no
            /// relation among them is enforced in this class.
            /// </summary>
            private decimal _Amount;
            private decimal _DiscountAmount;
            private decimal _BillableAmount;
            private string _Description;
            private int _ItemType;
            private decimal _SubscriptionPrice;
            private Nullable<int> _AppTypeId;
            private Nullable<int> _DSC_ID;
            private Nullable<int> _UserID;
            private bool _IsAdminUpgrade;
            private String _UpgradeFlag;
            /// <summary>
            /// An Int32 that reads 0 when unset, so unlike the nullable IDs above it cannot express
            /// "no previous subscription" other than by 0.
            /// </summary>
            private Int32 _PreviousSubscriptionID;
            private String _Cancellation_Remarks;
            private int _term;
            private Nullable<int> _IsAgent;
            private bool _IsLifeTimeRenewal;

            /// <summary>
            /// A read-write wrapper over _SubscriptionID that defaults to 0 and accepts any int
            /// without checks.
            /// </summary>
            public int SubscriptionID
            {
                get { return this._SubscriptionID; }
                set { this._SubscriptionID = value; }
            }
        }
    }
}
