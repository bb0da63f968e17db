using System;
using System.IO;
using System.Linq;

namespace CardLogonClientSerive
{
    /// <summary>
    /// Add, AddByDate and Add(byte[]) have empty bodies, so log calls made elsewhere write nothing.
    /// </summary>
    public static class lg
    {
        private static readonly Object obj = new object();
        private static readonly Object obj2 = new object();
        public static bool NeedAddLog = false;

        /// <summary>
        /// BaseDirectory normally ends with a separator, so the path contains a doubled backslash,
        /// which Windows accepts.
        /// </summary>
        private static string LogPath = AppDomain.CurrentDomain.BaseDirectory +"\\Log";

        /// <summary>
        /// Log from .net
        /// </summary>
        /// <param name="strLog">string for log</param>
        public static void Add(string strLog)
        {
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
        }
        /// <summary>
        /// Write Bytes
        /// </summary> 
        /// <param name="Data"></param>
        public static void Add(byte[] Data)
        {
        }
    }
}
