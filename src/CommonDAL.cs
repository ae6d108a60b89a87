/*
 * Wraps SQL Server stored procedures as static methods that keep no state of their own between
 * calls. Each method borrows a connection from ConnectionManager.Instance and builds a SqlCommand
 * of type StoredProcedure with named parameters. It runs the command through ExecuteNonQuery,
 * ExecuteScalar, a SqlDataReader or a SqlDataAdapter, converts the result, and returns the
 * connection in its finally block, so the connection is released whether the call succeeds or
 * throws. Failures reach callers as a plain Exception holding only the original message.
 * InsertUserCustomModules also writes a row through InsertErrorLog before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    /// <summary>
    /// Summary description for CommonDAL
    /// </summary>
    public class CommonDAL
    {
        /// <summary>
        /// Arhives a selected newsletter
        /// </summary>
        /// <param name="id"></param>
        /// <param name="archiveFlag"></param>
        /// <param name="module"></param>
        /// <param name="userID"></param>
        public static void ArchiveSelectedNewsletter(int id, bool archiveFlag, string module, int userID)
        {
            // The connection is borrowed here and handed back in the finally below, so every exit
            // from the try, normal or thrown, releases it. SqlClient binds stored-procedure
            // parameters by name. Each "@" string must therefore match a parameter the procedure
            // declares, and the order in which they are added has no effect.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_ArchiveNewsletterByNewsDetailedID";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID", id);
                cmd.Parameters.AddWithValue("@ArchiveFlag", archiveFlag);
                // AddWithValue infers the SQL type from the runtime value: int becomes Int, bool
                // becomes Bit and string becomes NVarChar. A null module is boxed as a plain null
                // rather than DBNull.Value, and SqlClient sends such a parameter with no value, so
                // the procedure treats it as not supplied.
                cmd.Parameters.AddWithValue("@Module", module);
                cmd.Parameters.AddWithValue("@USERID", userID);
                // The affected-row count that ExecuteNonQuery returns is discarded. Success is
                // signalled only by the method returning without an exception.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Only the message text survives. The new Exception carries neither the original
                // type (such as SqlException), nor its stack trace, nor an inner exception, so
                // callers can only catch a general Exception from any method in this class.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Pairs with the GetSQLConnection call at the top, giving one release per get on
                // every path out of the method, including the rethrow in the catch.
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }

        /// <summary>
        /// Returns the first column of the first row produced by usp_GetScheduledCount, formatted
        /// as decimal text. flag is passed through unchanged; its meaning is up to the procedure.
        /// </summary>
        public static string GetScheduledCount(int DetailID, int flag)
        {
            SqlConnection thisConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdStatus = new SqlCommand("usp_GetScheduledCount", thisConnection);
                cmdStatus.CommandType = CommandType.StoredProcedure;
                cmdStatus.Parameters.AddWithValue("@newsletterdetail_id", DetailID);
                cmdStatus.Parameters.AddWithValue("@flag", flag);
                // ExecuteScalar returns null when the procedure produces no rows, and
                // Convert.ToInt32(null) is 0, so an empty result becomes "0". A scalar of 12
                // becomes 12 and then "12". A NULL cell arrives as DBNull.Value, which
                // Convert.ToInt32 rejects with InvalidCastException; the catch rethrows that as a
                // plain Exception.
                int scheduledCount = Convert.ToInt32(cmdStatus.ExecuteScalar());
                return scheduledCount.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(thisConnection);
            }
        }

        public static void RemainingScheduledEmailsCount(int user_id, int profile_id, int TotalEmails, out int RemainingEmailCount)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("usp_RemainingScheduledEmailsCount", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@user_id", user_id);
                cmd.Parameters.AddWithValue("@profile_id", profile_id);
                cmd.Parameters.AddWithValue("@TotalEmails", TotalEmails);
                // The output parameter is declared BigInt, but it is read back as Int32. A
                // value above int.MaxValue throws an OverflowException, and a DBNull value throws
                // an InvalidCastException. Both are rethrown as a plain Exception.
                cmd.Parameters.Add(new SqlParameter("@totalcount", SqlDbType.BigInt)).Direction = ParameterDirection.Output;
                // The return value of ExecuteScalar is ignored; the call only runs the procedure.
                // SqlClient fills output parameter values in once the command has finished, so
                // @totalcount can only be read after this line.
                cmd.ExecuteScalar();
                RemainingEmailCount = Convert.ToInt32(cmd.Parameters["@totalcount"].Value);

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
        /// Loads the first result set for the given email ID and user into a new DataTable.
        /// SqlDataAdapter.Fill opens the connection if it is closed and closes it again afterwards,
        /// and it leaves an already open connection open. When nothing matches, the table still has
        /// its columns but no rows.
        /// </summary>
        public static DataTable GetcontactgroupnameforEmailID(string EmailID, int userID)
        {
            DataTable DtContactgroup = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetContactgroupforEmailID", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@EmailID", EmailID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                // Fill(DataTable) loads only the first result set. Any further result sets the
                // procedure emits are not read here, and the same holds for every Fill call in
                // this class.
                adapter.Fill(DtContactgroup);
                return DtContactgroup;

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
        /// Sends all ten contact fields to usp_Add_ContactsEmailDetails in one call. This method
        /// does not branch on ContactID; the procedure alone decides what the values do. Any null
        /// string argument goes out with no value rather than as an empty string.
        /// </summary>
        public static void AddandUpdateEmaiContacts(string firstname, string lastname, string email, string address, string phone, string description, int userid, int SchID, string EmailType, int ContactID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Add_ContactsEmailDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@firstname", firstname);
                cmd.Parameters.AddWithValue("@lastname", lastname);
                cmd.Parameters.AddWithValue("@email", email);
                cmd.Parameters.AddWithValue("@address", address);
                cmd.Parameters.AddWithValue("@phone", phone);
                cmd.Parameters.AddWithValue("@description", description);
                cmd.Parameters.AddWithValue("@userid", userid);
                cmd.Parameters.AddWithValue("@SchID", SchID);
                cmd.Parameters.AddWithValue("@EmailType", EmailType);
                cmd.Parameters.AddWithValue("@ContactID", ContactID);
                cmd.Connection = conn;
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
        /// Returns the first result set of usp_Select_EmailContacts for one user and contact ID.
        /// The table name "msg" only sets TableName, and Fill keeps that name while it adds
        /// whatever columns the procedure returns.
        /// </summary>
        public static DataTable SelectEmailContact(int userID, int contactID)
        {
            DataTable dtcontactdetails = new DataTable("msg");
            SqlConnection thisConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = thisConnection;
                cmd.CommandText = "usp_Select_EmailContacts";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtcontactdetails);
                return dtcontactdetails;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(thisConnection);
            }
        }

        /// <summary>
        /// Returns the count from ExecuteNonQuery: the number of rows changed by the procedure's
        /// insert, update and delete statements. The count is -1 when none of its statements report
        /// one, for example under SET NOCOUNT ON. If the procedure deletes one row with counting
        /// on, the method returns 1.
        /// </summary>
        public static int DeleteEmailContact(int contactID)
        {
            SqlConnection thisConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdStatus = new SqlCommand("Usp_DeleteEmailContact", thisConnection);
                cmdStatus.CommandType = CommandType.StoredProcedure;
                cmdStatus.Parameters.AddWithValue("@ContactID", contactID);
                // The count is captured before the parameters are cleared on the next line, so
                // clearing cannot change the returned value.
                int status = cmdStatus.ExecuteNonQuery();
                cmdStatus.Parameters.Clear();
                return status;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(thisConnection);
            }
        }

        /// <summary>
        /// flag goes out as Bit 1 or 0 next to the user ID. The procedure decides which contacts
        /// each flag value selects, and the rows come back in a table named "msg".
        /// </summary>
        public static DataTable GetEmailContacts(bool flag, int userID)
        {
            DataTable dtimportedcontacts = new DataTable("msg");
            SqlConnection thisConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetEmailContacts", thisConnection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@flag", flag);
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtimportedcontacts);
                return dtimportedcontacts;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(thisConnection);
            }
        }

        /// <summary>
        /// Forwards twelve values for one tracking record, identified by SchHisID, to
        /// Usp_UpdateUserTracking. Latitude and Longitude arrive as strings and go out as NVarChar,
        /// so any numeric conversion happens in the procedure. A null string for any geographic
        /// field is sent with no value.
        /// </summary>
        public static void UpdateUserTracking(int SchHisID, string EmailType, string CountryCode, string CountryName, string CityName, string RegionCode, string RegionName, string ZipCode, string Latitude, string Longitude, string IPAddress, string Browser)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_UpdateUserTracking";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SchHisID", SchHisID);
                cmd.Parameters.AddWithValue("@EmailType", EmailType);
                cmd.Parameters.AddWithValue("@CountryCode", CountryCode);
                cmd.Parameters.AddWithValue("@CountryName", CountryName);
                cmd.Parameters.AddWithValue("@CityName", CityName);
                cmd.Parameters.AddWithValue("@RegionCode", RegionCode);
                cmd.Parameters.AddWithValue("@RegionName", RegionName);
                cmd.Parameters.AddWithValue("@ZipCode", ZipCode);
                cmd.Parameters.AddWithValue("@Latitude", Latitude);
                cmd.Parameters.AddWithValue("@Longitude", Longitude);
                cmd.Parameters.AddWithValue("@IPAddress", IPAddress);
                cmd.Parameters.AddWithValue("@Browser", Browser);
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

        public static DataTable GetBulletinCategoriesByVertical(int profileID, bool? contentModule = false)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            DataTable dtBulletinCategories = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetBulletinCategoriesByVertical", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@ContentModule", contentModule);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtBulletinCategories);
                return dtBulletinCategories;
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
        /// Returns the procedure's first result set for one domain string. When the procedure
        /// selects nothing, the table has columns but no rows, and callers receive that empty table
        /// rather than null or an exception.
        /// </summary>
        public static DataTable GetDomainDetails(string verticalDomain)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtVerticalDomain = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetDoaminDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@VerticalDomain", verticalDomain);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtVerticalDomain);
                return dtVerticalDomain;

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



        public static DataTable GetVerticalConfigsByType(string verticalDomain, string type)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtVerticalConfigs = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetDomainConfigsByType", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@VerticalDomain", verticalDomain);
                cmd.Parameters.AddWithValue("@Type", type);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtVerticalConfigs);
                return dtVerticalConfigs;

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
        /// Returns the first cell of the first row as text. Convert.ToString maps both empty
        /// outcomes to "": the null that ExecuteScalar gives when there are no rows, and
        /// DBNull.Value for a NULL cell, whose ToString is empty. A user with no header therefore
        /// yields "" and never null.
        /// </summary>
        public static string GetCustomFormHeader(int userID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetCustomFormHeader", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                string customHeader = Convert.ToString(cmd.ExecuteScalar());
                return customHeader;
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
        /// Uses the same scalar-to-string conversion as GetCustomFormHeader, so an unmatched
        /// vertical returns "". A non-string scalar is formatted too: an int 7 would come back as
        /// "7".
        /// </summary>
        public static string GetVerticalDomain(string vertical)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetVerticalDomain", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Vertical", vertical);
                string verticalDomain = Convert.ToString(cmd.ExecuteScalar());
                return verticalDomain;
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


        public static string GetDomainNameByCountry(int userID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetDomainNameByCountry", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                string domainVertical = Convert.ToString(cmd.ExecuteScalar());
                return domainVertical;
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
        /// Passes vertical and country explicitly instead of a user ID. The result is handled as in
        /// GetDomainNameByCountry, so "" is returned when nothing matches.
        /// </summary>
        public static string GetDomainNameByCountryVertical(string vertical, string country)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetDomainNameByCountryVertical", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Vertical", vertical);
                cmd.Parameters.AddWithValue("@Country", country);
                string domainVertical = Convert.ToString(cmd.ExecuteScalar());
                return domainVertical;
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
        /// Fills a table and reads the named column Vertical_Name from row 0, ignoring any further
        /// rows and columns. verticalName starts as "", which is what comes back when the procedure
        /// returns no rows.
        /// </summary>
        public static string GetVerticalNameByProfileID(int profileID)
        {
            string verticalName = "";
            DataTable dtvertical = new DataTable("getverticalname");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetVerticalNameByPID", conn);
                // Parameters may be added before CommandType is set, because the command type is
                // only consulted when the command executes.
                cmd.Parameters.AddWithValue("@PID", profileID);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtvertical);
                if (dtvertical.Rows.Count > 0)
                {
                    // A NULL Vertical_Name is DBNull.Value and becomes "" here. If the result set
                    // has no column of that name, the indexer throws ArgumentException, which is
                    // rethrown as a plain Exception.
                    verticalName = Convert.ToString(dtvertical.Rows[0]["Vertical_Name"]);
                }
                return verticalName;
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

        public static void UpdateShortenURl(int insertedID, string shortenUrl, string type)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateShortenURL", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID", insertedID);
                cmd.Parameters.AddWithValue("@ShortenUrl", shortenUrl);
                cmd.Parameters.AddWithValue("@Type", type);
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
        /// Sends a profile ID and a date to usp_GetScheduleDateInPST and returns the date the
        /// procedure produces. AddWithValue maps a DateTime argument to the SQL DateTime type,
        /// whose range does not reach back to DateTime.MinValue, so passing that value fails with
        /// an overflow when the command executes.
        /// </summary>
        public static DateTime GetScheduleDateInPST(int profileID, DateTime dateScheduled)
        {
            DateTime scheduleDateInPST = dateScheduled;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetScheduleDateInPST", conn);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@DateScheduled", dateScheduled);
                cmd.CommandType = CommandType.StoredProcedure;
                // This replaces the initial value copied from dateScheduled. When the procedure
                // returns no rows, ExecuteScalar gives null and Convert.ToDateTime(null) is
                // DateTime.MinValue, so that value, not the input date, is returned. A NULL cell
                // (DBNull) throws InvalidCastException, which is rethrown as a plain Exception.
                scheduleDateInPST = Convert.ToDateTime(cmd.ExecuteScalar());
                return scheduleDateInPST;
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
        /// Writes one activity entry. The creation time is supplied by the caller as pCreatedDate
        /// rather than computed here, so the stored time reflects the caller's clock and DateTime
        /// kind.
        /// </summary>
        public static void InsertUserActivityLog(string pDescription, string pNavigationLink, int pUserID, int pProfileID,
                                                        DateTime pCreatedDate, int pCreatedBy)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertUserActivityLog", conn);
                cmd.Parameters.AddWithValue("@Description", pDescription);
                cmd.Parameters.AddWithValue("@NavigationLink", pNavigationLink);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@CreatedDate", pCreatedDate);
                cmd.Parameters.AddWithValue("@CreatedBy", pCreatedBy);
                cmd.CommandType = CommandType.StoredProcedure;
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
        /// Takes no arguments and returns the whole first result set of USP_GetContentShareItems,
        /// chosen entirely by the procedure, in a table named "Notification".
        /// </summary>
        public static DataTable GetContentItems()
        {
            DataTable dtContentItems = new DataTable("Notification");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetContentShareItems", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtContentItems);
                return dtContentItems;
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


        public static void InsertUpdateAutoShareDetails(string contentType, int contentID, int send_Status, DateTime send_Date, string media_Type, int userID)
        {
            SqlConnection thisConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmdStatus = new SqlCommand("USP_InsertUpdateAutoShareDetails", thisConnection);
                cmdStatus.CommandType = CommandType.StoredProcedure;
                cmdStatus.Parameters.AddWithValue("@contentType", contentType);
                cmdStatus.Parameters.AddWithValue("@contentID", contentID);
                cmdStatus.Parameters.AddWithValue("@sendStatus", send_Status);
                cmdStatus.Parameters.AddWithValue("@sendDate", send_Date);
                cmdStatus.Parameters.AddWithValue("@mediaType", media_Type);
                cmdStatus.Parameters.AddWithValue("@UserID", userID);
                cmdStatus.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(thisConnection);
            }
        }

        public static void UpdateSentFlag(int contentId, int flag, int existingFlag, string contentType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateSentFlagStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContentId", contentId);
                cmd.Parameters.AddWithValue("@SentFlagStatus", flag);
                cmd.Parameters.AddWithValue("@ExistingFlag", existingFlag);
                cmd.Parameters.AddWithValue("@ContentType", contentType);
                // Passing null rather than DBNull.Value gives @MediaType no value, so the
                // procedure receives it as not supplied and falls back on its own declared
                // default, if it has one.
                cmd.Parameters.AddWithValue("@MediaType", null);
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
        /// Existence is expressed by the returned table rather than a bool. Zero rows means the
        /// procedure matched nothing for that content type, ID and title, and any rows present are
        /// its matching records.
        /// </summary>
        public static DataTable CheckAutoShareRecordExists(string contentType, int contentId, string contentTitle)
        {
            DataTable dtshareDetails = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetAutoShareRecordExists", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ContentType", contentType);
                cmd.Parameters.AddWithValue("@ContentID", contentId);
                cmd.Parameters.AddWithValue("@ContentTitle", contentTitle);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtshareDetails);
                return dtshareDetails;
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
        /// path starts as "" and is always overwritten by the scalar. No row and a NULL cell both
        /// give "", so an unknown videoId cannot be told apart from a video with no stored value.
        /// </summary>
        public static string GetPlayerVideoById(int videoId)
        {
            string path = "";
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetPlayerVideoById", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@VideoId", videoId);
                path = Convert.ToString(cmd.ExecuteScalar());
                return path;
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
        /// Sends the display order type and the button type for one module of a profile. The row
        /// count is discarded, so an ID that matches nothing returns just as quietly as one that
        /// updates a row.
        /// </summary>
        public static void UpdateDisplayOrderType(int pProfileID, int pUserModuleID, int pDispalyOrderType, string pButtonType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_UpdateDisplayOrderType", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                cmd.Parameters.AddWithValue("@DisplayOrderType", pDispalyOrderType);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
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
        /// Reads matches with a SqlDataReader instead of filling a table and keeps only the
        /// Help_Name column. Rows are appended in the order the procedure returns them. No matches
        /// give an empty list, never null.
        /// </summary>
        public static List<string> GetHelpSearchDetails(string helpName, bool isLiteversion)
        {
            List<String> searchedData = new List<string>();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetHelpMatchedRecords", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SearchHelpName", helpName);
                cmd.Parameters.AddWithValue("@IsLiteVersion", isLiteversion);
                // Read returns false once the first result set is exhausted, which ends the loop.
                // Any later result sets are not visited.
                SqlDataReader dr = cmd.ExecuteReader();
                while (dr.Read())
                {
                    // A NULL Help_Name is DBNull.Value, whose ToString is "", so such rows add an
                    // empty string. A missing column throws IndexOutOfRangeException and ends the
                    // method through the catch.
                    searchedData.Add(dr["Help_Name"].ToString());
                }
                return searchedData;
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
        /// Looks up a help name by ID and returns it as a string, with "" for an unknown ID or a
        /// NULL name.
        /// </summary>
        public static string GetHelpNameByID(int helpId)
        {
            string HelpName;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetHelpNameByID", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Help_ID", helpId);
                HelpName = Convert.ToString(cmd.ExecuteScalar());
                return HelpName;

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
        /// searchTypes goes out as a single NVarChar value. If it carries several types, splitting
        /// them is the procedure's job. isAll goes out beside it as a Bit, and this method does not
        /// combine the two.
        /// </summary>
        public static DataTable GetAppDefaultDataForWeb(int profileId, bool isAll, string searchTypes)
        {
            DataTable dtdashboardButtons = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetAppDefaultDataForWeb", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@IsAll", isAll);
                cmd.Parameters.AddWithValue("@SearchTypes", searchTypes);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtdashboardButtons);
                return dtdashboardButtons;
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
        /// Stores a message and its type for a user and profile, with createdUser as the acting
        /// user ID. Nothing is returned, so how a repeated message is handled is decided by the
        /// procedure.
        /// </summary>
        public static void AddProfileAccessTypes(string message, string messageType, int userId, int profileId, int createdUser)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_AddProfileAccessTypes", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Message", message);
                cmd.Parameters.AddWithValue("@MessageType", messageType);
                cmd.Parameters.AddWithValue("@UserId", userId);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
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

        public static DataTable GetProfileAccessTypes(int profileId, string messageType)
        {
            DataTable dtprofileAccessTypes = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetProfileAccessTypes", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@MessageType", messageType);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtprofileAccessTypes);
                return dtprofileAccessTypes;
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
        /// Derives the answer from the count returned by ExecuteNonQuery rather than from any
        /// selected value.
        /// </summary>
        public static bool CheckUserProfileImage(int profileId, string imgPath)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            bool isExists = false;
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckUserProfileImage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@ImagePath", imgPath);
                // Convert.ToBoolean(int) is false only for 0. ExecuteNonQuery returns -1 when the
                // procedure's statements report no affected-row count, as with a SELECT-only body
                // or SET NOCOUNT ON. A count of 1 gives true, 0 gives false and -1 gives true.
                isExists = Convert.ToBoolean(cmd.ExecuteNonQuery());
                cmd.Parameters.Clear();
                return isExists;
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
        /// Records one image's path, name and dimension text for a profile and user.
        /// CheckUserProfileImage takes the same profile ID and image path.
        /// </summary>
        public static void InsertUserProfileImage(int profileId, int userId, int createdUser, string imgPath, string imgName, string imgDimension)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertUserProfileImages", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@UserId", userId);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                cmd.Parameters.AddWithValue("@ImagePath", imgPath);
                cmd.Parameters.AddWithValue("@ImageName", imgName);
                cmd.Parameters.AddWithValue("@ImageDimension", imgDimension);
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
        /// searchImage goes to the procedure as text. A null string goes out with no value, which
        /// the procedure may treat differently from an empty string. Results come back in a table
        /// named "UserProfileImages".
        /// </summary>
        public static DataTable GetUserProfileImages(int profileId, string searchImage)
        {
            DataTable dtUserProfileImages = new DataTable("UserProfileImages");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetUserProfileImages", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@SearchImage", searchImage);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtUserProfileImages);
                return dtUserProfileImages;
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
        /// Identifies the image by imageId alone and passes modifiedUser as the acting user. The
        /// profile is not part of the call.
        /// </summary>
        public static void DeleteUserProfileImage(int imageId, int modifiedUser)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_DeleteUserProfileImage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ImageId", imageId);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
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
        /// Works like GetUserProfileImages but is keyed by user module ID instead of profile ID,
        /// and returns its rows in a table named "CallModuleProfileImages".
        /// </summary>
        public static DataTable GetCallModuleProfileImages(int userModuleId, string searchImage)
        {
            DataTable dtCallModuleProfileImages = new DataTable("CallModuleProfileImages");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetCallModuleProfileImages", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleId", userModuleId);
                cmd.Parameters.AddWithValue("@SearchImage", searchImage);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtCallModuleProfileImages);
                return dtCallModuleProfileImages;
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
        /// Converts the count to a bool exactly as CheckUserProfileImage does: a count of 0 gives
        /// false, and any other count, -1 included, gives true.
        /// </summary>
        public static bool CheckCallModuleProfileImage(int userModuleId, string imgPath)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            bool isExists = false;
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckCallModuleProfileImage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleId", userModuleId);
                cmd.Parameters.AddWithValue("@ImagePath", imgPath);
                isExists = Convert.ToBoolean(cmd.ExecuteNonQuery());
                cmd.Parameters.Clear();
                return isExists;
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

        public static void InsertCallModuleProfileImage(int usermoduleId, int profileId, int userId, int createdUser, string imgPath, string imgName, string imgDimension)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertCallModuleProfileImages", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleId", usermoduleId);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@UserId", userId);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                cmd.Parameters.AddWithValue("@ImagePath", imgPath);
                cmd.Parameters.AddWithValue("@ImageName", imgName);
                cmd.Parameters.AddWithValue("@ImageDimension", imgDimension);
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
        /// Identifies the image by imageId alone, with modifiedUser as the acting user, through a
        /// procedure separate from the one DeleteUserProfileImage calls.
        /// </summary>
        public static void DeleteCallModuleProfileImage(int imageId, int modifiedUser)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_DeleteCallModuleProfileImage", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ImageId", imageId);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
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

        public static DataTable GetAllVideos(string searchVideo, string domainName, int start, int end,string isLiteVersion)
        {
            DataTable dtAllVideos = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetAllVideos", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SearchVideo", searchVideo);
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                cmd.Parameters.AddWithValue("@START", start);
                cmd.Parameters.AddWithValue("@END", end);
                cmd.Parameters.AddWithValue("@IsLiteVersion", isLiteVersion);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtAllVideos);
                return dtAllVideos;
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
        /// Sends one view per call with no duplicate check. Two calls for the same video and
        /// profile send two identical requests, and the procedure decides what each one records.
        /// </summary>
        public static void InsertHelpVideoViews(int videoId, int profileId)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertHelpVideoViews", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@VideoId", videoId);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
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
        /// Returns the first result set for one video type and domain name, passed as NVarChar
        /// values exactly as given.
        /// </summary>
        public static DataTable GetLiteVideosByType(string videoType, string domainName)
        {
            DataTable dtVideoType = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetLiteVideosByType", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@VideoType", videoType);
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtVideoType);
                return dtVideoType;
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


        public static void AddCallModuleDefaultImages(int userModuleID, int profileId, int userID, int cUserID, string pModuleType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_AddCallModuleDefaultImages", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", userModuleID);
                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CUserID", cUserID);
                cmd.Parameters.AddWithValue("@ModuleType", pModuleType);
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
        /// Logs a code together with the contact details it is tied to. pOTP is a string, so a
        /// value such as "0042" keeps its leading zeros instead of losing them as an int would.
        /// </summary>
        public static void Insert_OTP_Logs(string pOTP, int pPID, int pAppID, string pUniqueID, string pMobileNumber, string pName,
                                                string pEmailID, string pModuleType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_m_Insert_OTP_Log", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@OTP", pOTP);
                cmd.Parameters.AddWithValue("@PID", pPID);
                cmd.Parameters.AddWithValue("@AppID", pAppID);
                cmd.Parameters.AddWithValue("@UniqueID", pUniqueID);
                cmd.Parameters.AddWithValue("@MobileNumber", pMobileNumber);
                cmd.Parameters.AddWithValue("@Name", pName);
                cmd.Parameters.AddWithValue("@EmailID", pEmailID);
                cmd.Parameters.AddWithValue("@ModuleType", pModuleType);

                // No result or count is read back. A completed call only shows that the procedure
                // ran without raising an error.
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
        /// Takes no parameters and returns the procedure's whole first result set.
        /// </summary>
        public static DataTable GetCountries()
        {
            DataTable dtCountries = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetCountry", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtCountries);
                return dtCountries;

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
        /// Differs from GetPrivateCallAlerts only in the procedure it runs. Both return a table
        /// named "alerts" for one profile ID.
        /// </summary>
        public static DataTable GetPublicCallAlerts(int profileID)
        {
            DataTable dtalerts = new DataTable("alerts");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetPublicCallAlerts", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtalerts);
                return dtalerts;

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
        /// Uses the same shape as GetPublicCallAlerts, running usp_GetPrivateCallAlerts instead.
        /// </summary>
        public static DataTable GetPrivateCallAlerts(int profileID)
        {
            DataTable dtalerts = new DataTable("alerts");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetPrivateCallAlerts", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtalerts);
                return dtalerts;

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

        public static void InsertExceptionDetails(string errorType, string pPageName, string methodName,
                                                        string message, string strackTrace, string innerException,
                                                        string data)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertErrorLogDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Type", errorType);
                cmd.Parameters.AddWithValue("@PageName", pPageName);
                cmd.Parameters.AddWithValue("@MethodName", methodName);
                cmd.Parameters.AddWithValue("@Message", message);
                cmd.Parameters.AddWithValue("@StackTrace", strackTrace);
                cmd.Parameters.AddWithValue("@InnerExeception", innerException);
                cmd.Parameters.AddWithValue("@Data", data);
                cmd.Parameters.AddWithValue("@ProjectSource", "Web");
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                // If writing the error row itself fails, that failure is thrown to the caller as a
                // plain Exception. A caller logging from inside its own catch block then receives
                // this new exception in place of the one it was logging.
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }

        }

        public static DataTable GetCallModuleDefaultitems(string domainName, string pModuleType)
        {
            DataTable dtCallModuleDefaultitems = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetCallModuleDefaultItems", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@DomainName", domainName);
                cmd.Parameters.AddWithValue("@ModuleType", pModuleType);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtCallModuleDefaultitems);
                return dtCallModuleDefaultitems;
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
        /// Sends thirty values in one call and returns the integer the procedure places in the
        /// first column of its first row. Which values lead to an insert and which to an update is
        /// decided inside the procedure, not here.
        /// </summary>
        public static int InsertUpdatePublicCallIndexData(int CustomID, int ProfileID, int UserID, String Title, string ImageUrls, string MobileNumber, bool IsAutoEmail,
                                     string Email_Description, string Email_GroupIDs, bool IsAutoTextMessage, string SMS_Description, string SMS_GroupIDs,
                                     bool IsGPSInformation, bool IsAllPhoneInformation, bool IsActive, int CreatedUser, int ModifyUser, int UserModuleID,
                                     bool IsDeleted, bool IsPublish, bool IsPublic, string Email_Subject, string SMS_Subject, string Description, string PreviewHtml, bool IsVisible,
                                     bool IsInitiatesPhoneCall, bool IsPredefinedMessage, bool IsAnonymous, bool IsUploadImage
            )
        {
            // The 0 is never returned by itself, because every failure throws. The value returned
            // always comes from the scalar read below.
            int id = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_InsertPublicCallIndexData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CustomID", CustomID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@Title", Title);
                cmd.Parameters.AddWithValue("@ImageUrls", ImageUrls);
                cmd.Parameters.AddWithValue("@MobileNumber", MobileNumber);
                cmd.Parameters.AddWithValue("@IsAutoEmail", IsAutoEmail);
                cmd.Parameters.AddWithValue("@Email_Description", Email_Description);
                cmd.Parameters.AddWithValue("@Email_GroupIDs", Email_GroupIDs);
                cmd.Parameters.AddWithValue("@IsAutoTextMessage", IsAutoTextMessage);
                cmd.Parameters.AddWithValue("@SMS_Description", SMS_Description);
                cmd.Parameters.AddWithValue("@SMS_GroupIDs", SMS_GroupIDs);
                cmd.Parameters.AddWithValue("@IsGPSInformation", IsGPSInformation);
                cmd.Parameters.AddWithValue("@IsAllPhoneInformation", IsAllPhoneInformation);
                cmd.Parameters.AddWithValue("@IsActive", IsActive);
                cmd.Parameters.AddWithValue("@CreatedUser", CreatedUser);
                cmd.Parameters.AddWithValue("@ModifyUser", ModifyUser);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);
                cmd.Parameters.AddWithValue("@IsPublish", IsPublish);
                cmd.Parameters.AddWithValue("@IsPublic", IsPublic);
                cmd.Parameters.AddWithValue("@Email_Subject", Email_Subject);
                cmd.Parameters.AddWithValue("@SMS_Subject", SMS_Subject);
                cmd.Parameters.AddWithValue("@Description", Description);
                // The argument PreviewHtml binds to @Preview_HTML. The string name, not the C#
                // argument name, is what the procedure matches.
                cmd.Parameters.AddWithValue("@Preview_HTML", PreviewHtml);
                cmd.Parameters.AddWithValue("@IsVisible", IsVisible);
                cmd.Parameters.AddWithValue("@IsInitiatesPhoneCall", IsInitiatesPhoneCall);
                cmd.Parameters.AddWithValue("@IsPredefinedMessage", IsPredefinedMessage);
                cmd.Parameters.AddWithValue("@IsAnonymous", IsAnonymous);
                cmd.Parameters.AddWithValue("@IsUploadImage", IsUploadImage);
                // No row gives null and then 0, and a NULL cell throws InvalidCastException. A
                // numeric scalar such as 15.0 becomes 15, so a returned 0 cannot be told apart
                // from an empty result.
                id = Convert.ToInt32(cmd.ExecuteScalar());
                return id;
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
        /// Sends sixteen values for one module row and returns the first cell of the procedure's
        /// first row as Int32. The three DateTime arguments go out as SQL DateTime, so each must
        /// lie inside that type's range or execution fails.
        /// </summary>
        public static int InsertUserCustomModules(int ProfileID, int UserID, int createdUser, int module, string appIcon, string tabName, bool isActive,
                                                            DateTime createdDate, DateTime modifyDate, DateTime expiredDate, string pButtonType, string purchaseType, string manageUrl, bool isHasChilds,
                                                            string pAccessType, int pOrderDetailsID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // using disposes the command when the block exits, including through the return
                // inside it. The connection is not part of that disposal and is released by the
                // finally.
                using (SqlCommand cmd = new SqlCommand("usp_InsertUserCustomModules", conn))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                    cmd.Parameters.AddWithValue("@UserID", UserID);
                    cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                    cmd.Parameters.AddWithValue("@ModuleID", module);
                    cmd.Parameters.AddWithValue("@appIcon", appIcon);
                    cmd.Parameters.AddWithValue("@tabName", tabName);
                    cmd.Parameters.AddWithValue("@IsActive", isActive);
                    cmd.Parameters.AddWithValue("@createdDate", createdDate);
                    cmd.Parameters.AddWithValue("@modifyDate", modifyDate);
                    cmd.Parameters.AddWithValue("@expiredDate", expiredDate);
                    cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                    cmd.Parameters.AddWithValue("@PurchaseType", purchaseType);
                    cmd.Parameters.AddWithValue("@ManageUrl", manageUrl);
                    cmd.Parameters.AddWithValue("@IsHasChilds", isHasChilds);
                    cmd.Parameters.AddWithValue("@AccessType", pAccessType);
                    cmd.Parameters.AddWithValue("@OrderDetailsID", pOrderDetailsID);
                    // ExecuteScalar gives null when there is no row, and Convert.ToInt32 turns
                    // that into 0. A NULL cell throws and goes to the catch below.
                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                // Logging runs while conn is still held, because the finally releasing it runs
                // only after the catch, so InsertErrorLog borrows a second connection. If logging
                // throws, its exception leaves the method instead of the one rethrown on the next
                // line. Convert.ToString(ex.InnerException) gives "" when there is no inner
                // exception.
                InsertErrorLog("ERROR", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace), Convert.ToString(ex.InnerException), Convert.ToString(ex.Data), "CommonDAL", "InsertUserCustomModules");
                throw new Exception(ex.Message);
            }
            finally { ConnectionManager.Instance.ReleaseSQLConnection(conn); }
        }

        /// <summary>
        /// Writes one log row through usp_InsertErrorLog with the page and method names last.
        /// Unlike InsertExceptionDetails, it sends no project source.
        /// </summary>
        public static void InsertErrorLog(string pErrorType, string pMessage, string pStrackTrace,
                                                    string pInnerException, string pData, string pPageName, string pMethodName)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertErrorLog", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@LogType", pErrorType);
                cmd.Parameters.AddWithValue("@Message", pMessage);
                cmd.Parameters.AddWithValue("@StackTrace", pStrackTrace);
                cmd.Parameters.AddWithValue("@InnerExpception", pInnerException);
                cmd.Parameters.AddWithValue("@Data", pData);
                cmd.Parameters.AddWithValue("@PageName", pPageName);
                cmd.Parameters.AddWithValue("@MethodName", pMethodName);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Its own failures are rethrown, not logged, so a failing log write never calls
                // back into this method.
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        /// <summary>
        /// Get Profile/Site Feed Tab Name based on type
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="tabType"></param>
        /// <returns></returns>
        public static string GetTabNameByType(int userId, string tabType)
        {
            // Returns the tab name as a string, with "" when the procedure finds no tab of that
            // type for the user or the name is NULL.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetTabNameByType", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserId", userId);
                cmd.Parameters.AddWithValue("@TabType", tabType);
                return Convert.ToString(cmd.ExecuteScalar());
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
        /// Returns system images filtered by module name and domain name, both sent as NVarChar
        /// exactly as given.
        /// </summary>
        public static DataTable GetSystemImages(string ModuleName, string DomainName)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetSystemImages", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ModuleName", ModuleName);
                cmd.Parameters.AddWithValue("@DomainName", DomainName);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dt);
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
        /// Returns the procedure's first result set as a table rather than a single scalar, so
        /// every column and row the procedure selects reaches the caller.
        /// </summary>
        public static DataTable GetAllAppMessagesCountForDashboard(int pUserID, int pProfileID)
        {
            DataTable dtAppMessages = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetAllAppMessagesCountForDashboard", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dtAppMessages);
                return dtAppMessages;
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
        /// Zero or negative quantities are passed through as they are. Any limit on
        /// usageReduceQuantity is applied in the procedure, if anywhere. Nothing is returned.
        /// </summary>
        public static void UpdatePrivateQRConnectCreditsReduceUsage(int ProfileID, int usageReduceQuantity)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_UpdatePrivateQRConnectCreditsReduceUsage", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UsageReduceQuantity", usageReduceQuantity);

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
        /// Returns the share rows for one user and media type, with MediaType sent as NVarChar. No
        /// matches give a table with columns and no rows.
        /// </summary>
        public static DataTable GetSocialShareDetails(int UserID, string MediaType)
        {
            DataTable dt = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSocialShareDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@MediaType", MediaType);
                SqlDataAdapter adapter = new SqlDataAdapter(cmd);
                adapter.Fill(dt);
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

        public static void UpdateSocialShareStatus(int UserID, int StatusFlag, string MediaType, int ContentID, int SentFlag)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_UpdateSocialShareStatus", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@MediaType", MediaType);
                cmd.Parameters.AddWithValue("@StatusFlag", StatusFlag);
                cmd.Parameters.AddWithValue("@ContentID", ContentID);
                cmd.Parameters.AddWithValue("@SentFlag", SentFlag);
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
    }
}
