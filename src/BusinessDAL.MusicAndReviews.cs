/*
 * Wraps SQL Server stored procedures for background music, profile display flags, contacts,
 * networks, reviews, promo codes, mailing lists and place data as static methods on the partial
 * BusinessDAL class. Every method follows one pattern: take a connection from
 * ConnectionManager.Instance, build a stored-procedure SqlCommand with its parameters (if any)
 * added through AddWithValue, then fill a new DataTable, read a scalar, or run ExecuteNonQuery.
 * Any failure inside the try is caught and rethrown as a plain Exception carrying only the
 * original message, so callers cannot catch SqlException by type. The finally block hands the
 * connection back to ConnectionManager on every path, including after a return. No state is kept
 * between calls except the session value written by the paged duplicate-contacts query.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Configuration;

namespace SOLLANOR
{
    /// <summary>
    /// BusinessDAL
    /// </summary> 
    /// 
    public partial class BusinessDAL : DataAccess
    {
        /// <summary>
        /// GetActiveBGMusic
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static DataTable GetActiveBGMusic(int profileID)
        {
            // The table name only labels the result. Fill adds whatever columns and rows
            // usp_GetActiveBGMusic returns, so a profile with no matches gives a table with zero
            // rows, not null.
            DataTable dt = new DataTable("stats");
            SqlConnection oSqlConnection;
            // The connection is acquired before the try. If GetSQLConnection itself throws, that
            // exception propagates unchanged and ReleaseSQLConnection is not called for it.
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand oSqlCmd = new SqlCommand("usp_GetActiveBGMusic", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers the SQL type from the CLR value, so the int goes out as an
                // int parameter. The name @Profile_ID must match the procedure's own parameter
                // name.
                oSqlCmd.Parameters.AddWithValue("@Profile_ID", profileID);

                // SqlDataAdapter.Fill opens the connection itself if it is closed and restores
                // that state afterwards. This path therefore works whether or not GetSQLConnection
                // returns an open connection.
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                // The return value is captured before finally runs. Because the DataTable is held
                // fully in memory, the caller can still read it after the connection has been
                // released.
                return dt;
            }
            catch (Exception err)
            {
                // Only the message text survives. The new Exception has no InnerException, so the
                // original type, SQL error number and stack trace do not reach the caller.
                throw new Exception(err.Message);
            }
            finally
            {
                // Runs on success and on failure, so the connection taken above goes back to
                // ConnectionManager once per call.
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetPlaySequenceActiveBGMusic
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static DataTable GetPlaySequenceActiveBGMusic(int profileID)
        {
            DataTable dt = new DataTable("stats");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                // Same shape as GetActiveBGMusic but calls a different procedure. Any ordering of
                // the rows comes from the procedure, since nothing here sorts them.
                SqlCommand oSqlCmd = new SqlCommand("usp_GetPlaySequenceActiveBGMusic", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@Profile_ID", profileID);

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// Delete_UserBGMusicFileDetails
        /// </summary>
        /// <param name="bgMusicFileID"></param>
        /// <returns></returns>
        public static int Delete_UserBGMusicFileDetails(int bgMusicFileID)
        {
            // Returned as 1 whenever ExecuteNonQuery does not throw. The rows-affected count is
            // not read, so the result is 1 even when no row matched the ID.
            int flag = 1;
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("usp_Delete_UserBGMusicFileDetails", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@BGMusicFileID", bgMusicFileID);
                // Unlike Fill, ExecuteNonQuery does not open the connection. This call relies on
                // GetSQLConnection handing back a connection that is already open.
                oSqlCmd.ExecuteNonQuery();
                return flag;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateDefaultBGMusicByMusicID
        /// </summary>
        /// <param name="musicID"></param>
        /// <param name="defaultFlag"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int UpdateDefaultBGMusicByMusicID(int musicID, bool defaultFlag, int id)
        {
            // Never changed below, so the method returns 0 on every successful call. Failures show
            // up only as exceptions.
            int obj = 0;
            SqlConnection oSqlConnection;

            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand objCmd = new SqlCommand("usp_UpdateDefaultBGMusicByMusicID", oSqlConnection);

                objCmd.CommandType = CommandType.StoredProcedure;

                // musicID is sent as @BGMusicFileID, the same parameter name that
                // Delete_UserBGMusicFileDetails and BGMusicPlayListSequence use for their file ID.
                objCmd.Parameters.AddWithValue("@BGMusicFileID", musicID);
                // A bool is sent as a SQL bit, so true arrives as 1 and false as 0.
                objCmd.Parameters.AddWithValue("@BGMusic_Prime_Flag", defaultFlag);

                // id is passed through unchanged as @ID, as in the other update methods here. How
                // it is used is left to the procedure.
                objCmd.Parameters.AddWithValue("@ID", id);


                objCmd.ExecuteNonQuery();


                return obj;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// BGMusicPlayListSequence
        /// </summary>
        /// <param name="bgMusicFileID"></param>
        /// <param name="bgMusicSeqNo"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int BGMusicPlayListSequence(int bgMusicFileID, int bgMusicSeqNo, int id)
        {
            // As in UpdateDefaultBGMusicByMusicID, the result is 0 on every call that does not
            // throw.
            int obj = 0;
            SqlConnection oSqlConnection;

            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objCmd = new SqlCommand("usp_UpdateBGMusicPlayListSequenceByMusicID", oSqlConnection);

                objCmd.CommandType = CommandType.StoredProcedure;

                objCmd.Parameters.AddWithValue("@BGMusicFileID", bgMusicFileID);
                // bgMusicSeqNo becomes @BGMusic_Num for a single file per call. Setting numbers
                // for three files, for example, takes three calls, each with that file's ID and
                // number.
                objCmd.Parameters.AddWithValue("@BGMusic_Num", bgMusicSeqNo);
                objCmd.Parameters.AddWithValue("@ID", id);


                objCmd.ExecuteNonQuery();


                return obj;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// ProfileUpdateBGMusicDefaultPlay
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="defaultBGMusicPlay"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        public static int ProfileUpdateBGMusicDefaultPlay(int profileID, bool defaultBGMusicPlay, int id)
        {
            // Returned unchanged, so callers get 0 whenever no exception is thrown.
            int obj = 0;
            SqlConnection oSqlConnection;

            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand objCmd = new SqlCommand("usp_ProfileUpdateBGMusicDefaultPlay", oSqlConnection);

                objCmd.CommandType = CommandType.StoredProcedure;

                objCmd.Parameters.AddWithValue("@ProfileID", profileID);
                // The bool goes out as a bit in @DefaultBGMusicPlay, keyed by @ProfileID. The read
                // in GetProfileUpdateBGMusicDefaultPlay spells it @Profile_ID instead.
                objCmd.Parameters.AddWithValue("@DefaultBGMusicPlay", defaultBGMusicPlay);
                objCmd.Parameters.AddWithValue("@ID", id);


                objCmd.ExecuteNonQuery();

                return obj;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetProfileUpdateBGMusicDefaultPlay
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static DataTable GetProfileUpdateBGMusicDefaultPlay(int profileID)
        {
            DataTable oDt = new DataTable("stats");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Although the method name contains Update, this only reads: it fills and returns
                // the rows from usp_GetProfileBGMusicDefaultPlay.
                SqlCommand oSqlCmd = new SqlCommand("usp_GetProfileBGMusicDefaultPlay", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                oSqlCmd.Parameters.AddWithValue("@Profile_ID", profileID);
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(oDt);
                return oDt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetBGMusicPathMusicID
        /// </summary>
        /// <param name="musicID"></param>
        /// <returns></returns>
        public static DataTable GetBGMusicPathMusicID(int musicID)
        {

            DataTable oDt = new DataTable("stats");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand oSqlCmd = new SqlCommand("usp_GetBGMusicPathMusicID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // Looks up by @MusicID, a different parameter name from the @BGMusicFileID that
                // the update methods use for the same kind of ID.
                oSqlCmd.Parameters.AddWithValue("@MusicID", musicID);
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(oDt);
                // The whole table is returned. If the procedure finds nothing, the table has no
                // rows, so a caller reading one path must check Rows.Count first.
                return oDt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateNoofEmployeesFlag
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="noofEmployees"></param>
        public static void UpdateNoofEmployeesFlag(int profileID, bool noofEmployees)
        {

            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Void method: success is signalled only by the absence of an exception. The flag
                // travels as a bit in @NoofEmployees.
                SqlCommand oSqlCmd = new SqlCommand("Usp_UpdateNoofEmployeesflag", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@Profile_ID", profileID);
                oSqlCmd.Parameters.AddWithValue("@NoofEmployees", noofEmployees);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateYearodEstablishmentFlag
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="establishmentflag"></param>
        public static void UpdateYearodEstablishmentFlag(int profileID, bool establishmentflag)
        {

            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("Usp_UpdateYearodEstablishmentFlag", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@Profile_ID", profileID);
                // Same pattern as UpdateNoofEmployeesFlag: one profile ID and one bit, with
                // nothing read back.
                oSqlCmd.Parameters.AddWithValue("@establishmentflag", establishmentflag);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetDuplicateContactEmailIDsbyUserID
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="checkvalue"></param>
        /// <returns></returns>
        public static DataTable GetDuplicateContactEmailIDsbyUserID(int userID, int checkvalue)
        {
            DataTable dt = new DataTable("stats");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("Usp_GetDuplicateemailIDsbyUser_ID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                oSqlCmd.Parameters.AddWithValue("@User_ID", userID);
                // checkvalue is an int sent as @CheckFlag. GetDuplicateContactsByUserID uses the
                // same pairing and adds paging on top.
                oSqlCmd.Parameters.AddWithValue("@CheckFlag", checkvalue);


                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateNetworkIDbyUserID
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="networkid"></param>
        public static void UpdateNetworkIDbyUserID(int userID, int networkid)
        {

            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("Usp_UpdateUsers_NetworkID", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@User_ID", userID);
                // Both values are ints keyed by @User_ID and @NetworkID. Nothing is returned, so
                // the caller cannot tell from here whether a row was changed.
                oSqlCmd.Parameters.AddWithValue("@NetworkID", networkid);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetNetWorkDetailsByID
        /// </summary>
        /// <param name="nid"></param>
        /// <returns></returns>
        public static DataTable GetNetWorkDetailsByID(int nid)
        {
            // Named validate rather than stats. The name has no effect on Fill, which builds
            // columns from what the procedure returns.
            DataTable oDt = new DataTable("validate");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("usp_GetNetWorkDetailsByID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                oSqlCmd.Parameters.AddWithValue("@NID", nid);
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(oDt);
                return oDt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateEventcalendarFlag
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="eventcalendarflag"></param>
        public static void UpdateEventcalendarFlag(int profileID, bool eventcalendarflag)
        {

            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand oSqlCmd = new SqlCommand("usp_Updateeventcalendarflag", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileID);
                // The bool becomes a bit in @Eventcalendarflag, keyed by @ProfileID rather than
                // the @Profile_ID spelling some other methods here use.
                oSqlCmd.Parameters.AddWithValue("@Eventcalendarflag", eventcalendarflag);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateAudioFlag
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="audioflag"></param>
        public static void UpdateAudioFlag(int profileID, bool audioflag)
        {

            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The procedure name is sent exactly as written. If no procedure of that name
                // exists, ExecuteNonQuery throws and only its message is rethrown.
                SqlCommand oSqlCmd = new SqlCommand("usp_Updateaudiolag", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileID);
                oSqlCmd.Parameters.AddWithValue("@Audioflag", audioflag);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetTop1ProfileEventsInfoByProfileID
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static DataTable GetTop1ProfileEventsInfoByProfileID(int profileID)
        {
            DataTable eDt = new DataTable("EventsInfo");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Any limit to one row is up to the procedure. This method returns whatever rows
                // come back, so callers still need to handle zero rows.
                SqlCommand oSqlCmd = new SqlCommand("usp_GetTOP1ProfileEventsInfoByProfileID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileID);

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(eDt);
                return eDt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetTop1BusinessUpdatesInfoByProfileID
        /// </summary>
        /// <param name="profileID"></param>
        /// <returns></returns>
        public static DataTable GetTop1BusinessUpdatesInfoByProfileID(int profileID)
        {
            DataTable Bdt = new DataTable("BusinessUpdates");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Mirrors GetTop1ProfileEventsInfoByProfileID for business updates. The returned
                // table is named BusinessUpdates.
                SqlCommand oSqlCmd = new SqlCommand("usp_GetTOP1ProfileBusinessUpdatesByProfileID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileID);

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(Bdt);
                return Bdt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }

        /// <summary>
        /// GetActiveEventsCount
        /// </summary>
        /// <param name="profileid"></param>
        /// <returns></returns>
        public static int GetActiveEventsCount(int profileid)
        {
            DataTable dt = new DataTable("ActiveEvents");
            // This starting 0 is never returned on its own: the branch below always runs and
            // either overwrites it or throws.
            int count = 0;
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("Usp_GetActiveEventsCountByProfileId", oSqlConnection);

               oSqlCmd.CommandType = CommandType.StoredProcedure;

               // The parameter name here is all lower case, @profileid, unlike the @ProfileID used
               // by neighbouring methods.
               oSqlCmd.Parameters.AddWithValue("@profileid", profileid);
             

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
               // dt was created above and cannot be null, so this branch always runs. With zero
               // rows, Rows[0] throws IndexOutOfRangeException, which reaches the caller as a
               // plain Exception rather than a count of 0.
               if (dt != null)
                {
                    // Reads the first column of the first row. A single row holding 4 gives 4, and
                    // a DBNull there makes Convert.ToInt32 throw.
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
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }

        /// <summary>
        /// GetProMoCodeDetails
        /// </summary>
        /// <param name="promoCode"></param>
        /// <param name="pricePlan"></param>
        /// <returns></returns>
        public static DataTable GetProMoCodeDetails(string promoCode, string pricePlan)
        {
            DataTable dt = new DataTable("PromoCode");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("usp_GetProMoCodeDetails", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;
                // Both values are strings, so AddWithValue sends them as nvarchar sized to the
                // value. A null string is not converted to DBNull.Value here.
                oSqlCmd.Parameters.AddWithValue("@PromoCode", promoCode);
                oSqlCmd.Parameters.AddWithValue("@PricePlan", pricePlan);

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                // Callers decide from the returned rows whether the code applies to the plan. No
                // check on the content is made here.
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdateProfileAboutUsDetails
        /// </summary>
        /// <param name="profileID"></param>
        /// <param name="aboutusText"></param>
        /// <param name="id"></param>
        /// <param name="pEditHtml"></param>
        public static void UpdateProfileAboutUsDetails(int profileID, string aboutusText, int id, string pEditHtml)
        {
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("usp_UpdateProfileAboutUsDetails", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileID);
                // The plain text and its HTML form (pEditHtml to @EditHTML) are sent as two
                // separate parameters and are not derived from each other here, so the caller must
                // keep them consistent.
                oSqlCmd.Parameters.AddWithValue("@AboutUsText", aboutusText);
                oSqlCmd.Parameters.AddWithValue("@ID", id);
                oSqlCmd.Parameters.AddWithValue("@EditHTML", pEditHtml);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }

        /// <summary>
        /// UpdateBusinessProfileDetails
        /// </summary>
        /// <param name="buzname"></param>
        /// <param name="description"></param>
        /// <param name="contactname"></param>
        /// <param name="bdays"></param>
        /// <param name="bhours"></param>
        /// <param name="address1"></param>
        /// <param name="address2"></param>
        /// <param name="city"></param>
        /// <param name="state"></param>
        /// <param name="country"></param>
        /// <param name="zipcode"></param>
        /// <param name="phone1"></param>
        /// <param name="extection"></param>
        /// <param name="fax"></param>
        /// <param name="userid"></param>
        /// <param name="profileid"></param>
        /// <param name="mobileNumber"></param>
        /// <param name="alternatePhone"></param>
        /// <param name="platitude1"></param>
        /// <param name="plongitude1"></param>
        /// <param name="id"></param>
        /// <param name="pDescriptionEditHtml"></param>
        /// <param name="timezoneid"></param>
        /// <returns></returns>
        public static int UpdateBusinessProfileDetails(string buzname, string description, string contactname, string bdays, string bhours, string address1, string address2, string city, string state,
            string country, string zipcode, string phone1, string extection, string fax, int userid, int profileid, string mobileNumber, string alternatePhone, double platitude1, double plongitude1, int id, string pDescriptionEditHtml, int timezoneid)
        {
            // Unlike the other update methods, this one reads a result set, and the first cell of
            // its first row becomes the return value.
            DataTable dt = new DataTable("business");
            int result = 0;
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The 23 method arguments map one-to-one onto the 23 parameters added below.
                // Because stored-procedure parameters are bound by name, the order of the
                // AddWithValue calls does not matter, but every name must match the procedure's.
                SqlCommand oSqlCmd = new SqlCommand("usp_UpdateBusinessProfileForezSmartSitename", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                // buzname is stored as @Profilename. Other renamings below include extection to
                // @extenction, platitude1 to @latitude1 and plongitude1 to @longitude1.
                oSqlCmd.Parameters.AddWithValue("@Profilename", buzname);
                oSqlCmd.Parameters.AddWithValue("@description", description);
                oSqlCmd.Parameters.AddWithValue("@contactname", contactname);
                oSqlCmd.Parameters.AddWithValue("@Bdays", bdays);
                oSqlCmd.Parameters.AddWithValue("@Bhours", bhours);
                oSqlCmd.Parameters.AddWithValue("@address1", address1);
                oSqlCmd.Parameters.AddWithValue("@address2", address2);
                oSqlCmd.Parameters.AddWithValue("@City", city);
                oSqlCmd.Parameters.AddWithValue("@State", state);
                oSqlCmd.Parameters.AddWithValue("@Country", country);
                oSqlCmd.Parameters.AddWithValue("@ZipCode", zipcode);
                oSqlCmd.Parameters.AddWithValue("@phone1", phone1);
                oSqlCmd.Parameters.AddWithValue("@extenction", extection);
                oSqlCmd.Parameters.AddWithValue("@fax", fax);
                oSqlCmd.Parameters.AddWithValue("@UserID", userid);
                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileid);
                oSqlCmd.Parameters.AddWithValue("@MobileNumber", mobileNumber);
                oSqlCmd.Parameters.AddWithValue("@AlternatePhone", alternatePhone);
                // Doubles go out as SQL float, so a coordinate such as 12.5 reaches the procedure
                // with full double precision.
                oSqlCmd.Parameters.AddWithValue("@latitude1", platitude1);
                oSqlCmd.Parameters.AddWithValue("@longitude1", plongitude1);
                oSqlCmd.Parameters.AddWithValue("@ID", id);
                oSqlCmd.Parameters.AddWithValue("@Description_Edit_HTML", pDescriptionEditHtml);
                oSqlCmd.Parameters.AddWithValue("@TimeZoneID", timezoneid);
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd);
                oSqlDataAdapter.Fill(dt);

                // dt cannot be null here, so an empty result throws on Rows[0] and is rethrown as
                // a plain Exception. A first cell of 1 makes the method return 1.
                if (dt != null)
                {
                    result = Convert.ToInt32(dt.Rows[0][0]);
                }

                return result;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }

        /// <summary>
        /// CheckGroupExistenceByGroupName
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="groupName"></param>
        /// <returns></returns>
        public static int CheckGroupExistenceByGroupName(int userID, string groupName)
        {
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            int count = 0;
            try
            {
                // Built with the parameterless constructor and then given its connection and
                // procedure name. This has the same effect as the two-argument constructor used
                // elsewhere.
                SqlCommand oSqlCmd = new SqlCommand();
                oSqlCmd.Connection = oSqlConnection;
                oSqlCmd.CommandText = "Usp_CheckGroupExistenceByGroupName";
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@Userid", userID);
                oSqlCmd.Parameters.AddWithValue("@Grpnm", groupName);
                // ExecuteScalar returns the first column of the first row, or null when there are
                // no rows. Convert.ToInt32(null) gives 0, so an empty result returns 0, while a
                // DBNull cell throws.
                count = Convert.ToInt32(oSqlCmd.ExecuteScalar());
                return count;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// UpdatePhotoPrimaryflagByProfileID
        /// </summary>
        /// <param name="profileid"></param>
        /// <param name="primaryflag"></param>
        /// <param name="id"></param>
        public static void UpdatePhotoPrimaryflagByProfileID(int profileid, bool primaryflag, int id)
        {
            // Any rows the procedure returns are loaded into this local table and then dropped.
            // The caller gets nothing back.
            DataTable dt = new DataTable("business");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("Usp_DisablePrimaryImage", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@ProfileID", profileid);
                oSqlCmd.Parameters.AddWithValue("@Photo_Prime_Flag", primaryflag);
                oSqlCmd.Parameters.AddWithValue("@ID", id);
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd);
                // Fill is used here instead of ExecuteNonQuery, so the command still runs if the
                // connection is closed, because Fill opens and closes it.
                oSqlDataAdapter.Fill(dt);
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }

        /// <summary>
        /// GetDuplicateContactsByUserID
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="checkvalue"></param>
        /// <param name="pgNmb"></param>
        /// <param name="isPrivateModule"></param>
        /// <returns></returns>
        public static DataTable GetDuplicateContactsByUserID(int userID, int checkvalue, int pgNmb, bool isPrivateModule)
        {
            DataTable dt = new DataTable("stats");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand oSqlCmd = new SqlCommand("USP_GetDuplicateContactsByUserID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // Parameters are bound by name, so @IsPrivateModule being added before @CheckFlag
                // need not follow the procedure's declared order.
                oSqlCmd.Parameters.AddWithValue("@User_ID", userID);
                oSqlCmd.Parameters.AddWithValue("@IsPrivateModule", isPrivateModule);
                oSqlCmd.Parameters.AddWithValue("@CheckFlag", checkvalue);
                oSqlCmd.Parameters.AddWithValue("@pgnmb", pgNmb);
                // The page size is read from the ContactsPageSize app setting on every call and
                // sent as the string value found there.
                oSqlCmd.Parameters.AddWithValue("@pagesize", ConfigurationManager.AppSettings["ContactsPageSize"]);
                oSqlCmd.Parameters.AddWithValue("@pg", System.Data.SqlDbType.Int);
                // Marks @pg as an output parameter. Its value is only available after Fill has
                // finished reading the results, which is why it is read after Fill.
                oSqlCmd.Parameters["@pg"].Direction = ParameterDirection.Output;
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                // Writes the page value to the ASP.NET session under duppage, overwriting any
                // earlier value. The method must therefore run inside a request with session
                // state; outside one, HttpContext.Current is null and the resulting exception is
                // rethrown as a plain Exception.
                HttpContext.Current.Session["duppage"] = oSqlCmd.Parameters["@pg"].Value;
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetProfileReviewsByID
        /// </summary>
        /// <param name="testimonialID"></param>
        /// <returns></returns>
        public static DataTable GetProfileReviewsByID(int testimonialID)
        {
            DataTable dt = new DataTable("Testimonial");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {


                SqlCommand oSqlCmd = new SqlCommand("Usp_GetProfileReviewsByID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // Looks up by a single testimonial ID. The table is named Testimonial, as in the
                // two review queries that follow.
                oSqlCmd.Parameters.AddWithValue("@TestimonialID", testimonialID);

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetRiveiwsForUser
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static DataTable GetRiveiwsForUser(int userID)
        {
            DataTable dt = new DataTable("Testimonial");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {


                SqlCommand oSqlCmd = new SqlCommand("Usp_GetProfileReviewsByUserID", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // Same shape as GetProfileReviewsByID but filtered by @UserID instead of a single
                // testimonial ID.
                oSqlCmd.Parameters.AddWithValue("@UserID", userID);

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetProfileReviewsForCategory
        /// </summary>
        /// <param name="category"></param>
        /// <param name="rating"></param>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static DataTable GetProfileReviewsForCategory(string category, int rating,int userID)
        {
            DataTable dt = new DataTable("Testimonial");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {


                SqlCommand oSqlCmd = new SqlCommand("Usp_GetProfileReviewsForCategory", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // category, rating and userID all go into one call. Any filtering on them, for
                // example rating 4 within one category, happens inside the procedure, not here.
                oSqlCmd.Parameters.AddWithValue("@Category", category);
                oSqlCmd.Parameters.AddWithValue("@Rating", rating);
                oSqlCmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt;
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// ChangeToTestAccount
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="flag"></param>
        public static void ChangeToTestAccount(int userID,int flag)
        {
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {


                SqlCommand oSqlCmd = new SqlCommand("usp_ChangeToTestAccount", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // These names have no @ prefix, unlike most methods in this class. Each is still
                // bound by name to the procedure's parameters.
                oSqlCmd.Parameters.AddWithValue("User_Id", userID);
                // flag is an int, not a bool, so whatever integer the caller passes reaches the
                // procedure unchanged.
                oSqlCmd.Parameters.AddWithValue("flag", flag);

                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetCreatedUser
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static String GetCreatedUser(int userID)
        {
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {


                SqlCommand oSqlCmd = new SqlCommand("usp_GetCreatedUser", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                oSqlCmd.Parameters.AddWithValue("User_Id", userID);

                // ExecuteScalar gives the first column of the first row. A DBNull value becomes
                // String.Empty through ToString, while no rows at all gives null, so ToString
                // throws and the exception is rethrown as a plain Exception.
                return oSqlCmd.ExecuteScalar().ToString();
               
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// InsertGooglePlaceResponseDetails
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="businessName"></param>
        /// <param name="address"></param>
        /// <param name="city"></param>
        /// <param name="types"></param>
        /// <param name="referenceKey"></param>
        /// <param name="referenceID"></param>
        public static void InsertGooglePlaceResponseDetails(int userID, string businessName, string address, string city, string types,String referenceKey,String referenceID)
        {
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {


                SqlCommand oSqlCmd = new SqlCommand("usp_InsertGooglePlaceResponseDetails", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                // Seven values are stored for the user in one call, with names bound to the
                // procedure's parameters without the @ prefix, as in ChangeToTestAccount.
                oSqlCmd.Parameters.AddWithValue("UserID", userID);
                oSqlCmd.Parameters.AddWithValue("BusinessName", businessName);
                oSqlCmd.Parameters.AddWithValue("Address", address);
                oSqlCmd.Parameters.AddWithValue("City", city);
                // types arrives as a single string, so any list of types must already be joined by
                // the caller before this call.
                oSqlCmd.Parameters.AddWithValue("Types", types);
                oSqlCmd.Parameters.AddWithValue("ReferenceKey", referenceKey);
                oSqlCmd.Parameters.AddWithValue("ReferenceID", referenceID);
                oSqlCmd.ExecuteNonQuery();
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetGooglePlacesTypes
        /// </summary>
        /// <returns></returns>
        public static DataTable GetGooglePlacesTypes()
        {

            DataTable dt = new DataTable("Types");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // The only query here with no parameters. It returns every row the procedure
                // gives, in a table named Types.
                SqlCommand oSqlCmd = new SqlCommand("usp_GetGooglePlacesTypes", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt; 
            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }

        /// <summary>
        /// AddTempMailingList
        /// </summary>
        /// <param name="pUserID"></param>
        /// <param name="pMailingEmailID"></param>
        public static void AddTempMailingList(int pUserID, string pMailingEmailID)
        {
            SqlConnection oSqlConnection;
            
           oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
               // One call adds one email address for the user. Adding several addresses takes one
               // call each, and any handling of duplicates is left to the procedure.
               SqlCommand oSqlCmd = new SqlCommand("usp_Add_Temp_MailingList", oSqlConnection);
                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@UserID", pUserID);
                oSqlCmd.Parameters.AddWithValue("@Mailing_EmailID", pMailingEmailID);
               oSqlCmd.Connection = oSqlConnection;

               oSqlCmd.ExecuteNonQuery();
               


            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
        /// <summary>
        /// GetTempMailingListDetails
        /// </summary>
        /// <param name="pUserID"></param>
        /// <returns></returns>
        public static DataTable GetTempMailingListDetails(int pUserID)
        {

            DataTable dt = new DataTable("msg");
            SqlConnection oSqlConnection;
            oSqlConnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                // Reads the temporary mailing list entries for a user, keyed by the same @UserID
                // parameter name that AddTempMailingList writes with. The rows come back in a
                // table named msg.
                SqlCommand oSqlCmd = new SqlCommand("usp_GetTempMailingListDetails", oSqlConnection);

                oSqlCmd.CommandType = CommandType.StoredProcedure;
                oSqlCmd.Parameters.AddWithValue("@UserID", pUserID);
              

                SqlDataAdapter oSqlDataAdapter = new SqlDataAdapter(oSqlCmd); oSqlDataAdapter.Fill(dt);
                return dt; 

            }
            catch (Exception err)
            {
                throw new Exception(err.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(oSqlConnection);
            }
        }
    }
}
