/*
 * Wraps the calendar add-on database work in static methods. Each method calls one SQL Server
 * stored procedure by name and returns a scalar, a DataTable, a DataSet or nothing. Every method
 * follows the same path: take a connection from ConnectionManager.Instance, build a SqlCommand of
 * type StoredProcedure, bind the arguments by name with AddWithValue, run it, and hand the
 * connection back in a finally block, so it is released on success and on error alike. Any
 * exception raised inside the try is rethrown as a plain Exception that carries only the original
 * message. The class keeps no state of its own, so its methods share nothing but the connection
 * manager and can be called in any order.
 */
#region Using Directives

using System;
using System.Data;
using System.Data.SqlClient;
using System.Web;

#endregion

namespace SOLLANOR
{
    /// <summary>
    /// All members are static, so callers use the class without creating an instance. Each method
    /// opens its own unit of work and holds no connection between calls.
    /// </summary>
    public class CalendarAddOnDAL : DataAccess
    {
        #region Insert


        /// <summary>
        /// Method to insert calendar details
        /// </summary>
        /// <param name="eventTitle"></param>
        /// <param name="description"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="cUserId"></param>
        /// <param name="isCall"></param>
        /// <param name="isContactUs"></param>
        /// <param name="isPhotoCapture"></param>
        /// <param name="editHtml"></param>
        /// <param name="isPublished"></param>
        /// <param name="publishedBy"></param>
        /// <param name="publishDate"></param>
        /// <param name="expDate"></param>
        /// <param name="isRepeat"></param>
        /// <param name="parentCalendarId"></param>
        /// <param name="userModuleId"></param>
        /// <returns></returns>
        public static int InsertCalendarAddOnDetails(int calendarId, int profileId, int userId, string eventTitle, string description, string startDate, string endDate, int cUserId, bool isCall, bool isContactUs, bool isPhotoCapture, string editHtml, string listDescription, bool isPublished, int? publishedBy, DateTime? publishDate, DateTime? expDate, bool isRepeat, int? parentCalendarId, int userModuleId)
        {
            // Starts at 0, but the only successful exit is the return inside the try, so this
            // initial value is never returned.
            int result = 0;
            // The connection is taken before the try so that the finally block can always reach
            // it. If GetSQLConnection itself throws, nothing is released and that exception is not
            // rewrapped.
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The constructor sets the procedure name and the connection in one step; the
                // later methods that set CommandText and Connection separately end up in the same
                // state.
                SqlCommand sqlcommand = new SqlCommand("usp_InsertCalendarAddOnDetails", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // For a stored procedure, parameters bind by name, so these calls can come in any
                // order. Their order here does not follow the method signature. AddWithValue
                // infers the SQL type from the .NET type: int becomes int, bool becomes bit, and
                // string becomes nvarchar.
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                sqlcommand.Parameters.AddWithValue("@ProfileId", profileId);
                sqlcommand.Parameters.AddWithValue("@UserId", userId);
                sqlcommand.Parameters.AddWithValue("@EventTitle", eventTitle);
                sqlcommand.Parameters.AddWithValue("@EventDesc", description);
                // startDate and endDate are strings and are passed unparsed. Any conversion to a
                // date happens in the database, so the text format the caller uses must be one the
                // procedure accepts.
                sqlcommand.Parameters.AddWithValue("@EventStartDate", startDate);
                sqlcommand.Parameters.AddWithValue("@EventEndDate", endDate);
                // isPublished is bound here, even though it comes late in the signature. cUserId
                // is sent as @CreatedUser.
                sqlcommand.Parameters.AddWithValue("@IsPublished", isPublished);
                sqlcommand.Parameters.AddWithValue("@CreatedUser", cUserId);
                sqlcommand.Parameters.AddWithValue("@EditHtml", editHtml);
                // publishedBy, publishDate, expDate and parentCalendarId are nullable and are
                // sent as DBNull when they are null.
                sqlcommand.Parameters.AddWithValue("@PublishedBy", (object)publishedBy ?? DBNull.Value);
                sqlcommand.Parameters.AddWithValue("@publishDate", (object)publishDate ?? DBNull.Value);
                // listDescription and editHtml are plain strings and are not null-checked here,
                // unlike the four nullable values that are mapped to DBNull.
                sqlcommand.Parameters.AddWithValue("@ListDescription", listDescription);
                sqlcommand.Parameters.AddWithValue("@ExDate", (object)expDate ?? DBNull.Value);
                // The three bool flags each go over as a bit value. For example, isCall true is
                // sent as 1.
                sqlcommand.Parameters.AddWithValue("@IsCall", isCall);
                sqlcommand.Parameters.AddWithValue("@IsContactUs", isContactUs);
                sqlcommand.Parameters.AddWithValue("@IsPhotoCapture", isPhotoCapture);
                // isRepeat only records the flag on this row. The repeat series itself is produced
                // by a separate call to AddRepeatEventsForCalendarAddOn.
                sqlcommand.Parameters.AddWithValue("@IsRepeat", isRepeat);
                sqlcommand.Parameters.AddWithValue("@ParentCalendarId", (object)parentCalendarId ?? DBNull.Value);
                sqlcommand.Parameters.AddWithValue("@UserModuleId", userModuleId);
                // ExecuteScalar yields the first column of the first row. Convert.ToInt32 turns a
                // null (no rows) into 0 but throws InvalidCastException on a database NULL, which
                // the catch then rewraps. For example, if the procedure selects 57, result is 57.
                result = Convert.ToInt32(sqlcommand.ExecuteScalar());

                return result;
            }

            catch (Exception ex)
            {
                // Only the Message survives: the stack trace, the inner exception and SqlException
                // details such as the error number are not carried over. Callers can therefore
                // catch only System.Exception, not SqlException.
                throw new Exception(ex.Message);
            }
            finally
            {
                // Runs after the return value has been computed and also on any exception, so
                // every path through the try hands the connection back.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion

        #region Get

        /// <summary>
        /// Method to get calendar details
        /// </summary>
        /// <param name="calendarId"></param>
        /// <returns></returns>
        public static DataTable GetCalendarAddOnDetails(int calendarId)
        {
            // The table is named "CalendarAddOn". Its columns come from the first result set the
            // procedure returns.
            DataTable dt = new DataTable("CalendarAddOn");
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Takes only the calendar id, so the procedure alone decides which columns and
                // related rows come back.
                SqlCommand sqlcommand = new SqlCommand("usp_GetCalendarAddOnDetails", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // Fill adds one row per record. An id with no match gives an empty table rather
                // than null, so callers should check Rows.Count.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Releases the connection whether the fill succeeded or threw.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion

        #region Update

        /// <summary>
        /// Method to update the ShowRepeat option for calendar add on
        /// </summary> 
        /// <param name="calendarId"></param>
        /// <param name="flag"></param>
        /// <returns></returns>
        public static void UpdateShowRepeatByAddOn(int calendarId, Boolean flag)
        {
            // Same connection pattern as the other methods: taken before the try and released in
            // the finally.
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // This procedure name is in upper-case USP_, unlike the usp_ names used elsewhere.
                // SQL Server resolves procedure names without regard to case under its usual
                // collations, so the prefix case has no effect.
                SqlCommand sqlcommand = new SqlCommand("USP_UpdateShowRepeatByAddOn", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // flag is sent as bit, so true becomes 1 and false becomes 0.
                sqlcommand.Parameters.AddWithValue("@Flag", flag);
                // The affected-row count from ExecuteNonQuery is discarded, so a calendarId with
                // no matching row looks the same to the caller as a successful update.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        /// <summary>
        /// Method to add repeat events for the calendar add on 
        /// </summary>
        /// <param name="parentCalendarId"></param>
        /// <param name="str3ItemsArray"></param>
        /// <param name="strEndsOn"></param>
        /// <param name="repeatOn"></param>
        /// <param name="repeatBy"></param>
        /// <param name="eventStartDate"></param>
        /// <param name="eventEndDate"></param>
        /// <param name="cUserID"></param>
        public static void AddRepeatEventsForCalendarAddOn(int parentCalendarId, string[] str3ItemsArray, string[] strEndsOn, string repeatOn, string repeatBy, DateTime eventStartDate, DateTime eventEndDate, int cUserID)
        {
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Exactly one of these two values is set below; the other stays null.
                DateTime? untilDate = null;
                int? occurenceX = null;
                // strEndsOn[0] equal to "1" means the series ends after a number of occurrences,
                // and strEndsOn[1] is read as that count. Any other value, including "0" or "2",
                // makes strEndsOn[1] an end date, parsed with the current thread culture. For
                // example, {"1","10"} gives occurenceX 10 and untilDate null. The array needs at
                // least two elements, or indexing throws and the catch rewraps the error.
                if (strEndsOn[0] == "1")
                    occurenceX = Convert.ToInt32(strEndsOn[1]);
                else
                    untilDate = Convert.ToDateTime(strEndsOn[1]);

                // The command starts empty so that the procedure name can be chosen from
                // str3ItemsArray[0] before the connection and the parameters are attached.
                SqlCommand sqlcommand = new SqlCommand();
                // The first element picks the frequency: "0" calls the daily procedure, "1" the
                // weekly one, "2" the monthly one and "3" the yearly one.
                if (str3ItemsArray[0] == "0")
                    sqlcommand.CommandText = "USP_InsertDailyEventsForCalendar";
                else if (str3ItemsArray[0] == "1")
                    sqlcommand.CommandText = "USP_InsertWeeklyEventsForCalendar";
                else if (str3ItemsArray[0] == "2")
                    sqlcommand.CommandText = "USP_InsertMonthlyEventsForCalendar";
                else if (str3ItemsArray[0] == "3")
                    sqlcommand.CommandText = "USP_InsertYearlyEventsForCalendar";
                // The connection is attached only after the procedure name has been chosen. The
                // parameter list is then built for whichever procedure was picked.
                sqlcommand.Connection = sqlconnection;
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // Every generated event is tied to parentCalendarId, the calendar the series
                // repeats from.
                sqlcommand.Parameters.AddWithValue("@ParentCalendarId", parentCalendarId);
                // The procedure receives the raw string flag that chose, above, between the
                // occurrence count and the until date.
                sqlcommand.Parameters.AddWithValue("@RepeatType", strEndsOn[0]);
                // eventStartDate and eventEndDate are DateTime values here and are sent as
                // datetime, unlike the string dates used by InsertCalendarAddOnDetails.
                sqlcommand.Parameters.AddWithValue("@StartDate", eventStartDate);
                sqlcommand.Parameters.AddWithValue("@EndDate", eventEndDate);
                // The interval str3ItemsArray[1] is passed as text without conversion, so any
                // numeric parsing happens in the procedure. For example, {"0","3"} asks the daily
                // procedure for an interval of "3".
                sqlcommand.Parameters.AddWithValue("@EveryX", str3ItemsArray[1]);
                sqlcommand.Parameters.AddWithValue("@UntilDate", untilDate);
                sqlcommand.Parameters.AddWithValue("@OccuranceX", occurenceX);
                // Only the weekly procedure receives @RepeatOn; for the other frequencies,
                // repeatOn is ignored.
                if (str3ItemsArray[0] == "1")
                    sqlcommand.Parameters.AddWithValue("@RepeatOn", repeatOn);
                // Only the monthly and yearly procedures receive @RepeatBy, and the daily
                // procedure gets neither extra parameter. For example, {"2","1"} with repeatBy "3"
                // calls the monthly procedure with EveryX "1" and RepeatBy 3, and no RepeatOn.
                if (str3ItemsArray[0] == "2" || str3ItemsArray[0] == "3")
                    sqlcommand.Parameters.AddWithValue("@RepeatBy", Convert.ToInt32(repeatBy));
                // The user id is always the last parameter added, so it is present for all four
                // frequencies.
                sqlcommand.Parameters.AddWithValue("@CUserID", cUserID);
                // Returns nothing, so the caller gets no count of the events created.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Released even when the frequency code or the end-condition parsing throws before
                // the command runs.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        /// <summary>
        /// Method to update Repeat Calendar Details 
        /// </summary>
        /// <param name="parentCalendarId"></param>
        /// <param name="addFlag"></param>
        /// <param name="startDate"></param>
        /// <param name="endDate"></param>
        /// <param name="cUserID"></param>
        public static void UpdateRepeatCalendarDetails(int parentCalendarId, int addFlag, DateTime startDate, DateTime endDate, int cUserID)
        {
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand();
                // Name and connection are set as properties instead of through the constructor.
                // The resulting command is the same.
                sqlcommand.CommandText = "USP_UpdateCalendarFollowingEvents";
                sqlcommand.Connection = sqlconnection;
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ParentCalendarId", parentCalendarId);
                // addFlag is an int passed through unchanged. Its meaning is decided entirely
                // inside the procedure.
                sqlcommand.Parameters.AddWithValue("@AddFlag", addFlag);
                // startDate and endDate are sent as datetime, so no string parsing happens on this
                // side.
                sqlcommand.Parameters.AddWithValue("@StartDate", startDate);
                sqlcommand.Parameters.AddWithValue("@EndDate", endDate);
                sqlcommand.Parameters.AddWithValue("@CUserID", cUserID);

                // Like the other updates, this ignores the affected-row count.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        /// <summary>
        /// Method to Delete Repeat For the calendar
        /// </summary>
        /// <param name="calendarId"></param>
        /// <param name="userID"></param>
        /// <param name="deleteType"></param>
        /// <param name="cUserID"></param>
        public static void DeleteRepeatForCalendar(int calendarId, int userID, int deleteType, int cUserID)
        {
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Deletes the repeat data for one calendar. What deleteType selects is decided
                // entirely by the procedure.
                SqlCommand sqlcommand = new SqlCommand("USP_DeleteRepeatForCalendar", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // Two user ids go over: userID as @UserID and cUserID as @CUserID. Callers must
                // keep them in the right positions, because both are int and the compiler cannot
                // catch a swap.
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                sqlcommand.Parameters.AddWithValue("@DeleteType", deleteType);
                sqlcommand.Parameters.AddWithValue("@CUserID", cUserID);
                // No result is returned, so the caller cannot tell whether anything was deleted.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        /// <summary>
        /// Method to Change Parent Calendar
        /// </summary>
        /// <param name="calendarId"></param>
        /// <param name="isParent"></param>
        /// <param name="cUserID"></param>
        public static void ChangeParentCalendar(int calendarId, bool isParent, int cUserID, string buttonType)
        {
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Passes the calendar id, the parent flag, the acting user and a button type
                // string to a single procedure call.
                SqlCommand sqlcommand = new SqlCommand("USP_ChangeParentCalendar", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // isParent is sent as bit. buttonType is sent as nvarchar and is not checked here,
                // so the procedure alone interprets its value.
                sqlcommand.Parameters.AddWithValue("@IsParent", isParent);
                sqlcommand.Parameters.AddWithValue("@CUserID", cUserID);
                sqlcommand.Parameters.AddWithValue("@ButtonType",buttonType);
                // Runs as a single call; any multi-row change it makes is up to the procedure.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        /// <summary>
        /// Method to Update Content For Calendar Following
        /// </summary>
        /// <param name="calendarId"></param>
        public static void UpdateContentForCalFollowing(int calendarId)
        {
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Takes only the calendar id; the procedure alone determines which following
                // events have their content updated.
                SqlCommand sqlcommand = new SqlCommand("USP_UpdateContentForCalFollowing", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // The affected-row count is discarded here too.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion

        #region Getting Calendars


        /// <summary>
        /// Method to Get all calendars by profileId 
        /// </summary>
        /// <param name="profileId"></param>
        public static DataTable GetAllCalendarsByProfileId(int profileId, int calendarAddOnId)
        {
            // An unnamed DataTable, unlike the named tables in some other getters here; only
            // callers that read TableName would notice.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Both the profile id and the add-on id go to the procedure, so the same profile
                // can yield different lists for different add-ons.
                SqlCommand sqlcommand = new SqlCommand("usp_GetAllCalendarsByProfileId", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ProfileId", profileId);
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calendarAddOnId);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // Returns an empty table when the profile has no calendars.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The table is returned from inside the try; this finally still runs before
                // control reaches the caller.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion


        #region InsertGMailCalendarDetails

        /// <summary>
        /// Method to insert Gmail calendar details
        /// </summary>
        /// <param name="eventTitle"></param>
        /// <param name="eventDesc"></param>
        /// <param name="eventStartDate"></param>
        /// <param name="eventEndDate"></param>
        /// <param name="isPublish"></param>
        /// <param name="createdUser"></param>
        /// <param name="pEditHtml"></param>
        /// <param name="publishedBy"></param>
        /// <param name="publishDate"></param>
        /// <param name="Location"></param>
        /// <param name="Type"></param>
        /// <param name="googleCalID"></param>
        /// <param name="googleCalendarName"></param>
        /// <param name="calendarAddOnId"></param>
        /// <returns></returns>
        public static int InsertGMailCalendarDetails(int calendarID, int profileID, int userID, string eventTitle, string eventDesc, string eventStartDate, string eventEndDate, Boolean isPublish, int createdUser, string pEditHtml, int? publishedBy, DateTime? publishDate, string Location, string Type, string googleCalID, string googleCalendarName, int calendarAddOnId)
        {
            // Overwritten by the scalar below; never returned as 0 unless the scalar converts to
            // 0.
            int result = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Inserts one event taken from a Google Calendar feed into the same store, through
                // its own procedure.
                SqlCommand sqlcommand = new SqlCommand("usp_InsertGMailEventDetailsinManageList", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;

                // calendarID is sent as @CalendarID. Parameter names match regardless of case
                // under SQL Server's usual collations.
                sqlcommand.Parameters.AddWithValue("@CalendarID", calendarID);
                sqlcommand.Parameters.AddWithValue("@ProfileId", profileID);
                sqlcommand.Parameters.AddWithValue("@UserId", userID);
                sqlcommand.Parameters.AddWithValue("@EventTitle", eventTitle);
                sqlcommand.Parameters.AddWithValue("@EventDesc", eventDesc);
                // Like the add-on insert, these event dates are strings passed unparsed to the
                // database.
                sqlcommand.Parameters.AddWithValue("@EventStartDate", eventStartDate);
                sqlcommand.Parameters.AddWithValue("@EventEndDate", eventEndDate);
                // isPublish is bound to @IsPublished and createdUser to @CreatedUser, the same
                // names the add-on insert uses.
                sqlcommand.Parameters.AddWithValue("@IsPublished", isPublish);
                sqlcommand.Parameters.AddWithValue("@CreatedUser", createdUser);
                sqlcommand.Parameters.AddWithValue("@EditHtml", pEditHtml);
                // publishedBy and publishDate become DBNull when null; the remaining strings are
                // bound as given.
                sqlcommand.Parameters.AddWithValue("@PublishedBy", (object)publishedBy ?? DBNull.Value);
                sqlcommand.Parameters.AddWithValue("@publishDate", (object)publishDate ?? DBNull.Value);
                // Location and Type are string values that go to @Location and @Type without any
                // checks.
                sqlcommand.Parameters.AddWithValue("@Location", Location);
                sqlcommand.Parameters.AddWithValue("@Type", Type);
                // The Google calendar id and display name are stored alongside the event.
                sqlcommand.Parameters.AddWithValue("@GoogleCalendarID", googleCalID);
                sqlcommand.Parameters.AddWithValue("@GoogleCalendarName", googleCalendarName);
                // calendarAddOnId ties the imported event to one add-on instance.
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calendarAddOnId);
                // A missing row gives 0 and a NULL scalar throws, as in the other scalar calls.
                result = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return result;
            }

            catch (Exception ex)
            {
                // Rewraps with only the message, like every other method here.
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion


        #region Check Calendar Campaign Count
        /// <summary>
        /// Method to check calendar Campaign Count
        /// </summary>
        /// <param name="calendarId"></param>
        /// <returns></returns>
        public static int CheckCalendarCampaignCount(int calendarId)
        {
            // Holds the count; it is only returned after a successful ExecuteScalar.
            int cnt = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Returns a single number for one calendar.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetCalendarCampaignCount", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // A procedure that returns no rows gives 0 here. For example, a single row holding
                // 3 gives 3.
                cnt = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return cnt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Connection returned on both the success and the error path.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region Get Scheduled Items By CalendarId

        /// <summary>
        /// Method to get the calendar details by its Id
        /// </summary>
        /// <param name="calendarId"></param>
        /// <returns></returns>
        public static DataTable GetScheduledItemsByCalendarId(int calendarId)
        {
            // Filled from the first result set of the procedure.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Looks up scheduled items by calendar id; the parameter name matches the add-on
                // getter.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetScheduledItemsByCalendarId", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);

                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // A calendar with nothing scheduled gives an empty table.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Released before the caller receives the table.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }

        }
        #endregion

        #region Get All Calendars By Preview

        /// <summary>
        /// Method to get all calendars
        /// </summary>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public static DataTable GetAllCalendarsByPreview(int profileId, int calendarAddOnId)
        {
            // Same shape as GetAllCalendarsByProfileId, but backed by a different procedure.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Calls the preview procedure with the profile and add-on ids.
                SqlCommand sqlcommand = new SqlCommand("usp_GetAllCalendarsByPreview", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ProfileId", profileId);
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calendarAddOnId);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // Columns come from whatever the preview procedure selects.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }

        }

        /// <summary>
        /// Method to get all calendars by preview upto 3 months
        /// </summary>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public static DataTable GetAll3MontthsCalendarsByPreview(int profileId, int calendarAddOnId)
        {
            // A third variant with the same two inputs and the same return shape.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The "3Montths" spelling must match the procedure name in the database exactly.
                SqlCommand sqlcommand = new SqlCommand("usp_GetAll3MontthsCalendarsByPreview", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ProfileId", profileId);
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calendarAddOnId);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // Which date range is covered is decided by the procedure; this method passes no
                // date.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion

        #region GetAllCalendarsBySelectedMonth

        /// <summary>
        /// Method to GetAll calendars By Selected Month
        /// </summary>
        /// <param name="profileId"></param>
        /// <param name="selectedDate"></param>
        /// <returns></returns>
        public static DataTable GetAllCalendarsBySelectedMonth(int profileId, string selectedDate, int calendarAddOnId)
        {
            // The selected month is the only input that differs from the other list getters.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlcommand = new SqlCommand("usp_GetAllCalendarsBySelectedMonth", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@ProfileId", profileId);
                // selectedDate is a string sent as nvarchar and is not parsed here, so its format
                // must be one the procedure can read.
                sqlcommand.Parameters.AddWithValue("@SelectedDate", selectedDate);
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calendarAddOnId);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // A month with no events gives an empty table.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region Update Calendar Publish
        /// <summary>
        /// Method to update calendar publish
        /// </summary>
        /// <param name="flag"></param>
        /// <param name="userID"></param>
        /// <param name="createdUser"></param>
        /// <param name="calendarId"></param>
        /// <param name="publishDate"></param>
        /// <param name="isPublished"></param>
        public static void UpdateCalendarPublish(Boolean flag, int userID, int createdUser, int calendarId, DateTime? publishDate, Boolean isPublished)
        {
            // Connection obtained before the try so that the finally block can release it.
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Changes publish state for one calendar in a single procedure call.
                SqlCommand sqlcommand = new SqlCommand("Usp_UpdateCalendarPublish", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // flag and isPublished are both sent as bit.
                sqlcommand.Parameters.AddWithValue("@Flag", flag);
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                // The createdUser argument is sent as @ModifiedUserID. The value identifies the
                // user making this change, not necessarily the creator.
                sqlcommand.Parameters.AddWithValue("@ModifiedUserID", createdUser);
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // A null publishDate becomes DBNull. For example, unpublishing with no date sends
                // NULL.
                sqlcommand.Parameters.AddWithValue("@PublishDate", (object)publishDate ?? DBNull.Value);
                sqlcommand.Parameters.AddWithValue("@IsPublished", isPublished);
                // The affected-row count is discarded.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region Delete Calendar By Id
        /// <summary>
        /// Method to delete calendar by id
        /// </summary>
        /// <param name="calendarId"></param>
        public static void DeleteCalendarById(int calendarId)
        {
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // One call by id. Whether related rows are removed too is up to the procedure.
                SqlCommand sqlcommand = new SqlCommand("Usp_DeleteCalendarById", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // A missing id does not raise an error here, because the row count is not checked.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }



        }
        #endregion

        #region GetCalendarMaxScheduledDate
        /// <summary>
        /// Method to get the maximum schedule date of a calendar
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static string GetCalendarMaxScheduledDate(int userId)
        {
            // The starting value is never returned; the return inside the try always returns the
            // converted scalar.
            string result = string.Empty;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Keyed by user, not by calendar, so the result covers that user's schedules.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetCalendarMaxScheduledDate", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@UserId", userId);
                // Convert.ToString turns both null and DBNull into an empty string, so the caller
                // gets "" when there is no date. Otherwise it gets the value's text, formatted by
                // the current culture if it is a datetime.
                result = Convert.ToString(sqlcommand.ExecuteScalar());
                return result;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region CheckforCalendarSchedule
        /// <summary>
        /// Method to check calendar schedule status
        /// </summary>
        /// <param name="userId"></param>
        /// <returns></returns>
        public static int CheckforCalendarSchedule(int userId)
        {
            // Count holder, returned only from inside the try.
            int cnt = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // This single-argument overload calls Usp_CheckforCalendarSchedule. The overload
                // that also takes an add-on id calls a different procedure.
                SqlCommand sqlcommand = new SqlCommand("Usp_CheckforCalendarSchedule", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@UserId", userId);
                // No rows gives 0, and a NULL value throws.
                cnt = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return cnt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region GetCalendarCampaignByDates
        /// <summary>
        /// Method to get the calendar campaign by dates
        /// </summary>
        /// <param name="calendarId"></param>
        /// <returns></returns>
        public static DataTable GetCalendarCampaignByDates(int calendarId)
        {
            // The table is named "user", as in GetOptOutCountForCalendarId. The name has no effect
            // on filling.
            DataTable dt = new DataTable("user");
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Fetches campaign rows for one calendar.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetCalendarCampaignByDates", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                SqlDataAdapter sda = new SqlDataAdapter(sqlcommand);
                // Rows come back as the procedure orders them; no sorting is done here.
                sda.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region GetCalendarCountForSendingDate
        /// <summary>
        /// Method to get the calendar count for schedule sending date
        /// </summary>
        /// <param name="userId"></param>
        /// <param name="sendingDate"></param>
        /// <param name="calendarId"></param>
        /// <returns></returns>
        public static int GetCalendarCountForSendingDate(int userId, DateTime sendingDate, int calendarId)
        {
            // Count returned only on success.
            int cnt = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Counts schedules for one user on one date.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetCalendarCountForSendingDate", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@UserId", userId);
                // sendingDate is sent as datetime, with its time part included. Whether only the
                // day is compared is decided by the procedure.
                sqlcommand.Parameters.AddWithValue("@Date", sendingDate);
                // calendarId is sent under the name @SchId, so whatever id the caller passes is
                // treated as a schedule id.
                sqlcommand.Parameters.AddWithValue("@SchId", calendarId);
                // For example, if two other schedules already exist for that day and the procedure
                // counts them, cnt is 2.
                cnt = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return cnt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region CancelCalendarCampaign
        /// <summary>
        /// Method to cancel calendar campaign
        /// </summary>
        /// <param name="calendarId"></param>
        public static void CancelCalendarCampaign(int calendarId)
        {
            // Same acquire-and-release pattern as the other methods.
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Cancels by the id passed in.
                SqlCommand sqlcommand = new SqlCommand("Usp_CancelCalendarCampaign", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // calendarId is bound to @SchHisID, so the value must be the id that procedure
                // expects under that name.
                sqlcommand.Parameters.AddWithValue("@SchHisID", calendarId);
                // No result is returned, so a cancel that matches nothing is silent.
                sqlcommand.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region GetSendCalendarsByProfileID
        /// <summary>
        /// Method to get the details of send calendars by profileId
        /// </summary>
        /// <param name="profileIdD"></param>
        /// <returns></returns>
        public static DataTable GetSendCalendarsByProfileID(int profileIdD)
        {
            // Created before the try, so it is in scope for the return after the finally.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // An empty command filled in property by property; this is equivalent to the
                // constructor form used elsewhere.
                SqlCommand sqlcommand = new SqlCommand();
                sqlcommand.Connection = sqlconnection;
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.CommandText = "usp_GetSendCalendarsByProfileID";
                // The parameter is named @Profile_ID, with an underscore, unlike the @ProfileId
                // used by the other profile methods.
                sqlcommand.Parameters.AddWithValue("@Profile_ID", profileIdD);
                SqlDataAdapter sda = new SqlDataAdapter(sqlcommand);
                // An unknown profile gives an empty table.
                sda.Fill(dt);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // The connection is released before the return below runs.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
            // Reached only when no exception occurred, because the catch always rethrows.
            return dt;
        }
        #endregion

        #region GetCalendarReportCounts
        /// <summary>
        /// Method to get the calendar report counts
        /// </summary>
        /// <param name="calendarId"></param>
        /// <param name="flag"></param>
        /// <param name="profileId"></param>
        /// <returns></returns>
        public static DataSet GetCalendarReportCounts(int calendarId, int flag, int profileId)
        {
            // Connection taken first, then the DataSet.
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            // A DataSet is used because the procedure can return several result sets.
            DataSet dsReport = new DataSet();
            try
            {
                // Takes a calendar id, an int flag and a profile id.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetCalendarReportCounts", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                // The flag is passed through as an int; which counts it selects is decided by the
                // procedure.
                sqlcommand.Parameters.AddWithValue("@flag", flag);
                sqlcommand.Parameters.AddWithValue("@profileId", profileId);
                SqlDataAdapter sda = new SqlDataAdapter(sqlcommand);
                // Fill adds one DataTable per result set, named Table, Table1 and so on in order.
                // For example, three SELECTs in the procedure give three tables.
                sda.Fill(dsReport);
                return dsReport;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Released after the DataSet has been filled or the error has been caught.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region GetOptOutCountForCalendarId
        /// <summary>
        /// Method to get the single and global opt out count
        /// </summary>
        /// <param name="calendarId"></param>
        /// <returns></returns>
        public static DataTable GetOptOutCountForCalendarId(int calendarId)
        {
            // Named "user", like the campaign table above.
            DataTable dt = new DataTable("user");
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Single-argument lookup by calendar id.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetOptOutCountForCalendarId", sqlconnection);
                // The parameter is added before CommandType is set. The order does not matter,
                // since both are read only when the adapter runs the command.
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                SqlDataAdapter sda = new SqlDataAdapter(sqlcommand);
                // The opt-out counts arrive as row data, so callers read them by column from the
                // table.
                sda.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Released after the fill or the error.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region   Method to check schedule sending count with sending date

        /// <summary>
        /// Method to check schedule sending count with sending date
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="calSendingDate"></param>
        /// <param name="calAddOnId"></param>
        /// <returns></returns>
        public static int CheckCalendarSendingCountforSendingDate(int userID, DateTime calSendingDate, int calAddOnId)
        {
            // Count returned only after a successful call.
            int cnt = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // The procedure name speaks of emails while the method name speaks of sending
                // count. This method calls that procedure with the date, the user and the add-on
                // id.
                SqlCommand sqlcommand = new SqlCommand("Usp_CheckEmailsCountOnSendingDateForCalendar", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                // calSendingDate is sent as datetime, with its time part.
                sqlcommand.Parameters.AddWithValue("@SendingDate", calSendingDate);
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                // Scopes the count to one add-on instance.
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calAddOnId);
                // No rows gives 0. For example, a single row holding 120 returns 120.
                cnt = Convert.ToInt32(sqlcommand.ExecuteScalar());

                return cnt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Released on every path through the try.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region CheckforCalendarSchedule

        /// <summary>
        /// Method to check for calendar schedule
        /// </summary>
        /// <param name="userID"></param>
        /// <returns></returns>
        public static int CheckforCalendarSchedule(int userID, int calAddOnId)
        {
            // Count returned only on success.
            int cnt = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // This overload calls Usp_GetScheduledCalendarCount and also sends the add-on id,
                // so its result can differ from the single-argument CheckforCalendarSchedule for
                // the same user.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetScheduledCalendarCount", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                sqlcommand.Parameters.AddWithValue("@CalendarAddOnId", calAddOnId);
                // No rows gives 0, and a NULL value throws.
                cnt = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return cnt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region InsertCalendarScheduleDetails

        /// <summary>
        /// Method to Insert Calendar Schedule details
        /// </summary>
        /// <param name="calendarId"></param>
        /// <param name="senderProfileID"></param>
        /// <param name="senderUserID"></param>
        /// <param name="schduleSubject"></param>
        /// <param name="receiverEmailID"></param>
        /// <param name="sendingDate"></param>
        /// <param name="scheduleDate"></param>
        /// <param name="sentFlag"></param>
        /// <param name="isToday"></param>
        /// <param name="groupID"></param>
        /// <param name="contactuschecked"></param>
        /// <param name="shareCalendar"></param>
        /// <param name="id"></param>
        /// <param name="verticalID"></param>
        /// <returns></returns>
        public static int InsertCalendarScheduleDetails(int calendarId, int senderProfileID, int senderUserID, string schduleSubject, string receiverEmailID, DateTime sendingDate, DateTime scheduleDate, int sentFlag, bool isToday, string groupID, bool contactuschecked, string shareCalendar, int id, int verticalID, bool storeLinksChecked)
        {
            // Holds the value read back from the procedure.
            int schID = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // One call stores a schedule entry together with all of its sending options.
                SqlCommand sqlcommand = new SqlCommand("Usp_InsertCalendarScheduleDetails", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@CalendarId", calendarId);
                sqlcommand.Parameters.AddWithValue("@SenderProfileID", senderProfileID);
                sqlcommand.Parameters.AddWithValue("@SenderUserID", senderUserID);
                // The @SchduleSubject spelling must match the procedure's parameter name exactly.
                sqlcommand.Parameters.AddWithValue("@SchduleSubject", schduleSubject);
                // receiverEmailID and groupID are strings passed as given; any list format inside
                // them is for the procedure to interpret.
                sqlcommand.Parameters.AddWithValue("@ReceiverEmailID", receiverEmailID);
                sqlcommand.Parameters.AddWithValue("@SendingDate", sendingDate);
                // sendingDate and scheduleDate are separate datetime values, and both are sent.
                sqlcommand.Parameters.AddWithValue("@ScheduleDate", scheduleDate);
                // sentFlag is an int, while isToday, contactuschecked and storeLinksChecked are
                // bits.
                sqlcommand.Parameters.AddWithValue("@SentFlag", sentFlag);
                sqlcommand.Parameters.AddWithValue("@IsToday", isToday);
                sqlcommand.Parameters.AddWithValue("@Group_ID", groupID);
                sqlcommand.Parameters.AddWithValue("@Contactuschecked", contactuschecked);
                // shareCalendar is a string, not a bool, and is passed as given.
                sqlcommand.Parameters.AddWithValue("@ShareCalendar", shareCalendar);
                // The generic id and verticalID are passed as ints; their meaning lies in the
                // procedure.
                sqlcommand.Parameters.AddWithValue("@ID", id);
                sqlcommand.Parameters.AddWithValue("@VerticalID", verticalID);
                sqlcommand.Parameters.AddWithValue("@StoreLinksChecked", storeLinksChecked);
                // The first column of the first row becomes the returned id. No row gives 0, and a
                // NULL value throws.
                schID = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return schID;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }

        #endregion

        #region GetCalendarDetailsBySchID
        /// <summary>
        /// Method to get calendar details by schedule id 
        /// </summary>
        /// <param name="schID"></param>
        /// <returns></returns>
        public static DataTable GetCalendarDetailsBySchID(int schID)
        {
            // Filled by schedule id rather than by calendar id.
            DataTable dt = new DataTable();
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Looks up calendar details for one schedule.
                SqlCommand sqlcommand = new SqlCommand("Usp_GetCalendarDetailsBySchID", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@SchID", schID);
                SqlDataAdapter da = new SqlDataAdapter(sqlcommand);
                // An unknown schedule id gives an empty table.
                da.Fill(dt);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Released before the table reaches the caller.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion

        #region UnsubscribeCalendarEmail
        /// <summary>
        /// Method to unsubscribe calendars
        /// </summary>
        /// <param name="calendarId"></param>
        /// <param name="userID"></param>
        /// <param name="userEmail"></param>
        /// <returns></returns>
        public static int UnsubscribeCalendarEmail(int calendarId, int userID, string userEmail)
        {
            // Holds the procedure's scalar result.
            int cnt = 0;
            SqlConnection sqlconnection = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                // Records an unsubscribe for one address against one schedule.
                SqlCommand sqlcommand = new SqlCommand("Usp_UnSubscribeCalendarEmail", sqlconnection);
                sqlcommand.CommandType = CommandType.StoredProcedure;
                sqlcommand.Parameters.AddWithValue("@UserID", userID);
                // As in CancelCalendarCampaign, the calendarId argument goes to @SchHisID.
                sqlcommand.Parameters.AddWithValue("@SchHisID", calendarId);
                // userEmail is sent unchanged as nvarchar; any trimming or case matching happens
                // in the procedure.
                sqlcommand.Parameters.AddWithValue("@UserEmail", userEmail);
                // Returns the first column of the first row as an int, or 0 when the procedure
                // returns no row.
                cnt = Convert.ToInt32(sqlcommand.ExecuteScalar());
                return cnt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                // Connection handed back on both the success and the error path, as in every other
                // method.
                ConnectionManager.Instance.ReleaseSQLConnection(sqlconnection);
            }
        }
        #endregion
    }
}
