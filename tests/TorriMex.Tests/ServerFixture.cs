using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Practices.Prism.Events;
using TorriMex.Basic;
using TorriMex.Common;
using Unity;
using Xunit;

namespace TorriMex.Tests
{
    /// <summary>
    /// A fresh database made by db/setup.sh, the server stand-in on a free loopback port, and the
    /// client pointed at it (torrimexconfig.xml in a settings folder of the run's own) and linked as
    /// at login. The database, command file and settings folder go when the run ends. Use
    /// [Collection("Server")].
    /// </summary>
    public class ServerFixture : IDisposable
    {
        static ServerFixture()
        {
            Directory.CreateDirectory(Run);
        }

        /// <summary>The run's own folder: settings and the files the tests write.</summary>
        public static readonly string Run = Path.Combine(Path.GetTempPath(), "torrimex-tests-" + Process.GetCurrentProcess().Id);

        /// <summary>Where the stand-in appends the device (non-SQL) commands it receives.</summary>
        public string CommandFile { get; } = Path.Combine(Run, "commands.log");

        public ServerFixture()
        {
            // Mono's application-data folder (the client's settings) follows XDG_CONFIG_HOME.
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", Run);
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var connection = CreateDatabase();
            new Thread(() => TorriMexServer.Program.Serve(listener, connection, CommandFile)) { IsBackground = true }.Start();

            EnvironmentInfo.ServerIp = "127.0.0.1";
            EnvironmentInfo.serverPort = ((IPEndPoint)listener.LocalEndpoint).Port.ToString();
            var container = new UnityContainer();
            container.RegisterSingleton<IEventAggregator, EventAggregator>();
            UnityContainerBase.InitContainer(container);
            Assert.True(new NetWorkData().initNetWork());
        }

        public void Dispose()
        {
            // The receiver logs the link's end into the settings folder: close it first.
            NetWorkPlus.Instance.sockClient.Client.Shutdown(SocketShutdown.Both);
            Thread.Sleep(500);
            File.Delete(Run + ".fdb");
            Directory.Delete(Run, true);
        }

        static string CreateDatabase()
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!File.Exists(Path.Combine(root.FullName, "db", "setup.sh")))
                root = root.Parent;
            var start = new ProcessStartInfo("bash", "\"" + Path.Combine(root.FullName, "db", "setup.sh") + "\" " + Run + ".fdb")
            { UseShellExecute = false, RedirectStandardOutput = true };
            using (var setup = Process.Start(start))
            {
                var connection = setup.StandardOutput.ReadToEnd().Trim();
                setup.WaitForExit();
                Assert.Equal(0, setup.ExitCode);
                return connection;
            }
        }
    }

    /// <summary>Test SQL through the client's SQLManagement; values go in as name, value pairs for the :name parameters.</summary>
    static class Db
    {
        static Dictionary<string, string> Parms(object[] pairs)
        {
            var parms = new Dictionary<string, string>();
            for (int i = 0; i < pairs.Length; i += 2)
                parms[(string)pairs[i]] = Convert.ToString(pairs[i + 1], CultureInfo.InvariantCulture);
            return parms;
        }

        public static void Exec(string sql, params object[] pairs)
        {
            Assert.True(SQLManagement.SendWithNoReceipt(sql, Parms(pairs)), sql);
        }

        public static DataTable Query(string sql, params object[] pairs)
        {
            return SQLManagement.SendWithReceipt(sql, Parms(pairs));
        }
    }

    [CollectionDefinition("Server")]
    public class ServerCollection : ICollectionFixture<ServerFixture>
    {
    }
}
