/*
 * Wraps stored procedures for private module invitations. Reads return invitations, inviters and
 * app display names as DataTables, and writes insert, update or act on invitations and invitees,
 * each returning the integer the procedure selects. Every method follows the same sequence: borrow
 * a connection from ConnectionManager.Instance, build a stored-procedure command, add named
 * parameters with AddWithValue, run it, and release the connection in finally. Reads use
 * SqlDataAdapter.Fill and writes use ExecuteScalar. Failures of either kind reach the caller as a
 * plain Exception carrying only the original message.
 */
using System;
using System.Data;
using System.Data.SqlClient;
 

namespace SOLLANOR
{
    /// <summary>
    /// The class has no fields, so its methods share no state beyond the connection manager.
    /// </summary>
    public class PrivateModuleDAL
    {
        public static DataTable GetPrivateModuleInvitaions(int pPID,int pUserModuleID)
        {
            // The table is unnamed. Its columns follow the procedure's result set, and when no
            // rows match it is returned empty, not null.
            DataTable pInviteeData = new DataTable();

            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetPrivateModuleInviations", _SqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                // AddWithValue infers each SQL type from the .NET value, so int arguments are sent
                // as int and bool arguments as bit.
                sqlComm.Parameters.AddWithValue("@PID", pPID);
                sqlComm.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                SqlDataAdapter _SqlDA = new SqlDataAdapter(sqlComm);
                _SqlDA.Fill(pInviteeData);
                return pInviteeData;
            }
            catch (Exception ex)
            {
                // The wrapper keeps the message but drops the original exception type, such as
                // SqlException, and its stack trace, so callers can only catch Exception.
                throw new Exception(ex.Message);
            }
            finally
            {
                // This also runs after the return inside try, so the connection is handed back on
                // success and on failure.
                ConnectionManager.Instance.ReleaseSQLConnection(_SqlConn);
            }

        }


        public static int InvitationsAction(string pActionType, int pInvationID, bool pIsActive, int pInvitorID)
        {
            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlCmd = new SqlCommand("usp_PrivateModuleInvitations_Actions", _SqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                sqlCmd.Parameters.AddWithValue("@Type", pActionType);
                sqlCmd.Parameters.AddWithValue("@InvationID", pInvationID);
                sqlCmd.Parameters.AddWithValue("@IsActive", pIsActive);
                sqlCmd.Parameters.AddWithValue("@InviterID", pInvitorID);
                // ExecuteScalar reads only the first column of the first row. With no rows it
                // returns null, which Convert.ToInt32 turns into 0, while a DBNull result throws
                // InvalidCastException. Unlike Fill, it does not open the connection, so the
                // connection from GetSQLConnection has to be open already.
                return Convert.ToInt32(sqlCmd.ExecuteScalar());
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

        public static DataTable GetInviters(int pPID, int pGroupID)
        {
            DataTable pInvitorInData = new DataTable();

            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetInviters", _SqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@PID", pPID);
                sqlComm.Parameters.AddWithValue("@GroupID", pGroupID);
                SqlDataAdapter _SqlDA = new SqlDataAdapter(sqlComm);
                _SqlDA.Fill(pInvitorInData);
                return pInvitorInData;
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

        public static int Insert_Update_Invitation(int pInvitatorUserID, string pStatus, string pDeviceID, string pUniqueID, string pOTP, string pDeviceType, int pInvitationID, int pUserModuleID, int pPID, string pMobileNumber,string pButtonType)
        {
            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlCmd = new SqlCommand("usp_Insert_Update_Invitations", _SqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                  
                sqlCmd.Parameters.AddWithValue("@InvatorID", pInvitatorUserID);
                sqlCmd.Parameters.AddWithValue("@Status", pStatus);
                sqlCmd.Parameters.AddWithValue("@DeviceID", pDeviceID);
                sqlCmd.Parameters.AddWithValue("@UniqueID", pUniqueID);
                sqlCmd.Parameters.AddWithValue("@OTP", pOTP);
                sqlCmd.Parameters.AddWithValue("@DeviceType", pDeviceType);
                sqlCmd.Parameters.AddWithValue("@InviationID", pInvitationID);
                sqlCmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                sqlCmd.Parameters.AddWithValue("@PID", pPID);
                sqlCmd.Parameters.AddWithValue("@MobileNumber", pMobileNumber);
                sqlCmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                // This uses the same conversion as the other writes: an empty result gives 0 and a
                // DBNull result throws.
                return Convert.ToInt32(sqlCmd.ExecuteScalar());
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
        public static DataTable GetInvitationsByInvitorID(int pinvitatorID)
        {
            DataTable pGetIntationdata = new DataTable();
            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {

                SqlCommand sqlComm = new SqlCommand("usp_GetInvitationsByInvitorID", _SqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@InvitorID", pinvitatorID);
                SqlDataAdapter _SQLAdp = new SqlDataAdapter(sqlComm);
                _SQLAdp.Fill(pGetIntationdata);
                return pGetIntationdata; 
   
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

        public static int Insert_Update_Invitees(string pFirstName,string pLastname,string pEmailID,int pPID,int pUserModuleID,int pContactID,string pButtonType)
        {
            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlCmd = new SqlCommand("usp_Insert_Update_Invitees", _SqlConn);
                sqlCmd.CommandType = CommandType.StoredProcedure;
                sqlCmd.Parameters.AddWithValue("@FirstName", pFirstName);
                sqlCmd.Parameters.AddWithValue("@LastName", pLastname);
                sqlCmd.Parameters.AddWithValue("@EmailID", pEmailID);
                sqlCmd.Parameters.AddWithValue("@ProfileID", pPID);
                sqlCmd.Parameters.AddWithValue("@UserModuleID", pUserModuleID);
                sqlCmd.Parameters.AddWithValue("@ContactID", pContactID);
                sqlCmd.Parameters.AddWithValue("@ButtonType", pButtonType);
                return Convert.ToInt32(sqlCmd.ExecuteScalar());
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
        /// <summary>
        /// Takes only the profile ID and returns whatever rows usp_GetAppDisplayNames selects for
        /// it, or an empty table when there are none.
        /// </summary>
        public static DataTable GetAppDisplayName(int pPID)
        {
            DataTable pModuleInvDisplayData = new DataTable();

            SqlConnection _SqlConn = ConnectionManager.Instance.GetSQLConnection();
            try
            {
                SqlCommand sqlComm = new SqlCommand("usp_GetAppDisplayNames", _SqlConn);
                sqlComm.CommandType = CommandType.StoredProcedure;
                sqlComm.Parameters.AddWithValue("@PID", pPID);
                SqlDataAdapter _SqlDA = new SqlDataAdapter(sqlComm);
                _SqlDA.Fill(pModuleInvDisplayData);
                return pModuleInvDisplayData;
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
