/*
 * Builds the program's file paths: per-user data folders (config, Log2, map) under a TorriMex
 * folder in the roaming application-data folder, created on each read, and a logo folder under the
 * parent of the binary folder.
 */
using System;
using System.IO;

namespace DalsaVo
{
    /// <summary>
    /// Same roots as TorriMex.Basic.EnvironmentInfo: user data under %APPDATA%\TorriMex (folders
    /// made on first use), program files beside the binary folder.
    /// </summary>
    public static class ApplicationFilePath
    {
        private static string sysaniaPath
        {
            get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "TorriMex"); }
        }

        public static string excutePath
        {
            get { return new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent.FullName; }
        }

        public static string logoPath
        {
            get { return Path.Combine(excutePath, "logo"); }
        }

        public static string configPath
        {
            get { return folder("config"); }
        }

        public static string logFilePath
        {
            get { return folder("Log2"); }
        }

        public static string mapFilePath
        {
            get { return folder("map"); }
        }

        private static string folder(string name)
        {
            string path = Path.Combine(sysaniaPath, name);
            // CreateDirectory succeeds when the folder already exists, so each read of a path
            // property can repeat it.
            Directory.CreateDirectory(path);
            return path;
        }
    }
}
