using System;
using System.IO;
using System.Linq;

namespace CardLogonClientSerive
{
    /// <summary>
    /// While NeedAddLog is on, each call appends a time-stamped line to a dated file in the Log
    /// folder beside the exe.
    /// </summary>
    public static class lg
    {
        private static readonly Object obj = new object();
        private static readonly Object obj2 = new object();
        public static bool NeedAddLog = false;

        private static string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary>
        /// Set while CheckDir runs: CheckDir logs its own failures through Add.
        /// </summary>
        private static bool checkingDir = false;

        /// <summary>
        /// Log from .net
        /// </summary>
        /// <param name="strLog">string for log</param>
        public static void Add(string strLog)
        {
            if (!NeedAddLog)
                return;
            lock (obj)
            {
                if (checkingDir)
                    return;
                checkingDir = true;
                bool dirOK = CheckDir();
                checkingDir = false;
                if (!dirOK)
                    return;
                try
                {
                    File.AppendAllText(Path.Combine(LogPath, DateTime.Now.ToString("yyyyMMdd") + ".log"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + strLog + Environment.NewLine);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Ensures the log directory exists, trying to create it twice. Returns false only if the
        /// second attempt throws.
        /// </summary>
        private static bool CheckDir()
        {
            if (!Directory.Exists(LogPath))
            {
                try
                {
                    Directory.CreateDirectory(LogPath);
                }
                catch (Exception e)
                {
                    Add(e.ToString());
                }
            }

            if (Directory.Exists(LogPath))
                return true;
            try
            {
                Directory.CreateDirectory(LogPath);
                return true;
            }
            catch (Exception e)
            {
                Add(e.ToString());
                return false;
            }
        }

        /// <summary>
        /// Log with format arguments
        /// </summary>
        /// <param name="strLog"></param>
        /// <param name="args"></param>
        public static void AddByDate(string strLog,params object[] args)
        {
            Add(string.Format(strLog, args));
        }
        /// <summary>
        /// Write Bytes
        /// </summary> 
        /// <param name="Data"></param>
        public static void Add(byte[] Data)
        {
            lock (obj2)
            {
                Add(BitConverter.ToString(Data));
            }
        }
    }
}
