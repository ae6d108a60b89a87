/*
 * Hands out open SQL Server connections through one shared instance, created on first use of
 * Instance. GetSQLConnection builds a new connection from DataAccess.SqlCon1 and opens it, and
 * ReleaseSQLConnection closes it again, so every caller pairs the two, as SurveyDAL does in its
 * finally blocks.
 */
#region using

using System;
using System.Data;
using System.Data.SqlClient;

#endregion

namespace SOLLANOR
{
    public class ConnectionManager
    {
        private static ConnectionManager instance = null;

        public static ConnectionManager Instance
        {
            get
            {
                if (instance == null)
                    instance = new ConnectionManager();
                return instance;
            }
        }


        public SqlConnection GetSQLConnection()
        {
            SqlConnection sqlCon = new SqlConnection();

            sqlCon.ConnectionString = DataAccess.SqlCon1;

            if (sqlCon.State == ConnectionState.Closed)
                sqlCon.Open();


            return sqlCon;
        }

        /// <summary>
        /// Closing only when the state is Open makes a second release of the same connection do
        /// nothing, while a null argument throws.
        /// </summary>
        public void ReleaseSQLConnection(SqlConnection sqlCon)
        {
            if (sqlCon != null)
            {
                if (sqlCon.State == ConnectionState.Open)
                    sqlCon.Close();
            }
            else
            {
                throw new Exception("Invalid Sql connection.");
            }
        }
    }
}
