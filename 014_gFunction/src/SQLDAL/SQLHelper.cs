namespace SQLDAL {
    using System.Configuration;
    using System.Data;
    using System.Data.SqlClient;

    /// <summary>
    /// SQL Server command helpers for SQLFactory; the connection string is the CONN_SQL app setting.
    /// </summary>
    public static class SQLHelper {
        public static string CONN_SQL = ConfigurationManager.AppSettings["CONN_SQL"];

        public static int ExecuteNonQuery(SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] cmdParms) {
            using (SqlCommand cmd = prepareCommand(trans.Connection, trans, cmdType, cmdText, cmdParms)) {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The connection closes when the reader is closed, or at once if the command fails.
        /// </summary>
        public static SqlDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params SqlParameter[] cmdParms) {
            SqlConnection conn = new SqlConnection(connString);
            try {
                conn.Open();
                return prepareCommand(conn, null, cmdType, cmdText, cmdParms).ExecuteReader(CommandBehavior.CloseConnection);
            } catch {
                conn.Close();
                throw;
            }
        }

        private static SqlCommand prepareCommand(SqlConnection conn, SqlTransaction trans, CommandType cmdType, string cmdText, SqlParameter[] cmdParms) {
            SqlCommand cmd = new SqlCommand(cmdText, conn, trans) { CommandType = cmdType };
            if (cmdParms != null)
                cmd.Parameters.AddRange(cmdParms);
            return cmd;
        }
    }
}
