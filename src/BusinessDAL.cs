/*
 * Wraps a set of SQL Server stored procedures behind static methods. Each method borrows a
 * connection from the ConnectionManager singleton, builds a stored-procedure command with named
 * parameters, and fills a new DataTable through a SqlDataAdapter. Read methods hand that table
 * straight back to the caller. Write methods instead read the first cell of the first row and
 * convert it to an int or a string. Every method releases the connection in a finally block, and
 * any failure is rethrown as a plain Exception that carries only the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    /// <summary>
    /// Data access layer to talk to the database to advertiser related stuff       
    /// </summary>

    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        /// Static, so one object is shared across the whole process. It has no initializer, so it
        /// holds null until some code assigns it.
        /// </summary>
        private static object syncLock;

        /// <summary>
        /// Validates Invitations
        /// </summary>
        /// <param name="profileid">int profileid</param>
        /// <param name="email">email</param>
        /// <returns>DataTable</returns> 
        public static DataTable Validategtabinvitations(int profileid, string email)
        {
            // A fresh table is created on each call and handed to the caller, who owns it from
            // then on. Nothing is cached between calls, so two calls with the same arguments make
            // two round trips.
            DataTable usertable = new DataTable();
            // Taken before the try so that the finally block can release it. If GetSQLConnection
            // itself throws, the try is never entered and no release is attempted.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The command text is a procedure name, not SQL. With CommandType.StoredProcedure
                // set, SqlClient calls the procedure directly and binds every parameter by its
                // name.
                SqlCommand sqlcommand = new SqlCommand("usp_validategtabinvitation", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the argument: the int goes as int, and the
                // string goes as nvarchar sized to its value. A null email becomes a parameter
                // with no value, which SQL Server treats as not supplied. The procedure's default
                // then applies, or the call fails if it has none.
                sqlcommand.Parameters.AddWithValue("@profileID", profileid);
                sqlcommand.Parameters.AddWithValue("@email", email);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // Fill opens the connection itself if it is closed, and closes it again
                // afterwards. Only the first result set lands in this table. When no rows come
                // back the table is empty but not null, so callers should test Rows.Count.
                da.Fill(usertable);
                return usertable;
            }
            catch (Exception ex)
            {
                // Wrapping in a new Exception keeps only the message text. The original type (for
                // example SqlException with its error number), the inner exception and the stack
                // trace are all dropped, so callers can only catch Exception and read Message.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on both the return path and the rethrow path. The borrowed connection
                // therefore goes back to the manager once per call, whatever happens inside the
                // try.
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        /// Validates Affinvitations
        /// </summary>
        /// <param name="profileid">int profileid</param>
        /// <param name="email">email</param>
        /// <returns></returns>        
        public static DataTable Validateaffinvitations(int profileid, string email)
        {
            DataTable usertable = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Same flow as Validategtabinvitations: the profile id and email go to a different
                // procedure, and the filled table is returned unchanged.
                SqlCommand sqlcommand = new SqlCommand("usp_validateaffinvitation", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@profileID", profileid);
                sqlcommand.Parameters.AddWithValue("@email", email);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(usertable);
                return usertable;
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
        /// This method is to Get reviews by review id.
        /// </summary>
        /// <param name="reviewid">The reviewid value</param>
        /// <returns></returns>       
        public static DataTable GetReviewsbyreviewid(int reviewid)
        {
            DataTable profiletable = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The columns in the result are whatever the procedure selects; this method adds
                // no schema of its own. Callers must index columns by the names the procedure
                // returns.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetProfileReviewsbyReviewID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ReviewID", reviewid);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(profiletable);
                return profiletable;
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
        /// This method is to Get invitations count.
        /// </summary>
        /// <param name="userid">The user id value</param>
        /// <returns></returns>        
        public static DataTable GetAffinvcount(int userid)
        {
            // The name "validate" only sets TableName on the returned table; Fill does not use it
            // to pick rows. Several methods here use that same name, so two of their results
            // cannot go into one DataSet without renaming one first. DataTableCollection rejects a
            // duplicate name with DuplicateNameException.
            DataTable usertable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The only input is the user id. The count columns in the result come from the
                // procedure.
                SqlCommand sqlcommand = new SqlCommand("Usp_Getinvitationscount", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@userid", userid);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(usertable);
                return usertable;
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
        /// This method is to Get subscription types
        /// </summary>
        /// <param name="subtype">The subtype value</param>
        /// <returns></returns>        
        public static DataTable GetSubscriptionsbyType(int subtype)
        {
            DataTable usertable = new DataTable("subtypes");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetSubscriptionDetails", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // The int subtype is passed to @typeID as-is. No range check is done here, so 0 or
                // a negative value reaches the procedure unchanged.
                sqlcommand.Parameters.AddWithValue("@typeID", subtype);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(usertable);
                return usertable;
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
        /// This method is to Get order subscription
        /// </summary>
        /// <param name="profileID">The profileID value</param>
        /// <returns></returns>        
        public static DataTable GetOrderSubscriptionByProfileID(int profileID)
        {
            // Shares the TableName "subtypes" with GetSubscriptionsbyType, so the DataSet naming
            // rule noted for "validate" applies to this pair too.
            DataTable usertable = new DataTable("subtypes");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetOrderSubscriptionByProfileID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // A profile id is sent under @ProfileID, and the rows describing its order
                // subscription come back as the procedure shapes them.
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(usertable);
                return usertable;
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
        /// Inserts Values into database
        /// </summary>
        /// <param name="username">Request data as username</param>
        /// <param name="password">Request data as password</param>
        /// <param name="email">Request data as email</param>
        /// <param name="firstname">Request data as firstname</param>
        /// <param name="lastname">Request data as lastname</param>
        /// <param name="pswdQ1">Request data as pswdQ1</param>
        /// <param name="pswdA1">Request data as pswdA1</param>
        /// <param name="pswdQ2">Request data as pswdQ2</param>
        /// <param name="pswdA2">Request data as pswdA2</param>
        /// <param name="roleId">Request data as int roleId</param>
        /// <param name="isActive">Request data as isActive</param>
        /// <param name="addr1">Request data as addr1</param>
        /// <param name="addr2">Request data as addr2</param>
        /// <param name="city">Request data as city</param>
        /// <param name="state">Request data as state</param>
        /// <param name="country">Request data as country</param>
        /// <param name="zipcode">Request data as zipcode</param>
        /// <param name="phone">Request data as phone</param>
        /// <param name="status">Request data as status</param>
        /// <param name="userid">Request data as userid</param>
        /// <param name="isFree">Request data as isFree</param>        
        /// <returns>int</returns>
        public static int AddBusinessUser(string username, string password, string email, string firstname, string lastname, string pswdQ1, string pswdA1, string pswdQ2, string pswdA2, int roleId, bool isActive, string addr1, string addr2, string city, string state, string country, string zipcode, string phone, int userid, string status, bool isFree)
        {
            // Serves only to capture what the procedure selects. The method returns a value read
            // from it, not the table itself.
            DataTable dbTable = new DataTable("business");
            // Stays 0 until the read below succeeds. On any failure the method throws rather than
            // returning this default.
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // All 21 arguments are forwarded one-to-one. This method validates none of them,
                // so empty strings, nulls and out-of-range ids all reach the procedure unchanged,
                // and the procedure decides what to do with @UserID.
                SqlCommand sqlcommand = new SqlCommand("usp_ManageUser", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@UserName", username);
                // The password and the security answers below are passed through exactly as the
                // caller supplies them. This method applies no transformation, so their form is
                // whatever the calling layer produced.
                sqlcommand.Parameters.AddWithValue("@Password", password);
                sqlcommand.Parameters.AddWithValue("@Email", email);
                sqlcommand.Parameters.AddWithValue("@FirstName", firstname);
                sqlcommand.Parameters.AddWithValue("@LastName", lastname);
                sqlcommand.Parameters.AddWithValue("@PswdQ1", pswdQ1);
                sqlcommand.Parameters.AddWithValue("@PswdA1", pswdA1);
                sqlcommand.Parameters.AddWithValue("@PswdQ2", pswdQ2);
                sqlcommand.Parameters.AddWithValue("@PswdA2", pswdA2);
                sqlcommand.Parameters.AddWithValue("@RoleId", roleId);
                // A bool maps to SQL bit: true sends 1 and false sends 0. The same holds for
                // @IsFree below.
                sqlcommand.Parameters.AddWithValue("@IsActive", isActive);
                sqlcommand.Parameters.AddWithValue("@Address1", addr1);
                sqlcommand.Parameters.AddWithValue("@Address2", addr2);
                sqlcommand.Parameters.AddWithValue("@City", city);
                sqlcommand.Parameters.AddWithValue("@State", state);
                sqlcommand.Parameters.AddWithValue("@Country", country);
                // For stored procedures, parameters bind by name, not position. The order of these
                // Add calls (here @status comes before @ZipCode) does not affect which value
                // reaches which procedure parameter.
                sqlcommand.Parameters.AddWithValue("@status", status);
                sqlcommand.Parameters.AddWithValue("@ZipCode", zipcode);
                sqlcommand.Parameters.AddWithValue("@Phone", phone);
                sqlcommand.Parameters.AddWithValue("@UserID", userid);
                sqlcommand.Parameters.AddWithValue("@IsFree", isFree);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // Reads column 0 of row 0. If the procedure selects no rows, Rows[0] throws
                    // IndexOutOfRangeException, and the catch turns it into a plain Exception. A
                    // DBNull cell makes Convert.ToInt32 throw InvalidCastException the same way. A
                    // decimal 12.0 becomes 12, and 2.5 rounds to even, giving 2.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// This method is to Delete profile subscription order
        /// </summary>
        /// <param name="orderID">The orderID value</param>        
        /// <returns>int value</returns>
        public static int DeleteSubscriptionOrder(int orderID)
        {
            DataTable dbTable = new DataTable("business");
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Only @OrderID is sent. What gets deleted or kept is decided entirely by the
                // procedure.
                SqlCommand sqlcommand = new SqlCommand("usp_DeleteProfileSubscriptionOrder", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@OrderID", orderID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // Fill is what executes the procedure here. An error raised inside the procedure
                // surfaces from this call and is rethrown by the catch with its message only.
                da.Fill(dbTable);
                return resultInt;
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
        /// Validates the values of users
        /// </summary>
        /// <param name="username">Request data as username</param>
        /// <param name="password">Request data as password</param>
        /// <returns>DataTable</returns>
        public static DataTable ValidateUser(string username, string password)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_ValidateUser", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // Username and password travel as separate parameters rather than being spliced
                // into SQL text. Quote characters or keywords inside them are therefore passed as
                // data values.
                sqlcommand.Parameters.AddWithValue("@username", username);
                sqlcommand.Parameters.AddWithValue("@password", password);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                // Returned as filled. This method gives no match flag of its own, so callers
                // decide from the rows whether the credentials were accepted; an empty table is a
                // possible outcome.
                return dbTable;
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
        /// This method is to Get Main Industry Categories
        /// </summary> 
        /// <returns></returns>        
        public static DataTable GetAllMainIndustryCategories()
        {
            DataTable categorytable = new DataTable("indus");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Takes no parameters, so every call sends an identical request. Because nothing
                // is cached, each call is a full round trip.
                SqlCommand sqlcommand = new SqlCommand("usp_GetMainIndustryCategories", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(categorytable);
                return categorytable;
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
        /// Gets the user details for the given user ID
        /// </summary>                
        /// <param name="userID">Request data as userID</param>        
        /// <returns>DataTable</returns>
        public static DataTable GetUserDetailsByUserID(int userID)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetUserDetailsByUserID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // The user id is the only filter sent. The shape of the returned row or rows comes
                // from the procedure.
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// Inserts business profile information
        /// </summary>
        /// <param name="buzname">Request data as buzname</param>
        /// <param name="websitename">Request data as websitename</param>
        /// <param name="email">Request data as email</param>
        /// <param name="description">Request data as description</param>
        /// <param name="address1">Request data as address1</param>
        /// <param name="address2">Request data as address2</param>
        /// <param name="city">Request data as city</param>
        /// <param name="state">Request data as state</param>
        /// <param name="country">Request data as country</param>
        /// <param name="categories">Request data as categories</param>
        /// <param name="isActive">Request data as isActive</param>
        /// <param name="zipcode">Request data as zipcode</param>
        /// <param name="phone1">Request data as phone1</param>
        /// <param name="searchindustries">string searchindustries</param>
        /// <param name="searchcities">Request data as searchcities</param>
        /// <param name="searchstates">Request data as searchstates</param>
        /// <param name="status">Request data as status</param>
        /// <param name="membership">Request data as membership</param>
        /// <param name="userid">Request data as userid</param>
        /// <param name="profileid">Request data as int profileid</param>
        /// <param name="verificationtype">Request data  as verificationtype</param>
        /// <param name="id">Request data as int id</param>
        /// <returns>int static value</returns>
        public static int AddBusinessProfile(string buzname, string websitename, string email, string description, string address1, string address2, string city, string state, string country, string categories, bool isActive, string zipcode, string phone1, string searchindustries, string searchcities, string searchstates, string status, int membership, int userid, int profileid, string verificationtype, int id)
        {
            DataTable dbTable = new DataTable("business");
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // All 22 arguments are forwarded. The mapping is not always name-for-name: buzname
                // goes to @Profilename and searchindustries to @Catlistvals.
                SqlCommand sqlcommand = new SqlCommand("usp_ManageBusinessProfile1", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@Profilename", buzname);
                sqlcommand.Parameters.AddWithValue("@Websitename", websitename);
                sqlcommand.Parameters.AddWithValue("@Email", email);
                sqlcommand.Parameters.AddWithValue("@description", description);
                sqlcommand.Parameters.AddWithValue("@address1", address1);
                sqlcommand.Parameters.AddWithValue("@address2", address2);
                sqlcommand.Parameters.AddWithValue("@City", city);
                sqlcommand.Parameters.AddWithValue("@State", state);
                sqlcommand.Parameters.AddWithValue("@Country", country);
                sqlcommand.Parameters.AddWithValue("@Categories", categories);
                // searchindustries and categories are both strings sent under different
                // parameters. If a call site swaps them, nothing here catches it.
                sqlcommand.Parameters.AddWithValue("@Catlistvals", searchindustries);
                sqlcommand.Parameters.AddWithValue("@ZipCode", zipcode);
                sqlcommand.Parameters.AddWithValue("@phone1", phone1);
                sqlcommand.Parameters.AddWithValue("@Searchcities", searchcities);
                sqlcommand.Parameters.AddWithValue("@SearchStates", searchstates);
                sqlcommand.Parameters.AddWithValue("@status", status);
                // membership, userid, profileid and id are all ints. The signature orders them
                // userid, profileid, then verificationtype and id, so an argument-order slip at a
                // call site still compiles.
                sqlcommand.Parameters.AddWithValue("@membership", membership);
                sqlcommand.Parameters.AddWithValue("@UserID", userid);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileid);
                sqlcommand.Parameters.AddWithValue("@IsActive", isActive);
                sqlcommand.Parameters.AddWithValue("@Verificationtype", verificationtype);
                sqlcommand.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // Same first-cell read as in AddBusinessUser. An empty result or a DBNull cell
                    // throws, and the caller sees a plain Exception.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// Gets the business profile details for the given profile ID. 
        /// </summary>                
        /// <param name="profileID">Request data as profileID</param>        
        /// <returns>DataTable</returns>
        public static DataTable GetProfileDetailsByProfileID(int profileID)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetBusinessProfileByID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // Looks up by profile id under @ProfileID and returns whatever columns the
                // procedure selects.
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is to Get Subscriptions By Name 
        /// </summary>
        /// <param name="subname">The subname value</param>
        /// <returns></returns>        
        public static DataTable GetSubscriptionDetailsByName(string subname)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetSubscriptionByName", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // The name is sent as nvarchar sized to its length. Whether matching ignores case
                // follows the database collation, not this code.
                sqlcommand.Parameters.AddWithValue("@Subname", subname);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is to Get Discount Details By Code
        /// </summary>
        /// <param name="discCode">The discCode value</param>
        /// <returns></returns>        
        public static DataTable GetDiscountDetailsByCode(string discCode)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetDiscountDetails", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // A null discCode is sent as not supplied, while an empty string is sent as an
                // empty nvarchar value. The procedure sees these as two different inputs.
                sqlcommand.Parameters.AddWithValue("@DiscCode", discCode);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is add business profile order
        /// </summary>
        /// <param name="userID">The userid value</param>        
        /// <returns>int value</returns>
        public static int AddBusinessProfileOrder(int profileID, int userID, int subscribeID, decimal price, decimal ecitiescost, decimal einduscost, string discCode, decimal discamt, decimal totalamt, decimal taxamt, decimal billableamt, int period, string startdate, string enddate, string address1, string address2, string city, string state, string zipcode, string country, string ptype, string ccnumber, string ccfirstname, string cclastname, int ccmonth, int ccyear, string ccvv, string cType, bool isRecurring)
        {
            DataTable dbTable = new DataTable("business");
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // 29 arguments map one-to-one onto 29 parameters. Price, extra costs, discount,
                // tax, total and billable amount are all passed separately; this method computes
                // none of them and does not check that they agree.
                SqlCommand sqlcommand = new SqlCommand("usp_AddBusinessProfileOrder", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                // subscribeID binds to @SubcribeID. The name must match the procedure's declared
                // parameter exactly, or SQL Server rejects the call, so keep this spelling in step
                // with the procedure.
                sqlcommand.Parameters.AddWithValue("@SubcribeID", subscribeID);
                // Decimal amounts go as SQL decimal with their scale taken from the value, so
                // 19.50m keeps its two decimal places. No rounding happens in this method.
                sqlcommand.Parameters.AddWithValue("@Price", price);
                sqlcommand.Parameters.AddWithValue("@Ecitycost", ecitiescost);
                sqlcommand.Parameters.AddWithValue("@EInduscost", einduscost);
                sqlcommand.Parameters.AddWithValue("@DiscCode", discCode);
                sqlcommand.Parameters.AddWithValue("@DiscAmount", discamt);
                sqlcommand.Parameters.AddWithValue("@totalamount", totalamt);
                sqlcommand.Parameters.AddWithValue("@Tax", taxamt);
                sqlcommand.Parameters.AddWithValue("@billAmount", billableamt);
                // period is an int forwarded as-is. How it relates to the start and end dates is
                // left to the procedure.
                sqlcommand.Parameters.AddWithValue("@period", period);
                // Start and end dates are strings, not DateTime. If the procedure declares them as
                // dates, SQL Server converts them under its own date-format settings. A string it
                // cannot parse fails there and reaches the caller as an Exception.
                sqlcommand.Parameters.AddWithValue("@startdate", startdate);
                sqlcommand.Parameters.AddWithValue("@enddate", enddate);
                sqlcommand.Parameters.AddWithValue("@address1", address1);
                sqlcommand.Parameters.AddWithValue("@address2", address2);
                sqlcommand.Parameters.AddWithValue("@City", city);
                // state binds to @statename here, unlike the @State used by the profile methods.
                sqlcommand.Parameters.AddWithValue("@statename", state);
                sqlcommand.Parameters.AddWithValue("@ZipCode", zipcode);
                sqlcommand.Parameters.AddWithValue("@Country", country);
                sqlcommand.Parameters.AddWithValue("@ptype", ptype);
                // Card number, holder names, expiry and verification value are forwarded exactly
                // as given. This method neither validates nor alters them.
                sqlcommand.Parameters.AddWithValue("@ccnumber", ccnumber);
                sqlcommand.Parameters.AddWithValue("@ccfirstname", ccfirstname);
                sqlcommand.Parameters.AddWithValue("@cclastname", cclastname);
                // ccmonth and ccyear are ints, so a month typed as 03 arrives as 3. No 1-to-12
                // range check is applied here.
                sqlcommand.Parameters.AddWithValue("@ccmonth", ccmonth);
                sqlcommand.Parameters.AddWithValue("@ccyear", ccyear);
                sqlcommand.Parameters.AddWithValue("@CCVV", ccvv);
                sqlcommand.Parameters.AddWithValue("@CType", cType);
                sqlcommand.Parameters.AddWithValue("@IsRecurring", isRecurring);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // Same first-cell read. The int returned comes from whatever the procedure
                    // selects first, and an empty result throws instead of returning 0.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// This method is Update Business Profile Status
        /// </summary>
        /// <param name="isActive">The isActive value</param>        
        /// <returns>int value</returns>
        public static int UpdateBusinessProfileStatus(int orderID, int profileID, int userID, bool isActive, string strresponse)
        {
            DataTable dbTable = new DataTable("business");
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Order, profile and user ids go together with the active flag. Nothing here
                // checks that the three ids belong together; that is up to the caller and the
                // procedure.
                SqlCommand sqlcommand = new SqlCommand("usp_UpDateBusinessProfileOrderStatus", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@OrderID", orderID);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                sqlcommand.Parameters.AddWithValue("@Isactive", isActive);
                // strresponse goes as nvarchar sized to its length. A null value is sent as not
                // supplied.
                sqlcommand.Parameters.AddWithValue("@Responsestr", strresponse);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // Reads the first cell as the method's int result. An empty result or DBNull
                    // throws and is rethrown as a plain Exception.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// This method is Update into profile stats
        /// </summary>
        /// <param name="profileID">The profileID value</param>           
        /// <returns>int value</returns>
        public static int UpdateViewProfileStats(string ipaddress, int profileID, string sesID)
        {
            DataTable dbTable = new DataTable("business");
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Calls an insert procedure with the visitor's IP address, profile id and session
                // id. This method does no de-duplication, so each call sends one more set of
                // values.
                SqlCommand sqlcommand = new SqlCommand("usp_InsertProfileStats", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@IPAddress", ipaddress);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                // sesID is a free-form string passed as given. An empty string and null reach the
                // procedure differently: the first as an empty value, the second as not supplied.
                sqlcommand.Parameters.AddWithValue("@sesID", sesID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // The int result is the first cell the procedure selects. An empty result
                    // throws rather than yielding 0.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// This method is to Get Profile order By ID
        /// </summary>
        /// <param name="orderID">The orderID value</param>
        /// <returns></returns>        
        public static DataTable GetProfileOrderByID(int orderID)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetProfileOrderByID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // Fetches by order id and returns the table untouched; callers read its columns by
                // name.
                sqlcommand.Parameters.AddWithValue("@OrderID", orderID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is to Cancel The Business Registraion By Order ID
        /// </summary>
        /// <param name="orderID">The orderID value</param> 
        /// <returns>int value</returns>
        public static int CancelBusinessRegistraionByID(int orderID)
        {
            int resultInt = 0;
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Sends only the order id to the cancellation procedure. Which related rows change
                // is decided there.
                SqlCommand sqlcommand = new SqlCommand("usp_CancelBusinessRegistrationByID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@OrderID", orderID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // Same first-cell read as the other int-returning methods. No rows or a DBNull
                    // cell ends in a plain Exception.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// Returns the business profile based
        /// on the userID specified       
        /// </summary>
        /// <param name="userID">Request data as userID</param>        
        /// <returns>DataTable</returns>
        public static DataTable GetBusinessProfileByUserID(int userID)
        {
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetBusinessProfileByUserID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // The user id is the only filter. A user with several profiles may yield several
                // rows, as the procedure decides; the method returns them all.
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is to Get business profile affiliates
        /// </summary>
        /// <param name="top5Flag">The top5Flag value</param>        
        /// <param name="profileID">The profileID value</param>        
        /// <returns></returns>        
        public static DataTable GetBusinessAffiliates(bool top5Flag, int profileID)
        {
            DataTable dbTable = new DataTable("aff");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetProfileAffiliates", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // top5Flag is sent as bit, 1 or 0. Any row limiting it implies is applied by the
                // procedure, not here.
                sqlcommand.Parameters.AddWithValue("@top5flag", top5Flag);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is to Get business profile links
        /// </summary>
        /// <param name="top5Flag">The top5Flag value</param>        
        /// <param name="profileID">The profileID value</param>        
        /// <returns></returns>        
        public static DataTable GetBusinessLinks(bool top5Flag, int profileID)
        {
            DataTable dbTable = new DataTable("links");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Matches GetBusinessAffiliates parameter for parameter. Only the procedure name
                // and the TableName "links" differ.
                SqlCommand sqlcommand = new SqlCommand("usp_GetProfileBusinessLinks", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@top5flag", top5Flag);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                return dbTable;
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
        /// This method is to Get Profile Name By ProfileID
        /// </summary>
        /// <param name="profileID">The profileID value</param>
        /// <returns>string</returns>        
        public static string GetBusinessNameByProfileID(int profileID)
        {
            // Returned unchanged when the result has no rows. Callers therefore get string.Empty,
            // never null, from this method.
            string resultStr = string.Empty;
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetProfileNameByProfileID", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                // Unlike the int-returning methods, this checks Rows.Count first. An empty result
                // returns string.Empty instead of throwing.
                if (dbTable != null && dbTable.Rows.Count > 0)
                {
                    // Convert.ToString turns a DBNull cell into an empty string, so a null name
                    // and a missing row look the same to callers. A non-string cell such as the
                    // int 42 comes back as "42".
                    resultStr = Convert.ToString(dbTable.Rows[0][0]);
                }
                return resultStr;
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
        /// Updates Business profile details
        /// </summary>
        /// <param name="buzname">Request data as buzname</param>
        /// <param name="description">Request data as description</param>
        /// <param name="contactname">Request data as contactname</param>
        /// <param name="bdays">Request data as bdays</param>
        /// <param name="bhours">Request data as bhours</param>
        /// <param name="address1">Request data as address1</param>
        /// <param name="address2">Request data as address2</param>
        /// <param name="city">Request data as city</param>
        /// <param name="state">Request data as state</param>
        /// <param name="zipcode">Request data as zipcode</param>
        /// <param name="phone1">Request data as phone1</param>
        /// <param name="extection">Request data as extection</param>
        /// <param name="fax">Request data as fax</param>
        /// <param name="userid">Request data as userid</param>
        /// <param name="profileid">Request data as int profileid</param>        
        /// <returns>int static value</returns>
        public static int UpdateBusinessProfileDetails(string buzname, string description, string contactname, string bdays, string bhours, string address1, string address2, string city, string state, string zipcode, string phone1, string extection, string fax, int userid, int profileid)
        {
            DataTable dbTable = new DataTable("business");
            int resultInt = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Forwards 15 arguments. Country, email and website are not among them, unlike
                // AddBusinessProfile, so this call cannot change those values.
                SqlCommand sqlcommand = new SqlCommand("usp_UpdateBusinessProfile", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@Profilename", buzname);
                sqlcommand.Parameters.AddWithValue("@description", description);
                sqlcommand.Parameters.AddWithValue("@contactname", contactname);
                // Business days and hours are plain strings. Their format is whatever the caller
                // builds and the procedure accepts.
                sqlcommand.Parameters.AddWithValue("@Bdays", bdays);
                sqlcommand.Parameters.AddWithValue("@Bhours", bhours);
                sqlcommand.Parameters.AddWithValue("@address1", address1);
                sqlcommand.Parameters.AddWithValue("@address2", address2);
                sqlcommand.Parameters.AddWithValue("@City", city);
                sqlcommand.Parameters.AddWithValue("@State", state);
                sqlcommand.Parameters.AddWithValue("@ZipCode", zipcode);
                sqlcommand.Parameters.AddWithValue("@phone1", phone1);
                // extection binds to @extenction. The name must match the procedure's declaration
                // exactly, so keep it as written.
                sqlcommand.Parameters.AddWithValue("@extenction", extection);
                sqlcommand.Parameters.AddWithValue("@fax", fax);
                sqlcommand.Parameters.AddWithValue("@UserID", userid);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileid);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null)
                {
                    // The first cell becomes the int result. An empty result or DBNull throws
                    // through the catch.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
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
        /// This method is Update Business Profile Logo
        /// </summary>
        /// <param name="profileID">The profileID value</param>        
        /// <returns>int value</returns>
        public static int UpdateBusinessProfileLogo(string logopath, int profileID, int userID, int id)
        {
            // Stays 0 when the procedure returns no rows, because the guard below checks
            // Rows.Count. A return of 0 can therefore mean either an empty result or a first cell
            // that really holds 0.
            int resultInt = 0;
            DataTable dbTable = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_UpdateBusinessLogo", conn);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // Only the path text is sent. This method neither reads nor writes the file it
                // names.
                sqlcommand.Parameters.AddWithValue("@LogoPath", logopath);
                sqlcommand.Parameters.AddWithValue("@ProfileID", profileID);
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                // id is forwarded as @ID alongside the profile and user ids, as in
                // AddBusinessProfile.
                sqlcommand.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                da.Fill(dbTable);
                if (dbTable != null && dbTable.Rows.Count > 0)
                {
                    // The empty case is handled, but a DBNull first cell still makes
                    // Convert.ToInt32 throw InvalidCastException, which the catch rethrows as a
                    // plain Exception.
                    resultInt = Convert.ToInt32(dbTable.Rows[0][0]);
                }
                return resultInt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Releases the connection on every path, including the empty-result return above.
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
    }
}
