/*
 * Wraps SQL Server stored procedures for business profiles, invitation records, industry
 * categories, alerts, user activation codes, user accounts and orders as static methods of the
 * partial BusinessDAL class. Every method follows the same pattern: it takes a connection from
 * ConnectionManager.Instance, builds a SqlCommand of type StoredProcedure, and binds its arguments
 * by name with AddWithValue. It then fills a new DataTable, reads a single scalar, or runs a
 * non-query. Any exception is replaced by a plain Exception that carries only the original
 * message. The connection is handed back in a finally block, through ReleaseSQLConnection in most
 * methods and by Close and Dispose in three of them. The methods share no state beyond the
 * connection manager and never call each other, so the order in which checks, inserts and updates
 * run is left to the callers.
 */
using System;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        #region New Methods

        /// <summary>
        /// To Insert General tab invitation
        /// </summary>
        /// <param name="buzname">Buz name</param>
        /// <param name="websitename">Website name</param>
        /// <param name="email">email</param>
        /// <param name="description">Decription</param>
        /// <param name="address1">Address Line 1</param>
        /// <param name="address2">Address Line 2</param>
        /// <param name="city">City</param>
        /// <param name="state">State</param>
        /// <param name="country">Country</param>
        /// <param name="categories">Categories</param>
        /// <param name="isActive">IS Active</param>
        /// <param name="zipcode">Zipcode</param>
        /// <param name="phone1">Mobile</param>
        /// <param name="searchindustries">Industry Ids</param>
        /// <param name="searchcities">City Names</param>
        /// <param name="searchstates">State Names</param>
        /// <param name="status">Status</param>
        /// <param name="membership">Membership</param>
        /// <param name="userid">User ID</param>
        /// <param name="profileid">Profile ID</param>
        /// <param name="generaltabProfileID">General table Profile dtls primary key</param>
        public static int InsertGeneraltabInvitationRecord(string buzname, string websitename, string email,
            string description, string address1, string address2, string city, string state, string country,
            string categories, bool isActive, string zipcode, string phone1, string searchindustries,
            string searchcities, string searchstates, string status, int membership, int userid,
            int profileid, int generaltabProfileID, string uniqueID1, string leadcode)
        {

            // Fill adds the procedure's result columns to this table. The name "business" only
            // labels the table and plays no part in filling it.
            DataTable dt = new DataTable("business");

            int outSubscriptionID = 0;

            // The connection serves this one call. The finally block below hands it back on every
            // path, including after an exception.
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // CommandType.StoredProcedure makes the command text a procedure name, and
                // SqlClient binds the parameters by name, so the order of the AddWithValue calls
                // need not match the procedure's order. A null string argument leaves the
                // parameter's Value null, and SqlClient then does not send it at all, so the
                // procedure falls back to its default or fails if it has none.
                SqlCommand cmdmanagebusinessprofile = new SqlCommand("usp_AddGeneraltabUserBusinessProfile1", sqlConnection);
                cmdmanagebusinessprofile.CommandType = CommandType.StoredProcedure;

                cmdmanagebusinessprofile.Parameters.AddWithValue("@Profilename", buzname);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Websitename", websitename);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Email", email);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@description", description);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@address1", address1);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@address2", address2);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@City", city);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@State", state);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Country", country);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Categories", categories);
                // The searchindustries argument feeds @Catlistvals, while categories feeds
                // @Categories. The two strings are passed separately and are not compared, split
                // or combined here.
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Catlistvals", searchindustries);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@ZipCode", zipcode);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@phone1", phone1);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Searchcities", searchcities);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@SearchStates", searchstates);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@status", status);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@membership", membership);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@UserID", userid);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@ProfileID", profileid);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@IsActive", isActive);

                // generaltabProfileID, uniqueID1 and leadcode are sent exactly as given. In
                // contrast, UpdateAcceptflagingeneraltab trims the unique ID it sends.
                cmdmanagebusinessprofile.Parameters.AddWithValue("@GeneraltabProfileId", generaltabProfileID);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@UniqueID", uniqueID1);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@leadcode", leadcode);

                SqlDataAdapter da = new SqlDataAdapter(cmdmanagebusinessprofile);
                // Fill opens the connection itself if it is closed and closes it again afterward,
                // so this path does not depend on GetSQLConnection returning an open connection.
                da.Fill(dt);
                // dt was assigned a new table above, so it is never null here. What the next line
                // really needs is at least one row: with an empty result Rows[0] throws, and the
                // catch turns that into a plain Exception.
                if (dt != null)
                {
                    // The first cell of the first row is the result, and further rows or columns
                    // are ignored. Convert.ToInt32 accepts int, decimal or a numeric string such
                    // as "42" (giving 42), but throws when the cell is NULL (DBNull).
                    outSubscriptionID = Convert.ToInt32(dt.Rows[0][0]);
                }

                // The value is computed before the finally block runs, so the connection is
                // released only after the number has been read.
                return outSubscriptionID;

            }
            catch (Exception ex)
            {
                // Rethrowing as new Exception(ex.Message) keeps only the message. Callers cannot
                // catch SqlException by type, and neither the inner exception nor the original
                // stack trace is carried along. Every method in this class does the same.
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// To Verify General tab Details By ProfileID 
        /// </summary>
        /// <param name="profileID">Profile ID</param>
        /// <param name="generaltabID">General tab ID</param>
        /// <returns></returns>
        public static int VerifyGeneraltabDetailsByProfileID(int profileID, int generaltabID)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();
            int flge = 0;

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_VerifyGeneraltabProfileDetails", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@ProfileID", profileID);
                dcheck.Parameters.AddWithValue("@GeneraltabID", generaltabID);
                SqlDataAdapter da = new SqlDataAdapter(dcheck);
                da.Fill(dt);
                // Unlike InsertGeneraltabInvitationRecord, an empty result is handled here: no
                // rows gives 0 instead of an exception. A caller therefore cannot tell "no match"
                // apart from a procedure that returned 0.
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Only the first cell of the first row is read. For example, a result of
                        // one row holding 3 returns 3, while a NULL in that cell throws inside
                        // Convert.ToInt32.
                        flge = Convert.ToInt32(dt.Rows[0][0]);
                        return flge;
                    }
                    else
                        return 0;
                }
                else
                    return 0;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }





        /// <summary>
        /// Check the Business Name exists 
        /// </summary>
        /// <returns>Row count</returns>
        public static int CheckBuinessName(string profileCode, int profileID)
        {
            int flge = 0;
            SqlConnection dcon = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("Ser_CheckBusinessName", dcon);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Profile_ID", profileID);
                dcheck.Parameters.AddWithValue("@Profile_Code", profileCode);
                // ExecuteScalar needs an open connection, so this relies on GetSQLConnection
                // returning one already open. It reads the first column of the first row. With no
                // rows it returns null, which Convert.ToInt32 turns into 0, while a NULL cell
                // (DBNull) throws.
                flge = Convert.ToInt32(dcheck.ExecuteScalar());
                return flge;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(dcon);
            }
        }

        /// <summary>
        /// Update the Business Name
        /// </summary>
        public static void UpdateBuinessName(string profileCode, int profileID, int id)
        {
            SqlConnection dcon = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Sends the same @Profile_ID and @Profile_Code pair as CheckBuinessName, plus @ID.
                // The row count from ExecuteNonQuery is discarded, so the caller gets no sign of
                // whether any row changed.
                SqlCommand dcheck = new SqlCommand("Ser_AddProfileCodeforBusiness", dcon);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Profile_ID", profileID);
                dcheck.Parameters.AddWithValue("@Profile_Code", profileCode);
                dcheck.Parameters.AddWithValue("@ID", id);
                dcheck.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(dcon);
            }
        }





        /// <summary>
        /// To get state code for a state
        /// </summary>
        public static string GetStateCodeForState(string stateName)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            string stateCode;

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_GetStatecodeForStateName", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@State_Name", stateName);
                // Convert.ToString maps both a missing row (null) and a NULL cell (DBNull) to an
                // empty string, so callers get "" rather than null when no state code is found.
                stateCode = Convert.ToString(dcheck.ExecuteScalar());
                return stateCode;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                // This method closes and disposes the connection itself instead of calling
                // ReleaseSQLConnection, as GetCategorynameForCategoryID and
                // GetCategoryIDForCategoryName also do. The connection is therefore not given back
                // to the ConnectionManager.
                sqlConnection.Close();
                sqlConnection.Dispose();
            }
        }







        #endregion New Methods


        #region New Methods - Accpet Invitations

        //Update the gtabuses4sale.Accepting_invitation Flage
        public static int UpdateAcceptflagingeneraltab(string gtabuniqueID, int profileID)
        {
            DataTable dt = new DataTable("business");

            int outSubscriptionID = 0;

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmdmanagebusinessprofile = new SqlCommand("usp_ActivateGtabUser", sqlConnection);
                cmdmanagebusinessprofile.CommandType = CommandType.StoredProcedure;
                // Trim strips white space around the unique ID before it is sent. A null
                // gtabuniqueID throws NullReferenceException here, which the catch rewraps as a
                // plain Exception.
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Gtabunique", gtabuniqueID.Trim());
                cmdmanagebusinessprofile.Parameters.AddWithValue("@ProfileID", profileID);


                SqlDataAdapter da = new SqlDataAdapter(cmdmanagebusinessprofile);
                // Fill loads the procedure's result, and the same single-row rule as in
                // InsertGeneraltabInvitationRecord then applies. With no rows, Rows[0] throws;
                // otherwise the first cell, converted to int, becomes the return value.
                da.Fill(dt);
                if (dt != null)
                {
                    outSubscriptionID = Convert.ToInt32(dt.Rows[0][0]);
                }

                return outSubscriptionID;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        #endregion New Methods - Accpet Invitations


        #region New Methods - To fill Industry Drop down

        //Get all Business Category Names
        public static DataTable GetAllBusiness_Categories()
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();

            try
            {
                SqlCommand cmdcotactus = new SqlCommand("usp_GetDistinctIndustryName", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);

                // The procedure takes no parameters. An empty result gives a table with no rows
                // rather than null.
                da.Fill(dt);

                // The DataTable is disconnected from the database, so it stays readable after the
                // finally block releases the connection.
                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        // Get all business names 
        public static DataTable GetAllBusiness_Subcategory(string businessCategory)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();

            try
            {
                SqlCommand cmdcotactus = new SqlCommand("usp_GetAllBusinessNameofBusinessCategory", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;
                // businessCategory is sent as @Industry_Category, and the rows returned are
                // whatever the procedure selects for that value. A null argument leaves the
                // parameter unsent.
                cmdcotactus.Parameters.AddWithValue("@Industry_Category", businessCategory);
                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);

                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }


        }


        /// <summary>
        /// Get all Business Profiles
        /// </summary>
        public static DataTable GetAllBusinessProfiles()
        {

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            DataTable dt = new DataTable();

            try
            {
                // There is no filter or paging here: the whole result of Ser_GetAllProfileDetails
                // is loaded into the table in one Fill.
                SqlCommand cmdcotactus = new SqlCommand("Ser_GetAllProfileDetails", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);

                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }










        /// <summary>
        /// To get Category name for category ID
        /// </summary>
        public static string GetCategorynameForCategoryID(int id)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            string categoryName;

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_GetIndustryNameForIndustryID", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@IndustryID", id);
                // Same conversion as GetStateCodeForState: an unknown id, or a NULL name, yields
                // an empty string rather than null.
                categoryName = Convert.ToString(dcheck.ExecuteScalar());
                return categoryName;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                // Closes and disposes the connection directly, like GetStateCodeForState, instead
                // of handing it back through ReleaseSQLConnection.
                sqlConnection.Close();
                sqlConnection.Dispose();
            }
        }


        /// <summary>
        /// To get Category ID for category Name
        /// </summary>
        public static DataTable GetCategoryIDForCategoryName(string name)
        {
            // Returns a table rather than a single id. Callers read the id from its rows, and a
            // name that matches nothing gives a table with no rows.
            DataTable categoryID = new DataTable();

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_GetIndustryIdforIndustryName", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@industry_name", name);
                SqlDataAdapter da = new SqlDataAdapter(dcheck);

                da.Fill(categoryID);

                return categoryID;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                // The connection is closed and disposed here, not released through the
                // ConnectionManager.
                sqlConnection.Close();
                sqlConnection.Dispose();
            }
        }




        #endregion New Methods - To fill Industry Drop down


        #region New Methods - Via Email Alerts

        /// <summary>
        /// Deletes Alert by Alert ID
        /// </summary>
        /// <param name="alertID">Alert ID</param>
        /// <returns>Flag</returns>
        public static int Deletealert(int alertID)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            // flg never changes, so the method returns 1 whenever ExecuteNonQuery does not throw,
            // even if no alert with that ID existed. Failures reach the caller only as exceptions.
            int flg = 1; //If data is deleted

            try
            {
                SqlCommand dcheck = new SqlCommand("Alrt_DeleteAlert", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Alert_ID", alertID);
                dcheck.ExecuteNonQuery();
                // Clearing the parameters after execution has no effect on the result, since this
                // command object is not used again.
                dcheck.Parameters.Clear();
                return flg;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }




        #endregion New Methods - Via Email Alerts

        #region New Methods - Via Email address Activation Code

        /// <summary>
        /// Gets Alert by Alert ID
        /// </summary>
        /// <param name="alertID">Alert ID</param>
        /// <returns>Alert details</returns>
        public static DataTable GetAlertByAlertID(int alertID)
        {
            // The table is named "Alerts". Fill puts the procedure's rows and columns into it, and
            // an unknown alertID gives an empty table.
            DataTable alert = new DataTable("Alerts");

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmdcotactus = new SqlCommand("Alrt_GetAlertByAlertID", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;
                cmdcotactus.Parameters.AddWithValue("@AlertID", alertID);
                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);

                da.Fill(alert);

                return alert;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }

        }




        /// <summary>
        /// Insert the User Activatin code
        /// </summary>
        public static void InsertUserActivationCode(int userID, string userActivationCode)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_InsertUserActivationCode", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@user_ID", userID);
                dcheck.Parameters.AddWithValue("@Activation_Code", userActivationCode);
                // Any affected-row count is discarded, so how duplicate or repeated codes for a
                // user are treated is decided entirely by the procedure.
                dcheck.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// Check the User Activatin code
        /// </summary>
        public static bool CheckUserActivationCode(string userActivationCode)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            bool returnVal = false; //Flag
            try
            {
                SqlCommand dcheck = new SqlCommand("usp_CheckUserAcivationCode", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Activation_Code", userActivationCode);
                // Convert.ToBoolean turns the scalar into the flag. A numeric 1 gives true and 0
                // gives false, a string must read "True" or "False", no rows (null) gives false,
                // and a NULL cell (DBNull) throws.
                returnVal = Convert.ToBoolean(dcheck.ExecuteScalar());
                return returnVal;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// Returns the activation code usp_GetUserActivationcode finds for userName. When none is
        /// found it returns an empty string, because Convert.ToString maps both null and DBNull to
        /// "".
        /// </summary>
        public static string GetUserActivationcode(string userName)
        {
            string activationCode = string.Empty;


            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_GetUserActivationcode", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@username", userName);
                activationCode = Convert.ToString(dcheck.ExecuteScalar());
                return activationCode;
            }

            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }

        }


        /// <summary>
        /// Enable the user by activation code
        /// </summary>
        public static void EnableUserFlag(string activationCode)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_EnableUserFlag", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Activation_Code", activationCode);
                // The number of affected rows is ignored, so an unknown activation code completes
                // without error and the caller cannot tell whether any user was enabled.
                dcheck.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }



        /// <summary>
        /// Returns the scalar from usp_CheckActivationCodeForActivateProfile as an int. No rows
        /// gives 0 through Convert.ToInt32(null), which is indistinguishable from a result of 0,
        /// while a NULL cell throws.
        /// </summary>
        public static int CheckUserActivationCodeForActivateProfile(string userActivationCode)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            int returnVal = 0; //Flag
            try
            {

                SqlCommand dcheck = new SqlCommand("usp_CheckActivationCodeForActivateProfile", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Activation_Code", userActivationCode);
                returnVal = Convert.ToInt32(dcheck.ExecuteScalar());
                return returnVal;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }




        #region New Methods - Via Email address Activation Code

        /// <summary>
        /// Checks the user name for the vertical and country
        /// </summary>
        /// <returns>Flag</returns>
        public static int CheckUserNameandPasswordForVaildUser(string username, string vertical, string country)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            int returnVal = 0; //Flag

            try
            {
                // Only the user name, vertical and country are sent; no password value is passed
                // to CheckUserNameandPassword.
                SqlCommand dcheck = new SqlCommand("CheckUserNameandPassword", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@UserName", username);
                dcheck.Parameters.AddWithValue("@Vertical", vertical);
                dcheck.Parameters.AddWithValue("@Country", country);
                // The first cell becomes the flag: no rows gives 0, and a NULL cell throws
                // InvalidCastException, rewrapped by the catch.
                returnVal = Convert.ToInt32(dcheck.ExecuteScalar());
                return returnVal;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        /// <summary>
        /// Reads a single int from usp_Getreferfriendstatus for one profile ID.
        /// </summary>
        public static int Getcountfromreferafriend(int profileID)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand dcheck = new SqlCommand("usp_Getreferfriendstatus", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@profileID", profileID);

                // The (int) cast unboxes the scalar, so it works only if the procedure returns a
                // SQL int. A bigint or decimal result throws InvalidCastException, and no rows
                // (null) throws NullReferenceException, unlike the Convert.ToInt32 calls elsewhere
                // in the class, which map null to 0.
                int count = (int)dcheck.ExecuteScalar();

                return count;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        /// <summary>
        /// Gets User Details by User activation code
        /// </summary>
        /// <param name="activationCode">Activation Code</param>
        /// <returns>User  Detials</returns>
        public static DataTable GetUserDetailsByUserActivationCode(string activationCode)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            // The table is named "Alerts" whatever the procedure returns. The name only labels the
            // table and does not affect Fill.
            DataTable dt = new DataTable("Alerts");

            try
            {
                //Get UserDetails
                SqlCommand cmdcotactus = new SqlCommand("usp_GetUserdetialsBYActivationCode", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;
                cmdcotactus.Parameters.AddWithValue("@Activation_Code", activationCode);
                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);

                da.Fill(dt);
                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }

        }


        #endregion

        #endregion New Methods - Via Email address

        #region Run in VS2010

        /// <summary>
        /// To update Profile updates in DB
        /// </summary>
        public static void UpdateDBUpdateCitiesAndIndustries(int profileID, int userID, string cities, string states, string zipcodes, string cityStates)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // This overload and the one below share a name and are told apart by their
                // argument count. Six arguments send cities, states, zip codes and city-state
                // values to procedure 1; four arguments send industry IDs and names to procedure
                // 2.
                SqlCommand dcheck = new SqlCommand("usp_ManageBusinessCitiesAndIndustries1", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@ProfileID", profileID);
                dcheck.Parameters.AddWithValue("@userID", userID);
                dcheck.Parameters.AddWithValue("@Searchcities", cities);
                dcheck.Parameters.AddWithValue("@Searchstates", states);
                dcheck.Parameters.AddWithValue("@Searchzipcodes", zipcodes);
                // Each of the four lists goes as one string value. This method neither splits nor
                // validates them, so their format must be whatever the procedure expects.
                dcheck.Parameters.AddWithValue("@Searchcity_state", cityStates);
                dcheck.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        /// <summary>
        /// To update Profile updates in DB
        /// </summary>
        public static void UpdateDBUpdateCitiesAndIndustries(int profileID, int userID, string industries, string industryNames)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // industries goes to @IndustryIDS and industryNames to @IndustryNames. The two are
                // passed independently, so keeping the IDs and names in step is up to the caller.
                SqlCommand dcheck = new SqlCommand("usp_ManageBusinessCitiesAndIndustries2", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@ProfileID", profileID);
                dcheck.Parameters.AddWithValue("@userID", userID);
                dcheck.Parameters.AddWithValue("@IndustryIDS", industries);
                dcheck.Parameters.AddWithValue("@IndustryNames", industryNames);
                dcheck.ExecuteNonQuery();

            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        /// <summary>
        /// To Check whether Usser activation code is already working profiles exists or not
        /// </summary>
        public static String CheckUserActivationCodeForRegistration(int userID)
        {

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();
            string returnVal = String.Empty; //Flag
            try
            {
                SqlCommand dcheck = new SqlCommand("CheckUserActivationCodeForRegistration", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@User_id", userID);


                // ExecuteScalar().ToString() behaves differently from the Convert.ToString used
                // elsewhere. A NULL cell gives an empty string, but no rows at all returns null,
                // and the ToString call then throws NullReferenceException, which reaches the
                // caller as a plain Exception.
                returnVal = dcheck.ExecuteScalar().ToString();
                return returnVal;
            }

            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// Add New Business User1
        /// </summary>
        /// <returns>Subscription ID</returns>
        public static int AddBusinessUser1(string username, string password, string email, string firstname, string lastname, string pswdQ1, string pswdA1,
                                    string pswdQ2, string pswdA2, int roleId, bool isActive,
                                       string addr1, string addr2, string city, string state, string country,
          string zipcode, string phone, int userid, string status, string forumUserName)
        {
            DataTable dt = new DataTable("business");

            int outSubscriptionID = 0; //Flag

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // All 21 arguments are bound by name to usp_ManageUser1. Note that status is sent
                // as @status and userid as @UserID, which sit apart from the address fields they
                // follow in the argument list.
                SqlCommand cmdmanagebusinessprofile = new SqlCommand("usp_ManageUser1", sqlConnection);
                cmdmanagebusinessprofile.CommandType = CommandType.StoredProcedure;
                cmdmanagebusinessprofile.Parameters.AddWithValue("@UserName", username);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Password", password);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Email", email);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@FirstName", firstname);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@LastName", lastname);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@PswdQ1", pswdQ1);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@PswdA1", pswdA1);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@PswdQ2", pswdQ2);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@PswdA2", pswdA2);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@RoleId", roleId);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@IsActive", isActive);

                cmdmanagebusinessprofile.Parameters.AddWithValue("@Address1", addr1);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Address2", addr2);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@City", city);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@State", state);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@Country", country);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@status", status);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@ZipCode", zipcode);

                cmdmanagebusinessprofile.Parameters.AddWithValue("@Phone", phone);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@UserID", userid);
                cmdmanagebusinessprofile.Parameters.AddWithValue("@ForumUserName", forumUserName);

                SqlDataAdapter da = new SqlDataAdapter(cmdmanagebusinessprofile);
                da.Fill(dt);
                // Same rule as the invitation insert: at least one row must come back, or Rows[0]
                // throws. The first cell, converted with Convert.ToInt32, becomes the returned
                // number.
                if (dt != null)
                {
                    outSubscriptionID = Convert.ToInt32(dt.Rows[0][0]);
                }

                return outSubscriptionID;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }



        /// <summary>
        /// Get Username and  Password for User ID
        /// </summary>
        public static DataTable GetUserNameAndPaswwordForUserID(int userID)
        {
            DataTable dt = new DataTable("Details");
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmdcotactus = new SqlCommand("usp_GetUsernameandpasswordforUserID", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;
                cmdcotactus.Parameters.AddWithValue("@userID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);
                // Fill places the procedure's rows for this user ID in the "Details" table. An
                // unknown ID gives an empty table rather than null.
                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// Get all business users
        /// </summary>
        public static DataTable Getallbusinessusers()
        {
            DataTable dt = new DataTable("subtypes");
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Runs usp_Getalluserids with no parameters. The returned table is named
                // "subtypes" regardless of the columns the procedure returns.
                SqlCommand cmdcotactus = new SqlCommand("usp_Getalluserids", sqlConnection);
                cmdcotactus.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmdcotactus);

                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }



        /// <summary>
        /// To Get the order ids of a user
        /// </summary>
        /// <param name="userid">User ID</param>
        /// <returns>Datatable</returns>
        public static DataTable Getorderidbyuserid(int userid)
        {
            DataTable dt = new DataTable("validate");

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("Usp_GetorderIDbyuserid", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@userid", userid);

                SqlDataAdapter da = new SqlDataAdapter(dcheck);

                // A user with no rows in the procedure's result gives an empty table, not null, so
                // callers should check Rows.Count before reading Rows[0].
                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// Loads the rows usp_GettestIDdetails returns for one user ID into a new table named
        /// "validate". If nothing matches, the table is empty.
        /// </summary>
        public static DataTable GettestuserDetailsByUserID(int userID)
        {
            DataTable dt = new DataTable("validate");

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                //Get UserDetails
                SqlCommand dcheck = new SqlCommand("usp_GettestIDdetails", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@userid", userID);

                SqlDataAdapter da = new SqlDataAdapter(dcheck);

                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// To update the order amount status An order can have multiple packages
        /// </summary>
        /// <param name="orderID">Order ID</param>
        /// <param name="startDate">Start Date</param>
        /// <param name="enddate">End Date</param>
        /// <param name="price">Price</param>
        /// <param name="billAmount">Bill Amount</param>
        /// <param name="citiesAmount">Cities Amount</param>
        /// <param name="industriesamount">Industries Amount</param>
        public static void UpdateUserProfileOrder(int orderID, string startDate, string enddate, decimal price, decimal billAmount, decimal citiesAmount, decimal industriesamount)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_updateuserprofileorder", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@Order_ID", orderID);
                // Decimal amounts are sent with precision and scale taken from each value. For
                // example, 12.50m goes to SQL Server as a decimal with scale 2.
                dcheck.Parameters.AddWithValue("@Price", price);
                dcheck.Parameters.AddWithValue("@billAmount", billAmount);
                // startDate and enddate are strings, so AddWithValue sends them as nvarchar. Any
                // conversion to a date happens on the server, where the result depends on the
                // string's format and the server's date settings.
                dcheck.Parameters.AddWithValue("@StartDate", startDate);
                dcheck.Parameters.AddWithValue("@enddate", enddate);
                dcheck.Parameters.AddWithValue("@CitiesAmount", citiesAmount);
                dcheck.Parameters.AddWithValue("@IndustriesAmount", industriesamount);

                dcheck.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        /// <summary>
        /// To update the profile subscription amounts at registration
        /// </summary>
        /// <param name="profileID">Profile ID</param>
        /// <param name="subscriptionAmount">Subscription Amount</param>
        /// <param name="discountamt">Discount Amount</param>
        /// <param name="billableamt">Billable Amount</param>
        public static void UpdateProfileOrderInReg(int profileID, decimal subscriptionAmount, decimal discountamt, decimal billableamt)
        {
            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("Usp_UpdateProfileSubcriptions", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                dcheck.Parameters.AddWithValue("@profileID", profileID);
                // Argument and parameter names differ: discountamt goes to @Discount, billableamt
                // to @billableamount and subscriptionAmount to @SubscriptionPrice. Binding is by
                // name, so the order of these calls does not matter.
                dcheck.Parameters.AddWithValue("@Discount", discountamt);
                dcheck.Parameters.AddWithValue("@billableamount", billableamt);
                dcheck.Parameters.AddWithValue("@SubscriptionPrice", subscriptionAmount);

                dcheck.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        /// <summary>
        /// Returns the rows of usp_GetLatestProfileS with no parameters. How many profiles are
        /// returned, and in what order, is set entirely by the procedure.
        /// </summary>
        public static DataTable GetLatestprofiles()
        {
            DataTable dt = new DataTable("validate");

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand dcheck = new SqlCommand("usp_GetLatestProfileS", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(dcheck);
                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }


        public static DataTable GettopReview()
        {
            DataTable dt = new DataTable("validate");

            SqlConnection sqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Takes no parameters. Like GetLatestprofiles, the number and order of rows come
                // from the procedure, and the table is named "validate" only as a label.
                SqlCommand dcheck = new SqlCommand("usp_GettopReviews", sqlConnection);
                dcheck.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(dcheck);
                da.Fill(dt);

                return dt;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConnection);
            }
        }

        #endregion Run in VS2010
    }
}
