/*
 * Runs SQL directly against SQL Server through System.Data.SqlClient with one connection per
 * instance. Each call opens the connection, runs a query or command, and closes it again in
 * finally, so no connection stays open between calls. Write calls first run checkLoginMask, itself
 * a query, and go on only if exactly one usr row matches the current username. Dispose releases
 * the connection and the last data adapter.
 */
using System;
using System.Linq;
using System.Data.SqlClient;
using DalsaVo;
using System.Data;

namespace TorriMex.Basic
{
    public class SQLSqlServer : IDisposable
    {
        /// <summary>
        /// Replaced on every query; Dispose releases only the latest one.
        /// </summary>
        SqlDataAdapter dataAdapter;
        SqlConnection connect;
        /// <summary>
        /// Built once per instance from the server IP, SQL port and SQL account read at
        /// construction; a connection timeout of 3 seconds keeps failures short.
        /// </summary>
        private string ConnectionString = new SqlConnectionStringBuilder(string.Format("Data Source={0},{1};Initial Catalog=SYSANIA2;Connection Timeout=3;Persist Security Info = false", EnvironmentInfo.ServerIp, EnvironmentInfo.sqlPort)) { UserID = EnvironmentInfo.sqlUser, Password = EnvironmentInfo.sqlPassword }.ConnectionString;
        public SQLSqlServer()
        {
            connect = new SqlConnection(ConnectionString);
        }

        public bool ReConnect(string username, string password)
        {
            return false;
        }

        /// <summary>
        /// A failed open closes the connection and raises SysaniaException in place of the
        /// driver's error.
        /// </summary>
        private void openConnection()
        {
            var isFail = false;
            try
            {
                connect.Open();
            }
            catch
            {
                isFail = true;//关闭链接
                throw new SysaniaException("连接数据库出错");
            }
            finally
            {
                if (isFail && connect != null)
                    connect.Close();
            }
        }

        /// <summary>
        /// Returns the filled table; an open failure surfaces as SysaniaException and a query
        /// failure as the SqlException, with the connection closed in both cases.
        /// </summary>
        public DataTable SendWithReceipt(string cmdText)
        {
            DataTable dt = new DataTable();
            openConnection();
            try
            {
                dataAdapter = new SqlDataAdapter(cmdText, connect);
                dataAdapter.Fill(dt);
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                if (connect != null)
                    connect.Close();
            }
            return dt;
        }

        /// <summary>
        /// Attaches the caller's command to this instance's connection; the command keeps that
        /// Connection afterwards.
        /// </summary>
        public DataTable SendWithReceipt(SqlCommand mycomm)
        {
            DataTable dt = new DataTable();
            openConnection();
            try
            {
                mycomm.Connection = connect;
                dataAdapter = new SqlDataAdapter(mycomm);
                dataAdapter.Fill(dt);
            }
            catch (SqlException e)
            {
                throw e;
            }
            finally
            {
                if (connect != null)
                    connect.Close();
            }
            return dt;
        }

        /// <summary>
        /// True only when ExecuteNonQuery reports at least one affected row; a statement touching
        /// no rows, or one that returns -1 such as DDL, gives false. The login check opens and
        /// closes the connection once before this call opens it again.
        /// </summary>
        public bool SendWithNoReceipt(SqlCommand mycom)
        {
            if (!checkLoginMask())
                return false;
            openConnection();
            bool isSucceed = false;//是否已执行成功
            try
            {
                mycom.Connection = connect;
                if (mycom.ExecuteNonQuery() > 0)//将数据更新到数据库
                {
                    isSucceed = true;//设置已经执行成功的标志
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (connect != null)
                    connect.Close();
            }
            return isSucceed;
        }

        /// <summary>
        /// Same flow as the SqlCommand overload, with the command built from the text here.
        /// </summary>
        public bool SendWithNoReceipt(string cmdText)
        {
            if (!checkLoginMask())
                return false;
            openConnection();
            bool isSucceed = false;//是否已执行成功
            try
            {
                SqlCommand mycom = new SqlCommand(cmdText, connect);
                if (mycom.ExecuteNonQuery() > 0)//将数据更新到数据库
                {
                    isSucceed = true;//设置已经执行成功的标志
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
            finally
            {
                if (connect != null)
                    connect.Close();
            }
            return isSucceed;
        }

        /// <summary>
        /// 判断用户名是否已登录
        /// </summary>
        /// <returns></returns>
        private bool checkLoginMask()
        {
            // Either returns true or throws: zero or several usr rows for the current username,
            // taken as empty when null, log an error and raise SysaniaException.
            bool rt = false;
            string cmdText = "select * from usr where unm=@unm";
            SqlCommand cmd = new SqlCommand(cmdText);
            cmd.Parameters.AddWithValue("@unm", EnvironmentInfo.username ?? "");
            DataTable dt = SendWithReceipt(cmd);
            if (dt.Rows.Count == 1)
            {
                // rk must parse as a short; non-numeric text or a value outside -32768..32767
                // makes short.Parse throw and the write call fails.
                short mask = (short)(short.Parse(dt.Rows[0]["rk"].ToString()) % short.MaxValue);//强制类型转换 
                rt = true;
            }
            else
                rt = false;
            if (!rt)
            {
                Logger.Error("sql,该账号已被其它用户登录");
                throw new SysaniaException("该账号已被其它用户登录");
            }

            return rt;
        }

        public void Dispose()
        {
            // Works on an instance that never ran a query, as a null dataAdapter is skipped.
            if (connect != null)
                connect.Dispose();
            if (dataAdapter != null)
                dataAdapter.Dispose();
        }
    }
}
