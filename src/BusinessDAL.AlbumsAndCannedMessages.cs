/*
 * Runs SQL Server stored procedures for one user-facing feature area each: launch play, tabs, web
 * links, custom modules, branded apps, parent users, approvers and publishers, app store links,
 * private-module contacts, webinars, profile backgrounds, albums and gallery images, canned
 * messages and banner ads. Every method follows the same path: it takes a connection from the
 * ConnectionManager singleton, builds a SqlCommand of type StoredProcedure, and binds its
 * arguments by name with AddWithValue. It then runs the command one of three ways: ExecuteNonQuery
 * for writes, ExecuteScalar for single values, or SqlDataAdapter.Fill for result tables. Any
 * failure is rethrown as a plain Exception, and the connection is handed back to ConnectionManager
 * in finally. The methods share no state beyond that connection manager, and none needs another to
 * be called first.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using System.Web.UI.WebControls;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        #region UpdateLaunchPlay
        /// <summary>
        /// Sends the user id and play type to usp_UpdateLaunchPlay and discards the affected-row
        /// count, so a caller learns about a problem only through the thrown Exception.
        /// </summary>
        public static void UpdateLaunchPlay(int userID, string playType)
        {
            // Taken outside the try, so if GetSQLConnection itself throws, that exception reaches
            // the caller unwrapped. The finally block is also skipped then, so there is never a
            // release of a connection that was not obtained.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //  Create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_UpdateLaunchPlay", connection);
                // With StoredProcedure the command text is treated as a procedure name, and the
                // parameters below are bound by name to the procedure's parameters rather than
                // parsed out of SQL text.
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UserID", userID);
                // AddWithValue infers the SQL type from the .NET type, so a string goes as
                // nvarchar. A null playType leaves the parameter value null, which ADO.NET treats
                // as not supplied: the procedure's default is used, or SQL Server rejects the call
                // if it has none.
                cmd.Parameters.AddWithValue("@PlayType", playType);
                // ExecuteNonQuery needs an open connection and nothing here opens one, so this
                // relies on GetSQLConnection returning a connection that is already open.
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                // Any failure in the try, SqlException included, reaches callers as a base
                // Exception carrying only the original message text. Callers must therefore catch
                // Exception and read Message to learn what went wrong.
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region GetTabDetailsByModule
        /// <summary>
        /// Get tab details by module
        /// </summary>
        /// <param name="moduleType">module type</param>
        /// <param name="moduleID">module id</param>
        /// <param name="userID">user ID</param>
        /// <returns>tab datatable</returns>
        public static DataTable GetTabDetailsByModule(string moduleType, int moduleID, int userID)
        {
            // Created before the try so Fill has a target. Its columns come entirely from the
            // procedure's first result set; if no rows match, the table has those columns and zero
            // rows.
            DataTable dtTab = new DataTable();

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //  Create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_GetTabDetailsByModule", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ModuleType", moduleType);
                // moduleID is bound to the procedure parameter @ManageID. Binding is by name, so
                // renaming either side without the other breaks the call.
                cmd.Parameters.AddWithValue("@ManageID", moduleID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // Fill opens the connection itself if it is closed and puts it back in that state
                // afterwards; a connection that is already open is left open. Either way, the
                // release in finally is the single place the connection is returned.
                sda.Fill(dtTab);
                // The return value is fixed before finally runs, and the table holds its rows in
                // memory, so releasing the connection afterwards does not empty or change it.
                return dtTab;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region UpdateWebLinksOrder

        /// <summary>
        /// Update weblink sorting orderno
        /// </summary>
        /// <param name="LinkID"></param>
        /// <param name="orderNo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int UpdateWebLinksOrder(int LinkID, int orderNo, int id)
        {
            // The zero is never returned: the success path overwrites it with the ExecuteNonQuery
            // result, and the failure path throws.
            int result = 0;
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //  Create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_UpdateWebLinksOrder", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                // LinkID goes to @WebLinkID and id goes to @ID. The names must match the
                // procedure's parameter names exactly.
                cmd.Parameters.AddWithValue("@WebLinkID", LinkID);
                cmd.Parameters.AddWithValue("@OrderNo", orderNo);
                cmd.Parameters.AddWithValue("@ID", id);

                // Returns the rows-affected count that SQL Server reports for the procedure's
                // statements, for example 1 when one row is updated with counting on. If the
                // procedure sets NOCOUNT ON, the value is -1, so what callers see depends on how
                // the procedure is written.
                result = cmd.ExecuteNonQuery();
                return result;
            }            
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        #endregion
        /// <summary>
        /// Get Web links by UserID using the Stored Procedure 'USP_GetWebLinksByUserID'
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns></returns>
        public static DataTable GetWebLinksByUserID(int UserID)
        {
            // Same read pattern as GetTabDetailsByModule, with the user id as the only input.
            // Building the DataTable after taking the connection does not matter, because the
            // constructor does not touch the database.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable dtWebLink = new DataTable();
            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("USP_GetWebLinksByUserID", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UserID", UserID);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // If the procedure returns no result set at all, dtWebLink has no columns. If it
                // returns an empty one, the table has columns but no rows. A caller checking only
                // Rows.Count sees 0 in both cases.
                sda.Fill(dtWebLink);

                return dtWebLink;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        #region GetCustomModulesByUserID

        /// <summary>
        /// Get Custom modules list by UserID using the Stored Procedure 'USP_GetCustomModulesByUserID'
        /// </summary>
        /// <param name="UserID"></param>
        /// <returns>DataTable</returns>
        public static DataTable GetCustomModulesByUserID(int UserID)
        {
            // Reads the custom-module rows for one user from USP_GetCustomModulesByUserID. Its
            // shape matches GetWebLinksByUserID apart from the procedure name.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable dtCustomModules = new DataTable();
            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("USP_GetCustomModulesByUserID", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UserID", UserID);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // Only the first result set is loaded into dtCustomModules; any further result
                // sets from the procedure are not kept.
                sda.Fill(dtCustomModules);

                return dtCustomModules;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        /// <summary>
        /// Delete branded order
        /// </summary>
        /// <param name="brandedOrderId"></param>
        public static void DeleteBrandedAppById(int brandedOrderId)
        {
            // Passes the id to usp_DeleteBrandedAppById as @BrandedOrderId and discards the row
            // count. Deleting an id that does not exist therefore completes without error unless
            // the procedure raises one itself.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_DeleteBrandedAppById", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@BrandedOrderId", brandedOrderId);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        #region Get Parent users

        /// <summary>
        /// GetAllParentDetails
        /// </summary>
        /// <returns></returns>
        public static DataTable GetAllParentDetails()
        {
            // Returns every row usp_GetAllParentUsers selects. No filter is sent, so the size of
            // the result depends only on the table data.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable dtParent = new DataTable();
            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_GetAllParentUsers", connection);
                // No parameters are added, so the procedure has to be callable with none, or with
                // defaults for every parameter it declares.
                cmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter da = new SqlDataAdapter(cmd);

                da.Fill(dtParent);

                return dtParent;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region GetAllApproveRejectCCUsers
        public static DataTable GetAllApproveRejectCCUsers(int userID, int itemId, string itemType, int assocUser)
        {
            // The name passed here only sets DataTable.TableName. It has no effect on which
            // columns or rows Fill produces.
            DataTable dt = new DataTable("validate");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_GetAllApproveRejectCCUsers", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                // All four inputs are bound by name: the two ints and assocUser as int, and
                // itemType as nvarchar. A null itemType counts as not supplied.
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@ItemID", itemId);
                cmd.Parameters.AddWithValue("@ItemType", itemType);
                cmd.Parameters.AddWithValue("@AssocUser", assocUser);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dt);

                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion
        #region GetAllPublishersofItem
        public static DataTable GetAllPublishersofItem(int userID, string itemType, int pCustomID)
        {
            // Same "validate" table name as in GetAllApproveRejectCCUsers; the name does not link
            // the two tables.
            DataTable dt = new DataTable("validate");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_GetAllPublishersofItem", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@ItemType", itemType);
                // pCustomID is bound to @CustomID.
                cmd.Parameters.AddWithValue("@CustomID", pCustomID);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dt);

                return dt;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion
        /// <summary>
        /// Get AppStores links by PID using the Stored Procedure 'usp_GetAppStoreLinks'
        /// </summary>
        /// <param name="pPID"></param>
        /// <returns></returns>
        public static DataTable GetAppStoresLinks(int pPID)
        {
            // Loads app store link rows for one profile id, sent as @PID.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable dtFanLink = new DataTable();
            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_GetAppStoreLinks", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@PID", pPID);
                
                SqlDataAdapter sda = new SqlDataAdapter(cmd);

                // dtFanLink receives only the first result set of usp_GetAppStoreLinks.
                sda.Fill(dtFanLink);

                return dtFanLink;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        #region GetUserContactGroupNamesForPrivateModule
        /// <summary>
        /// get user contactgroup info
        /// </summary>
        /// <param name="userID">user id</param>
        /// <param name="pGroupType">group type</param>
        /// <param name="pUserModuleID">user module id</param>
        /// <returns>contact groups datatable</returns>
        public static DataTable GetUserContactGroupNamesForPrivateModule(int userID, string pGroupType, int pUserModuleID)
        {
            // Loads contact-group rows for a user, group type and user module from
            // Usp_GetGroupNamesForPrivateModule. The method name and the procedure name differ, so
            // search by the procedure name when tracing it in the database.
            DataTable stats = new DataTable("stats");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_GetGroupNamesForPrivateModule", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UserID", userID);
                // A null pGroupType is treated as not supplied, not as a SQL NULL value.
                cmd.Parameters.AddWithValue("@GroupType", pGroupType);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(stats);
                
                return stats;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region  GetAllUserContactsForPrivateModule

        /// <summary>
        /// GetAllUserContactsForPrivateModule
        /// </summary>
        /// <param name="userID">user id</param>
        /// <returns>user contacts</returns>
        public static DataTable GetAllUserContactsForPrivateModule(int userID, int checkFlag, string selectType, int pUserModuleID)
        {
            // Loads contacts for a private module. Besides the user id it sends checkFlag as an
            // int, selectType and pUserModuleID.
            DataTable stats = new DataTable("stats");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_GetALLUser_ContactsForPrivateModule", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CheckFlag", checkFlag);
                // selectType is bound under the procedure's name @CheckSelectALL, not under its
                // own name.
                cmd.Parameters.AddWithValue("@CheckSelectALL", selectType);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);

                sda.Fill(stats);

                return stats;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region Chek valid user for webnair
        /// <summary>
        /// Asks Usp_CheckValidUserForWebnair about an email and a scheduled id and returns its
        /// single value as a string.
        /// </summary>
        public static string CheckValidUserForWebnair(string emailAddress,int schId)
        {
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckValidUserForWebnair", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@EmailAddress", emailAddress);
                cmd.Parameters.AddWithValue("@SystemScheduledId", schId);
                
                // ExecuteScalar reads only the first column of the first row. Convert.ToString
                // turns both "no row" and a database NULL into a non-null String.Empty, so callers
                // cannot tell those two cases apart.
                return Convert.ToString(cmd.ExecuteScalar());
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region Insert webnair user
        /// <summary>
        /// Sends webinar registration details to Usp_InsertWebnairUser and returns the procedure's
        /// first value as an int.
        /// </summary>
        public static int InsertWebnairUser(int schId, string emailAddress, string firstName, string lastName, string phone)
        {
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertWebnairUser", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@SystemScheduledId", schId);
                cmd.Parameters.AddWithValue("@EmailAddress", emailAddress);
                cmd.Parameters.AddWithValue("@FirstName",firstName);
                cmd.Parameters.AddWithValue("@LastName", lastName);
                // phone is bound to @PhoneNumber. As with the other strings, a null argument is
                // treated as not supplied.
                cmd.Parameters.AddWithValue("@PhoneNumber", phone);

                // If the procedure selects 57, the method returns 57; if it selects the text "12",
                // Convert parses it to 12. If there is no row, ExecuteScalar gives null and the
                // result is 0. A NULL value arrives as DBNull, where Convert.ToInt32 throws
                // InvalidCastException, which is then rethrown as a plain Exception.
                return Convert.ToInt32( cmd.ExecuteScalar());
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        #region  GetWebnairDetails

        /// <summary>
        /// GetWebnairDetails
        /// </summary>
        /// <param name="schId">scheduled id</param>
        /// <returns>webinar details</returns>
        public static DataTable GetWebnairDetails(int schId)
        {
            // Loads the details for one scheduled webinar id, sent as @SystemScheduledId.
            DataTable stats = new DataTable("stats");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_GetWebnairDetails", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@SystemScheduledId", schId);
                
                SqlDataAdapter sda = new SqlDataAdapter(cmd);

                sda.Fill(stats);

                return stats;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        /// <summary>
        /// Update Profile Background Modified date
        /// </summary>
        /// <param name="profileId"></param>
        public static void UpdateModifieddateforBGImages(int profileId)
        {
            // Only the profile id is sent. No date value is passed from the application, so any
            // date written is chosen inside the procedure.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //  Create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_UpdateModifieddateforBGImages", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Save profile background image
        /// </summary>
        /// <param name="profileId"></param>
        /// <param name="isActive"></param>
        /// <param name="modifiedUser"></param>
        public static void SaveProfileBGImage(int profileId, bool isActive, int modifiedUser)
        {
            // Writes the background-image settings for a profile: the id, the active flag and the
            // user making the change.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                //  Create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_SaveProfileBGImage", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                // A bool is sent as a SQL bit, so true becomes 1 and false becomes 0.
                cmd.Parameters.AddWithValue("@IsActive", isActive);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Insert Default Albums:Here we are inserting information in Album and GalleryImages Tables for Gallery and FanPage
        /// </summary>
        /// <param name="pPID"></param>
        /// <param name="pUserID"></param>
        public static void InsertDefaultAlbums(int pPID, int pUserID)
        {
            // Makes one call to usp_InsertDefaultAlbums for a profile and user. No SqlTransaction
            // is used here, so any all-or-nothing behavior across several tables has to come from
            // inside the procedure.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertDefaultAlbums", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@PID", pPID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Insert update album Details Based on AlbumID and profile id  and Update in album and galleryImages Tables
        /// </summary>
        /// <param name="pAlbumID"></param>
        /// <param name="pPID"></param>
        /// <param name="pUserID"></param>
        /// <param name="pAlbumName"></param>
        /// <param name="pAlbumUniqueName"></param>
        /// <param name="pGalleryType"></param>
        public static int Insert_Update_AlbumDetails(int pAlbumID, int pPID, int pUserID, string pAlbumName, string pAlbumUniqueName, string pGalleryType)
        {
            // Create the command and set its properties
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Sends all album fields plus the album id to a single procedure and returns its
                // first value as an int.
                SqlCommand cmd = new SqlCommand("usp_Insert_Update_AlbumDetails", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PID", pPID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@AlbumName", pAlbumName);
                cmd.Parameters.AddWithValue("@AlbumUniqueName", pAlbumUniqueName);
                cmd.Parameters.AddWithValue("@GalleryType", pGalleryType);
                // @AlbumID is added last, unlike the method signature. This is fine because
                // SqlClient matches stored-procedure parameters by name, not by position.
                cmd.Parameters.AddWithValue("@AlbumID", pAlbumID);
                // No row converts to 0, while a NULL value throws inside Convert.ToInt32 and is
                // rethrown as a plain Exception.
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }


        /// <summary>
        /// Get Active Albums ByGalleryType
        /// </summary>
        /// <param name="pPID"></param>
        /// <param name="pGalleryType"></param>
        /// <returns></returns>
        public static DataTable GetActiveAlbumsByGalleryType(int pPID, string pGalleryType)
        {
            // Loads albums for a profile and gallery type from usp_GetActiveAlbumsByType. Any
            // filtering to active albums happens in the procedure, not here.
            DataTable dtAlbum = new DataTable();

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetActiveAlbumsByType", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@PID", pPID);
                cmd.Parameters.AddWithValue("@GalleryType", pGalleryType);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dtAlbum);
                return dtAlbum;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {

                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Get AlbumDetails By AlbumID
        /// </summary>
        /// <param name="pAlbumID"></param>
        /// <returns></returns>
        public static DataTable GetAlbumDetailsByAlbumID(int pAlbumID)
        {

            // Loads the row or rows for one album id into a new table. A missing album gives a
            // table with zero rows, not an exception.
            DataTable dtAlbum = new DataTable();

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetAlbumDetailsByAlbumID", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AlbumID", pAlbumID);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dtAlbum);
                return dtAlbum;
            }

            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Delete selected Album of gallery
        /// </summary>
        /// <param name="pAlbumID"></param>
        public static void DeleteAlbum(int pAlbumID)
        {
            // Removes an album through usp_DeleteAlbum. The procedure decides which related rows
            // go with it; nothing else is cleaned up in this method.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_DeleteAlbum", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AlbumID", pAlbumID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Get images according to albumID
        /// </summary>
        /// <param name="pAlbumID"></param>
        /// <returns></returns>
        public static DataTable GetGalleryImagesByAlbumID(int pAlbumID)
        {
            // Loads the gallery images for one album. Fill appends rows in the order the procedure
            // returns them, so any ordering must be done in the procedure's query.
            DataTable dtGallery = new DataTable();

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GalleryImagesByAlbumID", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@AlbumID", pAlbumID);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dtGallery);
                return dtGallery;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Insert Gallery Images
        /// </summary>
        /// <param name="pImgName"></param>
        /// <param name="pImgUniqueName"></param>
        /// <param name="pImgCaption"></param>
        /// <param name="pAlbumID"></param>
        /// <param name="pOrderNo"></param>
        /// <param name="pUserID"></param>
        public static void InsertGalleryImages(string pImgName, string pImgUniqueName, string pImgCaption, int pAlbumID, int pOrderNo, int pUserID)
        {
            // Inserts one image row with the given order number. This method does not check
            // pOrderNo against existing images; CheckingExistedImgOrderNo is the separate call
            // here that sends an order number and album id to a checking procedure.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertGalleryImages", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ImgName", pImgName);
                cmd.Parameters.AddWithValue("@ImgUniqueName", pImgUniqueName);
                // A null caption is treated as not supplied. Unless the procedure gives
                // @ImgCaption a default, the call fails.
                cmd.Parameters.AddWithValue("@ImgCaption", pImgCaption);
                cmd.Parameters.AddWithValue("@AlbumID", pAlbumID);
                cmd.Parameters.AddWithValue("@OrderNo", pOrderNo);
                cmd.Parameters.AddWithValue("@UserID", pUserID);

                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }


        /// <summary>
        /// Delete Gallery Images By ImgID
        /// </summary>
        /// <param name="pImgID"></param>
        public static void DeleteGalleryImagesbyImgID(int pImgID)
        {
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // SQL Server matches the procedure name exactly, so the spelling in this string
                // must match the procedure as it exists in the database.
                SqlCommand cmd = new SqlCommand("usp_DeletGalleryImagesByImgID", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ImgID", pImgID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Update Gallery Image order number or caption
        /// </summary>
        /// <param name="pImgID"></param>
        /// <param name="pImgOrderNo"></param>
        /// <param name="pImgCaption"></param>
        /// <param name="pUpdateColumnName"></param>
        public static void Update_ImgOrderNo_ImgCaption(int pImgID, int pImgOrderNo, string pImgCaption, string pUpdateColumnName)
        {
            // Sends the image id, order number, caption and pUpdateColumnName, which is bound as
            // @Type. Both the order number and the caption go on every call, so a caller changing
            // only one still has to pass a value for the other.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Update_ImgOrderNo_ImgCaption", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ImgID", pImgID);
                cmd.Parameters.AddWithValue("@OrderNo", pImgOrderNo);
                cmd.Parameters.AddWithValue("@ImgCaption", pImgCaption);
                cmd.Parameters.AddWithValue("@Type", pUpdateColumnName);
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// checking existing Img OrderNo
        /// </summary>
        /// <param name="pImgID"></param>
        /// <param name="pImgOrderNo"></param>
        /// <param name="pAlbumID"></param>
        /// <param name="pModeType"></param>
        /// <returns></returns>
        public static int CheckingExistedImgOrderNo(int pImgID, int pImgOrderNo, int pAlbumID, string pModeType)
        {
            // Returns the procedure's first value as an int. For example, if it selects a count of
            // 2, the result is 2; if there is no row, the result is 0.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_CheckingExistedImgOrderNo", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ImgID", pImgID);
                cmd.Parameters.AddWithValue("@OrderNo", pImgOrderNo);
                cmd.Parameters.AddWithValue("@AlbumID", pAlbumID);
                // pModeType is passed through as @ModeType unchanged; this method does not check
                // its value.
                cmd.Parameters.AddWithValue("@ModeType", pModeType);

                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetRootAlbumDetailsByGallerType
        /// </summary>
        /// <param name="pPID"></param>
        /// <param name="pGalleryType"></param>
        /// <returns></returns>
        public static DataTable GetRootAlbumDetailsByGallerType(int pPID, string pGalleryType)
        {
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable dtAlbumDetails = new DataTable();
            try
            {
                // Runs usp_GetAlbumIDbyGalleryType. The method's name differs from the
                // procedure's, and @GalleryType is added before @PID, which works because
                // parameters are matched by name.
                SqlCommand cmd = new SqlCommand("usp_GetAlbumIDbyGalleryType", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@GalleryType", pGalleryType);
                cmd.Parameters.AddWithValue("@PID", pPID);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(dtAlbumDetails);
                return dtAlbumDetails;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                // release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #region  GetAllCannedMessages

        public static DataTable GetAllCannedMessages(int pPID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_GetAllCannedMessages", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@PID", pPID);
                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                sda.Fill(stats);
                
                return stats;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        #endregion

        /// <summary>
        /// InsertCannedMessage
        /// </summary>
        /// <param name="CannedMessageID"></param>
        /// <param name="ProfileID"></param>
        /// <param name="UserID"></param>
        /// <param name="MessageText"></param>
        /// <param name="CUserID"></param>
        /// <param name="MUserID"></param>
        /// <param name="CDate"></param>
        /// <param name="MDate"></param>
        /// <param name="IsDeleted"></param>
        /// <returns></returns>
        public static int InsertCannedMessage(int CannedMessageID, int ProfileID, int UserID, string MessageText, int CUserID, int MUserID, DateTime CDate, DateTime MDate, Boolean IsDeleted)
        {
            // Stays 0 when the procedure returns no rows, so 0 is what callers receive for an
            // empty result.
            int resultValue = 0;

            DataTable dt = new DataTable("validate");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // One procedure handles both inserting and updating, and CannedMessageID is sent
                // either way. This method does not choose between the two; the procedure does.
                SqlCommand cmd = new SqlCommand("usp_Insert_Update_CannedMessage", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@CannedMessageID", CannedMessageID);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserID", UserID);
                cmd.Parameters.AddWithValue("@MessageText", MessageText);
                cmd.Parameters.AddWithValue("@CUserID", CUserID);
                cmd.Parameters.AddWithValue("@MUserID", MUserID);
                // DateTime values are sent as SqlDbType.DateTime, whose range starts well after
                // DateTime.MinValue. An unset default(DateTime) in CDate or MDate therefore fails
                // with a SqlDateTime overflow, rethrown as a plain Exception.
                cmd.Parameters.AddWithValue("@CDate", CDate);
                cmd.Parameters.AddWithValue("@MDate", MDate);
                cmd.Parameters.AddWithValue("@IsDeleted", IsDeleted);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // The result is read through a filled table rather than ExecuteScalar, but only
                // the first cell is used.
                sda.Fill(dt);
                if ((dt != null) && (dt.Rows.Count > 0))
                {
                    // For a first row of (15, "ok"), this returns 15. A NULL first cell is DBNull,
                    // where Convert.ToInt32 throws InvalidCastException.
                    resultValue = Convert.ToInt32(dt.Rows[0][0]);
                }

                return resultValue;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetMessageByCannedID
        /// </summary>
        /// <param name="CannedMessageID"></param>
        /// <returns></returns>
        public static DataSet GetMessageByCannedID(int CannedMessageID)
        {
            // Returns a DataSet instead of a DataTable, so every result set of
            // usp_GetMessageByCannedID is kept.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataSet resultSet = new DataSet();
            try
            {
                // Create the command and set its properties
                SqlCommand cmd = new SqlCommand("usp_GetMessageByCannedID", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@CannedMessageID", CannedMessageID);

                SqlDataAdapter sda = new SqlDataAdapter(cmd);
                // Filling a DataSet creates one table per result set, named Table, Table1 and so
                // on in order. Callers index the tables by those names or by position.
                sda.Fill(resultSet);
                
                return resultSet;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        /// <summary>
        /// Get Fan banner ads: USP_GetUserBannerAds
        /// </summary>
        /// <param name="profileId"></param>
        /// <param name="IsLiteVersion"></param>
        /// <returns></returns>
        public static DataTable GetUserBannerAds(int profileId, Boolean IsLiteVersion)
        {
            // Loads banner ads for a profile into a table named "BannerAds". What comes back
            // depends on whether the lite flag is sent.
            DataTable dtBannerAds = new DataTable("BannerAds");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_GetUserBannerAds", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ProfileId", profileId);
                // When IsLiteVersion is false, @IsLiteVersion is not added at all, so the
                // procedure uses its own default for it. Only true is ever sent, as bit 1, so
                // false here does not guarantee the procedure sees 0.
                if (IsLiteVersion)
                    cmd.Parameters.AddWithValue("@IsLiteVersion", IsLiteVersion);


                SqlDataAdapter sda = new SqlDataAdapter(cmd);

                sda.Fill(dtBannerAds);

                return dtBannerAds;
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                //  Release the connection
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Update AppDisplay:USP_UpdateBannerAdAppDisplay
        /// </summary>
        /// <param name="bananerAdId"></param>
        /// <param name="updateFlag"></param>
        /// <param name="modifiedUser"></param>
        public static void UpdateBannerAdAppDisplay(int bananerAdId, Boolean updateFlag, int modifiedUser)
        {
            // Sets the app-display flag of one banner ad and records the modifying user.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Create the command and set its properties
                SqlCommand cmd = new SqlCommand("Usp_UpdateBannerAdAppDisplay", connection);
                cmd.CommandType = CommandType.StoredProcedure;

                // bananerAdId is bound under the procedure's spelling @BananerAdId, and updateFlag
                // goes to @AppDisplay as a bit.
                cmd.Parameters.AddWithValue("@BananerAdId", bananerAdId);
                cmd.Parameters.AddWithValue("@AppDisplay", updateFlag);
                cmd.Parameters.AddWithValue("@ModifiedUser", modifiedUser);
                // The row count is discarded, so an id that matches no banner ad completes without
                // error unless the procedure raises one.
                cmd.ExecuteNonQuery();
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
    }
}
