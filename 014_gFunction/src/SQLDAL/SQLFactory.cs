/*
 * Runs SQL text against the database named by SQLHelper.CONN_SQL: it wraps writes in a transaction
 * and returns affected-row counts, fills a DataSet for queries, hands back readers from
 * SQLHelper.ExecuteReader, and checks whether a connection can be opened. Each method opens its
 * own connection, so calls share no state and need no particular order. The write methods commit
 * only when their statements succeed; otherwise they roll back and rethrow.
 */
namespace SQLDAL {
    using System;
    using System.Data;
    using System.Data.SqlClient;

    public class SQLFactory {
        /// <summary>
        /// Runs every non-empty statement in one transaction and returns the sum of their counts;
        /// for {"A", "", "B"} where A affects 2 rows and B affects 3, the result is 5 and the empty
        /// entry is skipped.
        /// </summary>
        public int ExecSQL(string[] tSQLs) {
            int result;
            using (SqlConnection connection = new SqlConnection(SQLHelper.CONN_SQL)) {
                connection.Open();
                using (SqlTransaction transaction = connection.BeginTransaction()) {
                    int count = 0;
                    try {
                        string[] statements = tSQLs;
                        int index = 0;
                        while (true) {
                            // Commit is reached only after the last index, so a failure at any
                            // statement leaves none of the array's statements committed.
                            if (index >= statements.Length) {
                                transaction.Commit();
                                break;
                            }
                            string sql = statements[index];
                            if (!string.IsNullOrEmpty(sql)) {
                                count += SQLHelper.ExecuteNonQuery(transaction, CommandType.Text, sql, null);
                            }
                            index++;
                        }
                    } catch (Exception ex) {
                        // Undoes the statements already run in this call before the exception
                        // propagates to the caller.
                        transaction.Rollback();
                        count = 0;
                        throw ex;
                    }
                    result = count;
                }
            }
            return result;
        }

        /// <summary>
        /// Runs a single statement in its own transaction and returns its affected-row count.
        /// </summary>
        public int ExecSQL(string MyText) {
            int result;
            using (SqlConnection connection = new SqlConnection(SQLHelper.CONN_SQL)) {
                connection.Open();
                // The transaction is disposed in the finally block below on both the success and
                // the failure path.
                SqlTransaction transaction = connection.BeginTransaction();
                try {
                    try {
                        int count = SQLHelper.ExecuteNonQuery(transaction, CommandType.Text, MyText, null);
                        transaction.Commit();
                        result = count;
                    } catch (Exception ex) {
                        transaction.Rollback();
                        throw ex;
                    }
                } finally {
                    if (transaction != null) {
                        transaction.Dispose();
                    }
                }
            }
            return result;
        }

        public DataSet GetDataSet(string MyText) {
            DataSet result;
            DataSet dataSet = new DataSet();
            // The connection is closed in the finally block, whether Fill succeeds or throws.
            SqlConnection connection = new SqlConnection();
            try {
                connection.ConnectionString = SQLHelper.CONN_SQL;
                connection.Open();
                SqlCommand command = new SqlCommand {
                    Connection = connection,
                    CommandText = MyText,
                    CommandType = CommandType.Text
                };
                // Fill executes the query on the open connection and adds one table per result set
                // to dataSet.
                new SqlDataAdapter(command).Fill(dataSet);
                result = dataSet;
            } catch (Exception ex) {
                throw ex;
            } finally {
                connection.Close();
            }
            return result;
        }

        /// <summary>
        /// Passes the connection string through to SQLHelper.ExecuteReader; cmdParms may be empty
        /// because of params.
        /// </summary>
        public SqlDataReader GetRecordset(CommandType cmdType, string cmdText, params SqlParameter[] cmdParms) {
            return SQLHelper.ExecuteReader(SQLHelper.CONN_SQL, cmdType, cmdText, cmdParms);
        }

        /// <summary>
        /// Returns true only when Open succeeds; any exception, including one from assigning a
        /// malformed connection string inside the try, yields false.
        /// </summary>
        public bool IsCanConnected() {
            bool flag;
            SqlConnection connection = new SqlConnection();
            try {
                connection.ConnectionString = SQLHelper.CONN_SQL;
                connection.Open();
                flag = true;
            } catch (Exception) {
                flag = false;
            } finally {
                connection.Close();
            }
            return flag;
        }

        /// <summary>
        /// Follows the same steps as ExecSQL(string): one statement, one transaction, commit or
        /// rollback, and the count is returned.
        /// </summary>
        public int UpdateRecordset(string MyText) {
            int result;
            using (SqlConnection connection = new SqlConnection(SQLHelper.CONN_SQL)) {
                connection.Open();
                SqlTransaction transaction = connection.BeginTransaction();
                try {
                    try {
                        int count = SQLHelper.ExecuteNonQuery(transaction, CommandType.Text, MyText, null);
                        transaction.Commit();
                        result = count;
                    } catch (Exception ex) {
                        transaction.Rollback();
                        throw ex;
                    }
                } finally {
                    if (transaction != null) {
                        transaction.Dispose();
                    }
                }
            }
            return result;
        }
    }
}
