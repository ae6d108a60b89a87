/*
 * Wraps SQL Server stored procedures for business profiles, login tracking, tips, affiliate
 * invitations, contacts, contact groups and contact usage as static methods of a partial
 * data-access class. Every method follows one pattern: take a connection from
 * ConnectionManager.Instance, build a StoredProcedure SqlCommand with parameters added by name,
 * then either fill a DataTable, read the first cell of the first row, call ExecuteScalar, or call
 * ExecuteNonQuery. Any failure is rethrown as a plain Exception carrying the original message. A
 * finally block returns the connection to ConnectionManager on success and on failure. The methods
 * shown keep no state of their own between calls.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web.Configuration;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        ///  This function get the values of top 3 review
        /// </summary>
        /// <returns></returns> 
        public static DataTable GetTop3ReviewProfile(int profileid)
        {
            // Hands back every row and column the review procedure yields for the profile. The
            // code adds no row limit, so the count of three depends entirely on the procedure.
            DataTable dt = new DataTable();
            // The connection is taken before the try so the finally block can release this same
            // instance on every way out of the method, including a thrown exception.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_gettop3businessreviews", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR value, so the int profile id is
                // sent as an int parameter under the name the procedure declares.
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill runs the command and loads the first result set into dt. If the connection
                // is closed, Fill opens it and closes it again; if it is open, Fill leaves it open
                // for ReleaseSQLConnection to deal with.
                da.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                // Wraps any failure, such as a SqlException, in a plain Exception with the same
                // message text. Callers see this type, so they must catch Exception rather than a
                // database-specific exception type.
                throw new Exception(err.Message);
            }
            finally
            {
                // Runs after a normal return and after the rethrow above, so the connection always
                // goes back to ConnectionManager.
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }


        /// <summary>
        /// This function helps to get the active coupons count
        /// </summary>
        /// <returns></returns>
        public static int Getactivecouponscount(int profileid)
        {
            // The table name is only a label. The result is read by position below, not by table
            // or column name.
            DataTable dt = new DataTable("business");
            int couponscount = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Returns a single number for the profile: the first column of the first row from
                // the active coupons count procedure.
                SqlCommand cmd = new SqlCommand("Usp_Getactivecouponscount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The procedure must return at least one row, because the read below goes straight
                // to row 0.
                da.Fill(dt);
                if (dt != null)
                {
                    // Reads column 0 of row 0 and converts it with Convert.ToInt32. For example, a
                    // result whose first cell holds 4 makes the method return 4.
                    couponscount = Convert.ToInt32(dt.Rows[0][0]);
                }
                return couponscount;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// This function get the values of agent counts
        /// </summary>
        /// <returns></returns>
        public static int Getagentscount(int profileid)
        {
            DataTable dt = new DataTable("business");
            int agentscount = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The method name mentions agents, but the number comes from the accepted
                // general-tab invitation count procedure, keyed by profile id.
                SqlCommand cmd = new SqlCommand("Usp_Getacceptedgeneraltabinvitationcount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    // Uses the same single-cell read as the coupon count: the first column of the
                    // first row, converted to int.
                    agentscount = Convert.ToInt32(dt.Rows[0][0]);
                }
                return agentscount;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        ///  This function get the values of top 3 aff
        /// </summary>
        /// <returns></returns>
        public static DataTable Gettop3Affiliates(int profileid)
        {
            DataTable dt = new DataTable("business");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Calls the accepted affiliate invitations procedure. No row limit is applied
                // here, so how many rows come back is set by the procedure alone.
                SqlCommand cmd = new SqlCommand("Usp_Getacceptedaffiliatesinvitation", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                // The whole result set is returned as is. Callers read columns by whatever names
                // the procedure selects.
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// This function get the values of aff counts
        /// </summary>
        /// <returns></returns>
        public static int Getaffiliatescount(int profileid)
        {
            DataTable dt = new DataTable("business");
            int affiliatescount = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Uses the count procedure that shares its base name with the one
                // Gettop3Affiliates calls, with the same @profileid key.
                SqlCommand cmd = new SqlCommand("Usp_Getacceptedaffiliatesinvitationcount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    // Takes the first cell of the first row as the count. For example, a single
                    // cell holding 7 returns 7.
                    affiliatescount = Convert.ToInt32(dt.Rows[0][0]);
                }
                return affiliatescount;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Get the user details by profile ID
        /// </summary>
        public static DataTable GetuserdetailsByProfileID(int profileID)
        {
            DataTable dt = new DataTable("validate");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_Getuserdetailsbyprofileid", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // This procedure takes @ProfileID. Other methods in this file send @profileid,
                // @Profile_ID or @profile_ID, and each must keep the name its own procedure
                // declares, so these names cannot be unified without changing the procedures.
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }
        /// <summary>
        /// This function helps to get the profile description
        /// </summary>
        /// <returns></returns>
        public static DataTable Getprofiledescription(int profileID)
        {
            // The table label differs from the other methods but has no effect on the rows loaded.
            DataTable profiledescription = new DataTable("subtypes");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_getprofiledescription", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Sends @profile_ID, with a lowercase p and an underscore, to this read procedure.
                // The update method below sends @Profile_ID to its own procedure.
                cmd.Parameters.AddWithValue("@profile_ID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The description fields come back as whatever columns the procedure selects, for
                // the caller to read by name.
                da.Fill(profiledescription);
                return profiledescription;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// This function helps to update the profile description
        /// </summary>
        /// <returns></returns>
        public static int Updateprofiledescription(int profileid, string businessDuration, int noOfEmp, string localMemberships, string businessDescription, string productDescription, int id)
        {
            DataTable dt = new DataTable("business");
            int count = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Sends all six description values plus an id in one call. Fill is used instead of
                // ExecuteNonQuery so that the value the procedure selects after writing can be
                // read back as the return value.
                SqlCommand cmd = new SqlCommand("Usp_updateprofiledescription", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Profile_ID", profileid);
                // businessDuration and localMemberships are strings and go out as nvarchar.
                // Nothing here parses or checks their content.
                cmd.Parameters.AddWithValue("@Business_duration", businessDuration);
                // noOfEmp goes out as an int parameter. Its range is limited only by what the
                // procedure and column accept.
                cmd.Parameters.AddWithValue("@No_Of_Emp", noOfEmp);
                cmd.Parameters.AddWithValue("@Local_memberships", localMemberships);
                cmd.Parameters.AddWithValue("@Business_description", businessDescription);
                cmd.Parameters.AddWithValue("@Product_description", productDescription);
                // The id is passed through unchanged. Nothing in this method derives or checks it.
                cmd.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    // Return the first value of the result
                    count = Convert.ToInt32(dt.Rows[0][0]);
                }
                // Holds the first cell of the procedure's result. For example, a returned 1 gives
                // 1.
                return count;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// This function get the tip by tip id
        /// </summary>
        public static DataTable GetTipByTipID(int tipID)
        {
            DataTable dt = new DataTable("business");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_getTipbyTipID", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Looks up by tip id rather than by profile id, and hands back the whole result
                // set.
                cmd.Parameters.AddWithValue("@TipID", tipID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// This function helps to track the number of login users.
        /// </summary>
        /// <returns></returns>
        public static int Usertracking(int userid, string ipadress, string logintime, string logouttime, string logindate, string logoutdate, int status, string browser, string browserVersion)
        {
            DataTable users = new DataTable("business");
            int count = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Records one login or logout event. All dates and times arrive as strings and are
                // sent as strings, so their format must be one the procedure can read; nothing
                // here parses or validates them.
                SqlCommand cmd = new SqlCommand("Usp_UserTrack", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@user_id", userid);
                cmd.Parameters.AddWithValue("@Ipaddress", ipadress);
                // The parameters are added in a different order from the method's arguments (date
                // before time). SqlClient binds stored-procedure parameters by name, so the order
                // does not matter, but each value must sit under the right name.
                cmd.Parameters.AddWithValue("@logindate", logindate);
                cmd.Parameters.AddWithValue("@logintime", logintime);
                cmd.Parameters.AddWithValue("@logoutdate", logoutdate);
                cmd.Parameters.AddWithValue("@logouttime", logouttime);
                // The status is sent as a plain int, and its meaning is set by the procedure.
                // Browser name and version follow as strings.
                cmd.Parameters.AddWithValue("@status", status);
                cmd.Parameters.AddWithValue("@Browser", browser);
                cmd.Parameters.AddWithValue("@BrowserVersion", browserVersion);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(users);
                if (users != null)
                {
                    // The first cell of the returned row becomes the result. For example, a row
                    // whose first column holds 1 returns 1.
                    count = Convert.ToInt32(users.Rows[0][0]);
                }
                return count;

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// Get last login by user id
        /// </summary>
        public static DataTable GetLastLoginByUserID(int userid)
        {
            DataTable dt = new DataTable("LastLogin");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Reads last-login data keyed by @user_id, the same parameter name Usertracking
                // writes under.
                SqlCommand cmd = new SqlCommand("usp_getlastloginbyuserid", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@user_id", userid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                // Returns the procedure's result set as is. If no login has been recorded, the
                // rows depend on what the procedure selects.
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// Get the tips count by profile id
        /// </summary>
        public static int GetTipsCountbyProfileID(int profileID)
        {
            DataTable dt = new DataTable("ProfileTips");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int count = 0;
            try
            {
                // The procedure name is sent exactly as spelled here, so it must match the name
                // stored in the database.
                SqlCommand cmd = new SqlCommand("usp_GetProileTipsCount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Profile_ID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    // The tip count is the first column of the first row, converted to int. For
                    // example, a cell holding 12 returns 12.
                    count = Convert.ToInt32(dt.Rows[0][0]);
                }
                return count;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        ///  This function helps to delete the data for given profile and received profile id
        /// </summary>
        /// <returns></returns>
        public static int DeleteReceivedaffiliate(int profileid, int afffiliateid)
        {
            DataTable dt = new DataTable("business");
            int receivedaffiliatecount = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The affiliateid argument is sent under @receiveprofileid, paired with the
                // profile id, to the delete procedure.
                SqlCommand cmd = new SqlCommand("usp_DeleteRAffiliate", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileid", profileid);
                cmd.Parameters.AddWithValue("@receiveprofileid", afffiliateid);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill is used so that a value the procedure selects after the delete can be
                // returned to the caller.
                da.Fill(dt);
                if (dt != null)
                {
                    // The first cell becomes the return value, so the procedure must select a row
                    // even when nothing matched.
                    receivedaffiliatecount = Convert.ToInt32(dt.Rows[0][0]);
                }
                return receivedaffiliatecount;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        ///  This function helps to get the received invitations for given profile id
        /// </summary>
        /// <returns></returns>
        public static DataTable GetreceivedAffInvitationsbyID(int profileID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("usp_GetreceivedInvitationsByProfileID", conn);
                // Only the profile id reaches this procedure. No invitation kind is passed, so
                // what counts as received is decided inside it.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The table label has no effect on the rows loaded; they are returned as the
                // procedure selects them.
                da.Fill(stats);

                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// This function helps to pass the Contact information to user DB
        /// </summary>
        /// <param name="firstname"></param>
        /// <param name="lastname"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="zipcode"></param>
        public static void AddBusinessContacts(string firstname, string lastname, string email, string address, string city, string state, string zipcode,string phone, string mobile, string fax, string sourcetype, int userid, DateTime importdate, string contactgroupname, string companyname, int id)
        {


            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Inserts one contact from sixteen values. Nothing is read back, so this method
                // cannot give the caller the new contact's id.
                SqlCommand cmd = new SqlCommand("usp_Add_UserContacts", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@firstname", firstname);
                cmd.Parameters.AddWithValue("@lastname", lastname);
                cmd.Parameters.AddWithValue("@email", email);
                cmd.Parameters.AddWithValue("@address", address);
                cmd.Parameters.AddWithValue("@city", city);
                cmd.Parameters.AddWithValue("@state", state);
                // Zip code, phone, mobile and fax are all sent as strings, so leading zeros and
                // formatting survive as the caller supplied them.
                cmd.Parameters.AddWithValue("@zipcode", zipcode);
                cmd.Parameters.AddWithValue("@phone", phone);
                cmd.Parameters.AddWithValue("@mobile", mobile);
                cmd.Parameters.AddWithValue("@fax", fax);
                // The source type string is stored as given. The update method does not send it,
                // so it can be set only here.
                cmd.Parameters.AddWithValue("@sourcetype", sourcetype);
                cmd.Parameters.AddWithValue("@userid", userid);
                // importdate is a DateTime sent as a datetime parameter. Its value comes from the
                // caller, not from the server clock.
                cmd.Parameters.AddWithValue("@importdate", importdate);
                // The group is passed by name rather than by id, the same form used by
                // GetUserContactDetailsbyGroupName and CheckUserContactValidation.
                cmd.Parameters.AddWithValue("@contactgroupname", contactgroupname);
                cmd.Parameters.AddWithValue("@CompanyName", companyname);
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Connection = conn;
                // ExecuteNonQuery needs the connection to be open when it is called. Unlike Fill,
                // it will not open a closed connection itself.
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }
        /// <summary>
        /// This function helps to update the user Contact information
        /// </summary>
        public static void UpdateBusinessContacts(int contactID, string firstname, string lastname, string email, string address, string city, string state, string zipcode, string phone,string mobile,string fax,string contactgroupname,string companyname, int id)
        {


            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Overwrites the contact found by ContactID with the values given. The source type
                // and import date from the insert are not sent, so this call cannot change them.
                SqlCommand cmd = new SqlCommand("usp_Update_UserContact", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                cmd.Parameters.AddWithValue("@firstname", firstname);
                cmd.Parameters.AddWithValue("@lastname", lastname);
                cmd.Parameters.AddWithValue("@email", email);
                cmd.Parameters.AddWithValue("@address", address);
                cmd.Parameters.AddWithValue("@city", city);
                cmd.Parameters.AddWithValue("@state", state);
                cmd.Parameters.AddWithValue("@zipcode", zipcode);
                cmd.Parameters.AddWithValue("@phone", phone);
                cmd.Parameters.AddWithValue("@mobile", mobile);
                cmd.Parameters.AddWithValue("@fax", fax);
                cmd.Parameters.AddWithValue("@contactgroupname", contactgroupname);
                cmd.Parameters.AddWithValue("@CompanyName", companyname);
                // As in the insert, the id is forwarded without being checked.
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Connection = conn;
                // The affected row count from ExecuteNonQuery is discarded, so an unknown contact
                // id raises no error here.
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }
        /// <summary>
        /// This function helps to delete the user Contact information
        /// </summary>
        /// <param name="contactID"></param>
        public static void DeleteBuinessContact(int contactID)
        {


            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Removes one contact by id. No row count is read, so deleting an id that does not
                // exist is not reported back.
                SqlCommand cmd = new SqlCommand("usp_delete_UserContact", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }
        /// <summary>
        /// this function helps to get the user Contacts
        /// </summary>
        /// <param name="userID"></param>
        public static DataTable GetAllUserContacts(int userID, int checkFlag, string selectType)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("usp_GetALLUser_Contacts", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // checkFlag is passed through unread. Its allowed values are fixed by the
                // procedure.
                cmd.Parameters.AddWithValue("@CheckFlag", checkFlag);

                // The selectType string is sent under the name @CheckSelectALL, so the argument
                // name and the procedure's parameter name differ.
                cmd.Parameters.AddWithValue("@CheckSelectALL", selectType);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);

                // Returns the contact rows as the procedure selects them for this user and these
                // flags.
                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// this function helps to get the user Contacts
        /// </summary>
        /// <param name="userID"></param>
        public static DataTable GetAllUserContactsbyType(int userID, int checkFlag, string selectType, bool isPrivateModule)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("usp_GetALLUser_ContactsByType", conn);
                // Takes the same inputs as GetAllUserContacts plus isPrivateModule, against a
                // separate procedure that works by type.
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CheckFlag", checkFlag);

                cmd.Parameters.AddWithValue("@CheckSelectALL", selectType);
                // The bool is sent as a bit parameter, so true becomes 1 and false becomes 0.
                cmd.Parameters.AddWithValue("@IsPrivateModule", isPrivateModule);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);

                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// this function helps to get the user Contact details
        /// </summary>
        /// <param name="contactID"></param>
        public static DataTable GetUserContactDetails(int contactID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("usp_GetuserContact", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Keyed by contact id, the same key that UpdateBusinessContacts and
                // DeleteBuinessContact use.
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);

                // An unknown id gives back whatever the procedure selects, possibly an empty
                // table; nothing here checks the row count.
                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// this function helps to get the user Contact details
        /// </summary>
        /// <param name="userID"></param>
        public static DataTable GetUserContactDetailsbyGroupName(string groupName,int userID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("usp_Getcontactdetailsbygroupname", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // The group name is not the only key: the user id is sent too, so the lookup is
                // limited to that user's groups.
                cmd.Parameters.AddWithValue("@GroupName", groupName);
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);

                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// function to insert the user Contact usage
        /// </summary>
        /// <param name="usageDate"></param>
        /// <param name="userID"></param>
        public static void InsertUserContactUsage(int userID, int profileID, int affiliateUsage, int generalTabUsage, int couponUsage, int messageUsage, int emailUsage, int newsletterUsage, int businessUpdateUsage, DateTime usageDate, int id)
        {
            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Writes one usage record holding a count per channel for a user and profile on a
                // given date.
                SqlCommand cmd = new SqlCommand("usp_InsertUserContactUsage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@profileID", profileID);
                cmd.Parameters.AddWithValue("@AffiliateUsage", affiliateUsage);
                // generalTabUsage is sent as @AssociateUsage. The argument name and the
                // procedure's parameter name differ, so keep this mapping when editing.
                cmd.Parameters.AddWithValue("@AssociateUsage", generalTabUsage);
                cmd.Parameters.AddWithValue("@CouponUsage", couponUsage);
                cmd.Parameters.AddWithValue("@MessageUsage", messageUsage);
                cmd.Parameters.AddWithValue("@EmailUsage", emailUsage);
                cmd.Parameters.AddWithValue("@NewsletterUsage", newsletterUsage);
                cmd.Parameters.AddWithValue("@BusinessUpdateUsage", businessUpdateUsage);
                // The usage date is a full DateTime. How the procedure compares it with stored
                // dates, by day or by exact time, is decided there.
                cmd.Parameters.AddWithValue("@UsageDate", usageDate);
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// function to update the user Contact usage
        /// </summary>
        /// <param name="usageDate"></param>
        /// <param name="userID"></param>
        public static void UpdateUserContactUsage(int userID, int affiliateUsage, int generalTabUsage, int couponUsage, int messageUsage, int emailUsage, int newsletterUsage, int businessUpdateUsage, DateTime usageDate , int id)
        {
            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Takes the same channel counts as the insert but no profile id, so the profile
                // recorded on insert cannot be changed through this call.
                SqlCommand cmd = new SqlCommand("usp_UpdateUserContactUsage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@AffiliateUsage", affiliateUsage);
                // Uses the same mapping as the insert: the general-tab count goes under
                // @AssociateUsage.
                cmd.Parameters.AddWithValue("@AssociateUsage", generalTabUsage);
                cmd.Parameters.AddWithValue("@CouponUsage", couponUsage);
                cmd.Parameters.AddWithValue("@MessageUsage", messageUsage);
                cmd.Parameters.AddWithValue("@EmailUsage", emailUsage);
                cmd.Parameters.AddWithValue("@NewsletterUsage", newsletterUsage);
                cmd.Parameters.AddWithValue("@BusinessUpdateUsage", businessUpdateUsage);
                // Sends the caller's DateTime unchanged, as the insert does.
                cmd.Parameters.AddWithValue("@UsageDate", usageDate);
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// function to get the user Contact availiblity
        /// </summary>
        /// <param name="usageDate"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static DataTable GetUserContactDetailsUsage(DateTime usageDate, int userID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("usp_CheckContactUsage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Keyed by usage date and user id, matching the @UsageDate and @UserID that the
                // insert and update methods write.
                cmd.Parameters.AddWithValue("@UsageDate", usageDate);
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);

                // The returned rows are what callers read to see current usage before calling the
                // insert or update methods.
                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// Function to check for a duplicate contact email in the group
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="email"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static int CheckUserContactValidation(string groupName, string email, int userID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int count = 0;
            try
            {
                // Asks the procedure for one value instead of a table. ExecuteScalar returns the
                // first column of the first row.
                SqlCommand cmd = new SqlCommand("usp_CheckDuplicatecontactingroup", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Email", email);
                cmd.Parameters.AddWithValue("@Group", groupName);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Connection = conn;
                // Convert.ToInt32 turns the null that ExecuteScalar returns for an empty result
                // into 0. For example, no rows gives 0, and a single cell holding 2 gives 2.
                count = Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            // The return comes after the finally block, so count is read only once the connection
            // has been released. A thrown exception never reaches this line.
            return count;
        }
        /// <summary>
        /// This function helps to insert the contact group name information
        /// </summary>
        public static void InsertContactGroupName(int contactGroupID, string contactGroupname, int userID, DateTime dateCreated, DateTime dateModified, bool activeFlag, string discription, int id, string pGroupType, int pUserModuleID, bool pIsSystemGroup, bool pIsMasterGroup)
        {


            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Creates a group with created and modified dates both supplied by the caller. The
                // bool flags go out as bit parameters.
                SqlCommand cmd = new SqlCommand("Usp_AddContactGrouptoUserContacts", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // A caller-supplied ContactGroupID is sent even on insert, and the procedure
                // decides how to use it.
                cmd.Parameters.AddWithValue("@ContactGroupID", contactGroupID);
                cmd.Parameters.AddWithValue("@ContactGroupname", contactGroupname);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@DateCreated", dateCreated);
                cmd.Parameters.AddWithValue("@DateModified", dateModified);
                cmd.Parameters.AddWithValue("@Active_Flag", activeFlag);
                // The parameter name is sent exactly as spelled here, so changing it without
                // changing the procedure would break the call.
                cmd.Parameters.AddWithValue("@Discription", discription);
                cmd.Parameters.AddWithValue("@ID", id);
                // The group type, user module id and the system and master group flags are sent
                // only here. The update method below does not send them, so they are set on
                // creation alone.
                cmd.Parameters.AddWithValue("@GroupType", pGroupType);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                cmd.Parameters.AddWithValue("@SystemGroup", pIsSystemGroup);
                cmd.Parameters.AddWithValue("@IsMasterGroup", pIsMasterGroup);
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }
        /// <summary>
        /// This function helps to update the contact group name information
        /// </summary>
        public static void UpdateContactGroupName(string contactGroupname, int contactGroupID, DateTime dateModified, bool activeFlag, string discription,int id)
        {


            // Get the connection for USP Database
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateContactGroupName", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContactGroupname", contactGroupname);
                // The group id goes out as @CID, not as @ContactGroupID as in the insert.
                cmd.Parameters.AddWithValue("@CID", contactGroupID);
                cmd.Parameters.AddWithValue("@DateModified", dateModified);
                cmd.Parameters.AddWithValue("@Active_Flag", activeFlag);
                cmd.Parameters.AddWithValue("@Discription", discription);
                // Like the other writers here, the update forwards the id unchecked and reads no
                // result.
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Connection = conn;
                cmd.ExecuteNonQuery();


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }


        }
        /// <summary>
        /// Thid function helps to get the user contact group name
        /// </summary>
        /// <param name="userID"></param>
        public static DataTable GetUserContactGroupNames(int userID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //sql statement
                SqlCommand cmd = new SqlCommand("Usp_GetUserContactGroupNames", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Lists the groups stored for the user. Their names are what AddBusinessContacts,
                // CheckUserContactValidation and the group-name lookup take as input.
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);

                return stats;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

    }




}
