/*
 * Reads and writes profile, sender-blocking, time-zone, subscription, billing, order and store
 * data by calling SQL Server stored procedures through static methods of the partial BusinessDAL
 * class. Every method follows one pattern: borrow a connection from the ConnectionManager
 * singleton, build a StoredProcedure command, bind each argument by parameter name, run it, and
 * give the connection back in a finally block. Lookups fill a DataTable or DataSet through
 * SqlDataAdapter, status and id calls turn ExecuteScalar's first column into an int or string, and
 * plain writes use ExecuteNonQuery. The only state the methods share is that connection manager,
 * and no method here relies on another having been called first. Any failure inside a method
 * reaches the caller as a plain Exception that carries only the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    /// <summary>
    /// This class handles DAL class
    /// </summary>
    public partial class BusinessDAL:DataAccess
    {
        #region parentprofile
        /// <summary>
        /// Returns the first result set of usp_GetParentProfiles for the given search text; how the
        /// text is matched against profiles is decided inside the procedure, not here.
        /// </summary>
        public static DataTable GetParentProfiles(string searchString)
        {
            DataTable dt = new DataTable("profiles");
            // The connection is taken before the try, so if GetSQLConnection itself throws, that
            // exception reaches the caller unwrapped and the finally block, which would release a
            // connection that was never obtained, does not run.
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetParentProfiles", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the .NET value, here nvarchar; a null
                // searchString leaves the parameter with no value, so the procedure falls back to
                // its own default for it or fails if it declares none.
                oCommand.Parameters.AddWithValue("@SearchString", searchString);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                // Fill opens the connection itself if it is closed and puts it back in its earlier
                // state, and a search with no matches yields an empty table with the result's
                // columns rather than null.
                dataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                // Wrapping in a new Exception keeps only the message, so callers cannot catch
                // SqlException or read its error number or inner exception; every method in this
                // class rethrows the same way.
                throw new Exception(err.Message);
            }
            finally
            {
                // The finally block runs both after the return in the try and after the rethrow,
                // so the connection goes back to the manager on every path once it has been
                // obtained.
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Returns whatever integer usp_CheckParentProfile selects for the given name; the caller
        /// reads it as the existence result, and zero also comes back when the procedure returns no
        /// row.
        /// </summary>
        public static int CheckParentProfileExists(string profileName)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            // This starting value is never returned on failure, because the catch rethrows instead
            // of falling through.
            int profileUser=0;
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_CheckParentProfile", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileName", profileName);

                // ExecuteScalar needs an open connection, so this relies on GetSQLConnection
                // handing one back already open. It reads the first column of the first row: no
                // rows gives null and Convert.ToInt32(null) gives 0, a value of 3 or "3" gives 3,
                // and a DBNull throws InvalidCastException, which reaches the caller as a plain
                // Exception.
                profileUser = Convert.ToInt32(oCommand.ExecuteScalar());
                return profileUser;
                
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }
        #endregion
        
        #region Blocksenders

        /// <summary>
        /// Blocks or unblocks the sender of one message for the given user, with blockFlag choosing
        /// the direction, and returns the integer status selected by
        /// usp_BlockUnBlockMessageSenders, converted as in CheckParentProfileExists.
        /// </summary>
        public static int BlockUnBlockMessageSenders(int messageID, bool blockFlag, int userID)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_BlockUnBlockMessageSenders", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@MessageID", messageID);
                // A bool is sent as a bit, so true arrives as 1 and false as 0.
                oCommand.Parameters.AddWithValue("@BlockFlag", blockFlag);
                oCommand.Parameters.AddWithValue("@UserID", userID);

                status = Convert.ToInt32(oCommand.ExecuteScalar());
                return status;

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }


        }
        
        /// <summary>
        /// Overload that identifies the sender by device and profile and adds a module type,
        /// calling usp_BlockUnBlockMessageSendersnew instead; the two overloads differ in argument
        /// types, so the compiler picks one by signature.
        /// </summary>
        public static int BlockUnBlockMessageSenders(string deviceID, int profileID, bool blockFlag, int userID,string pModuleType)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_BlockUnBlockMessageSendersnew", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                // With CommandType.StoredProcedure the parameters are bound by name, so the order
                // in which they are added here need not match the order the procedure declares
                // them in.
                oCommand.Parameters.AddWithValue("@DeviceID", deviceID);
                oCommand.Parameters.AddWithValue("@ProfileID", profileID);
                oCommand.Parameters.AddWithValue("@UserID", userID);
                oCommand.Parameters.AddWithValue("@BlockFlag", blockFlag);
                // A null pModuleType leaves @ModuleType without a value, so the procedure's
                // default for it is used, or the call fails if the procedure declares none.
                oCommand.Parameters.AddWithValue("@ModuleType", pModuleType);
               

                status = Convert.ToInt32(oCommand.ExecuteScalar());
                return status;

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }


        }
        
        /// <summary>
        /// Same shape and status conversion as the message-ID overload above, but it runs
        /// usp_BlockUnBlockSmartConnectSenders, so the blocking is recorded by that procedure
        /// rather than the message one.
        /// </summary>
        public static int BlockUnBlockSmartConnectSenders(int messageID, bool blockFlag, int userID)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_BlockUnBlockSmartConnectSenders", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@MessageID", messageID);
                oCommand.Parameters.AddWithValue("@BlockFlag", blockFlag);
                oCommand.Parameters.AddWithValue("@UserID", userID);

                status = Convert.ToInt32(oCommand.ExecuteScalar());
                return status;

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }


        }
        
        /// <summary>
        /// Returns a DataSet rather than a DataTable because Fill adds one table per result set the
        /// procedure returns, named Table, Table1 and so on, and callers have to pick them by index
        /// or by that name.
        /// </summary>
        public static DataSet GetBlockedUsers(int profileID)
        {
            DataSet ds = new DataSet();
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetBlockedSenders", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(ds);
                return ds;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        #endregion

        #region TimeZones
        /// <summary>
        /// Returns the rows of usp_GetTimeZonesByCountryName for a country given by name, not by
        /// id; an unknown name gives an empty table.
        /// </summary>
        public static DataTable GetTimeZones(string country)
        {
            DataTable timeZones = new DataTable();
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetTimeZonesByCountryName", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@CountryName", country);
              
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(timeZones);
                return timeZones;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Sets the time-zone id on the profile and returns the text message the procedure selects.
        /// </summary>
        public static string UpdateTimeZoneID(int profileIDfromAJAX, int timeZoneSelectedValue)
        {
            string message = "";
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oCommand = new SqlCommand("usp_UpdateTimeZoneID", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@Profile_ID", profileIDfromAJAX);
                oCommand.Parameters.AddWithValue("@TimeZone_ID", timeZoneSelectedValue);
                // The direct cast requires the first column to be a string: no rows gives null,
                // while a DBNull or a non-string value such as an int throws InvalidCastException,
                // which the catch rewraps.
                message = (string)oCommand.ExecuteScalar();
                return message;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
        }
        #endregion

        #region ProfileSubscriptions By End Dates

        /// <summary>
        /// Returns subscriptions whose dates fall in the given range; whether the bounds are
        /// inclusive and which date column is compared are both decided by the procedure.
        /// </summary>
        public static DataTable GetProfileSubcriptonsByDates(DateTime pStartDate, DateTime pEndDate)
        {
            DataTable profileSubscriptions = new DataTable();
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetProfileSubcriptionsByDates", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                // DateTime values go out as SQL datetime parameters, so any time-of-day part of
                // pStartDate and pEndDate is sent along and not trimmed to midnight here.
                oCommand.Parameters.AddWithValue("@startdate", pStartDate);
                oCommand.Parameters.AddWithValue("@enddate", pEndDate);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(profileSubscriptions);
                return profileSubscriptions;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        #endregion

        #region Default Tabs

        /// <summary>
        /// Returns the default profile tab rows that usp_GetDefaultProfileTabs holds for the given
        /// domain name.
        /// </summary>
        public static DataTable GetDefaultProfileTabNames(string DomainName)
        {

            DataTable defaultProfileTabs = new DataTable();
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetDefaultProfileTabs", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@DomainName", DomainName);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(defaultProfileTabs);
                return defaultProfileTabs;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
        }

        #endregion

        #region Add Upgrade Subscription
        

        /// <summary>
        /// Get the Card Details
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns>DataTable</returns>
        public static DataTable GetAlternateCards(int profileID)
        {
            // Fills one table from usp_GetAlternateCards for the profile; an unknown profile id
            // yields an empty table, not an exception.
            DataTable alternateCardsTable = new DataTable();
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetAlternateCards", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileID", profileID);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(alternateCardsTable);
                return alternateCardsTable;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Get the Details of the perferred Billing and Credit card Info
        /// </summary>
        /// <param name="preferredID"></param>
        /// <returns>DataTable</returns>
        public static DataTable GetExistedPreferredDetails(int preferredID)
        {
            // Looks up the preferred billing and card row by its own preferred id, not by profile
            // id, so callers must already hold that id, for example from a row returned by
            // GetAlternateCards.
            DataTable alternateCardsTable = new DataTable();
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetExistedPreferredDetails", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@PreferredID", preferredID);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(alternateCardsTable);
                return alternateCardsTable;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Stores one payment card with its billing address, linked to a payment profile, customer
        /// subscription, profile and sub-order; nothing is returned, so a caller knows it worked
        /// only by the absence of an exception.
        /// </summary>
        public static void Insert_CC_BillingDetails(string pCCNumber, int pExMonth, int pExYear, bool pIsDefaultCard,
        string pFirstName, string pLastName, string pAddress1, string pAddress2, string pCity, string pState, string pCountry, 
        string pZipcode, long pPayementDetailsID, long pCustomerSubcriptionID, string pCardType, int pProfileID, int pSubOrderID,
        int pCVV)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oCommand = new SqlCommand("usp_Insert_PaymentCard_Details", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                // The card number is passed as a string, so the digits and any leading zeros reach
                // the procedure unchanged.
                oCommand.Parameters.AddWithValue("@CC_Number", pCCNumber);
                oCommand.Parameters.AddWithValue("@Expiration_Month", pExMonth);
                oCommand.Parameters.AddWithValue("@Expiration_Year", pExYear);
                oCommand.Parameters.AddWithValue("@Isdefault", pIsDefaultCard);
                // Parameter names must match the procedure's declarations character for character,
                // including @Firtst_Name; a name the procedure does not declare makes the call
                // fail.
                oCommand.Parameters.AddWithValue("@Firtst_Name", pFirstName);
                oCommand.Parameters.AddWithValue("@LastName", pLastName);
                oCommand.Parameters.AddWithValue("@Address1", pAddress1);
                oCommand.Parameters.AddWithValue("@Address2", pAddress2);
                oCommand.Parameters.AddWithValue("@City", pCity);
                oCommand.Parameters.AddWithValue("@State", pState);
                oCommand.Parameters.AddWithValue("@Country", pCountry);
                oCommand.Parameters.AddWithValue("@Zipcode", pZipcode);
                // The long ids are inferred as bigint parameters, so values above the int range
                // pass through without truncation.
                oCommand.Parameters.AddWithValue("@PaymentProfileID", pPayementDetailsID);
                oCommand.Parameters.AddWithValue("@CustomerSubscriptionID", pCustomerSubcriptionID);
                oCommand.Parameters.AddWithValue("@Card_Type", pCardType);
                oCommand.Parameters.AddWithValue("@ProfileID", pProfileID);
                oCommand.Parameters.AddWithValue("@SubOrderID", pSubOrderID);
                oCommand.Parameters.AddWithValue("@CC_CVV", pCVV);
                // ExecuteNonQuery's affected-row count is ignored, so an insert the procedure
                // skips without raising an error still looks like success.
                oCommand.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
        }
        
        public static DataTable GetSubcription_PaymentCardDetails(int pID)
        {
            DataTable alternateCardsTable = new DataTable();
            SqlConnection tConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oCommand = new SqlCommand("usp_GetPaymentCardDetails", tConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ID", pID);

                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(alternateCardsTable);
                return alternateCardsTable;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(tConnection);
            }
        }


        /// <summary>
        /// Updates the billing name and address for a profile and returns the fixed status 1
        /// whenever the procedure runs without error; a failure never yields 0, it surfaces as an
        /// exception instead.
        /// </summary>
        public static int Update_CC_BillingDetails(string firstName, string lastName, string addressOne, string addressTwo,
                string city, string state, string zipCode, int ProfileID)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            int status=1;
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_UpdateBillingInfo", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@FirstName", firstName);
                oCommand.Parameters.AddWithValue("@LastName", lastName);
                oCommand.Parameters.AddWithValue("@Address1", addressOne);
                oCommand.Parameters.AddWithValue("@Address2", addressTwo);
                oCommand.Parameters.AddWithValue("@City", city);
                oCommand.Parameters.AddWithValue("@State", state);
                oCommand.Parameters.AddWithValue("@ZipCode", zipCode);
                oCommand.Parameters.AddWithValue("@ProfileID", ProfileID);
                oCommand.ExecuteNonQuery();
                // Clearing detaches the parameters from the command once it has run; this line is
                // reached only on success.
                oCommand.Parameters.Clear();

                return status;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Records a custom form request and returns the integer the procedure selects, converted
        /// as in CheckParentProfileExists, so no row gives 0.
        /// </summary>
        public static int Insert_RequestCustomFormDetails(string pDescription, string pRemarks, string pFormType, int pProfileID, int pUserID)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oCommand = new SqlCommand("usp_InsertRequestCustomForms", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@Description", pDescription);
                oCommand.Parameters.AddWithValue("@Remarks", pRemarks);
                oCommand.Parameters.AddWithValue("@FormType", pFormType);
                oCommand.Parameters.AddWithValue("@ProfileID", pProfileID);
                oCommand.Parameters.AddWithValue("@UserID", pUserID);
                return Convert.ToInt32(oCommand.ExecuteScalar()); 
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
        }

        /// <summary>
        /// Inert the user Subcription.
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="userID"></param>
        /// <param name="subPeriod"></param>
        /// <param name="totalAmount"></param>
        /// <param name="discount"></param>
        /// <param name="billable"></param>
        /// <param name="address1"></param>
        /// <param name="address2"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="zipCode"></param>
        /// <param name="country"></param>
        /// <param name="number"></param>
        /// <param name="firstname"></param>
        /// <param name="lastname"></param>
        /// <param name="month"></param>
        /// <param name="year"></param>
        /// <param name="type"></param>
        /// <param name="numberC"></param>
        /// <param name="discountCode"></param>
        /// <param name="isRecurring"></param>
        /// <returns>int</returns>
        public static int InsertUserSubscriptions(int profileID, int userID, int subPeriod, decimal totalAmount,
            decimal discount, decimal billable, string address1, string address2, string city, string state,
            string zipCode, string country, string number, string firstname, string lastname, int month, int year,
            string type, string numberC, string discountCode, bool isRecurring)
        {
            // Creates a subscription for the profile and user with its amounts, billing address
            // and card, and returns the integer usp_InsertUserSubscription selects.
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {

                SqlCommand oCommand = new SqlCommand("Usp_InsertUserSubscription", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileID", profileID);
                oCommand.Parameters.AddWithValue("@UserID", userID);
                oCommand.Parameters.AddWithValue("@Sub_Period", subPeriod);
                // Decimal amounts are sent as SQL decimal with precision and scale inferred from
                // each value, so 19.5 and 19.50 can be sent with different scales, which the
                // procedure's own parameter types then normalize.
                oCommand.Parameters.AddWithValue("@Total_Amount", totalAmount);
                oCommand.Parameters.AddWithValue("@Discount_Amount", discount);
                oCommand.Parameters.AddWithValue("@Billable_Amount", billable);
                oCommand.Parameters.AddWithValue("@Address1", address1);
                oCommand.Parameters.AddWithValue("@Address2", address2);
                oCommand.Parameters.AddWithValue("@City", city);
                oCommand.Parameters.AddWithValue("@State", state);
                oCommand.Parameters.AddWithValue("@Zipcode", zipCode);
                oCommand.Parameters.AddWithValue("@Country", country);
                // The number argument is sent as the card number and numberC as @CC_CVV further
                // down, so swapping the two arguments at a call site would not be caught here.
                oCommand.Parameters.AddWithValue("@CC_Number", number);
                oCommand.Parameters.AddWithValue("@CC_FirstName", firstname);
                oCommand.Parameters.AddWithValue("@CC_LastName", lastname);
                oCommand.Parameters.AddWithValue("@cc_expire_Month", month);
                oCommand.Parameters.AddWithValue("@cc_expire_year", year);
                oCommand.Parameters.AddWithValue("@CC_CVV", numberC);
                oCommand.Parameters.AddWithValue("@Card_Type", type);
                oCommand.Parameters.AddWithValue("@DiscountCode", discountCode);
                // isRecurring is sent as a bit; any recurring-billing behavior is handled inside
                // the procedure.
                oCommand.Parameters.AddWithValue("@IsRecurring", isRecurring);

                // Converted as in CheckParentProfileExists: no row gives 0 and DBNull throws.
                return Convert.ToInt32(oCommand.ExecuteScalar());
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }
        /// <summary>
        /// Returns store items filtered by category and product type; the table name dtstore only
        /// labels the returned DataTable.
        /// </summary>
        public static DataTable GetStoreItems(string pCategory, string pProductType)
        {
            DataTable dt = new DataTable("dtstore");
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetStoreItems", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@Category", pCategory);
                oCommand.Parameters.AddWithValue("@ProductType", pProductType);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Returns the package types available for a domain name; it reuses the table name dtstore,
        /// which only matters to callers that look tables up by name.
        /// </summary>
        public static DataTable GetPackageTypes(string domainName)
        {
            DataTable dt = new DataTable("dtstore");
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oCommand = new SqlCommand("usp_getPackageTypes", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@DomainName", domainName);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }
        /// <summary>
        /// Insert the user transaction details in to database.
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="userID"></param>
        /// <param name="subOrderID"></param>
        /// <param name="subscrType"></param>
        /// <param name="discount"></param>
        /// <param name="billableAmt"></param>
        /// <param name="totalAmt"></param>
        /// <param name="cUserID"></param>
        /// <param name="subscrPeriod"></param>
        /// <param name="expirationDate"></param>
        /// <param name="description"></param>
        /// <param name="discountCode"></param>
        /// <param name="cnumber"></param>
        /// <param name="cType"></param>
        /// <param name="cexpDate"></param>
        /// <param name="firstName"></param>
        /// <param name="lastName"></param>
        /// <param name="address1"></param>
        /// <param name="address2"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="zipCode"></param>
        /// <returns>int</returns>
        public static int InsertTransaction(int profileID, int userID, int subOrderID, int subscrType, decimal discount,
            decimal billableAmt, decimal totalAmt, int cUserID, int subscrPeriod, DateTime expirationDate,
            string description, string discountCode, string cnumber, string cType, string cexpDate, string firstName,
            string lastName, string address1, string address2, string city, string state, string zipCode, int requestType, 
            int subPeriod, long pPaymentProfileID, long pCustomerSubscriptionID,string purchageOrderNo,string billingPhone,string billingEmail,string salesCode)
        {
            // Records one store transaction with its amounts, card, billing address, contact
            // details and sales code, and returns the integer Usp_InsertStoreTransactionDetails
            // selects.
            SqlConnection tConnection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
               // A blank or whitespace-only sales code becomes null, so @SalesCode gets no value
               // and the procedure's default applies; a code like " AB1 " is sent untrimmed as "
               // AB1 ". A null salesCode throws inside Trim and reaches the caller as a plain
               // Exception.
               salesCode= salesCode.Trim() != "" ? salesCode : null;
                SqlCommand tCommand = new SqlCommand("Usp_InsertStoreTransactionDetails", tConnection);
                tCommand.CommandType = CommandType.StoredProcedure;
                tCommand.Parameters.AddWithValue("@ProfileID", profileID);
                tCommand.Parameters.AddWithValue("@UserID", userID);
                tCommand.Parameters.AddWithValue("@SubOrderID", subOrderID);
                tCommand.Parameters.AddWithValue("@SubscriptionType", subscrType);
                tCommand.Parameters.AddWithValue("@Discount", discount);
                tCommand.Parameters.AddWithValue("@BillableAmt", billableAmt);
                tCommand.Parameters.AddWithValue("@TotalAmt", totalAmt);
                tCommand.Parameters.AddWithValue("@CUserID", cUserID);
                // Both subscrPeriod here and subPeriod further down are sent, as @SubscrPeriod and
                // @SubPeriod, so callers must fill each one for the procedure.
                tCommand.Parameters.AddWithValue("@SubscrPeriod", subscrPeriod);
                tCommand.Parameters.AddWithValue("@ExpirationDate", expirationDate);
                tCommand.Parameters.AddWithValue("@Description", description);
                tCommand.Parameters.AddWithValue("@DiscountCode", discountCode);
                tCommand.Parameters.AddWithValue("@CardNumber", cnumber);
                tCommand.Parameters.AddWithValue("@CardType", cType);
                // The card expiry is passed as caller-formatted text, not as a date, so its format
                // is whatever the procedure expects.
                tCommand.Parameters.AddWithValue("@CardExpiration", cexpDate);
                tCommand.Parameters.AddWithValue("@FirstName", firstName);
                tCommand.Parameters.AddWithValue("@LastName", lastName);
                tCommand.Parameters.AddWithValue("@Address1", address1);
                tCommand.Parameters.AddWithValue("@Address2", address2);
                tCommand.Parameters.AddWithValue("@City", city);
                tCommand.Parameters.AddWithValue("@State", state);
                tCommand.Parameters.AddWithValue("@ZipCode", zipCode);
                tCommand.Parameters.AddWithValue("@RequestType", requestType);
                tCommand.Parameters.AddWithValue("@SubPeriod", subPeriod);
                tCommand.Parameters.AddWithValue("@PaymentProfileID", pPaymentProfileID);
                tCommand.Parameters.AddWithValue("@CustomerSubscriptionID", pCustomerSubscriptionID);
                tCommand.Parameters.AddWithValue("@PurchageOrderNo", purchageOrderNo);
                tCommand.Parameters.AddWithValue("@BillingPhone", billingPhone);
                tCommand.Parameters.AddWithValue("@BillingEmail", billingEmail);
                tCommand.Parameters.AddWithValue("@SalesCode", salesCode);
                // Converted as in CheckParentProfileExists: no row gives 0 and DBNull throws.
                status = Convert.ToInt32(tCommand.ExecuteScalar());
                return status;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(tConnection);
            }

        }


        /// <summary>
        /// Gets the details of the single Affiliates details.
        /// </summary>
        /// <param name="pPID"></param>
        /// <returns>DataTable</returns>
        public static DataTable GetAffilatesInvitationDetailsbyPID(int pPID) 
        {             
            // Returns the affiliate invitation rows that usp_GetAffilatesInvitationDetailsByPID
            // holds for the given PID.
            DataTable dt = new DataTable("dt");
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("usp_GetAffilatesInvitationDetailsByPID", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@PID", pPID);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Inserts the Order Details.
        /// </summary>
        /// <param name="pProfileID"></param>
        /// <param name="pUserID"></param>
        /// <param name="pSubcriptionTypeID"></param>
        /// <param name="pSID"></param>
        /// <param name="pTotalAmount"></param>
        /// <param name="pDiscountAmount"></param>
        /// <param name="pBillableAmount"></param>
        /// <param name="pCreatedDate"></param>
        /// <param name="pCreatedUser"></param>
        /// <param name="pStartDate"></param>
        /// <param name="pRenewalDate"></param>
        /// <param name="pRequestType"></param>
        /// <param name="pSub_SID"></param>
        /// <param name="reqSubApps"></param>
        /// <param name="pPeriod"></param>
        /// <param name="pPromocode"></param>
        /// <param name="isRenewLifeTime"></param>
        /// <returns>int</returns>
        public static int InsertOrderDetails(int pProfileID, int pUserID, int pSubcriptionTypeID, int pSID, decimal pTotalAmount, decimal pDiscountAmount,
        decimal pBillableAmount, DateTime pCreatedDate, int pCreatedUser, DateTime pStartDate, DateTime pRenewalDate, int pRequestType, int? pSub_SID, int? reqSubApps,int pPeriod, string pPromocode,decimal pRenewalCost,bool isRenewLifeTime,int? promoCodeId,string salesCode,int pQuantity=1,int? pPackageID=102,int? pParentOrderDetailsID=null)
        {
            // Inserts one order-detail line and returns the integer usp_InsertOrderDetails
            // selects; the trailing optional arguments default to quantity 1, package id 102 and
            // no parent order detail.
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                // Same normalization as in InsertTransaction: blank becomes null and a null
                // salesCode throws inside Trim.
                salesCode = salesCode.Trim() != "" ? salesCode : null;
                SqlCommand oCommand = new SqlCommand("usp_InsertOrderDetails", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileID", pProfileID);
                oCommand.Parameters.AddWithValue("@UserID", pUserID);
                oCommand.Parameters.AddWithValue("@SubscriptionType_ID", pSubcriptionTypeID);
                oCommand.Parameters.AddWithValue("@Subscription_ID", pSID);
                oCommand.Parameters.AddWithValue("@Total_Amount", pTotalAmount);
                oCommand.Parameters.AddWithValue("@Discount_Amount", pDiscountAmount);
                oCommand.Parameters.AddWithValue("@Billable_Amount", pBillableAmount);
                oCommand.Parameters.AddWithValue("@Created_Date", pCreatedDate);
                oCommand.Parameters.AddWithValue("@Create_User", pCreatedUser);
                oCommand.Parameters.AddWithValue("@Start_Date", pStartDate);
                oCommand.Parameters.AddWithValue("@Renewal_Date", pRenewalDate);
                oCommand.Parameters.AddWithValue("@Request_Type", pRequestType);
                // A null pSub_SID, reqSubApps, promoCodeId, pPackageID or pParentOrderDetailsID
                // leaves that parameter with no value, so the procedure's default is used for it;
                // a non-null value is sent as int.
                oCommand.Parameters.AddWithValue("@Sub_SID", pSub_SID);
                oCommand.Parameters.AddWithValue("@RequestedSubApps", reqSubApps);
                oCommand.Parameters.AddWithValue("@Subscription_Period", pPeriod);
                // A null promo code is sent as an empty string, so @Discount_Code always carries a
                // value even when no code was given.
                oCommand.Parameters.AddWithValue("@Discount_Code", pPromocode==null ? "" : pPromocode);
                oCommand.Parameters.AddWithValue("@Renewal_Cost", pRenewalCost);
                // The lifetime-renewal flag goes out as a bit alongside the renewal cost; how the
                // two combine is decided in the procedure.
                oCommand.Parameters.AddWithValue("@Renewal_LifeTime", isRenewLifeTime);
                oCommand.Parameters.AddWithValue("@PromoCodeId", promoCodeId);
                oCommand.Parameters.AddWithValue("@SalesCode", salesCode);
                oCommand.Parameters.AddWithValue("@Quantity", pQuantity);
                oCommand.Parameters.AddWithValue("@PackageID", pPackageID);
                // Passing an explicit null here sends no parent id, which is the same as leaving
                // the argument out.
                oCommand.Parameters.AddWithValue("@ParentOrderDetailsID", pParentOrderDetailsID);
                // Converted as in CheckParentProfileExists: no row gives 0 and DBNull throws.
                status = Convert.ToInt32(oCommand.ExecuteScalar());
                return status;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }
        
        /// <summary>
        /// Adds an SMS add-on of the given type and quantity to an order-detail line; the
        /// orderDetailsID has to name an existing line, such as one created through
        /// InsertOrderDetails, and nothing is returned.
        /// </summary>
        public static void InsertSMSAddons(int profileID, int cUserID, int orderDetailsID, string smsType, int smsQuantity)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
           
            try
            {
                SqlCommand oCommand = new SqlCommand("usp_InsertSMSAddons", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileID", profileID);
                oCommand.Parameters.AddWithValue("@CUserID", cUserID);
                oCommand.Parameters.AddWithValue("@OrderDetailsID", orderDetailsID);
                oCommand.Parameters.AddWithValue("@SMSType", smsType);
                oCommand.Parameters.AddWithValue("@SMSQuantity", smsQuantity);

                oCommand.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
           

        }

        /// <summary>
        /// Records one payment against an order; both the paid and the pending amount come from the
        /// caller, so this method does no arithmetic between them and a cheque number of null is
        /// sent with no value.
        /// </summary>
        public static void InsertOrderPayment(int orderID, decimal paymentAmount, decimal pendingAmount, string chequeNo, int userID)
        {
             SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            
            try
            {
                SqlCommand oCommand = new SqlCommand("Usp_InsertOrderPayment", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@OrderID", orderID);
                oCommand.Parameters.AddWithValue("@PaymentAmount", paymentAmount);
                oCommand.Parameters.AddWithValue("@PendingAmount", pendingAmount );
                oCommand.Parameters.AddWithValue("@ChequeNo", chequeNo);
                oCommand.Parameters.AddWithValue("@UserID",userID);

                oCommand.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
        }
        
        /// <summary>
        /// Code for Fetch repeat purchase details
        /// </summary>
        /// <param name="subscrID"></param>
        /// <returns>DataTable</returns>
        public static DataTable GetSubscriptionByID(int subscrID)
        {
            // Returns the subscription row for one subscription id into a table named
            // dtsubscription, empty when the id is unknown.
            DataTable dt = new DataTable("dtsubscription");
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oCommand = new SqlCommand("Usp_GetSubscriptionByID", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@SubscriptionID", subscrID);
                SqlDataAdapter dataAdapter = new SqlDataAdapter(oCommand);
                dataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }

        }

        /// <summary>
        /// Runs Usp_UpdateBrandedApp for the profile; the only argument is the profile id, so what
        /// changes is set entirely by the procedure, and the affected-row count is ignored.
        /// </summary>
        public static void UpdateUserBrandedApp(int profileID)
        {
            SqlConnection oConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand oCommand = new SqlCommand("Usp_UpdateBrandedApp", oConnection);
                oCommand.CommandType = CommandType.StoredProcedure;
                oCommand.Parameters.AddWithValue("@ProfileID", profileID);
                oCommand.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oConnection);
            }
        }
        #endregion


    }
}
