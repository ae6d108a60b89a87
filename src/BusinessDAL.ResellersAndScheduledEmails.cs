/*
 * Wraps a set of stored procedures behind static methods of the BusinessDAL partial class. The
 * procedures cover contact-group checks, affiliate invitations, reseller codes and click tracking,
 * add-on purchase records, search-area updates, user email messages, directory submission records
 * and scheduled email history. Every method follows the same sequence: borrow a SqlConnection from
 * ConnectionManager.Instance, build a stored-procedure SqlCommand, add any parameters with
 * AddWithValue, then run it through ExecuteScalar, ExecuteNonQuery or a SqlDataAdapter. The
 * connection is handed back in a finally block, and any failure is rethrown as a new plain
 * Exception carrying the original message. The methods share no state beyond the connection
 * manager, so they can be called in any order.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Security.Cryptography;

namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        /// Runs Usp_CheckListingGroupName for the user and group name and returns the first column
        /// of the first row as an int. Convert.ToInt32 turns a null scalar, which is what comes
        /// back when no row is selected, into 0. A DBNull value throws InvalidCastException, which
        /// the catch rewraps. What a nonzero result means is decided by the procedure, not here.
        /// </summary>
        public static int CheckUserListingValidation(string groupName, int userID)
        {
            // The connection is never opened in this method, and ExecuteScalar needs an open
            // connection. So the scalar and non-query methods in this class rely on
            // GetSQLConnection handing the connection back ready to use, and each must return it
            // in its finally.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                SqlCommand command = new SqlCommand("Usp_CheckListingGroupName", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserID", userID);
                // A C# null passed to AddWithValue is not sent as SQL NULL; the parameter counts
                // as not supplied, so the call fails unless the procedure gives @GroupName a
                // default. Callers wanting SQL NULL must pass DBNull.Value.
                command.Parameters.AddWithValue("@GroupName", groupName);
                command.Connection = connection;
                status = Convert.ToInt32(command.ExecuteScalar());
            }
            catch (Exception exception)
            {
                // The new Exception keeps only the message text. The original type, such as
                // SqlException, and its stack trace and error numbers are not attached, so callers
                // can catch only Exception and cannot branch on the database error.
                throw new Exception(exception.Message);
            }
            finally
            {
                // Runs on the success path and on the rethrow path alike, so the connection goes
                // back to the manager whether or not the procedure failed.
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
            return status;
        }
        /// <summary>
        /// Fills a table named stats with every row Usp_GetGroupDetailsByGroupID returns for the
        /// CID. If the procedure selects nothing, the caller gets an empty table with no rows, not
        /// null.
        /// </summary>
        public static DataTable GetUserContactGroupByGroupID(int cid)
        {
            DataTable dataTable = new DataTable("stats");
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand sqlCommand = new SqlCommand("Usp_GetGroupDetailsByGroupID", connection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@CID", cid);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                // SqlDataAdapter.Fill opens the connection itself if it is closed and restores its
                // earlier state afterward. Because of this, the table-returning methods work
                // whatever state GetSQLConnection leaves the connection in.
                sqlDataAdapter.Fill(dataTable);
                // Returning inside try still runs the finally after Fill has completed. A
                // DataTable is disconnected, so the loaded rows stay usable after the connection
                // is released.
                return dataTable;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }


        /// <summary>
        /// Getnewaffiliateinvitation.
        /// </summary>
        /// <param name="profileId">The profile Id.</param>
        /// <param name="username">The user Name.</param>
        /// <returns> A DataTable .</returns>
        public static DataTable Getnewaffiliateinvitation(int profileId, string username)
        {
            // Looks up rows by both profile id and user name; the two values go in as @Profile_ID
            // and @username. An empty result is an empty table, so callers must check Rows.Count
            // before indexing.
            DataTable dataTable = new DataTable();
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand sqlCommand = new SqlCommand("Usp_GeNewAffliateInvitation", connection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@Profile_ID", profileId);
                sqlCommand.Parameters.AddWithValue("@username", username);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dataTable);
                return dataTable;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Deletes the affiliate invitation.
        /// </summary>
        /// <param name="uniqueID">The  unique id.</param>
        public static void DeleteAffiliateInvitation(string uniqueID)
        {
            // Removes rows matching the string unique id through usp_deleteSenderinvitation. The
            // affected-row count from ExecuteNonQuery is discarded, so deleting an id that matches
            // nothing completes exactly like a real delete.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("usp_deleteSenderinvitation", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UniqueID", uniqueID);
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// .InsertResellerCode
        /// </summary>
        public static void InsertResellerCode(int profileID, int userID, string resellerCode, DateTime dateCreated)
        {
            // Returns nothing, so the caller cannot learn whether a row was written or what key it
            // received. The creation time is whatever DateTime the caller passes, not a value
            // taken here, and any failure surfaces only as the rewrapped Exception.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_AddResellerCode", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ProfileID", profileID);
                command.Parameters.AddWithValue("@UserID", userID);
                command.Parameters.AddWithValue("@ResellerCode", resellerCode);
                command.Parameters.AddWithValue("@CreatedDate", dateCreated);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }


        /// <summary>
        /// Gets the GetResellerCodeforProfileID.
        /// </summary>
        /// <param name="profileID">The Profile ID.</param>
        /// <returns> A DataTable .</returns>
        public static DataTable GetResellerCodeforProfileID(int profileID)
        {
            // The table is unnamed, unlike the stats table above. It holds whatever columns
            // Usp_GetResellerCode selects for the profile, with zero rows when the profile has
            // none.
            DataTable dataTable = new DataTable();
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand sqlCommand = new SqlCommand("Usp_GetResellerCode", connection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dataTable);
                return dataTable;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Returns the procedure's scalar as an int. When the procedure selects no row at all,
        /// Convert.ToInt32(null) yields 0, which the caller cannot tell apart from a real count of
        /// 0.
        /// </summary>
        public static int GetRepliedMessageCountByMsgID(int msgID)
        {
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                SqlCommand command = new SqlCommand("Usp_getReplyMsgCountbymsgid", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@Msg_ID", msgID);
                command.Connection = connection;
                status = Convert.ToInt32(command.ExecuteScalar());
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
            return status;
        }

        /// <summary>
        /// .InsertResellerTrack
        /// </summary>
        public static void InsertResellerTrack(string clientIPAddress, string sessionID, string trackingCode, DateTime dateCreated)
        {
            // Records one visit: the visitor IP, the session id and the code sent as
            // @ResellerCode, with the caller's timestamp as @ClickedDate. Nothing here checks for
            // an earlier row, so two calls for the same session send two inserts and any
            // deduplication is left to the procedure.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_AddResellerTrackCode", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@VisitorIP", clientIPAddress);
                command.Parameters.AddWithValue("@SessionID", sessionID);
                command.Parameters.AddWithValue("@ResellerCode", trackingCode);
                command.Parameters.AddWithValue("@ClickedDate", dateCreated);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }


        /// <summary>
        /// DeleteUserContactGroup.
        /// </summary>
        /// <param name="groupID">The Contact Group ID.</param>
        /// <param name="groupNameID">The Contact GroupName ID.</param>
        /// <param name="userID">The user ID.</param>
        public static void DeleteUserContactGroup(int groupID, string groupNameID, int userID)
        {
            // Sends the numeric id as @CID, the string id as @ContactGroupID and the user id as
            // @UserID. How the three combine to select rows is up to Usp_DeleteUserGroup, and
            // nothing here checks that they agree with each other.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_DeleteUserGroup", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@CID", groupID);
                command.Parameters.AddWithValue("@ContactGroupID", groupNameID);
                command.Parameters.AddWithValue("@UserID", userID);
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Stores one add-on purchase and returns the int in the first cell the procedure yields.
        /// Amounts and counts travel as ints while the two prices travel as strings, so any number
        /// formatting in cityPrice and industryPrice is the caller's job.
        /// </summary>
        public static int InsertBuyAddonsTraans(int orderID, string cities, string state, string categories, string categorieIds, int userid, DateTime createdDate, int profileID, int cityAmount, string cityPrice, int industryAmount, string industryPrice, int cityCount, int industryCount, string searchcityState, string zipcodes)
        {
            int transID = 0;
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            // The table only receives the result set. Reading it through Fill rather than
            // ExecuteScalar also means the adapter opens a closed connection for this call.
            DataTable dt = new DataTable();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_InsertBuyAddonsTrans", connection);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@orderid", orderID);
                cmd.Parameters.AddWithValue("@cities", cities);
                cmd.Parameters.AddWithValue("@States", state);
                cmd.Parameters.AddWithValue("@Categories", categories);
                cmd.Parameters.AddWithValue("@Categorieids", categorieIds);
                cmd.Parameters.AddWithValue("@userid", userid);
                cmd.Parameters.AddWithValue("@createdate", createdDate);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@CityAmount", cityAmount);
                cmd.Parameters.AddWithValue("@CityPrice", cityPrice);
                cmd.Parameters.AddWithValue("@IndustryAmount", industryAmount);
                cmd.Parameters.AddWithValue("@IndustryPrice", industryPrice);
                cmd.Parameters.AddWithValue("@Citycount", cityCount);
                cmd.Parameters.AddWithValue("@IndustryCount", industryCount);
                cmd.Parameters.AddWithValue("@searchcity_state", searchcityState);
                cmd.Parameters.AddWithValue("@zipcodes", zipcodes);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(dt);
                if (dt != null)
                {
                    // Only cell [0][0] is read. If the procedure returns no rows, Rows[0] throws
                    // IndexOutOfRangeException, and a DBNull cell throws InvalidCastException;
                    // both reach the caller as a plain Exception. For example, a first row
                    // starting with 57 makes the method return 57.
                    transID = Convert.ToInt32(dt.Rows[0][0]);
                }
                return transID;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        /// <summary>
        /// GetBuyAdddonsTransaction
        /// </summary>
        public static DataTable GetBuyAdddonsTransaction(int orderno)
        {
            // Fetches purchase rows keyed by @Orderno through Usp_GetBuyTrans.
            // GetBuyAddonsTransactionbyOrderID below takes an order id too but runs a different
            // procedure, so the two can return different rows or columns for the same number.
            DataTable table = new DataTable();
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand myCommand = new SqlCommand("Usp_GetBuyTrans", connection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@Orderno", orderno);
                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                adapter.Fill(table);
                return table;



            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        public static DataTable Getzipcodesbycityandstate(string cityname, string statename)
        {
            // The city and state names go to the procedure unchanged. No trimming or case folding
            // happens here, so the caller must pass them in the form the procedure matches on.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            DataTable table = new DataTable();
            try
            {
                SqlCommand myCommand = new SqlCommand("Usp_Getzipcodesbystateandcity", connection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@cityname", cityname);
                myCommand.Parameters.AddWithValue("@statename", statename);
                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                adapter.Fill(table);
                return table;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        public static DataTable Getusersforsearchupdate()
        {

            // Takes no parameters: Usp_Getuserstoupdatesearch alone chooses the rows, and they are
            // all loaded into one table in a single round trip.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            DataTable table = new DataTable();
            try
            {
                SqlCommand myCommand = new SqlCommand("Usp_Getuserstoupdatesearch", connection);
                myCommand.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                adapter.Fill(table);
                return table;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        public static void Updatecitystateandzipcodes(int userid, string states, string citystates, string zipcodes)
        {
            // Writes the user's search area through a SqlDataAdapter rather than ExecuteNonQuery.
            // Fill still executes the procedure, and any result set it returns is loaded into this
            // local business table, which the method then drops. The caller gets no row count or
            // status back.
            DataTable table = new DataTable("business");
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand myCommand = new SqlCommand("Usp_updatecitystateandzipcodes", connection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@userid", userid);
                myCommand.Parameters.AddWithValue("@searchstates", states);
                // States, city-states and zip codes each travel as one string. Any list packed
                // inside them must use the separator the procedure expects, since nothing here
                // splits or validates them.
                myCommand.Parameters.AddWithValue("@citystate", citystates);
                myCommand.Parameters.AddWithValue("@zipcodes", zipcodes);
                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                adapter.Fill(table);
			}
			catch (Exception ex)
			{
				throw new Exception(ex.Message);
			}
			finally
			{
				ConnectionManager.Instance.ReleaseSQLConnection(connection);
			}
		}

        public static DataTable GetBuyAddonsTransactionbyOrderID(int orderID)
        {
            // Returns every row Usp_GetBuyAddonsTransByOrderID yields for the order id. An order
            // with no rows comes back as an empty table, so callers must check Rows.Count before
            // reading Rows[0].
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable table = new DataTable();
            try
            {
                SqlCommand command = new SqlCommand("Usp_GetBuyAddonsTransByOrderID", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@OrderID", orderID);
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(table);
                return table;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        /// <summary>
        /// GetProfileidToUpdateCalendardetails
        /// </summary>
        public static DataTable GetProfileidToUpdateCalendardetails()
        {
            // Parameterless batch read: every profile id the procedure selects is held in memory
            // at once in the returned table. There is no paging, so the size of the result set is
            // the size of the table.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable table = new DataTable();
            try
            {
                SqlCommand command = new SqlCommand("Usp_Getprofileids_ToUpdateCalender", connection);
                command.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(table);
                return table;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// InsertEmailMessage
        /// </summary>
        public static int InsertEmailMessage(int userID, int profileID, string toEmails, string subject, string message, DateTime sentDate, string attachment)
        {
            // Stores one message and returns the procedure's first scalar as an int, or 0 when no
            // row is selected. The recipients and the attachment each travel as a single string,
            // so splitting or validating them is left to callers and the procedure.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                SqlCommand command = new SqlCommand("Usp_InsertEmailMessage", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@userid", userID);
                command.Parameters.AddWithValue("@profileid", profileID);
                command.Parameters.AddWithValue("@ToEmails", toEmails);
                command.Parameters.AddWithValue("@Subject", subject);
                command.Parameters.AddWithValue("@Message", message);
                command.Parameters.AddWithValue("@SentDate", sentDate);
                command.Parameters.AddWithValue("@Attachment", attachment);
                command.Connection = connection;
                status = Convert.ToInt32(command.ExecuteScalar());
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
            return status;
        }

        public static void DeleteEmailMessageBYEmailID(int emailID)
        {
            // Deletes by email id with no return value. The ExecuteNonQuery count is ignored, so a
            // call for an id that matches nothing and a call that removes a row look the same to
            // the caller.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_DeleteUserEmailMessage", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@EmailID", emailID);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetEmailMessagebyUserID used to get all email message sent to user
        /// </summary>
        public static DataTable GetEmailMessagebyUserID(int userID)
        {

            // A single round trip loads every row the procedure selects for the user into one
            // unnamed table. There is no paging parameter, so nothing here bounds the row count.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable usersMessages = new DataTable();

            try
            {
                SqlCommand usersMessagecmd = new SqlCommand("Usp_GetUserSentEmailMessagesbyUserID", connection);
                usersMessagecmd.CommandType = CommandType.StoredProcedure;
                usersMessagecmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter usersMessagesadapter = new SqlDataAdapter(usersMessagecmd);
                usersMessagesadapter.Fill(usersMessages);
                return usersMessages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }
        /// <summary>
        /// GetEmailMessagebyEmailID used to get full email message 
        /// </summary>
        public static DataTable GetEmailMessagebyEmailID(int emailID)
        {

            // Meant for one message, but the result is still a table. Zero rows means the
            // procedure matched nothing, and more than one row is passed through unchanged for the
            // caller to handle.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable usersMessages = new DataTable();

            try
            {
                SqlCommand usersMessagecmd = new SqlCommand("Usp_GetEmailMessagebyEmailID", connection);
                usersMessagecmd.CommandType = CommandType.StoredProcedure;
                usersMessagecmd.Parameters.AddWithValue("@EmailID", emailID);
                SqlDataAdapter usersMessagesadapter = new SqlDataAdapter(usersMessagecmd);
                usersMessagesadapter.Fill(usersMessages);
                return usersMessages;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        //For Email Login
        /// <summary>
        /// GetUserDetailsbyuseremail.
        /// </summary>
        /// <returns> A DataTable .</returns>
        public static DataTable GetUserDetailsbyuseremail(string useremail)
        {
            // The email is sent exactly as given, and the result table is named user. Any trimming
            // or lower-casing must happen before the call, because only the procedure's own
            // comparison decides what matches.
            DataTable dataTable = new DataTable("user");
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand sqlCommand = new SqlCommand("Usp_Getuserdetails_byuseremail", connection);
                sqlCommand.CommandType = CommandType.StoredProcedure;
                sqlCommand.Parameters.AddWithValue("@useremail", useremail);
                SqlDataAdapter sqlDataAdapter = new SqlDataAdapter(sqlCommand);
                sqlDataAdapter.Fill(dataTable);
                return dataTable;
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// UpdateUserOnlineBusinessAccount
        /// </summary>
        public static void UpdateUserOnlineBusinessAccount(int profileID, bool enabled)
        {
            // AddWithValue maps the bool to a SQL bit parameter, so true arrives as 1 and false as
            // 0 in @Enabled. The method returns nothing, so an unknown profile id gives no signal.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_UpdateOnlineBusinessFlag", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ProfileID", profileID);
                command.Parameters.AddWithValue("@Enabled", enabled);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// InsertSubmitEngineDetails
        /// </summary>
        public static void InsertSubmitEngineDetails(int category, string name, string url, string logopath, int pagerank, bool status)
        {
            // Adds one submission target row. Here the status is a bool sent as bit, while
            // InsertSubmitstatus below sends its status as a string, so the two @Status values
            // have different types.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_InsertSubmitEngineDetails", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@Category", category);
                command.Parameters.AddWithValue("@Name", name);
                command.Parameters.AddWithValue("@URL", url);
                command.Parameters.AddWithValue("@Logopath", logopath);
                command.Parameters.AddWithValue("@Pagerank", pagerank);
                command.Parameters.AddWithValue("@Status", status);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// InsertSubmitstatus
        /// </summary>
        public static void InsertSubmitstatus(int profileid, int engineId, string status, string address, string phone, string profilename, string profileurl, string servicekeywords, string uniqueurl, int id)
        {
            // Writes one submission status for a profile and engine, passing all ten values
            // straight through. The id is supplied by the caller as @ID rather than generated and
            // returned, and the method reports nothing back.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand command = new SqlCommand("Usp_InsertSubmitstatus", connection);
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@Profile_ID", profileid);
                command.Parameters.AddWithValue("@Engine_ID", engineId);
                command.Parameters.AddWithValue("@Status ", status);
                command.Parameters.AddWithValue("@Address", address);
                command.Parameters.AddWithValue("@Phone", phone);
                command.Parameters.AddWithValue("@profilename", profilename);
                command.Parameters.AddWithValue("@profileurl", profileurl);
                command.Parameters.AddWithValue("@servicekeywords", servicekeywords);
                command.Parameters.AddWithValue("@unique_URL", uniqueurl);
                command.Parameters.AddWithValue("@ID", id);
                command.Connection = connection;
                command.ExecuteNonQuery();
            }
            catch (Exception exception)
            {
                throw new Exception(exception.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetSubmitenginedetails
        /// </summary>
        public static DataTable GetSubmitenginedetails()
        {
            // Parameterless read of every row Usp_GetsubmitEngines selects, returned in one
            // unnamed table.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable datatable = new DataTable();
            try
            {
                SqlCommand command = new SqlCommand("Usp_GetsubmitEngines", connection);
                command.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(datatable);
                return datatable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetSubmitdirectories
        /// </summary>
        public static DataTable GetSubmitdirectories()
        {
            // Same shape as GetSubmitenginedetails, but it runs Usp_Getsubmitdirectories. It takes
            // no filter, so every row the procedure selects is returned.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            DataTable datatable = new DataTable();
            try
            {
                SqlCommand command = new SqlCommand("Usp_Getsubmitdirectories", connection);
                command.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter adapter = new SqlDataAdapter(command);
                adapter.Fill(datatable);
                return datatable;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetUserUrlSubmisssionReport used to fetch EngineID,EngineName,DirectoryName,RegisteredCount,RegisteredPercent
        /// </summary>
        /// <returns>REturns datatable</returns>
        public static DataTable GetUserUrlSubmisssionReport(int profileID)
        {
            // The result table is named user even though it holds report rows. DataTable.TableName
            // matters only where the table is serialized or looked up by name in a DataSet.
            DataTable submissionReport = new DataTable("user");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand myCommand = new SqlCommand("Usp_GETURLSubmissionReport", connection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                adapter.Fill(submissionReport);
                return submissionReport;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetUserUrlSubmisssionDetailsByEngineID use to fetch DirectoryName,RegistrationURl,RegistrationDate,PageRank by EngineID
        /// </summary>
        public static DataTable GetUserUrlSubmisssionDetailsByEngineID(int engineID)
        {
            // Filters by engine id alone, with no profile id. The rows are therefore not narrowed
            // to a single profile by anything in this method.
            DataTable submissionDetails = new DataTable("user");

            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand myCommand = new SqlCommand("Usp_GetUrlDirectoryDetailsbyEngineID", connection);
                myCommand.CommandType = CommandType.StoredProcedure;
                myCommand.Parameters.AddWithValue("@EngineID", engineID);
                SqlDataAdapter adapter = new SqlDataAdapter(myCommand);
                adapter.Fill(submissionDetails);
                return submissionDetails;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// Insert Email Schedule History
        /// </summary>
        public static int InsertEmailScheduleHistory(int profileID, int userID, int contactsCount, int emailsCount, int emailsTableID, int sendFlag, DateTime createddate, DateTime modifiedDate)
        {
            // Builds the command with the parameterless constructor and sets Connection and
            // CommandText afterward, which has the same effect as the two-argument form used
            // elsewhere. It returns the procedure's scalar as an int, or 0 when no row is
            // selected.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;

            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = "Usp_InsertEmailHistory";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ProfileID", profileID);
                command.Parameters.AddWithValue("@UserID", userID);
                command.Parameters.AddWithValue("@ContactCount", contactsCount);
                command.Parameters.AddWithValue("@EmailCount", emailsCount);
                command.Parameters.AddWithValue("@EmailID", emailsTableID);
                // @SentFlag takes an int, not a bool. Values other than 0 and 1 reach the database
                // unchanged, and their meaning is up to the procedure.
                command.Parameters.AddWithValue("@SentFlag", sendFlag);
                command.Parameters.AddWithValue("@Createddate", createddate);
                command.Parameters.AddWithValue("@ModifiedDate", modifiedDate);
                status = Convert.ToInt32(command.ExecuteScalar());
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
            return status;
        }

        /// <summary>
        /// InsertScheduledEmail
        /// </summary>
        public static int InsertScheduledEmail(int profileID, int userID, string subject, string emails, string messages, DateTime sendingDate, int sentFlag, bool isAttachment, string attachment, int schHisID, int emailsTableID, DateTime schduleDate, int id)
        {
            // Sends thirteen caller-supplied values and returns the procedure's scalar as an int,
            // or 0 when no row comes back. The two dates, @SendingDate and @SchduleDate, are not
            // compared or ordered here. The isAttachment flag and the attachment string are passed
            // independently, so their consistency is the caller's responsibility.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = "Usp_InsertEmailCampagin";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@ProfileID", profileID);
                command.Parameters.AddWithValue("@UserID", userID);
                command.Parameters.AddWithValue("@Subject", subject);
                command.Parameters.AddWithValue("@Emails", emails);
                command.Parameters.AddWithValue("@Message", messages);
                command.Parameters.AddWithValue("@SendingDate", sendingDate);
                command.Parameters.AddWithValue("@SendFlag", sentFlag);
                command.Parameters.AddWithValue("@IsAttachment", isAttachment);
                command.Parameters.AddWithValue("@Attachment", attachment);
                command.Parameters.AddWithValue("@SchHisID", schHisID);
                command.Parameters.AddWithValue("@EmailID", emailsTableID);
                command.Parameters.AddWithValue("@SchduleDate", schduleDate);
                command.Parameters.AddWithValue("@ID", id);
                status = Convert.ToInt32(command.ExecuteScalar());
                // Returning from inside try still runs the finally, so the connection is released
                // after the scalar has been read.
                return status;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }


        /// <summary>
        /// GetSchEmailCount
        /// </summary>
        public static int GetSchEmailCount(int userID)
        {
            // The initial 0 is overwritten before the return. So 0 comes back only when the
            // procedure returns 0 or selects no row, and the two cases cannot be told apart.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = "Usp_GetSchEmailCount";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@UserID", userID);
                status = Convert.ToInt32(command.ExecuteScalar());
                return status;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

        /// <summary>
        /// GetCampaignEmailCount
        /// </summary>
        public static int GetCampaignEmailCount(int emailID)
        {
            // Uses the same scalar pattern, keyed by email id instead of user id. A DBNull count
            // throws InvalidCastException in Convert.ToInt32 and reaches the caller as a plain
            // Exception.
            SqlConnection connection = ConnectionManager.Instance.GetSQLConnection();
            int status = 0;
            try
            {
                SqlCommand command = new SqlCommand();
                command.Connection = connection;
                command.CommandText = "Usp_GetCampaignEmailCount";
                command.CommandType = CommandType.StoredProcedure;
                command.Parameters.AddWithValue("@EmailID ", emailID);
                status = Convert.ToInt32(command.ExecuteScalar());
                return status;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(connection);
            }
        }

    }



}
