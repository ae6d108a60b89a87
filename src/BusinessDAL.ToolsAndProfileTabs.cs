/*
 * Runs one stored procedure per static method to read or write rows about selected tools, pricing
 * labels, dashboard settings, profile tabs, menu links, promo codes and subscription add-ons. Each
 * method takes a connection from the shared ConnectionManager singleton and builds a SqlCommand of
 * type StoredProcedure. It binds its arguments by parameter name and runs the command through
 * ExecuteNonQuery, ExecuteScalar or a SqlDataAdapter. Any failure is rethrown as a base Exception
 * carrying only the message, and a finally block hands the connection back. The methods share no
 * state beyond that manager, and none has to be called before another.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        #region Delete emp MailingList Details


        /// <summary>
        /// Runs a delete procedure for the given user id through a data adapter rather than
        /// ExecuteNonQuery. Any rows the procedure returns are loaded into a local table and then
        /// dropped, so the caller learns only whether the call threw.
        /// </summary>
        public static void DeleteempMailingListDetails(int pUserID)
        {
            DataTable msg = new DataTable("msg");
            // The connection must go back to the manager through ReleaseSQLConnection. The finally
            // block below does that on both the success and the failure path, so any early return
            // added later has to stay inside the try for the release to run.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdDelete = new SqlCommand("usp_DeleteTempMailingListDetails", sqlConn);
                cmdDelete.CommandType = CommandType.StoredProcedure;
                cmdDelete.Parameters.AddWithValue("@UserID", pUserID);
                // Fill opens the connection itself if it is closed and restores its earlier state
                // afterwards. If the procedure returns no result set, Fill still executes the
                // command and leaves the table empty.
                SqlDataAdapter da = new SqlDataAdapter(cmdDelete);
                da.Fill(msg);

            }
            catch (Exception ex)
            {
                // Wraps the failure in a base Exception with the same message text, as every
                // method here does. A caller that catches SqlException or reads InnerException
                // will find neither; only the message survives.
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        #endregion


        #region Update Social Networks Links

        /// <summary>
        /// Updates the social network links
        /// </summary>
        /// <param name="profileid">int- Profile Id</param>
        /// <param name="facebooklink">string- Facebook Link</param>
        /// <param name="fbfanpagelink">string- Facebook Fanpage Link</param>
        /// <param name="linkdinlink">string- Linkedin link</param>
        /// <param name="twitterlink">string- Twitter Link</param>
        /// <param name="youtubeLink">string- Youtube Link</param>
        /// <param name="instagramLink">string- Instagram Link</param>
        /// <param name="id">int- Event Id</param>
        public static void UpdateSocialNetworks(int profileid, string facebooklink, string fbfanpagelink, string linkdinlink, string twitterlink,string youtubeLink, string instagramLink, int id)
        {

            // Sends the profile id, all six link strings and id in one call, so the procedure
            // receives every link each time, not just the changed ones. A null link string leaves
            // that parameter's Value null, which SqlClient sends as not supplied. The procedure
            // then either uses its default for that parameter or fails.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();


            try
            {

                SqlCommand sqlcmd = new SqlCommand("Usp_updateSocialNetworks", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@Profile_ID", profileid);
                sqlcmd.Parameters.AddWithValue("@Facebooklink", facebooklink);
                sqlcmd.Parameters.AddWithValue("@fbfanpagelink", fbfanpagelink);
                sqlcmd.Parameters.AddWithValue("@Linkdinlink", linkdinlink);
                sqlcmd.Parameters.AddWithValue("@Twitterlink", twitterlink);
                sqlcmd.Parameters.AddWithValue("@YoutubeLink", youtubeLink);
                sqlcmd.Parameters.AddWithValue("@InstagramLink", instagramLink);
                sqlcmd.Parameters.AddWithValue("@ID", id);
                // ExecuteNonQuery throws if the connection is not open, and this method never
                // opens it. It therefore relies on GetSQLConnection returning a connection that is
                // already open. The same holds for every ExecuteNonQuery and ExecuteScalar call
                // below.
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }
        #endregion

        /// <summary>
        /// Checking Usp_CheckCredentials
        /// </summary>
        /// <param name="name">string - Subscriber Name</param>
        /// <param name="email">string -email address</param>
        /// <returns>Int</returns>
        public static int CheckCredentials(string name, string email)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            int count = 0;
            try
            {
                SqlCommand cmd=new SqlCommand("Usp_CheckCredentials", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@name", name.Trim());
                cmd.Parameters.AddWithValue("@Email", email.Trim());
                // ExecuteScalar returns the first column of the first row. With no rows it returns
                // null, which Convert.ToInt32 turns into 0; a DBNull in that cell makes Convert
                // throw InvalidCastException. For example, a procedure that selects one row with
                // value 3 makes this method return 3.
                count = Convert.ToInt32(cmd.ExecuteScalar());
                return count ;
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
        /// Inserting Reports Inquiry
        /// </summary>
        /// <param name="name">string-  Subscriber Name</param>
        /// <param name="email">string -email address</param>
        public static void InsertReportsInquiry(string name, string email)
        {
            // Unlike CheckCredentials, the name and email are stored untrimmed. A check through
            // CheckCredentials followed by this insert compares trimmed text but writes the text
            // exactly as passed.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertReportsInquiry", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@name", name);
                cmd.Parameters.AddWithValue("@Email", email);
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
        /// Requesting Reports Inquiry Name And Group Id
        /// </summary>
        /// <param name="email">string - email address</param>
        /// <param name="groupName">string - Group Name</param>
        /// <param name="firstname">string- First Name</param>
        /// <returns>Int- 1/0</returns>
        public static int GetReportInquiryNameAndGroupID(string email,string groupName,out string firstname)
        {
            // Both out and return values are set only on the success path. When an exception
            // escapes, the caller never reaches a read of firstname.
            int result = 0;
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetReportInquiryNameAndGroupID", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@groupname", groupName);
                cmd.Parameters.AddWithValue("@Email", email);
                // The output parameter is declared VarChar with size 200, so a longer value from
                // the procedure comes back cut to 200 characters. Direction must be Output for
                // SqlClient to copy the procedure's value into it.
                cmd.Parameters.Add(new SqlParameter("@First_Name", SqlDbType.VarChar, 200)).Direction = ParameterDirection.Output;
                // The return value comes from the scalar result (0 when no row is selected) and is
                // separate from the output parameter. The procedure can set one without the other.
                result = Convert.ToInt32(cmd.ExecuteScalar());
                // Output values are readable only once the command has finished, which is why this
                // read follows ExecuteScalar. If the procedure leaves the parameter unset, its
                // Value is DBNull and ToString yields an empty string, not null.
                firstname = cmd.Parameters["@First_Name"].Value.ToString();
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
        /// Getting Pricing And MultiTool Labels
        /// </summary>
        /// <returns>Dataset</returns>
        public static DataSet GetPricingAndMultiToolLabels()
        {
            // A DataSet is used instead of a DataTable so that every result set the procedure
            // returns is kept.
            DataSet ds = new DataSet();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_GetPricingAndMultiToolLabels", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                // Each result set becomes its own table, named Table, Table1 and so on in the
                // order returned, so callers reach them by position. Adding or reordering SELECTs
                // in the procedure shifts those positions.
                da.Fill(ds);
                // The finally block runs before the caller receives the DataSet. The DataSet holds
                // its rows in memory, so it stays usable after the connection is released.
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// To Insert User Selected Tools Details
        /// </summary>
        /// <param name="tools">ToolsEntities</param>
        public static void InsertUserSelectedTools(ToolsEntities tools)
        {
            // Binds the ToolsEntities fields by parameter name, so the order of the AddWithValue
            // calls does not matter. Each name must match the procedure exactly, e.g. the property
            // IsSocialMediaAnalytics goes to @IsSocialMedia_Analytics. A null tools throws
            // NullReferenceException at the first property read, which is then wrapped.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_InsertUserSelectedTools", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from each CLR value: bool properties go as bit
                // and int properties as int. A property whose type changes changes the parameter
                // type with it.
                sqlcmd.Parameters.AddWithValue("@User_ID", tools.UserID);
                sqlcmd.Parameters.AddWithValue("@IsWebsite", tools.IsWebsite);
                sqlcmd.Parameters.AddWithValue("@IsFlyers", tools.IsFlyers);
                sqlcmd.Parameters.AddWithValue("@IsUpdate", tools.IsUpdate);
                sqlcmd.Parameters.AddWithValue("@IsCoupon", tools.IsCoupon);
                sqlcmd.Parameters.AddWithValue("@IsEventCalendar", tools.IsEventCalendar);
                sqlcmd.Parameters.AddWithValue("@IsAutoSend", tools.IsAutoSend);
                sqlcmd.Parameters.AddWithValue("@IsAppointmentCalendar", tools.IsAppointmentCalendar);
                sqlcmd.Parameters.AddWithValue("@IsSocialMedia_Analytics", tools.IsSocialMediaAnalytics);
                sqlcmd.Parameters.AddWithValue("@IsCustomDomain", tools.IsCustomDomain);
                sqlcmd.Parameters.AddWithValue("@Total_Emails", tools.TotalEmails);
                sqlcmd.Parameters.AddWithValue("@Selected_EmailsCount", tools.SelectedEmailsCount);
                sqlcmd.Parameters.AddWithValue("@IsLiveChat", tools.IsLiveChat);
                sqlcmd.Parameters.AddWithValue("@IsPhoneSupport", tools.IsPhoneSupport);
                sqlcmd.Parameters.AddWithValue("@IsContactManager", tools.IsContactManager);
                sqlcmd.Parameters.AddWithValue("@Package_Number", tools.PackageNumber);
                sqlcmd.Parameters.AddWithValue("@IsAccountSetup", tools.IsAccountSetup);
                sqlcmd.Parameters.AddWithValue("@IsCampaignSetup", tools.IsCampaignSetup);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Inserting Transaction Details Based On Transaction Query
        /// </summary>
        /// <param name="transactionQuery">string - Transaction Query</param>
        public static void InsertTransactionDetails(string transactionQuery)
        {
            // The whole transaction text travels as a single string parameter. This method neither
            // parses nor checks it, so its layout is whatever the procedure expects.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_InsertTransactionDetails", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@TransactionQuery", transactionQuery);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// To Get User Tools Selection Details
        /// </summary>
        /// <param name="userID">int- User Id</param>
        /// <returns>Datatable</returns>
        public static DataTable GetSelectedToolsByUserID(int userID)
        {
            // A fresh table is created per call and returned to the caller, who owns it from then
            // on.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable tools = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_GetSelectedToolsByUserID", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@User_ID", userID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                // Filling a DataTable loads only the first result set the procedure returns. A
                // user with no rows gets an empty table (Rows.Count 0), never null.
                da.Fill(tools);
                return tools;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }

        }

        /// <summary>
        /// To Get Updated Selected Tools Details
        /// </summary>
        /// <param name="userID">int- User Id</param>
        /// <returns>Datatable</returns>
        public static DataTable GetUpdatedSelectedToolsDetails(int userID)
        {
            // Same shape as GetSelectedToolsByUserID but against a different procedure. Each call
            // builds its own table, so editing one result does not touch the other.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable tools = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_GetUpdatedSelectedToolsDetails", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@User_ID", userID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(tools);
                return tools;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }

        }

        /// <summary>
        /// To Update Newly Selected Tools
        /// </summary>
        /// <param name="tools">ToolsEntities</param>
        public static void UpdateNewlySelectedTools(ToolsEntities tools)
        {
            // Sends the same tool flags as InsertUserSelectedTools, plus @Total_Price and
            // @Discount. Adding a tool flag to ToolsEntities needs matching parameter lines here,
            // in InsertUserSelectedTools and in both procedures.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_UpdateNewlySelectedTools", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@User_ID", tools.UserID);
                sqlcmd.Parameters.AddWithValue("@IsWebsite", tools.IsWebsite);
                sqlcmd.Parameters.AddWithValue("@IsFlyers", tools.IsFlyers);
                sqlcmd.Parameters.AddWithValue("@IsUpdate", tools.IsUpdate);
                sqlcmd.Parameters.AddWithValue("@IsCoupon", tools.IsCoupon);
                sqlcmd.Parameters.AddWithValue("@IsEventCalendar", tools.IsEventCalendar);
                sqlcmd.Parameters.AddWithValue("@IsAutoSend", tools.IsAutoSend);
                sqlcmd.Parameters.AddWithValue("@IsAppointmentCalendar", tools.IsAppointmentCalendar);
                sqlcmd.Parameters.AddWithValue("@IsSocialMedia_Analytics", tools.IsSocialMediaAnalytics);
                sqlcmd.Parameters.AddWithValue("@IsCustomDomain", tools.IsCustomDomain);
                sqlcmd.Parameters.AddWithValue("@Total_Emails", tools.TotalEmails);
                sqlcmd.Parameters.AddWithValue("@Selected_EmailsCount", tools.SelectedEmailsCount);
                // The property Amount is bound to @Total_Price, so the two sides use different
                // names for the same value.
                sqlcmd.Parameters.AddWithValue("@Total_Price", tools.Amount);
                sqlcmd.Parameters.AddWithValue("@Discount", tools.Discount);
                sqlcmd.Parameters.AddWithValue("@IsLiveChat", tools.IsLiveChat);
                sqlcmd.Parameters.AddWithValue("@IsPhoneSupport", tools.IsPhoneSupport);
                sqlcmd.Parameters.AddWithValue("@IsContactManager", tools.IsContactManager);
                sqlcmd.Parameters.AddWithValue("@Package_Number", tools.PackageNumber);
                sqlcmd.Parameters.AddWithValue("@IsAccountSetup", tools.IsAccountSetup);
                sqlcmd.Parameters.AddWithValue("@IsCampaignSetup", tools.IsCampaignSetup);

                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Updating Domain Flag
        /// </summary>
        /// <param name="userID">int- User id</param>
        /// <param name="flag">boolean</param>
        /// <param name="id">User id </param>
        public static void UpdateDomainFlag(int userID, bool flag, int id)
        {
            // userID and id are bound to separate parameters, @UserID and @ID. Swapping them at
            // the call site still compiles, because both are int, but changes what the procedure
            // receives. flag is sent as a bit.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_UpdateDomainFlag", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@UserID", userID);
                sqlcmd.Parameters.AddWithValue("@Flag", flag);
                sqlcmd.Parameters.AddWithValue("@ID", id);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Updating Forward Domain Flag
        /// </summary>
        /// <param name="userID">int- User id</param>
        /// <param name="flag">Boolean</param>
        public static void UpdateForwardDomainFlag(int userID, bool flag)
        {
            // Same pattern as UpdateDomainFlag without the extra id, and against a different
            // procedure.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_UpdateForwardDomainFlag", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@UserID", userID);
                sqlcmd.Parameters.AddWithValue("@Flag", flag);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Getting Item Id's
        /// </summary>
        /// <param name="profileID">int- Profile Id</param>
        /// <param name="flag">int- Flag</param>
        /// <returns>Datatable</returns>
        public static DataTable GetItemsIDs(int profileID, int flag)
        {
            // flag is an int here, not a bool, so any value reaches the procedure unchanged; how
            // each value selects items is decided there. The first result set comes back as a
            // table, empty when nothing matches.
            DataTable ds = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Usp_GetItemsIDs", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", profileID);
                sqlcmd.Parameters.AddWithValue("@flag", flag);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Check Paid Items
        /// </summary>
        /// <param name="profileID">int- Profile Id</param>
        /// <returns>Datatable</returns>
        public static DataTable CheckPaidItems(int profileID)
        {
            // Returns the first result set for the profile. An empty table means the procedure
            // selected no rows for that id.
            DataTable ds = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("USp_CheckPaidItems", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(ds);
                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Adding Increased Emails Level
        /// </summary>
        /// <param name="selectedEmailsCount">int- Selected Emails Count</param>
        /// <param name="userID">int- User Id</param>
        /// <param name="subcost">Decimal</param>
        /// <param name="subPeriod">int- Subscriber Period</param>
        /// <param name="cost">int- Amount</param>
        public static void AddIncreasedEmailsLevel(int selectedEmailsCount, int userID, decimal subcost, int subPeriod, int cost)
        {
            // subcost is a decimal while cost is an int, so they bind as decimal and int
            // respectively. Any fractional part of cost must be dealt with by the caller, because
            // the int parameter cannot carry it. The parameters are bound by name, so the argument
            // order differing from the AddWithValue order does not matter.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Usp_IncreaseEmailsLevel", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@UserID", userID);
                sqlcmd.Parameters.AddWithValue("@SelectedEmailsCount", selectedEmailsCount);
                sqlcmd.Parameters.AddWithValue("@subcost", subcost);
                sqlcmd.Parameters.AddWithValue("@SubPeriod", subPeriod);
                sqlcmd.Parameters.AddWithValue("@Cost", cost);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Updating JoinU Subscriber List Text
        /// </summary>
        /// <param name="profileID">int- Profile Id</param>
        /// <param name="joinMyMailingListText">string- JoinU Subscriber List Text</param>
        /// <param name="id">int- User Id</param>
        public static void UpdateJoinMyMailingListText(int profileID, string joinMyMailingListText, int id)
        {
            // A C# string binds as nvarchar, and the text is sent exactly as given, with no
            // trimming. A null text is sent as a not-supplied parameter.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Usp_UpdateJoinMyMailingListText", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@profileID", profileID);
                sqlcmd.Parameters.AddWithValue("@joinMyMailingListText", joinMyMailingListText);
                sqlcmd.Parameters.AddWithValue("@ID", id);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Validating Promo Code
        /// </summary>
        /// <param name="promocodeName">string- Promo Code</param>
        /// <returns>Int- 1/0</returns>
        public static int ValidatePromocode(string promocodeName)
        {
            // promocode stays 0 unless ExecuteScalar produces a value. The caller cannot tell
            // "procedure selected 0" from "procedure selected no row".
            int promocode = 0;
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_ValidatePromocode", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@Promocode_Name", promocodeName);
                // If the procedure selects 1, this returns 1. If it selects no row, ExecuteScalar
                // gives null and Convert.ToInt32 returns 0. A NULL in the cell throws
                // InvalidCastException, which the catch wraps.
                promocode = Convert.ToInt32(sqlcmd.ExecuteScalar());
                return promocode;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Updating isDashboardVideoCheck Flag In User Subscription
        /// </summary>
        /// <param name="userID">int- User id</param>
        /// <param name="flag">Boolean</param>
        public static void UpdateDashbaordVideoCheck(int userID, bool flag)
        {
            // Writes flag as a bit for the user through ExecuteNonQuery. The number of affected
            // rows is ignored, so an unknown user id passes without error unless the procedure
            // raises one.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_UpdateDashbaordVideoCheck", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@UserID", userID);
                sqlcmd.Parameters.AddWithValue("@Flag", flag);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Getting Dashboard Setting Details Based On Profile Id
        /// </summary>
        /// <param name="profileID">int- Profile Id</param>
        /// <returns>Datatable</returns>
        public static DataTable GetDashboardSettingsDtls(int profileID)
        {
            // Only the first result set is loaded. The returned table is empty when the profile
            // has no settings row.
            DataTable tools = new DataTable();
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_GetDashboardSettingsDtlsByProfileID", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(tools);
                return tools;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// To Update Dashboard Settings Details
        /// </summary>
        /// <param name="tools">ToolsEntities</param>
        /// <param name="isMobileApp">boolean- Mobile App</param>
        /// <param name="isBulletins">boolean- Bulletins</param>
        /// <param name="id">int- User Id</param>
        public static void InsertDashboardSettingsDtlst(ToolsEntities tools, bool isMobileApp, bool isBulletins, int id)
        {
            // Runs usp_UpdateDashboardSettingsDtls and binds by the parameter names on the left,
            // reusing ToolsEntities properties on the right. For example, UserID is sent as
            // @ProfileID, IsCustomDomain as @IsContacts and TotalEmails as @SettingsId. The caller
            // must therefore place the profile id and settings id in those properties before
            // calling.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_UpdateDashboardSettingsDtls", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", tools.UserID);
                sqlcmd.Parameters.AddWithValue("@IsWebsite", tools.IsWebsite);
                sqlcmd.Parameters.AddWithValue("@IsFlyers", tools.IsFlyers);
                sqlcmd.Parameters.AddWithValue("@IsUpdate", tools.IsUpdate);
                sqlcmd.Parameters.AddWithValue("@IsCoupon", tools.IsCoupon);
                sqlcmd.Parameters.AddWithValue("@IsEventCalendar", tools.IsEventCalendar);
                sqlcmd.Parameters.AddWithValue("@IsAutoSend", tools.IsAutoSend);
                sqlcmd.Parameters.AddWithValue("@IsAppointments", tools.IsAppointmentCalendar);
                sqlcmd.Parameters.AddWithValue("@IsSocialMedia", tools.IsSocialMediaAnalytics);
                sqlcmd.Parameters.AddWithValue("@IsContacts", tools.IsCustomDomain);
                sqlcmd.Parameters.AddWithValue("@SettingsId", tools.TotalEmails);
                sqlcmd.Parameters.AddWithValue("@IsReports", tools.IsReports);
                sqlcmd.Parameters.AddWithValue("@IsMedia", tools.IsMedia);
                sqlcmd.Parameters.AddWithValue("@IsUpgrades", tools.IsUpgrades);
                sqlcmd.Parameters.AddWithValue("@IsMessages", tools.IsMessages);
                // The mobile app and bulletin flags come from separate arguments rather than from
                // ToolsEntities, so both must be passed on every call.
                sqlcmd.Parameters.AddWithValue("@IsMobileApp", isMobileApp);
                sqlcmd.Parameters.AddWithValue("@IsBulletins", isBulletins);
                sqlcmd.Parameters.AddWithValue("@ID", id);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Inserting and Updating Profile Tabs Details
        /// </summary>
        /// <param name="pProfileID">int- Profile Id</param>
        /// <param name="pTabNo">int- Tab Number</param>
        /// <param name="pTabName">string- Tab Name</param>
        /// <param name="pTabID">string- Tab Id</param>
        /// <param name="pOrderNo">int- OderNo</param>
        /// <param name="id">int- User Id</param>
        public static void Inser_Update_ProfileTabs(int pProfileID, int pTabNo, string pTabName, string pTabID, int pOrderNo, int id)
        {
            // TabID is a string while TabNo and OrderNo are ints. Whether a call inserts a tab or
            // updates one is decided inside the procedure, not here.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_Insert_Update_ProfileTabs", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                sqlcmd.Parameters.AddWithValue("@TabNo", pTabNo);
                sqlcmd.Parameters.AddWithValue("@TabName", pTabName);
                sqlcmd.Parameters.AddWithValue("@TabID", pTabID);
                sqlcmd.Parameters.AddWithValue("@OrderNo", pOrderNo);
                sqlcmd.Parameters.AddWithValue("@ID", id);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Getting Profile Tabs Details Based On Profile Id
        /// </summary>
        /// <param name="pProfileID">int- Profile Id</param>
        /// <returns>Datatable</returns>
        public static DataTable GetProfileTabsByProfileID(int pProfileID)
        {
            // Returns the first result set for the profile as a new table. The table is empty, not
            // null, when the profile has no tabs.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable profileTabs = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_GetProfileTabsByProfileID", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(profileTabs);
                return profileTabs;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }

        }

        /// <summary>
        /// Getting Master Tabs Based On Page
        /// </summary>
        /// <param name="pPageName">string - Page Name</param>
        /// <returns>Datatable</returns>
        public static DataTable GetProfileMastertabs(string pPageName)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable masterTabs = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_GetMasterTabs", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                // The string pPageName is bound to @PageNo. AddWithValue types it as nvarchar, so
                // the procedure parameter has to accept text or convert it.
                sqlcmd.Parameters.AddWithValue("@PageNo", pPageName);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(masterTabs);
                return masterTabs;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }

        }

        /// <summary>
        /// Removing Primary Flag
        /// </summary>
        /// <param name="profileID">int- Profile Id</param>
        /// <param name="imgNum">int- image number</param>
        /// <param name="photoID">int- photo Id</param>
        /// <param name="id">int- Event Id</param>
        public static void RemovePrimaryFlag(int profileID, int imgNum, int photoID, int id)
        {
            // Sends four ints in one ExecuteNonQuery call, and the affected row count is
            // discarded. Which photo loses its primary flag depends on how the procedure combines
            // @ImageNum and @PhotoID.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("usp_RemovePrimaryFlag", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", profileID);
                sqlcmd.Parameters.AddWithValue("@ImageNum", imgNum);
                sqlcmd.Parameters.AddWithValue("@PhotoID", photoID);
                sqlcmd.Parameters.AddWithValue("@ID", id);
                sqlcmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }


        }

        /// <summary>
        /// Getting User Subscriptions By Type
        /// </summary>
        /// <param name="userID">int- User Id</param>
        /// <param name="subscType">int- Subscription Type</param>
        /// <returns>Datatable </returns>
        public static DataTable GetUserSubscriptionsByType(int userID, int subscType)
        {
            // Returns the first result set for the user and subscription type. The table is empty
            // when nothing of that type exists.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable userSubscriptions = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Usp_GetUserSubscriptionsByType", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@UserID", userID);
                sqlcmd.Parameters.AddWithValue("@SubscType", subscType);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(userSubscriptions);
                return userSubscriptions;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Inserting User AddOns
        /// </summary>
        /// <param name="profileID">int- Profile Id</param>
        /// <param name="userID">int- User Id</param>
        /// <param name="subscAmount">decimal- subscriber Amount</param>
        /// <param name="discount">decimal- Discount</param>
        /// <param name="billableAmount">decimal- Bill Amount</param>
        /// <param name="subscType">int- Subscription Id</param>
        /// <param name="subperiod">int- Subscriber Period</param>
        /// <param name="purchageOrderID">int- Purchase Order Id</param>
        /// <param name="totalAmt">decimal- Total Amount</param>
        /// <param name="totalBillableAmt">decimal- Total Bill Amount</param>
        /// <param name="type">int- Type</param>
        /// <param name="endDate">DateTime- End Date</param>
        /// <returns>Int</returns>
        public static int Insert_UserAddOns(int profileID, int userID, decimal subscAmount, decimal discount, decimal billableAmount,
            int subscType, int subperiod, int purchageOrderID, decimal totalAmt, decimal totalBillableAmt, int type, DateTime endDate)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            // The table name "business" is only the DataTable's name and is not sent to the
            // database.
            DataTable userAddOns = new DataTable("business");
            int result = 0;
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Inser_UserAddOns", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ProfileID", profileID);
                sqlcmd.Parameters.AddWithValue("@UserID", userID);
                sqlcmd.Parameters.AddWithValue("@SubscAmount", subscAmount);
                sqlcmd.Parameters.AddWithValue("@Discount", discount);
                sqlcmd.Parameters.AddWithValue("@BillableAmount", billableAmount);
                sqlcmd.Parameters.AddWithValue("@SubscType", subscType);
                sqlcmd.Parameters.AddWithValue("@Subperiod", subperiod);
                sqlcmd.Parameters.AddWithValue("@PurchageOrderID", purchageOrderID);
                sqlcmd.Parameters.AddWithValue("@OrderTotal", totalAmt);
                sqlcmd.Parameters.AddWithValue("@OrderBillableAmt", totalBillableAmt);
                sqlcmd.Parameters.AddWithValue("@Type", type);
                // endDate binds as datetime from a DateTime. DateTime.MinValue lies outside the
                // SQL datetime range, so passing it makes the call fail.
                sqlcmd.Parameters.AddWithValue("@EndDate", endDate);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                // Fill is used instead of ExecuteScalar, so the result is read from the first
                // result set the procedure returns.
                da.Fill(userAddOns);
                if (userAddOns != null && userAddOns.Rows.Count > 0)
                {
                    // Takes the first column of the first row. If the procedure selects 42, the
                    // method returns 42. A NULL in that cell makes Convert.ToInt32 throw, which
                    // the catch wraps.
                    result = Convert.ToInt32(userAddOns.Rows[0][0]);
                }
                // result stays 0 when the procedure returns no rows, so callers treat 0 as "no
                // value returned".
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

        /// <summary>
        /// Getting Package Menu Links
        /// </summary>
        /// <param name="packageNumber">int- Package Number</param>
        /// <param name="isLiteVersion">Boolean</param>
        /// <param name="VerticalName">string - Vertical Name</param>
        /// <returns>Datatable</returns>
        public static DataTable GetPackageMenuLinks(int packageNumber, bool isLiteVersion,string VerticalName)
        {
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable menuLinks = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Usp_GetPackageMenuLinks", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@PackageNumber", packageNumber);
                sqlcmd.Parameters.AddWithValue("@IsLiteVersion", isLiteVersion);
                // VerticalName binds as nvarchar. A null value is sent as not supplied, not as SQL
                // NULL, so the procedure's default, if any, applies.
                sqlcmd.Parameters.AddWithValue("@Vertical_Name", VerticalName);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                // Only the first result set is kept. Links for a package that has none come back
                // as an empty table.
                da.Fill(menuLinks);
                return menuLinks;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }

        }

        /// <summary>
        /// Getting Child Menu Links
        /// </summary>
        /// <param name="parentId">int- Parent Id</param>
        /// <returns>Datatable</returns>
        public static DataTable GetChildMenuLinks(int parentId)
        {
            // Returns the rows the procedure selects for one parent id as a new table. The table
            // is empty when that parent has no children.
            SqlConnection sqlConn = ConnectionManager.Instance.GetSQLConnection();
            DataTable menuLinks = new DataTable();
            try
            {
                SqlCommand sqlcmd = new SqlCommand("Usp_GetChildMenuLinks", sqlConn);
                sqlcmd.CommandType = CommandType.StoredProcedure;
                sqlcmd.Parameters.AddWithValue("@ParentId", parentId);
                SqlDataAdapter da = new SqlDataAdapter(sqlcmd);
                da.Fill(menuLinks);
                return menuLinks;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlConn);
            }
        }

    }
}
