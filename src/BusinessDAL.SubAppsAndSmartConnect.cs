/*
 * Wraps SQL Server stored procedures as static methods covering module checks, store items and
 * package purchases, sub-app invitations and listings, billing lookups, and Smart Connect
 * categories, messages and charts. Every method follows the same path. It borrows a connection
 * from the ConnectionManager singleton and builds a StoredProcedure command with named parameters.
 * It then reads a scalar, fills a DataTable or DataSet, or runs a non-query. The finally block
 * hands the connection back whether the call succeeds or fails, and failures reach callers as a
 * new plain Exception carrying only the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        /// Asks USP_CheckModulePermission whether a profile may use a button type and turns the
        /// first column of the first row into a bool. An int 1 gives true and 0 gives false. If no
        /// rows come back, ExecuteScalar returns null, which Convert.ToBoolean maps to false. A
        /// NULL column value arrives as DBNull, which throws InvalidCastException and is rewrapped
        /// by the catch.
        /// </summary>
        public static bool CheckModulePermission(string ButtonType, int ProfileID)
        {
            // The connection is taken before the try so the finally can see it; if
            // GetSQLConnection itself throws, nothing was borrowed and the finally is never
            // reached.
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_CheckModulePermission", con);
                cmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the .NET value: a string becomes nvarchar
                // sized to its length and an int becomes int. Parameters bind by name, so each
                // name here must match the procedure's declaration as spelled.
                cmd.Parameters.AddWithValue("@ButtonType", ButtonType);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                // ExecuteScalar runs directly on the borrowed connection, so it relies on that
                // connection already being open. A text scalar converts only if it reads "True" or
                // "False"; "1" as text throws FormatException.
                return Convert.ToBoolean(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                // Only the message survives. The new Exception has no inner exception, so callers
                // lose the original type (for example SqlException and its Number) and the
                // original stack trace.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after the return value has been computed and also when the catch rethrows,
                // so the connection goes back to the manager on every exit path.
                ConnectionManager.Instance.ReleaseSQLConnection(con);
            }
        }

        /// <summary>
        /// Same scalar-to-bool path as CheckModulePermission, scoped by user, button type and
        /// user-module ID through usp_CheckModule_On_Off. The no-row result is false and the DBNull
        /// result throws, as there.
        /// </summary>
        public static bool CheckModuleDisplayOnOff(int pUserID, string pButtonType, int pUserModuleID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_CheckModule_On_Off", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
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

        /// <summary>
        /// Returns the scalar as text through Convert.ToString. A numeric column value of 2 comes
        /// back as "2". A missing row (null) and a NULL column (DBNull) both come back as an empty
        /// string, so callers cannot tell those two cases apart.
        /// </summary>
        public static string CheckModuleDisplayType(int pUserID, string pButtonType, int pUserModuleID)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_CheckModuleOrderType", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                return Convert.ToString(cmd.ExecuteScalar());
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
        /// Loads the first result set of usp_GetStoreItems_New into a DataTable named dtstore. Fill
        /// into a single table ignores any later result sets. An empty result still yields the
        /// column schema with zero rows, not null.
        /// </summary>
        public static DataTable GetStoreItems_New(string pCategory, string pDomainName, int pPackageID, int pProfileID)
        {
            DataTable dtstore = new DataTable("dtstore");
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetStoreItems_New", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Category", pCategory);
                cmd.Parameters.AddWithValue("@DomainName", pDomainName);
                cmd.Parameters.AddWithValue("@PackageID", pPackageID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                // Fill opens a closed connection and closes it again afterwards, but it leaves an
                // already-open connection open. Returning the connection is therefore left to the
                // release in finally.
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtstore);
                return dtstore;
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
        /// Fills a table named amount from usp_CaliculateAmount for one package. This method only
        /// passes PackageID and returns the rows unchanged; no arithmetic happens in this code.
        /// </summary>
        public static DataTable CaliculateAmount(int PackageID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtAmount = new DataTable("amount");
            try
            {
                SqlCommand cmd = new SqlCommand("usp_CaliculateAmount", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PackageID", PackageID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtAmount);
                return dtAmount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        public static void UpdateMemorySpace(int profileID, int createdUser, int size)
        {
            SqlConnection con = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_UpdateMemorySpace", con);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@CreatedUser", createdUser);
                cmd.Parameters.AddWithValue("@MemorySize", size);
                // The affected-row count is discarded, so an update that matches no rows returns
                // normally and callers see no difference.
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
        /// Inserts a package item and returns the procedure's scalar as an int. A missing row gives
        /// 0 through Convert.ToInt32(null). A DBNull or non-numeric text scalar throws, and that
        /// error is logged below before being rewrapped.
        /// </summary>
        public static int InsertPackageItem(string domainName, string buttonType, string accessType, int orderDetailsId, DateTime renewalDate, int profileID, int userID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Unlike the other methods, the command sits in a using block, so it is disposed
                // before the finally releases the connection.
                using (SqlCommand cmd = new SqlCommand("USP_InsertPackageItem", conSQL))
                {
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.Parameters.AddWithValue("@DomainName", domainName);
                    cmd.Parameters.AddWithValue("@ButtonType", buttonType);
                    cmd.Parameters.AddWithValue("@AccessType", accessType);
                    cmd.Parameters.AddWithValue("@OrderDetailsId", orderDetailsId);
                    // renewalDate is inferred as SqlDbType.DateTime, whose range starts in 1753.
                    // An unset DateTime (DateTime.MinValue, year 1) therefore throws
                    // SqlTypeException while the command executes.
                    cmd.Parameters.AddWithValue("@RenewalDate", renewalDate);
                    cmd.Parameters.AddWithValue("@ProfileID", profileID);
                    cmd.Parameters.AddWithValue("@UserID", userID);

                    return Convert.ToInt32(cmd.ExecuteScalar());
                }
            }
            catch (Exception ex)
            {
                // Records the failure through CommonDAL before rethrowing, turning the message,
                // stack trace, inner exception and data into strings and naming this class and
                // method as the source. If the logging call itself throws, that exception escapes
                // in place of the rewrapped one, while the finally still releases the connection.
                CommonDAL.InsertErrorLog("ERROR", Convert.ToString(ex.Message), Convert.ToString(ex.StackTrace),
                                                            Convert.ToString(ex.InnerException), Convert.ToString(ex.Data), "BusinessDAL",
                                                            "InsertPackageItem");
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Records an add-on purchase through usp_InsertPurchaseAddons, sending userID and cUserID
        /// as separate parameters and purchaseType as text. Nothing is read back, so callers learn
        /// of a failure only through an exception.
        /// </summary>
        public static void InsertPurchaseAddons(int profileID, int userID, int cUserID ,string purchaseType)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertPurchaseAddons", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@CUserID", cUserID);
                cmd.Parameters.AddWithValue("@PurchaseType", purchaseType);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Runs usp_EnableSMSSetup for one profile as a non-query. Calling it twice simply runs the
        /// procedure twice; any guard against repeats would have to live in the procedure.
        /// </summary>
        public static void EnableSMSSetup(int profileId)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_EnableSMSSetup", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileId);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills a table named dtsubapps from usp_GetSubAppsByUserID_EmailID. The user ID, email ID
        /// and vertical are all sent, so the procedure, not this code, decides which of them filter
        /// the rows.
        /// </summary>
        public static DataTable GetSearchSubAppsByUserID_EmailID(int pUserID, string pEmailID, string pVertical)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtSubAppDetails = new DataTable("dtsubapps");
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSubAppsByUserID_EmailID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@EmailID", pEmailID);
                cmd.Parameters.AddWithValue("@Vertical", pVertical);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtSubAppDetails);
                return dtSubAppDetails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Creates a sub-app invitation from a parent profile to a profile, with notes and the
        /// acting user. A null pNotes is treated like the null dates in GetSmartConnectSearch and
        /// is left off the call.
        /// </summary>
        public static void InsertSubAppInvitationRequest(int pParentProfileID, int pProfileID, string pNotes, int pUserID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_InsertSubAppInvitationRequest", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ParentProfileID", pParentProfileID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@Notes", pNotes);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Reads the rows for one invitation and profile from
        /// usp_GetSubappInvitationsByInvitationID into a table also named dtsubapps. Two tables
        /// with that name cannot sit in the same DataSet together.
        /// </summary>
        public static DataTable GetSubAppsByInvitationID(int pProfileID, int pInvitationID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtSubapps = new DataTable("dtsubapps");
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSubappInvitationsByInvitationID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@InvitationID", pInvitationID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtSubapps);
                return dtSubapps;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Updates an invitation's status and notes for a profile. The parameters are added with
        /// notes before status, unlike the signature; the order does not matter because they bind
        /// by name.
        /// </summary>
        public static void UpdateSubAppInvitationRequest(int pInvitationID, int pProfileID, string pStatus, string pNotes)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_UpdateSubAppInvitation", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@InvitationID", pInvitationID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@Notes", pNotes);
                cmd.Parameters.AddWithValue("@Status", pStatus);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Deletes one private call history entry by ID. A historyID that matches nothing still
        /// returns normally, because the affected-row count is not checked.
        /// </summary>
        public static void DeletePrivateCallHistory(int historyID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_DeletePrivateCallHistory", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@historyID", historyID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        public static DataTable GetSubAppsByParentID(int pParentProfileID, string searchTag, out int totalAffiliates)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtSubApps = new DataTable("dtsubapps");
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSubAppsByParentID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ParentProfileID", pParentProfileID);
                cmd.Parameters.AddWithValue("@SearchTag", searchTag);
                // The output parameter must be declared with its type and direction before
                // execution. The procedure fills it only once its result set has been read to the
                // end and the reader closed.
                cmd.Parameters.Add(new SqlParameter("@TotalAffiliates", SqlDbType.Int)).Direction = ParameterDirection.Output;
                SqlDataAdapter adp = new SqlDataAdapter(cmd);

                adp.Fill(dtSubApps);
                // Read after Fill for that reason. The value goes through ToString and
                // Convert.ToInt32, so 42 becomes "42" and then 42. If the procedure leaves the
                // output unset, DBNull becomes an empty string, Convert.ToInt32 throws
                // FormatException, and the catch rewraps it.
                totalAffiliates = Convert.ToInt32(cmd.Parameters["@TotalAffiliates"].Value.ToString());
                return dtSubApps;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills dtbillinfo with one profile's billing details. An unknown profileID yields an
        /// empty table rather than null.
        /// </summary>
        public static DataTable GetBillInfoDetailsByProfileID(int profileID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtBillingInfo = new DataTable("dtbillinfo");
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetBillInfoDetailsByProfileID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@profileID", profileID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtBillingInfo);
                return dtBillingInfo;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills a table named validate with whatever columns usp_GetPaymentBillingInfo selects for
        /// one profile. Zero rows is how an absent record shows up to callers.
        /// </summary>
        public static DataTable GetPaymentBillingInfo(int profileID)
        {
            DataTable dtbillingValidation = new DataTable("validate");
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetPaymentBillingInfo", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtbillingValidation);
                return dtbillingValidation;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Converts the procedure's scalar to bool, with the same no-row-to-false and DBNull-throws
        /// outcomes as CheckModulePermission.
        /// </summary>
        public static bool ValidateUserSubApp(int profileId)
        {
            // The initial false is overwritten before the only return, and every failure path
            // throws, so this default never reaches a caller.
            bool result = false;
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_ValidateUserSubApp", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileId);
                result = Convert.ToBoolean(cmd.ExecuteScalar());
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        #region Smart Connect

        /// <summary>
        /// Fills an unnamed DataTable with the Smart Connect categories for a user module, domain
        /// name and profile.
        /// </summary>
        public static DataTable GetSmartConnectCategories(int pUserModuleID, string pDomainName, int pProfileID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtSmartConnectCategories = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSmartConnectCategoriesByUMID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                // The domain name goes out as @DominaName, and binding by name means it reaches
                // the procedure only under exactly that spelling.
                cmd.Parameters.AddWithValue("@DominaName", pDomainName);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtSmartConnectCategories);
                return dtSmartConnectCategories;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        public static void DeleteSmartConnectCategory(int pCategoryID, int pUserID, int pProfileID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_DeleteSmartConnectCategoryByCatID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CatgoryID", pCategoryID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Sends the category ID with name, description, user module, profile, user and type to one
        /// procedure whose name covers both insert and update; which of the two happens is decided
        /// in the procedure. The scalar comes back as an int, with no row giving 0.
        /// </summary>
        public static int Insert_Update_SmartConnectCategory(int pCategoryID, string pCatName, string pDescription, int pUserModuleID, int pProfileID, int pUserID,string pCategoryType)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Insert_Update_SmartConnectCategory", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CatgoryID", pCategoryID);
                cmd.Parameters.AddWithValue("@CategoryName", pCatName);
                cmd.Parameters.AddWithValue("@Description", pDescription);
                cmd.Parameters.AddWithValue("@UMID", pUserModuleID);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@CateType", pCategoryType);
                return Convert.ToInt32(cmd.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills an unnamed table with one category's details. A category ID that matches nothing
        /// yields an empty table, not null.
        /// </summary>
        public static DataTable GetSmartConnectCategoryDetailsByID(int pCategoryID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtSmartConnectCategories = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSmartConnectCategoryDetilsByID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CategoryID", pCategoryID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtSmartConnectCategories);
                return dtSmartConnectCategories;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills a DataSet instead of a single table, so every result set from
        /// usp_GetMessageDetailsByID becomes its own table, named Table, Table1, Table2 and so on
        /// in the order returned. Code reading the DataSet depends on that order.
        /// </summary>
        public static DataSet ViewMessageHistoryDetailsByID(int pMessageHistoryID, string pButtonType, int pProfileID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataSet dsMessageDetails = new DataSet();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetMessageDetailsByID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@MessageHistoryID", pMessageHistoryID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dsMessageDetails);
                return dsMessageDetails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills a table from usp_GetAssociateUsersForMessageDetails, keyed by user, user module,
        /// button type and message history ID.
        /// </summary>
        public static DataTable GetAssociateUsersForMessageDetails(int pUserID, int pUMID, string pButtonType, int pMessageHistoryID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtAssociateEmails = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetAssociateUsersForMessageDetails", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@UMID", pUMID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                cmd.Parameters.AddWithValue("@MessageHistoryID", pMessageHistoryID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtAssociateEmails);
                return dtAssociateEmails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Writes a reply note with the reply email IDs passed as one string. pIsSender is inferred
        /// as bit, so true is sent as 1 and false as 0.
        /// </summary>
        public static void Insert_ReplyHistory_Notes(string pNotes, string pReplyEmailIDs, int pUserID, int pMessageHistoryID, string pButtonType, bool pIsSender)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_Insert_ReplyHistoryNotes", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Notes", pNotes);
                cmd.Parameters.AddWithValue("@ReplyEmailIDs", pReplyEmailIDs);
                cmd.Parameters.AddWithValue("@UserID", pUserID);
                cmd.Parameters.AddWithValue("@MessageHistoryID", pMessageHistoryID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                cmd.Parameters.AddWithValue("@IsSender", pIsSender);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Assigns a category to a call add-on history entry. No result is read, so an unknown pair
        /// of IDs surfaces only if the procedure raises an error.
        /// </summary>
        public static void AssignCategoryMessage(int CallAddOnsHistoryID, int CategoryID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {                
                SqlCommand cmd = new SqlCommand("usp_AssignCategoryMessage", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CallAddOnsHistoryID", CallAddOnsHistoryID);
                cmd.Parameters.AddWithValue("@CategoryID", CategoryID);
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills a DataSet, so each result set of usp_GetSmartConnectSearch lands in its own table
        /// (Table, Table1, ...). CategoryID is a string here and goes out as nvarchar, unlike the
        /// int category IDs elsewhere in this class.
        /// </summary>
        public static DataSet GetSmartConnectSearch(string CategoryID, string searchText, int ProfileID, bool IsArchive, DateTime? startDate = null, DateTime? endDate = null)
        {
            DataSet dsSmartConnectSearch = new DataSet();
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSmartConnectSearch", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@CategoryID", CategoryID);
                // A null DateTime? is passed on as null, not DBNull.Value, so an omitted date is
                // not sent and the procedure's default applies. A procedure without a default
                // fails with a missing-parameter error.
                cmd.Parameters.AddWithValue("@startDate", startDate);
                cmd.Parameters.AddWithValue("@endDate", endDate);
                // searchText and ProfileID bind by name like the rest, so their position after the
                // dates makes no difference. A null searchText is omitted in the same way as the
                // dates.
                cmd.Parameters.AddWithValue("@searchText", searchText);
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                // IsArchive becomes a bit parameter, so true selects 1 and false selects 0 on the
                // procedure side.
                cmd.Parameters.AddWithValue("@IsArchive", IsArchive);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dsSmartConnectSearch);
                return dsSmartConnectSearch;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Fills the pie chart table for a profile and archive flag. The optional
        /// GraphCurrentArchive is the only nullable int sent in this class.
        /// </summary>
        public static DataTable GetPieChartDataForSmartConnectMessages(int ProfileID, bool IsArchive, int? GraphCurrentArchive = null)
        {
            
            DataTable dtPieChart = new DataTable();
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetPieChartDataForSmartConnectMessages", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@IsArchive", IsArchive);
                // The value is sent under the name @GraphType. When left null it is omitted, just
                // like the optional search dates above.
                cmd.Parameters.AddWithValue("@GraphType", GraphCurrentArchive);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtPieChart);
                return dtPieChart;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }

        }

        /// <summary>
        /// Lists categories for a profile and user module through usp_GetSmartConnectCategories.
        /// This is a different procedure from the one GetSmartConnectCategories calls, which also
        /// takes a domain name.
        /// </summary>
        public static DataTable GetSmartConnectCategoriesList(int ProfileID,int UserModuleID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtSmartConnectCategories = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetSmartConnectCategories", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", ProfileID);
                cmd.Parameters.AddWithValue("@UserModuleID", UserModuleID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtSmartConnectCategories);
                return dtSmartConnectCategories;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        #endregion
        #region Business Phone
        /// <summary>
        /// Fills a table from usp_GetaModuleItemsCount for one profile and user. The parameter
        /// names here are written in upper case but still bind by name.
        /// </summary>
        public static DataTable GetModuleItemsCount(int ProfileID, int UserID)
        {
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            DataTable dtModuleItems = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetaModuleItemsCount", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@PROFILEID", ProfileID);
                cmd.Parameters.AddWithValue("@USERID", UserID);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtModuleItems);
                return dtModuleItems;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }
        #endregion

        /// <summary>
        /// Fills a table of contacts for a history entry and button type. The procedure name
        /// getContactsbyHistoryID is used exactly as written, without the usp prefix the other
        /// calls carry.
        /// </summary>
        public static DataTable GetContactsbyHistoryID(int HistoryID, string pButtonType)
        {
            DataTable dtContacts = new DataTable();
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("getContactsbyHistoryID", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@HistoryId", HistoryID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dtContacts);
                return dtContacts;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }

        /// <summary>
        /// Returns the matching rows rather than a bool, so an empty table is how "no module" shows
        /// up. Existence is left for the caller to read from the row count.
        /// </summary>
        public static DataTable CheckingModuleExists(int pProfileID, string pButtonType)
        {
            DataTable dt = new DataTable("dt");
            SqlConnection conSQL = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_CheckingModuleExists", conSQL);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", pProfileID);
                cmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                SqlDataAdapter adp = new SqlDataAdapter(cmd);
                adp.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conSQL);
            }
        }
    
    }
}
