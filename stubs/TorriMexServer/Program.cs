// Stands in for the TorriMex central server, which commands the devices and is not part of this
// program. It accepts the client on one TCP port (framed stream of DalsaVo.Network.NetworkStreamPlus,
// the client's stream key), runs each SQL command with its parameters on the Firebird database and
// answers device (non-SQL) commands as delivered, appending each to a file. Like the real server it
// pushes the region tree (设备树) after a login and after each write, and 删除控制器 with the DI of each
// device that a write removed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
                        bool changed;
                        var before = Devices(db);
                        stream.Write(Answer(db, command, commandFile, out changed), 65001);
                        if (changed)
                        {
                            foreach (var di in before.Except(Devices(db)))
                                stream.Write(Reply("删除控制器", "", "<Result>" + di + "</Result>"), 65001);
                            stream.Write(Tree(db), 65001);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("client link closed: " + ex.Message);
            }
        }

        /// <summary>The DI of every device in the database.</summary>
        static HashSet<int> Devices(FbConnection db)
        {
            var devices = new HashSet<int>();
            using (var cmd = new FbCommand("select di from device", db))
            using (var reader = cmd.ExecuteReader())
                while (reader.Read())
                    devices.Add(reader.GetInt32(0));
            return devices;
        }

        /// <summary>
        /// The region tree as the client reads it: a SUB row per region (BM) and a dev row per
        /// device with the rows of its kind (access, cabin, one per new-access channel). An inline
        /// schema names both tables and their columns, so a table with no rows left still comes.
        /// </summary>
        static string Tree(FbConnection db)
        {
            var rows = new StringBuilder();
            var columns = new Dictionary<string, HashSet<string>> { { "SUB", new HashSet<string>() }, { "dev", new HashSet<string>() } };
            foreach (var sql in new[] {
                "select ai,ar,ag,kx,ky,zx,zy,zzoom from BM",
                "select * from device join access_dev on access_dev.di=device.di",
                "select * from device join cabin_dev on cabin_dev.di=device.di",
                "select ACCESS_TUNNEL.TUNNEL_ID,ACCESS_TUNNEL.TUNNEL_INDEX,ACCESS_TUNNEL.LOCK_TYPE,ACCESS_TUNNEL.ON_LINE,device.* from device left join ACCESS_TUNNEL on ACCESS_TUNNEL.di=device.di where device.dt=2" })
                using (var cmd = new FbCommand(sql, db))
                {
                    var table = sql.Contains("BM") ? "SUB" : "dev";
                    rows.Append(Records(cmd, table, columns[table]));
                }
            var sb = new StringBuilder("<Message><RequestType>设备树</RequestType><xs:schema id=\"Message\" xmlns:xs=\"http://www.w3.org/2001/XMLSchema\" " +
                "xmlns:msdata=\"urn:schemas-microsoft-com:xml-msdata\"><xs:element name=\"Message\" msdata:IsDataSet=\"true\"><xs:complexType>" +
                "<xs:choice minOccurs=\"0\" maxOccurs=\"unbounded\">");
            foreach (var table in columns)
            {
                sb.Append("<xs:element name=\"" + table.Key + "\"><xs:complexType><xs:sequence>");
                foreach (var name in table.Value)
                    sb.Append("<xs:element name=\"" + name + "\" type=\"xs:string\" minOccurs=\"0\"/>");
                sb.Append("</xs:sequence></xs:complexType></xs:element>");
            }
            return sb.Append("</xs:choice></xs:complexType></xs:element></xs:schema>").Append(rows).Append("</Message>").ToString();
        }

        /// <summary>The reply to one command; changed is set after a successful login or write.</summary>
        static string Answer(FbConnection db, string command, string commandFile, out bool changed)
        {
            changed = false;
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
                                changed = reader.Read();
                            return Reply(type, id, "<Result>" + (changed ? 1 : 0) + "</Result>");
                        case "请求查询":
                            return Reply(type, id, Records(cmd, "Record"));
                        default:
                            cmd.ExecuteNonQuery();
                            changed = true;
                            return Reply(type, id, "<Result>true</Result>");
                    }
                }
                catch (Exception ex)
                {
                    Console.Error.WriteLine(ex.Message + Environment.NewLine + sql);
                    return Reply(type, id, type == "请求查询" ? "" : type == "请求登录" ? "<Result>0</Result>" : "<Result>false</Result>");
                }
            }
        }

        /// <summary>
        /// One element named row per row, one element per column as Firebird names it (a name repeated
        /// by a join is sent once), values as text, binary values uuencoded.
        /// </summary>
        static string Records(FbCommand cmd, string row, HashSet<string> columns = null)
        {
            var sb = new StringBuilder();
            using (var reader = cmd.ExecuteReader())
            {
                var names = new string[reader.FieldCount];
                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < names.Length; i++)
                    names[i] = seen.Add(reader.GetName(i)) ? XmlConvert.EncodeLocalName(reader.GetName(i)) : null;
                if (columns != null)
                    columns.UnionWith(names.Where(n => n != null));
                while (reader.Read())
                {
                    sb.Append("<" + row + ">");
                    for (int i = 0; i < names.Length; i++)
                    {
                        if (names[i] == null)
                            continue;
                        var value = reader.GetValue(i);
                        var text = value is byte[] ? EncodeAndDecode.uuencode((byte[])value) : Convert.ToString(value, CultureInfo.InvariantCulture);
                        sb.AppendFormat("<{0}>{1}</{0}>", names[i], SecurityElement.Escape(text));
                    }
                    sb.Append("</" + row + ">");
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
