// Stands in for the TorriMex central server, which commands the devices and is not part of this
// program. It accepts the client on one TCP port (framed stream of DalsaVo.Network.NetworkStreamPlus,
// the client's stream key), runs each SQL command with its parameters on the Firebird database and
// answers device (non-SQL) commands as delivered, appending each to a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Security;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Xml;
using DalsaVo;
using DalsaVo.Network;
using FirebirdSql.Data.FirebirdClient;

namespace TorriMexServer
{
    public static class Program
    {
        static readonly object fileLock = new object();

        public static void Main(string[] args)
        {
            if (args.Length != 3)
            {
                Console.Error.WriteLine("usage: TorriMexServer.exe <port> <Firebird connection string> <file for device commands>");
                Environment.Exit(2);
            }
            var listener = new TcpListener(IPAddress.Any, int.Parse(args[0]));
            listener.Start();
            Console.WriteLine("TorriMex server stand-in listening on port " + args[0]);
            Serve(listener, args[1], args[2]);
        }

        /// <summary>
        /// Accepts clients for ever; each gets its own database connection and its commands are
        /// answered one by one in arrival order.
        /// </summary>
        public static void Serve(TcpListener listener, string connectionString, string commandFile)
        {
            while (true)
            {
                var client = listener.AcceptTcpClient();
                new Thread(() => Talk(client, connectionString, commandFile)) { IsBackground = true }.Start();
            }
        }

        static void Talk(TcpClient client, string connectionString, string commandFile)
        {
            try
            {
                using (client)
                using (var db = new FbConnection(connectionString))
                using (var stream = new NetworkStreamPlus(client.GetStream(), "YOUR_STREAM_KEY"))
                {
                    db.Open();
                    while (true)
                    {
                        string command;
                        stream.Read(out command, 65001);
                        if (string.IsNullOrEmpty(command))
                            break;
                        stream.Write(Answer(db, command, commandFile), 65001);
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("client link closed: " + ex.Message);
            }
        }

        static string Answer(FbConnection db, string command, string commandFile)
        {
            var type = Tag(command, "RequestType");
            var id = Tag(command, "RequestID");
            int sqlStart = command.IndexOf("<Sql>");
            if (sqlStart < 0)
            {
                lock (fileLock)
                    System.IO.File.AppendAllText(commandFile, command);
                return Reply("非SQL请求", id, "<Result>True</Result>");
            }

            // The SQL text is not escaped by the client, so it is cut out raw; the parameters after
            // it are SecurityElement-escaped and written :name in the SQL, @name for Firebird.
            int sqlEnd = command.LastIndexOf("</Sql>");
            var sql = command.Substring(sqlStart + 5, sqlEnd - sqlStart - 5);
            var parms = new Dictionary<string, string>();
            foreach (Match m in Regex.Matches(command.Substring(sqlEnd), @"<(\w+)>(.*?)</\1>", RegexOptions.Singleline))
                parms[m.Groups[1].Value] = WebUtility.HtmlDecode(m.Groups[2].Value);
            sql = Regex.Replace(sql, @":(\w+)", p => parms.ContainsKey(p.Groups[1].Value) ? "@" + p.Groups[1].Value : p.Value);

            using (var cmd = new FbCommand(sql, db))
            {
                foreach (var p in parms)
                    cmd.Parameters.AddWithValue("@" + p.Key, p.Value);
                try
                {
                    switch (type)
                    {
                        case "请求登录":
                            using (var reader = cmd.ExecuteReader())
                                return Reply(type, id, "<Result>" + (reader.Read() ? 1 : 0) + "</Result>");
                        case "请求查询":
                            return Reply(type, id, Records(cmd));
                        default:
                            cmd.ExecuteNonQuery();
                            return Reply(type, id, "<Result>true</Result>");
                    }
                }
                catch (FbException ex)
                {
                    Console.Error.WriteLine(ex.Message + Environment.NewLine + sql);
                    return Reply(type, id, type == "请求查询" ? "" : type == "请求登录" ? "<Result>0</Result>" : "<Result>false</Result>");
                }
            }
        }

        /// <summary>
        /// One &lt;Record&gt; per row, one element per column as Firebird names it (a name repeated
        /// by a join is sent once), values as text, binary values uuencoded.
        /// </summary>
        static string Records(FbCommand cmd)
        {
            var sb = new StringBuilder();
            using (var reader = cmd.ExecuteReader())
            {
                var names = new string[reader.FieldCount];
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < names.Length; i++)
                    names[i] = seen.Add(reader.GetName(i)) ? XmlConvert.EncodeLocalName(reader.GetName(i)) : null;
                while (reader.Read())
                {
                    sb.Append("<Record>");
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (names[i] == null)
                            continue;
                        var value = reader.GetValue(i);
                        var text = value is byte[] ? EncodeAndDecode.uuencode((byte[])value) : Convert.ToString(value, CultureInfo.InvariantCulture);
                        sb.AppendFormat("<{0}>{1}</{0}>", names[i], SecurityElement.Escape(text));
                    }
                    sb.Append("</Record>");
                }
            }
            return sb.ToString();
        }

        static string Tag(string command, string tag)
        {
            return Regex.Match(command, "<" + tag + ">(.*?)</" + tag + ">", RegexOptions.Singleline).Groups[1].Value;
        }

        static string Reply(string type, string id, string content)
        {
            return "<Message><RequestType>" + type + "</RequestType><RequestID>" + id + "</RequestID>" + content + "</Message>";
        }
    }
}
