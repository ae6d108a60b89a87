/*
 * Stores and reads social-media account data for Facebook profiles and pages and for Twitter
 * accounts through named SQL Server stored procedures, using static methods with no state of their
 * own. Each method takes a connection from the ConnectionManager singleton, builds a
 * stored-procedure command with named parameters, runs it as a non-query, a scalar read or a
 * DataTable fill, and hands the connection back in a finally block. Failures reach callers as a
 * plain Exception carrying the original message. The methods do not call one another, so any order
 * between inserts, flag updates and deletes is up to callers and the procedures.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace SOLLANOR
{
    public class SocialMediaAutoShareDAL
    {
        /// <summary>
        /// Function to insert FB profile data
        /// </summary>
        public static void InsertFacebookProfileDate(int profileID, int userId, int createduserId, string fbUserName, string fbProfileID, string fbUserAccessToken, string fbAppAcessToken, bool isAutoShare, bool isDefault)
        {
            // The connection is obtained before the try, so if GetSQLConnection itself throws, the
            // finally block does not run and there is nothing to release; once it returns, the
            // connection is released on success and failure alike.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // No Open call is made here, and ExecuteNonQuery requires an open connection, so
                // the connection must already be open when it is handed out.
                SqlCommand cmd = new SqlCommand("Usp_InsertFacebookData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                // Two different identifiers travel together: @AppProfileID gets the numeric
                // profileID, while @ProfileId gets the Facebook profile string fbProfileID.
                cmd.Parameters.AddWithValue("@AppProfileID", profileID);
                cmd.Parameters.AddWithValue("@AppUserID", userId);
                cmd.Parameters.AddWithValue("@CreateduserId", createduserId);
                // AddWithValue infers the SQL type from the CLR type. A null string leaves the
                // parameter value null, which SqlClient does not send, so the procedure reports a
                // missing argument unless it declares a default; DBNull.Value is what sends SQL
                // NULL.
                cmd.Parameters.AddWithValue("@Username", fbUserName);
                cmd.Parameters.AddWithValue("@ProfileId", fbProfileID);
                cmd.Parameters.AddWithValue("@UserToken", fbUserAccessToken);
                cmd.Parameters.AddWithValue("@AppToken", fbAppAcessToken);
                cmd.Parameters.AddWithValue("@IsAutoShare", isAutoShare);
                cmd.Parameters.AddWithValue("@IsDefault", isDefault);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception with the same message text; the SqlException
                // type, its error number and the inner exception are not passed on, so callers
                // cannot catch SQL errors by type.
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }
        public static void InsertFacebookPagesData(string fbPageID, string fbPageName, string fbProfileID, string extendedPageToken, bool isDefault, int ProfileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertFBPagesData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PageId", fbPageID);
                cmd.Parameters.AddWithValue("@PageName", fbPageName);
                // The procedure's @UserId receives the Facebook profile string fbProfileID, not a
                // numeric user id; the numeric ProfileID goes to @ProfileID.
                cmd.Parameters.AddWithValue("@UserId", fbProfileID);
                cmd.Parameters.AddWithValue("@PageToken", extendedPageToken);
                cmd.Parameters.AddWithValue("@IsDefault", isDefault);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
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
        /// Function to get existing facebook data
        /// </summary>
        public static DataTable GetExistingUserData(int profileID)
        {

            DataTable dtInfo = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetExistingUserData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileID", profileID);
                // Fill opens the connection itself if it is closed and returns it to that state
                // afterwards; a result with no rows yields a table with the result's columns and
                // zero rows, not null.
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtInfo);
                // Returning inside the try still runs the finally block, so the connection is
                // released before the caller gets the table.
                return dtInfo;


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

      
        public static string GetPageAccessTokenByPageID(string pageId)
        {
            string pageAccessToken = string.Empty;

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand cmd = new SqlCommand("Usp_GetFbPageAccessTokenByPageId", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@FbPageId", pageId);
                // ExecuteScalar reads only the first column of the first row. It returns null when
                // no row comes back, and DBNull when that column is NULL; Convert.ToString turns
                // both into an empty string, so a missing token reads as empty rather than null.
                pageAccessToken = Convert.ToString(cmd.ExecuteScalar());
                return pageAccessToken;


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
        /// userId, createdUserId and profileID are all int, so swapping them at a call site
        /// compiles silently; they must be passed in the signature's order.
        /// </summary>
        public static void InsertTwitterData(string twrToken, string pin, string userName, bool isAutoPost, int userId, int createdUserId, int profileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertTwitterData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AccessToken", twrToken);
                cmd.Parameters.AddWithValue("@Pin", pin);
                cmd.Parameters.AddWithValue("@TwitterName", userName);
                cmd.Parameters.AddWithValue("@IsAutoPost", isAutoPost);
                cmd.Parameters.AddWithValue("@UserID", userId);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@CreatedUserId", createdUserId);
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
        public static DataTable GetTwitterDataByUserID(int profileID)
        {
            DataTable dtInfo = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetTwitterDataByUserID", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtInfo);
                return dtInfo;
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
        /// mediaType is passed through unchanged; nothing here checks it, and which values it
        /// accepts is decided in the procedure.
        /// </summary>
        public static void DeleteSocialMediaData(int userID, string mediaType)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_DeleteSocialUserData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@MediaType", mediaType);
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
        public static void SetDefaultFBWall(string ID, bool updateFlag, string type, string pageID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateFlagData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ID", ID);
                cmd.Parameters.AddWithValue("@Flag", updateFlag);
                cmd.Parameters.AddWithValue("@Type", type);
                cmd.Parameters.AddWithValue("@PageID", pageID);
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
        /// The flag is keyed only by userID, with no profile or account identifier passed.
        /// </summary>
        public static void SetDefaultTwitterWall(int userID, bool isAutoShare)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_TwitterUpdateFlagData", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@Flag", isAutoShare);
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
        public static DataTable GetSharedMediaHistory(int UserID)
        {
            DataTable dtInfo = new DataTable();
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Each call fills a new DataTable, so callers may change the returned table
                // without affecting later calls.
                SqlCommand cmd = new SqlCommand("USP_SharedMediaHistory", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", UserID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dtInfo);
                return dtInfo;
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
