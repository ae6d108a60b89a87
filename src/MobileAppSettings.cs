/*
 * Reads and writes mobile app data through stored procedures. Three static methods fill a new
 * DataTable from a procedure's result set, and one sends a user's mobile setting and returns the
 * single value the procedure selects. Each method borrows a connection from
 * ConnectionManager.Instance and hands it back in a finally block, so the release happens whether
 * the call returns or throws. Any failure reaches the caller as a plain Exception carrying only
 * the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;

namespace SOLLANOR
{
    /// <summary>
    /// All members shown are static, so callers use them without creating an instance.
    /// </summary>
    public class MobileAppSettings : DataAccess
    {
        public static DataTable GetAllCategories()
        {
            
            // The name only labels the table; its columns come from the procedure's result set,
            // and it stays empty when that set has no rows.
            DataTable dtCategories = new DataTable("Categories");

            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand _SqlCmdGetCategories = new SqlCommand("M_GetAllCategories", _SqlConn);
                
                _SqlCmdGetCategories.CommandType = CommandType.StoredProcedure;
                
                SqlDataAdapter _SqlDA = new SqlDataAdapter(_SqlCmdGetCategories);
                // Fill opens a closed connection itself and closes it again afterwards; a
                // connection that is already open is left open.
                _SqlDA.Fill(dtCategories);
                return dtCategories;
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack trace do not
                // reach the caller.
                throw new Exception(ex.Message);
            }
            finally
            {
                // This also runs after the return in the try block, so the borrowed connection
                // goes back to the manager on every path.
                ConnectionManager.Instance.ReleaseSQLConnection(_SqlConn);
            }
        }
        public static DataTable GetSearchResult(string pKeyword, string pCatType)
        {
            DataTable dtSearchResult = new DataTable("Search");

            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand _SqlCmd = new SqlCommand("M_GetSearchResult", _SqlConn);

                // The category is lowered with the current culture, so "Music" is sent as "music".
                // A null pCatType throws here and surfaces as the plain Exception from the catch.
                _SqlCmd.Parameters.AddWithValue("@Catname", pCatType.ToLower());
                _SqlCmd.Parameters.AddWithValue("@Keyword", pKeyword);
                _SqlCmd.CommandType = CommandType.StoredProcedure;

                SqlDataAdapter _SqlDA = new SqlDataAdapter(_SqlCmd);
                _SqlDA.Fill(dtSearchResult);
                return dtSearchResult;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(_SqlConn);
            }
        }
        public static DataTable GetMobileAppSetting(int pUserID)
        {
            DataTable dtGetMobileSettings = new DataTable("MSettings");
             SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
             try
             {
                 SqlCommand SqlCmdGetSettings = new SqlCommand("usp_M_GetMobileSettings", _SqlConn);
                 SqlCmdGetSettings.Parameters.AddWithValue("@User_ID", pUserID);
                 SqlCmdGetSettings.CommandType = CommandType.StoredProcedure;

                 SqlDataAdapter _SqlDA = new SqlDataAdapter(SqlCmdGetSettings);
                 _SqlDA.Fill(dtGetMobileSettings);
                 return dtGetMobileSettings;
             }
             catch (Exception ex)
             {
                 throw new Exception(ex.Message);
             }
             finally
             {
                 ConnectionManager.Instance.ReleaseSQLConnection(_SqlConn);
             }
            
        }

        public static int InsertMobileAppSettings(int pSettingID, string pPSettingsValue, int pUserID, bool pEnableMobileApp,int id,string pEmergencyNumber,string pAlternatePH)
        {
            int iReturnCode = 0;
            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand SqlCmdInsertSetting = new SqlCommand("usp_M_Insert_Update_Settings", _SqlConn);
                SqlCmdInsertSetting.CommandType = CommandType.StoredProcedure;
                
                SqlCmdInsertSetting.Parameters.AddWithValue("@M_SettingID", pSettingID);
                SqlCmdInsertSetting.Parameters.AddWithValue("@M_SettingValue", pPSettingsValue);
                SqlCmdInsertSetting.Parameters.AddWithValue("@User_ID", pUserID);
                SqlCmdInsertSetting.Parameters.AddWithValue("@EnableMobileApp", pEnableMobileApp);
                SqlCmdInsertSetting.Parameters.AddWithValue("@ID", id);

                SqlCmdInsertSetting.Parameters.AddWithValue("@Emergency_Number", pEmergencyNumber);
                SqlCmdInsertSetting.Parameters.AddWithValue("@AlternatePhone", pAlternatePH);

                // ExecuteScalar reads the first column of the first row. With no rows it returns
                // null, which Convert.ToInt32 turns into 0, while a DBNull value throws. Unlike
                // Fill, it does not open the connection, so the connection must already be open.
                iReturnCode = Convert.ToInt32(SqlCmdInsertSetting.ExecuteScalar());
                
                return iReturnCode;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                ConnectionManager.Instance.ReleaseSQLConnection(_SqlConn);
            }
        }
    }
}
