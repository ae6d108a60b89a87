/*
 * Wraps SQL Server stored procedures in static methods for email campaign scheduling, subscription
 * and opt-out state, open tracking, reseller discounts, affiliate invitations and subscription
 * orders. Every method follows the same path. It borrows a SqlConnection from
 * ConnectionManager.Instance, builds a stored-procedure command and binds its arguments by name
 * with AddWithValue. It then runs the command through SqlDataAdapter.Fill, ExecuteScalar or
 * ExecuteNonQuery and hands the connection back in a finally block. The methods share no fields,
 * so none depends on another having run first, and every failure reaches the caller as a plain
 * Exception that carries only the original message.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.SessionState;
using System.Data.SqlClient;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Net;


namespace SOLLANOR
{
    public partial class BusinessDAL:DataAccess
    {
        /// <summary>
        /// Returns the rows that Usp_GetScheduledEmailDetailsbyEmailID produces for one email ID.
        /// An ID that matches nothing gives an empty table rather than null, so callers should test
        /// Rows.Count before indexing Rows[0].
        /// </summary>
        public static DataTable GetCampaignEmailDetails(int emailID)
        {
            // The name "user" only sets the DataTable's TableName; it does not select or filter
            // anything in the query.
            DataTable emailDetails = new DataTable("user");

            // The connection is taken before the try, so if GetSQLConnection itself throws, the
            // finally below never runs and nothing is released.
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetScheduledEmailDetailsbyEmailID", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@EmailID", emailID);

                SqlDataAdapter da = new SqlDataAdapter(cmd);
                // Fill opens the connection if it is closed and restores its earlier state
                // afterward. When given a single DataTable, it loads only the first result set the
                // procedure returns.
                da.Fill(emailDetails);
                return emailDetails;
            }
            catch (Exception ex)
            {

                // Wrapping the error as new Exception(ex.Message) keeps the text but drops the
                // SqlException type, error number and inner stack trace. Callers of any method
                // here can therefore only catch Exception, not SqlException.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs on both the return path and the throw path, so each borrowed connection
                // goes back to ConnectionManager exactly once per call.
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
        }



        /// <summary>
        /// Asks Usp_GetEmailsCountforDayandUserID for a user's email count on a given date, passing
        /// schID as a further argument. The count is the first column of the first row the
        /// procedure selects.
        /// </summary>
        public static int GetSchduleEmailCountforDate(int userID, DateTime sendingDate, int schID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int schduleCount = 0;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_GetEmailsCountforDayandUserID";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                // AddWithValue sends the DateTime as a datetime parameter, including its
                // time-of-day part. Whether only the date portion is compared is decided inside
                // the procedure.
                cmd.Parameters.AddWithValue("@Date", sendingDate);
                cmd.Parameters.AddWithValue("@SchID", schID);

                // ExecuteScalar, unlike Fill, needs conn to be open already, so this method relies
                // on GetSQLConnection returning an open connection. Convert.ToInt32 turns a null
                // result (no row) into 0, so a user with no emails that day gives 0. A DBNull cell
                // throws InvalidCastException, which the catch wraps.
                schduleCount = Convert.ToInt32(cmd.ExecuteScalar());

                return schduleCount;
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
        /// Sends one schedule ID to Usp_CancelEmailCampaign. The affected-row count from
        /// ExecuteNonQuery is discarded, so an ID that matches no schedule looks the same to the
        /// caller as a successful cancel.
        /// </summary>
        public static void CancelEmailCampaign(int schduleID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_CancelEmailCampaign";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SchID", schduleID);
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
        /// Sends a user ID and a usage date to Usp_UpdateEmailDayLimitCount and returns nothing. A
        /// user with no matching rows raises no error here, because the affected-row count is
        /// ignored.
        /// </summary>
        public static void UpdateEmailUsageByUserID(int userID, DateTime usageDate)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_UpdateEmailDayLimitCount";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                cmd.Parameters.AddWithValue("@UsageDate", usageDate);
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
        /// Returns the latest scheduling date for a profile as text rather than as a DateTime, so
        /// callers must parse it themselves.
        /// </summary>
        public static string GetMaxSchDateforEmail(int profileID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            string maxSchDate=string.Empty;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_GetEmailMaxSchedulingDate";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
               // Convert.ToString maps both a missing row and a DBNull cell to "", so a profile
               // with nothing scheduled yields an empty string. A datetime result is formatted
               // with the current thread culture, so callers parsing it back should use that same
               // culture.
               maxSchDate= Convert.ToString(cmd.ExecuteScalar());

            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            // Reached only when no exception was thrown; any failure leaves through the catch
            // before this return.
            return maxSchDate;
        }


        /// <summary>
        /// Returns the send-history rows for one email ID and profile ID, both passed to
        /// USP_GetEmailSentHistory. An empty result is an empty table, not null, and the "Coupons"
        /// name is only the table's label.
        /// </summary>
        public static DataTable GetEmailSentHistory(int emailID, int profileID)
        {
            DataTable sentHistory = new DataTable("Coupons");
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetEmailSentHistory", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@EmailID", emailID);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(sentHistory);
                return sentHistory;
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
        /// Returns the scalar from USP_GetEmailSentHistoryCount for an email and profile pair. As
        /// with the other Convert.ToInt32 readers, no row yields 0, while a DBNull cell throws.
        /// </summary>
        public static int GetEmailScheuleCountforEmailID(int emailID, int profileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int histroyCount=0;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_GetEmailSentHistoryCount";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@EmailID", emailID);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                histroyCount = Convert.ToInt32(cmd.ExecuteScalar());

            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            return histroyCount;
        }



        /// <summary>
        /// Looks up a reseller code's discount through Usp_CheckResellerDiscountAmount and returns
        /// 0.00 whenever the procedure yields nothing usable.
        /// </summary>
        public static decimal GetResellerDiscountAmount(string resellerCode)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            decimal discountAmount = 0.00m;
            string discountText = string.Empty;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_CheckResellerDiscountAmount";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Reseller_Code", resellerCode);

                // Converting the scalar to a string first turns both a missing row and DBNull into
                // "", which skips the decimal conversion. For example, a decimal 12.50 becomes
                // "12.50" under an English culture and parses back to 12.50m.
                discountText = Convert.ToString(cmd.ExecuteScalar());
                if (discountText != "")
                {
                    // Convert.ToDecimal parses with the current culture, the same culture
                    // Convert.ToString used just above, so the round trip holds within one
                    // process. Text that is not numeric throws FormatException, which the catch
                    // wraps.
                    discountAmount = Convert.ToDecimal(discountText);
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            return discountAmount;
        }


        public static int CheckEmailIDForDefaultGroup(string emailID, int userID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int emailCount=0;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_CheckEmailIDForUserID";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // If emailID is null, the parameter's Value is null, and ADO.NET then does not
                // send the parameter at all. The procedure call fails unless the procedure
                // declares a default; DBNull.Value is what sends SQL NULL. The same holds for
                // every string argument in this class.
                cmd.Parameters.AddWithValue("@Email", emailID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                emailCount = Convert.ToInt32(cmd.ExecuteScalar());


            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            return emailCount;
        }


        /// <summary>
        /// Has the same shape and binding as CheckEmailIDForDefaultGroup but calls
        /// USP_CheckOptFlagForEmail. The returned integer is whatever the procedure selects, or 0
        /// when no row comes back.
        /// </summary>
        public static int CheckForEmailOptFlagCount(string emailID, int userID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int emailCount = 0;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_CheckOptFlagForEmail";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Email", emailID);
                cmd.Parameters.AddWithValue("@UserID", userID);
                emailCount = Convert.ToInt32(cmd.ExecuteScalar());


            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            return emailCount;
        }
        /// <summary>
        /// Sends an address and user ID to USP_UnSubScribleEmail. SubscribeUserEmails below takes
        /// the same two arguments and differs only in the procedure it calls. Neither method
        /// reports whether any row changed.
        /// </summary>
        public static void UnSubscribeUserEmails(string emailID,int userID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
           
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_UnSubScribleEmail";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Email", emailID);
                cmd.Parameters.AddWithValue("@UserID", userID);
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
        /// Mirror of UnSubscribeUserEmails that calls USP_SubScribleEmail, with identical parameter
        /// names and types.
        /// </summary>
        public static void SubscribeUserEmails(string emailID, int userID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_SubScribleEmail";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@Email", emailID);
                cmd.Parameters.AddWithValue("@UserID", userID);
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
        /// Creates the ungrouped-contacts group for a user through
        /// USP_AddUserUngroupedContactsGroup. This method does no existence check of its own;
        /// CheckForUngroupedContactsGroup below gives a count that a caller can test first.
        /// </summary>
        public static void AddUnGroupedContactsGroup(int userID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_AddUserUngroupedContactsGroup";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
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
        /// Returns the scalar from USP_CheckForUserUnGroup for one user. No row yields 0, and a
        /// DBNull cell throws.
        /// </summary>
        public static int CheckForUngroupedContactsGroup(int userID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int groupCount=0;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_CheckForUserUnGroup";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@UserID", userID);
                groupCount = Convert.ToInt32(cmd.ExecuteScalar());
                
                return groupCount;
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


        public static DataTable GetPendingInvitationsbyProfileID(int profileID)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetPendingAffiliateInvitaions", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Profile_ID", profileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
        /// Runs the delete for one Profile_Affiliate_ID and returns 1 whenever ExecuteNonQuery
        /// completes without throwing. The affected-row count is not read, so deleting an ID that
        /// does not exist also returns 1.
        /// </summary>
        public static int DeleteAffiliate(int profileAffiliateID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
           

            int count = 1;
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_DeleteAffiliatebyProfile_Affiliate_ID", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Profile_Affiliate_ID", profileAffiliateID);

                cmd.ExecuteNonQuery();

                cmd.Parameters.Clear();

                return count;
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
        /// Returns the count that usp_GetNewAffiliatesCount selects for a profile.
        /// </summary>
        public static int GetNewAffiliatesCount(int profileID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("usp_GetNewAffiliatesCount", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                
               // The direct (Int32) unbox succeeds only when the scalar is a boxed int. A null
               // result (no row) throws NullReferenceException, and a DBNull or bigint value
               // throws InvalidCastException, both rewrapped by the catch. Unlike the
               // Convert.ToInt32 readers above, an empty result is an error here rather than 0.
               Int32 count =(Int32) cmd.ExecuteScalar();

               return count;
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
        /// Sends only the profile ID to usp_UpdateAffiliateStatus. Which affiliates change, and to
        /// what status, is decided inside the procedure.
        /// </summary>
        public static void UpdateNewAffiliateStatus(int profileID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "usp_UpdateAffiliateStatus";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);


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


        public static void UpdateProfileSecondUrl(int profileID, string profileSecondUrl, int id)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "Usp_UpdateSecondURL";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@ProfileSecondURL", profileSecondUrl);
                cmd.Parameters.AddWithValue("@ID", id);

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
        /// Returns the general-tab details for one invitation ID as a table; an unknown ID gives
        /// zero rows.
        /// </summary>
        public static DataTable GetGeneralTabInvitationDetailsByInvitationID(int invitationID)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetGeneralTabInvitationDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@InvitationID", invitationID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
        /// Updates a user's subscription type and returns the first cell of the first row the
        /// procedure selects. The SqlDataAdapter is used here only to collect that selected row.
        /// </summary>
        public static int UpdateSubscriptionTypeinUserstable(int subscriptionType, int userID)
        {
            DataTable business = new DataTable("business");
            int subscriptionID = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateSubscriptionTypeinUserstable", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Subscription_Type", subscriptionType);

                cmd.Parameters.AddWithValue("@UserID", userID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(business);

                // If the procedure selects no rows, Rows[0] throws IndexOutOfRangeException, which
                // surfaces as a plain Exception. A DBNull first cell throws InvalidCastException
                // in the same way, so callers get a value only when a non-null cell comes back.
                if (business != null)
                {
                    subscriptionID = Convert.ToInt32(business.Rows[0][0]);
                }

                return subscriptionID;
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
        /// Updates subscription details for an order, with the end date passed as text and the
        /// period as an int. The first cell the procedure selects becomes the return value.
        /// </summary>
        public static int UpdateProfileOrderdetails(int orderID, string enddate, int subscriptionPeriod)
        {
            DataTable business = new DataTable("business");
            int seletedFlag = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_UpdateSubscriptiondetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@OrderID", orderID);

                // The end date travels as nvarchar, so any conversion to a date happens on the
                // server under its own language and date-format settings, not under this process's
                // culture.
                cmd.Parameters.AddWithValue("@Enddate", enddate);
                cmd.Parameters.AddWithValue("@SubscriptionPeriod", subscriptionPeriod);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(business);

                if (business != null)
                {
                    // Subject to the same single-row requirement as
                    // UpdateSubscriptionTypeinUserstable: no rows throws, and a DBNull cell
                    // throws.
                    seletedFlag = Convert.ToInt32(business.Rows[0][0]);
                }

                return seletedFlag;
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
        /// Inserts one tracking record for an opened campaign email. The record carries the
        /// schedule and history IDs, profile, recipient address, postal address, browser,
        /// coordinates, view count and IP. Latitude and longitude are strings, so their numeric
        /// format is whatever the caller supplies.
        /// </summary>
        public static void InsertEmailTrackingHistroy(int schID, int schHisID, int profileID, string emailID, string address, string browserType, string latitude, string longitude, int viewCount, string ipAddress)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_InsertEmailReceiverTrack";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                // SqlClient binds stored-procedure parameters by name, so the order of these
                // AddWithValue calls does not affect which value reaches which parameter.
                cmd.Parameters.AddWithValue("@SchID", schID);
                cmd.Parameters.AddWithValue("@SchHisID", schHisID);
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@IPAddress", ipAddress);
                cmd.Parameters.AddWithValue("@Email_ID", emailID);
                cmd.Parameters.AddWithValue("@Address", address);
                cmd.Parameters.AddWithValue("@BrowserType", browserType);
                cmd.Parameters.AddWithValue("@Latitude", latitude);
                cmd.Parameters.AddWithValue("@longitude", longitude);
                cmd.Parameters.AddWithValue("@View_Count", viewCount);
                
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
        /// Sends a schedule ID and a view count to USP_UpdateProfileViewCount. The count is passed
        /// exactly as given; this method does not read or add to any stored value.
        /// </summary>
        public static void UpdateEmailTrackViewCount(int schID, int viewCount)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_UpdateProfileViewCount";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SchID", schID);
                cmd.Parameters.AddWithValue("@View_Count", viewCount);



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
        /// Returns receiver tracking rows for one schedule ID from USP_GetEmailReceiverDetails.
        /// </summary>
        public static DataTable GetEmailReceiverTrackRreport(int schID)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetEmailReceiverDetails", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@SchID", schID);
               SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
        /// Takes no arguments and returns the scalar of USP_GetTopSchEmailIDForTrack. When the
        /// procedure selects no row, Convert.ToInt32 gives 0, which callers can read as no schedule
        /// to track.
        /// </summary>
        public static int GetTopScheduleEmailIDforEmailTrack()
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            int schID =0 ;
            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_GetTopSchEmailIDForTrack";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                schID = Convert.ToInt32( cmd.ExecuteScalar());

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);

            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(conn);
            }
            // Reached only on success, because every failure is rethrown from the catch before
            // this line.
            return schID;
        }

        /// <summary>
        /// Returns the schedule detail rows for one schedule ID; only the first result set is kept.
        /// </summary>
        public static DataTable GetEmailSchduleDetailsbySchduleID(int schID)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetEmailSchduleDetailsbySchduleID", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@SchID", schID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
        /// Returns the tracked-email count for one history ID. It uses the same strict (int) unbox
        /// as GetNewAffiliatesCount, so a null, DBNull or non-int result throws instead of yielding
        /// 0.
        /// </summary>
        public static int GetTrackedEmailCountForSchHisID(int schHisID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            
            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetTrackedEmailCount", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@SchHisID", schHisID);
                Int32 count = (int)cmd.ExecuteScalar();
                return  count;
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
        /// Sends one schedule ID to USP_UpdateEmailTrackOptOut and ignores the affected-row count.
        /// </summary>
        public static void UpdateEmailTrackingOptout(int schID)
        {

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand();
                cmd.Connection = conn;
                cmd.CommandText = "USP_UpdateEmailTrackOptOut";
                cmd.CommandType = System.Data.CommandType.StoredProcedure;
                cmd.Parameters.AddWithValue("@SchID", schID);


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
        /// schHisID is a string here, while GetTrackedEmailCountForSchHisID takes an int, so
        /// AddWithValue sends nvarchar. If the procedure declares a numeric parameter, a
        /// non-numeric string fails conversion on the server. The result is unboxed strictly as
        /// int.
        /// </summary>
        public static int GetEmailTrackOptOutFlagCount(string schHisID)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();

            try
            {
                SqlCommand cmd = new SqlCommand("USP_GetEmailTrackOptOutFalg", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@SchHisID", schHisID);
                Int32 count = (int)cmd.ExecuteScalar();
                return count;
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
        /// Returns the affiliate row for one Profile_Affiliate_ID, the same key DeleteAffiliate
        /// takes.
        /// </summary>
        public static DataTable GetAffiliatebyProfile_Affiliate_ID(int profileAffiliateID)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetAffiliatebyProfile_Affiliate_ID", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Profile_Affiliate_ID", profileAffiliateID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
        /// Returns affiliate invitations matching both a sending profile ID and a receiving profile
        /// ID.
        /// </summary>
        public static DataTable GetAffInvbyProfileAndReceiveprofileIDs(int profileID,int receiveProfileID)
        {
            DataTable stats = new DataTable("stats");

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GetAffInvbyProfileAndReceiveprofileIDs", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Profile_ID", profileID);
                cmd.Parameters.AddWithValue("@ReceiveProfileID", receiveProfileID);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
        /// Runs Usp_DeleteAffInvitationbyInvitationID through Fill rather than ExecuteNonQuery.
        /// Fill still executes the procedure, and any rows it selects are collected into business.
        /// </summary>
        public static int DeleteAffInvbyInvitationID(int invitationID)
        {
            DataTable business = new DataTable("business");
            int seletedFlag = 0;
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_DeleteAffInvitationbyInvitationID", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@invitationID", invitationID);
                
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(business);
                return seletedFlag;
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
        /// Updates a profile's site values: street address, description, city, state, country, zip
        /// code, two coordinates and an ID. The coordinates are doubles, which AddWithValue sends
        /// as SQL float.
        /// </summary>
        public static int UpdatenewsiteIntiation(int profileID,string streetaddress,string businessdesc,string city,string state,string country,string zipcode,double platitude1,double plongitude1,int id)
        {
            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_updateSiteIntiationvalue", conn);
                cmd.CommandType = CommandType.StoredProcedure;
                
                cmd.Parameters.AddWithValue("@ProfileID", profileID);
                cmd.Parameters.AddWithValue("@StreetAddress", streetaddress);
                cmd.Parameters.AddWithValue("@BusinessDesc", businessdesc);
                cmd.Parameters.AddWithValue("@City", city);
                cmd.Parameters.AddWithValue("@State", state);
                cmd.Parameters.AddWithValue("@Country", country);
                cmd.Parameters.AddWithValue("@ZipCode", zipcode);
                cmd.Parameters.AddWithValue("@latitude1", platitude1);
                cmd.Parameters.AddWithValue("@longitude1", plongitude1);
                cmd.Parameters.AddWithValue("@ID", id);
                int count;
                 // The scalar is unboxed directly as int, so the procedure must select an int
                 // value. No row, a NULL, or a value of another numeric type throws and is
                 // rewrapped by the catch.
                 count = (int) cmd.ExecuteScalar();

                return count;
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
        /// Returns the new general-tab invitation rows for a profile ID and username. The DataTable
        /// is unnamed, which affects only its TableName and not its contents.
        /// </summary>
        public static DataTable GetnewGeneraltabinvitation(int profileID, string username)
        {
            DataTable stats = new DataTable();

            SqlConnection conn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand cmd = new SqlCommand("Usp_GeNewGTabInvitation", conn);
                cmd.CommandType = CommandType.StoredProcedure;

                cmd.Parameters.AddWithValue("@Profile_ID", profileID);
                cmd.Parameters.AddWithValue("@username", username);
                SqlDataAdapter da = new SqlDataAdapter(cmd);
                da.Fill(stats);
                return stats;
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
