/*
 * Static file logger. Every call builds the day's file name from the current local date, then
 * appends one line of time, level description and message. A single lock keeps lines from
 * concurrent calls in this process from interleaving.
 */
using System;
using System.IO;
using DalsaVo.Log;

namespace DalsaVo
{
    /// <summary>
    /// Appends to one file a day under ApplicationFilePath.logFilePath; Debug lines are written only
    /// in debug mode.
    /// </summary>
    public static class Logger
    {
        private static readonly object lockObj = new object();

        public static bool DebugMode { get; set; }

        public static void Debug(object msg)
        {
            // DebugMode starts false, so Debug writes nothing until it is set.
            if (DebugMode)
                write(LogLevel.Debug, Convert.ToString(msg));
        }

        public static void Info(string msg)
        {
            write(LogLevel.Info, msg);
        }

        public static void Error(string msg)
        {
            write(LogLevel.Error, msg);
        }

        public static void Exception(Exception ex)
        {
            write(LogLevel.Exception, ex.ToString());
        }

        public static void Exception(string msg, Exception ex)
        {
            write(LogLevel.Exception, msg + Environment.NewLine + ex);
        }

        private static void write(LogLevel level, string msg)
        {
            // Reading logFilePath creates the Log2 folder if needed, and AppendAllText creates the
            // day's file on its first line.
            string file = Path.Combine(ApplicationFilePath.logFilePath, DateTime.Now.ToString("yyyy-MM-dd") + ".log");
            lock (lockObj)
            {
                File.AppendAllText(file, string.Format("{0} [{1}] {2}{3}", DateTime.Now.ToString(CommonHandler.standerTime), EnumToString.GetName(level), msg, Environment.NewLine));
            }
        }
    }
}
