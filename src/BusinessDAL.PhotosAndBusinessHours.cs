/*
 * Runs SQL Server stored procedures for profiles, photos, business hours, contacts and contact
 * groups, email opt-outs, order status and background music, and hands the results back as
 * DataTables, integers or strings. Every method takes a connection from the ConnectionManager
 * singleton and builds a StoredProcedure command with parameters bound by name through
 * AddWithValue. It then runs the command through SqlDataAdapter.Fill, ExecuteScalar or
 * ExecuteNonQuery and returns the connection to the manager in a finally block. The methods are
 * static and keep no fields, so they depend on no call order; the only thing they share is the
 * connection manager. Any failure reaches the caller as a plain Exception that carries only the
 * message of the underlying error.
 */
using System;
using System.Data;
using System.Data.SqlClient;



namespace SOLLANOR
{
    public partial class BusinessDAL : DataAccess
    {

        /// To View the contact information of a particular user id and email
        /// <param name="userID"></param>
        /// <param name="emailAddress"></param>
        /// <returns>returns user contact details</returns>
        public static DataTable GetUserContactDetailsbyUserIDAndEmail(int userID, string emailAddress)
        {
            DataTable stats = new DataTable("stats");
            // The connection is taken outside the try, so if GetSQLConnection itself throws, the
            // finally below does not run and nothing is released; once a connection has been
            // handed out, the finally always gives it back.
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // With CommandType.StoredProcedure the parameters are sent as named arguments, so
                // each name here must match the procedure's parameter name exactly; the order they
                // are added in does not matter.
                SqlCommand dCmd = new SqlCommand("USP_GetUserContactDetailsByUserIDAndEmail", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@UserID", userID);
                // A null emailAddress is not turned into DBNull by AddWithValue; the parameter is
                // then sent without a value, so execution succeeds only if the procedure gives it
                // a default.
                dCmd.Parameters.AddWithValue("@EmailAddress", emailAddress);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // Fill opens a closed connection and closes it again afterwards, but leaves an
                // already open one open; an unmatched user id and email pair gives an empty table,
                // not null.
                dDa.Fill(stats);
                return stats;
            }
            catch (Exception ex)
            {
                // Rewrapping keeps only the message text, so callers cannot catch SqlException by
                // type and the original stack trace and inner exception are not attached.
                throw new Exception(ex.Message);
            }
            finally
            {
                // The finally runs after the return value at the return statement has been
                // computed, so the caller still gets the filled table even though the connection
                // is released before control leaves the method.
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting the email scheduled history count
        /// <param name="emailID"></param>
        /// <returns>return the email scheduled count</returns>
        public static int GetEmailSheduledHistoryCount(int emailID)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            int historyCount = 0;

            try
            {
                // The command is configured through property setters instead of the constructor;
                // the result is the same as passing the text and connection to the constructor.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                cmd.CommandText = "USP_GetEmailSheduledHistoryCount";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@EmailID ", emailID);
                // ExecuteScalar returns the first column of the first row and needs an open
                // connection, so this relies on GetSQLConnection handing out an open one. No row
                // gives null, which Convert.ToInt32 turns into 0; a row holding 5 gives 5; a NULL
                // cell (DBNull) throws InvalidCastException, which is rewrapped below.
                historyCount = Convert.ToInt32(cmd.ExecuteScalar());
                return historyCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For updating the statusflag when call to Manageorder profil

        /// <param name="orderID"></param>
        /// <param name="flag"></param>
        public static void UpdateStatusFlag(int orderID, int flag)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Only the order id and the flag value are sent; whatever the flag means is
                // decided inside the procedure.
                SqlCommand vCmd = new SqlCommand("Usp_updateStatusFlag", cnn);
                vCmd.CommandType = CommandType.StoredProcedure;
                vCmd.Parameters.AddWithValue("@OrderID", orderID);
                vCmd.Parameters.AddWithValue("@Flag", flag);
                // The number of affected rows returned by ExecuteNonQuery is discarded, so the
                // caller gets no sign of whether orderID matched any row; only an error surfaces.
                vCmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting orderid details from userid
        /// <param name="userid"></param>
        /// <returns>returns the orderid details</returns>
        public static DataTable GetOrderidDetailsbyUserid(int userid)
        {
            DataTable validate = new DataTable("validate");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The lowercase parameter name @userid is sent as written; SQL Server parameter
                // names follow the server's collation for case, so the name must match as the
                // procedure expects it.
                SqlCommand dCmd = new SqlCommand("Usp_GetorderIDdetailsbyuserid", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@userid", userid);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // Returns every row the procedure selects for the user, possibly none; callers
                // must check Rows.Count before reading a row.
                dDa.Fill(validate);
                return validate;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting user profile top one photo
        /// <param name="profileID"></param>
        /// <returns>returns the user profile top one photo</returns>
        public static DataTable GetTop1ProfilePhotosByProfileID(int profileID)
        {
            DataTable photos = new DataTable("photos");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The method itself applies no row limit, so whatever rows the procedure returns
                // are passed on unchanged.
                SqlCommand dCmd = new SqlCommand("usp_GetTOP1ProfilePhotosByIDForDashboard", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter dda = new SqlDataAdapter(dCmd);
                // An unknown profile id yields an empty table, not null.
                dda.Fill(photos);
                return photos;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For UnSubscribe Emails
        /// <returns>returns UnSubscribe Emails</returns>
        public static int UnsubscrineEmailBlastEamils(int userID, int schID, string emailAddress)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            int unSubCount = 0;

            try
            {
                // Unlike most methods here, the command text and connection are set after
                // construction; ExecuteScalar below needs that connection already open.
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;

                cmd.CommandText = "Usp_UnSubscribeEmailBlastEmails";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // schID is bound to the procedure's @SchHisID parameter, so the argument name and
                // the parameter name differ.
                cmd.Parameters.AddWithValue("@SchHisID", schID);
                cmd.Parameters.AddWithValue("@UserEmail", emailAddress);
                // The integer comes from the first column of the first returned row: no row gives
                // 0 and a NULL cell throws. A 0 result therefore cannot be told apart from a
                // missing row.
                unSubCount = Convert.ToInt32(cmd.ExecuteScalar());
                return unSubCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting optout count for emailid
        /// <param name="emailID"></param>
        /// <returns>returns the optout count for emailid</returns>
        public static DataTable GetOptOutCountForEmailID(int emailID)
        {
            DataTable optOutCount = new DataTable("photos");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Despite the method name, the result is a table and not an integer; the caller
                // has to read the count out of the returned rows.
                SqlCommand dCmd = new SqlCommand("Usp_GetOptOutCountForEmailID", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@EmailID", emailID);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // An email id with no data gives an empty table, so callers must check Rows.Count
                // before indexing.
                dDa.Fill(optOutCount);
                return optOutCount;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For Adding User DefaultContactGroups
        public static void AddUserDefaultContactGroups(int userID)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Only the user id is passed; which groups are created, and what happens if the
                // user already has them, is decided by the procedure, because no existence check
                // is made here before calling.
                SqlCommand cmd = new SqlCommand("USP_AddUserDefaultGroups", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // Nothing is returned to the caller; calling this twice for the same user runs the
                // procedure twice.
                cmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For User FreeFlag
        public static void UpdateUserFreeFlag(int userID)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The value written is not passed in; only the user id is sent, so the new flag
                // value is set inside the procedure.
                SqlCommand cmd = new SqlCommand("USP_UpdateUserFreeFlag", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // Success is signalled only by the absence of an exception; the affected row count
                // is ignored.
                cmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// To View the optouts of a particular user id
        /// <param name="userID"></param>
        /// <param name="checkFlag"></param>
        /// <returns>returns user optout contacts</returns>
        public static DataTable GetOptoutContacts(int userID, int checkFlag)
        {
            DataTable Optout = new DataTable("Optout");

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // checkFlag is forwarded unchanged; any filtering it causes happens in the
                // procedure, not here.
                SqlCommand dCmd = new SqlCommand("Usp_GetUserOptoutContactNames", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@UserID", userID);
                dCmd.Parameters.AddWithValue("@CheckFlag", checkFlag);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // The table is filled from the procedure's first result set; a user with no
                // opt-outs gives an empty table.
                dDa.Fill(Optout);
                return Optout;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For Inset and Delete Opt Contacts
        /// <param name="profileID"></param>
        /// <param name="userID"></param>
        /// <param name="contactID"></param>
        /// <param name="cEmail"></param>
        /// <param name="firstname"></param>
        /// <param name="lastname"></param>
        /// <param name="group"></param>
        /// <returns>returns no value</returns>
        public static void InsertandDeleteOptContact(int profileID, int userID, int contactID, string cEmail, string firstname, string lastname, string group)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Seven values go to a single procedure, which decides whether the contact is
                // inserted or deleted; this method has no branch of its own.
                SqlCommand cmd = new SqlCommand("Usp_Insert_Delete_UserContact", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@ContactID", contactID);
                // The four string parameters are sent as NVarChar; a null string among them is not
                // sent as DBNull and only works if the procedure has a default for that parameter.
                cmd.Parameters.AddWithValue("@CEmail", cEmail);
                cmd.Parameters.AddWithValue("@Cfirstname", firstname);
                cmd.Parameters.AddWithValue("@Clastname", lastname);
                cmd.Parameters.AddWithValue("@CGroup", group);
                cmd.Connection = cnn;
                // No result is read back, so the caller cannot tell which of the two operations
                // the procedure performed.
                cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting contact group name by id

        /// <param name="groupID"></param>
        /// <param name="userID"></param>
        /// <returns>returns the contact group name by id</returns>
        public static string GetContactGroupName(int groupID, int userID)
        {
            // Starts as the empty string so that a missing group returns "" rather than null.
            string groupName = string.Empty;
            DataTable validate = new DataTable("validate");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand dCmd = new SqlCommand("Usp_GetContactGroupName", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@GroupID", groupID);
                dCmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                dDa.Fill(validate);
                // The table is never null after construction, so this guard effectively checks
                // only for an empty result.
                if (validate != null && validate.Rows.Count > 0)
                {
                    // Takes the first column of the first row; a NULL cell converts to "" through
                    // Convert.ToString, so a NULL name and a missing group both give "".
                    groupName = Convert.ToString(validate.Rows[0][0]);
                }
                return groupName;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting profile template for tempname
        /// <param name="templateName"></param>
        /// <returns>returns the profile template</returns>
        public static DataTable GetProfileTemplateForTemplatename(string templateName)
        {
            DataTable template = new DataTable("Optout");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Only the template name is sent; the lookup is by name alone with no user or
                // profile id, despite the procedure's name.
                SqlCommand dCmd = new SqlCommand("Usp_GetProfileTemplateForUser", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@TemplateName", templateName);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // Whatever rows match the name are returned; no matching template gives an empty
                // table.
                dDa.Fill(template);
                return template;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting calendar days and timings
        /// <param name="profileID"></param>
        /// <returns>returns the calendar days and timings</returns>
        public static DataTable GetBusinessDaysandTimings(int profileID)
        {
            DataTable calendar = new DataTable("calendar");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Only the profile id is sent; the table holds the rows the procedure returns for
                // that profile, one row per result row.
                SqlCommand dCmd = new SqlCommand("usp_GetBusinessDaysandtimes", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // A profile with no days or hours set gives an empty table, not null.
                dDa.Fill(calendar);
                return calendar;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For Managing calendar days and timings
        /// <returns>returns the check flag</returns>
        public static int ManageBusinessDaysandTimes(string dayval, int userID, string starttime, string endtime, int profileID,
                                                                        int ttype, bool activeFlag, int calendarID, int id)
        {
            // This table only carries the single status value returned by the procedure; it is not
            // returned to the caller.
            DataTable calendar = new DataTable("calendar");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            int checkFlag = 0;

            try
            {
                SqlCommand dCmd = new SqlCommand("usp_ManageBusinessDaysandTime", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@userID", userID);
                dCmd.Parameters.AddWithValue("@ProfileID", profileID);
                // dayval, starttime and endtime are passed as strings exactly as given; no format
                // or range check is made here, so the procedure decides what it accepts.
                dCmd.Parameters.AddWithValue("@day", dayval);
                dCmd.Parameters.AddWithValue("@starttime", starttime);

                dCmd.Parameters.AddWithValue("@calendarID", calendarID);
                dCmd.Parameters.AddWithValue("@endtime", endtime);
                // A bool is sent as SqlDbType.Bit, so true arrives as 1 and false as 0.
                dCmd.Parameters.AddWithValue("@IsActive", activeFlag);
                dCmd.Parameters.AddWithValue("@TType", ttype);

                dCmd.Parameters.AddWithValue("@ID", id);

                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // Fill is used instead of ExecuteScalar, but only the first cell of the table is
                // read.
                dDa.Fill(calendar);
                // A constructed DataTable is never null, so this branch always runs. If the
                // procedure returns no row, Rows[0] throws IndexOutOfRangeException, which the
                // catch rewraps; a first cell of 1 gives a result of 1.
                if (calendar != null)
                {
                    checkFlag = Convert.ToInt32(calendar.Rows[0][0]);
                }
                return checkFlag;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// for getting maximum grouid for userID
        /// <param name="userID"></param>
        /// <returns>return the maximum grouid for userID</returns>
        public static int GetMaximunContactGroupIDForUserID(int userID)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            int grop = 0;

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = cnn;
                // Only the user id is sent; the maximum is computed inside the procedure, not
                // here.
                cmd.CommandText = "Usp_GetMaxContactGroupID";
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // No row converts to 0, so a user with no groups and a result of 0 look the same
                // to the caller; a NULL cell throws InvalidCastException instead.
                grop = Convert.ToInt32(cmd.ExecuteScalar());
                return grop;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For Getting User ContactGroupNames Count
        /// <param name="userID"></param>
        /// <returns>returns the User ContactGroupNames Count</returns>
        public static DataTable GetUserContactGroupNamesCount(int userID)
        {
            DataTable CountContactGr = new DataTable("stats");

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The table named "stats" holds whatever count rows the procedure returns; the
                // table name has no effect on the data.
                SqlCommand cmd = new SqlCommand("Usp_GetUserContactGroupNamesCount", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill opens and closes the connection itself if it was handed out closed.
                da.Fill(CountContactGr);
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
            // The return sits after the finally instead of inside the try; it is reached only when
            // Fill succeeded, because the catch always throws.
            return CountContactGr;
        }

        /// For updating the photo description
        /// <param name="photoID"></param>
        /// <param name="photodesc"></param>
        /// <param name="profileid"></param>
        /// <param name="id"></param>
        /// <returns>returns the check flag</returns>
        public static int UpdatePhotoDescbyPhotoID(int photoID, string photodesc, int profileid, int id)
        {
            DataTable business = new DataTable("business");

            int checkFlag = 0;

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Four values are sent: the profile, the photo, the new description and an id
                // whose meaning is handled by the procedure.
                SqlCommand cCmd = new SqlCommand("usp_Updatephotodesc", cnn);
                cCmd.CommandType = CommandType.StoredProcedure;
                cCmd.Parameters.AddWithValue("@ProfileID", profileid);
                cCmd.Parameters.AddWithValue("@Profile_Photo_ID", photoID);
                // A null photodesc is not sent as DBNull and only works if the procedure gives
                // @imagedesc a default.
                cCmd.Parameters.AddWithValue("@imagedesc", photodesc);
                cCmd.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter dap = new SqlDataAdapter(cCmd);
                // The procedure's reply is read as a table even though only one status value is
                // used.
                dap.Fill(business);
                if (business != null)
                {
                    // The first cell becomes the returned check flag; an empty result throws
                    // IndexOutOfRangeException, and a NULL cell throws InvalidCastException.
                    checkFlag = Convert.ToInt32(business.Rows[0][0]);
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
            return checkFlag;
        }

        /// For updating the image order number
        /// <param name="photoID"></param>
        /// <param name="imgorderno"></param>
        /// <param name="profileid"></param>
        /// <param name="id"></param>
        /// <returns>returns the check flag</returns>
        public static int UpdateImageOrderNumber(int photoID, decimal imgorderno, int profileid, int id)
        {
            DataTable business = new DataTable("business");

            int checkFlag = 0;

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Same shape as UpdatePhotoDescbyPhotoID, but it sends an order number instead of
                // a description.
                SqlCommand cCmd = new SqlCommand("usp_UpdatePhotoOrder", cnn);
                cCmd.CommandType = CommandType.StoredProcedure;
                cCmd.Parameters.AddWithValue("@Profile_Photo_ID", photoID);
                cCmd.Parameters.AddWithValue("@ProfileID", profileid);
                // imgorderno is a decimal, so AddWithValue sends it as SqlDbType.Decimal with the
                // value's own precision and scale; no rounding happens in this method.
                cCmd.Parameters.AddWithValue("@Image_OrderNo", imgorderno);
                cCmd.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter dap = new SqlDataAdapter(cCmd);
                dap.Fill(business);
                if (business != null)
                {
                    // Reads the first cell as the status; with no returned row the indexer throws
                    // and the caller gets a rewrapped Exception.
                    checkFlag = Convert.ToInt32(business.Rows[0][0]);
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
            return checkFlag;
        }

        /// For getting the max image order number
        /// <param name="profileID"></param>
        /// <returns>returns the max image order no</returns>
        public static int GetMaxImageOrderNo(int profileID)
        {
            DataTable business = new DataTable("business");

            int flag = 0;

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Only the profile id is sent; the maximum is computed by the procedure.
                SqlCommand dCmd = new SqlCommand("GetMaxImageOrderNumber", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@ProfileID", profileID);
                SqlDataAdapter dap = new SqlDataAdapter(dCmd);
                dap.Fill(business);
                if (business != null)
                {
                    // DBNull.ToString() is the empty string, so a NULL first cell falls into this
                    // branch. A profile whose query yields NULL gets 1, while a cell holding 7
                    // gives 7 through the else branch.
                    if (business.Rows[0][0].ToString() == string.Empty)
                    {
                        flag = 1;
                    }
                    else
                    {
                        // A non-numeric, non-empty text value here would make Convert.ToInt32
                        // throw FormatException, which is rewrapped below.
                        flag = Convert.ToInt32(business.Rows[0][0]);
                    }
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
            return flag;
        }

        /// To View the photo details
        /// <param name="photoID"></param>
        /// <returns>returns the photo details</returns>
        public static DataTable GetPhotodetailsByPhotoID(int photoID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Returns the rows for one photo id; an unknown id gives an empty table.
                SqlCommand dCmd = new SqlCommand("usp_Getphotodetailsbyphotoid", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@Profile_Photo_ID", photoID);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                dDa.Fill(stats);
                return stats;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For updating the photo primary flag
        /// <param name="photoID"></param>
        /// <param name="primaryflag"></param>
        /// <param name="profileid"></param>
        /// <param name="id"></param>
        /// <returns>returns the check flag</returns>
        public static int UpdatePhotoPrimaryflagbyPhotoID(int photoID, bool primaryflag, int profileid, int id)
        {
            DataTable business = new DataTable("business");

            int checkFlag = 0;

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The photo id, profile id, new primary flag and id are bound by name, so their
                // order here does not matter.
                SqlCommand cCmd = new SqlCommand("usp_Updatephotoprimaryflag", cnn);
                cCmd.CommandType = CommandType.StoredProcedure;

                cCmd.Parameters.AddWithValue("@ProfileID", profileid);
                cCmd.Parameters.AddWithValue("@Profile_Photo_ID", photoID);
                // primaryflag is sent as a bit; whether setting one photo as primary clears the
                // others is up to the procedure.
                cCmd.Parameters.AddWithValue("@Photo_Prime_Flag", primaryflag);
                cCmd.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter dap = new SqlDataAdapter(cCmd);
                dap.Fill(business);
                if (business != null)
                {
                    // The first returned cell becomes the check flag; no row makes Rows[0] throw,
                    // and the error is rewrapped.
                    checkFlag = Convert.ToInt32(business.Rows[0][0]);
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
            return checkFlag;
        }

        /// For updating the business type
        /// <param name="profileID"></param>
        /// <param name="businessType"></param>
        /// <param name="id"></param>
        /// <returns>returns the check flag</returns>
        public static int UpdateBusinessType(int profileID, string businessType, int id)
        {
            DataTable business = new DataTable("business");

            int checkFlag = 0;

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The business type is sent as text exactly as given, with no validation against
                // GetBusinessTypes here.
                SqlCommand cCmd = new SqlCommand("usp_UpdateBusinessType", cnn);
                cCmd.CommandType = CommandType.StoredProcedure;
                cCmd.Parameters.AddWithValue("@ProfileID", profileID);
                cCmd.Parameters.AddWithValue("@BusinessType", businessType);
                cCmd.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter dap = new SqlDataAdapter(cCmd);
                dap.Fill(business);
                if (business != null)
                {
                    // The status comes from the first cell of the result; an empty result throws
                    // IndexOutOfRangeException before any value is returned.
                    checkFlag = Convert.ToInt32(business.Rows[0][0]);
                }
            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
            return checkFlag;
        }

        /// To View the getting business types
        /// <returns>returns the business type</returns>
        public static DataTable GetBusinessTypes()
        {
            DataTable stats = new DataTable("stats");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // The procedure takes no parameters, so every call returns the same full list the
                // procedure selects.
                SqlCommand cmd = new SqlCommand("Usp_GetBusinessdetails", cnn);
                cmd.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // The caller gets the whole result set in one table; no paging or filtering is
                // done here.
                da.Fill(stats);
                return stats;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For Moving User Contact
        /// <param name="userID"></param>
        /// <param name="parentGroupID"></param>
        /// <param name="movingGroupID"></param>
        /// <param name="contactID"></param>
        /// <param name="id"></param>
        public static void MoveUserContactsFromOneGrouptoAnotherGroup(int userID, string parentGroupID, string movingGroupID, int contactID, int id)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // The contact is moved by the procedure in a single call; this method does not
                // check that either group exists.
                SqlCommand dCmd = new SqlCommand("Usp_MoveUserContactFromOneGrouptoAnother", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@UserID", userID);
                // Both group ids arrive as strings and are sent as NVarChar, so any conversion to
                // a numeric id happens in the procedure.
                dCmd.Parameters.AddWithValue("@ParentGroupID", parentGroupID);
                dCmd.Parameters.AddWithValue("@MovingGroupID", movingGroupID);
                dCmd.Parameters.AddWithValue("@ContactID", contactID);
                dCmd.Parameters.AddWithValue("@ID", id);
                // No result is read back, so a contact that was not found gives no error unless
                // the procedure raises one.
                dCmd.ExecuteNonQuery();

            }

            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }

        }


        /// To Search the contact information of a particular user id and email
        /// <param name="userID"></param>
        /// <param name="emailAddress"></param>
        /// <param name="searchGroup"></param>
        /// <param name="checkFlag"></param>
        /// <param name="isPrivateModule"></param>
        /// <returns>returns search contacts</returns>
        public static DataTable SearchUserContactsOnUserIDandEmail(int userID, string emailAddress, string searchGroup, int checkFlag, bool isPrivateModule)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The search values are passed unchanged; the procedure decides how the email and
                // group values are matched.
                SqlCommand dCmd = new SqlCommand("Usp_GetUserSearchContacts", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@UserID", userID);
                dCmd.Parameters.AddWithValue("@SearchEmail", emailAddress);
                dCmd.Parameters.AddWithValue("@SearchGroup", searchGroup);
                dCmd.Parameters.AddWithValue("@CheckFlag", checkFlag);
                // isPrivateModule is sent as a bit, 1 for true and 0 for false.
                dCmd.Parameters.AddWithValue("@IsPrivateModule", isPrivateModule);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // No matches give an empty table, not null.
                dDa.Fill(stats);
                return stats;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }


        /// For Updating Year Of Establishment


        ///<returns>returns nothing</returns>
        public static void UpdateYearodEstablishmentFlag(int profileID, bool establishmentFlag,bool noofemp,
            bool eventcalendarflag, bool appointmentCaledar, bool couponPage, bool webAddress1, bool webAddress2, bool facebook, bool fanpage, bool linkedin,
            bool twitter, bool media, bool myNetwork, bool updates,bool mobilePhone,int id)
        {
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Fifteen booleans plus the profile id and an id are sent in one call, so all
                // flags are written together and none is left out of the update.
                SqlCommand vCmd = new SqlCommand("Usp_UpdateYearofEstablimentflag", cnn);
                vCmd.CommandType = CommandType.StoredProcedure;
                vCmd.Parameters.AddWithValue("@Profile_ID", profileID);
                // establishmentFlag is bound to @Year_Established, so the argument name and the
                // parameter name differ.
                vCmd.Parameters.AddWithValue("@Year_Established", establishmentFlag);
                vCmd.Parameters.AddWithValue("@Noofemp", noofemp);
                vCmd.Parameters.AddWithValue("@Eventcalendarflag", eventcalendarflag);
                vCmd.Parameters.AddWithValue("@AppointmentCaledar", appointmentCaledar);
                vCmd.Parameters.AddWithValue("@CouponPage", couponPage);
                vCmd.Parameters.AddWithValue("@WebAddress1", webAddress1);
                vCmd.Parameters.AddWithValue("@WebAddress2", webAddress2);
                vCmd.Parameters.AddWithValue("@Facebook", facebook);
                vCmd.Parameters.AddWithValue("@Fanpage", fanpage);
                vCmd.Parameters.AddWithValue("@Linkedin", linkedin);
                vCmd.Parameters.AddWithValue("@Twitter", twitter);
                vCmd.Parameters.AddWithValue("@Media", media);
                vCmd.Parameters.AddWithValue("@MyNetwork", myNetwork);
                vCmd.Parameters.AddWithValue("@Updates", updates);
                vCmd.Parameters.AddWithValue("@MobilePhone", mobilePhone);
                vCmd.Parameters.AddWithValue("@ID", id);
                // Callers pass the flags by position, so swapping two adjacent booleans still
                // compiles; here every value is bound by name, so the mapping from argument to
                // parameter is fixed.
                vCmd.ExecuteNonQuery();

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting profile id by renewal id
        /// <param name="renewID"></param>
        /// <returns>returns the profile id by renewal id</returns>
        public static DataTable GetProfileIDbyRenewalID(int renewID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Only the renewal id is sent; the table holds whatever rows the procedure returns
                // for it, possibly none.
                SqlCommand dCmd = new SqlCommand("Usp_GetProfileIDby_Renualid", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@RenewID", renewID);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // An unknown renewal id gives an empty table, so callers must check Rows.Count
                // before reading a profile id from it.
                dDa.Fill(stats);
                return stats;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// for inserting music file details
        public static int InsertBGMusicFileDetails(int profileID, int userID, int bgMusicNum, string profileBGMusicPath, bool bgMusicPrimeFlag, bool statusFlag, string playFile, int id)
        {
            int BgMusicFileID = 0;
            DataTable stats = new DataTable("stats");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // The eight values describe one music file; the procedure's reply is read back as
                // the new file id.
                SqlCommand cCmd = new SqlCommand("usp_InsertBGMusicFileDetails", cnn);
                cCmd.CommandType = CommandType.StoredProcedure;
                cCmd.Parameters.AddWithValue("@Profile_ID", profileID);
                cCmd.Parameters.AddWithValue("@User_ID", userID);
                cCmd.Parameters.AddWithValue("@BGMusic_Num", bgMusicNum);
                cCmd.Parameters.AddWithValue("@Profile_BGMusic_path", profileBGMusicPath);
                cCmd.Parameters.AddWithValue("@BGMusic_Prime_Flag", bgMusicPrimeFlag);
                cCmd.Parameters.AddWithValue("@Status_Flag", statusFlag);
                cCmd.Parameters.AddWithValue("@PlayFile", playFile);
                // Strings such as the path and play file are sent as NVarChar exactly as given; a
                // null string only works if the procedure has a default for that parameter.
                cCmd.Parameters.AddWithValue("@ID", id);

                SqlDataAdapter cDa = new SqlDataAdapter(cCmd);
                cDa.Fill(stats);
                // No null or row-count check is made: an empty result throws
                // IndexOutOfRangeException and a NULL cell throws InvalidCastException, and the
                // catch rewraps both; a first cell of 42 returns 42.
                BgMusicFileID = Convert.ToInt32(stats.Rows[0][0]);
                return BgMusicFileID;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }

        /// For getting user profile music file
        /// <param name="profileID"></param>
        /// <returns>returns the user profile Music file</returns>
        public static DataTable GetBGMusicFileDetails(int profileID)
        {
            DataTable stats = new DataTable("stats");
            SqlConnection cnn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Returns every row the procedure gives for the profile; a profile without music
                // files gives an empty table.
                SqlCommand dCmd = new SqlCommand("usp_GetAllBGMusicFileDetails", cnn);
                dCmd.CommandType = CommandType.StoredProcedure;
                dCmd.Parameters.AddWithValue("@Profile_ID", profileID);
                SqlDataAdapter dDa = new SqlDataAdapter(dCmd);
                // Fill opens and closes the connection itself if it was handed out closed, and
                // leaves an open one open.
                dDa.Fill(stats);
                return stats;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(cnn);
            }
        }
        
    }
}
