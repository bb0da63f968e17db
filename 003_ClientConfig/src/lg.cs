using System;
using System.IO;

namespace ClientConfig
{
    /// <summary>
    /// Appends a time-stamped line to a dated file in the Log folder beside the exe.
    /// </summary>
    public static class lg
    {
        private static readonly Object obj = new object();

        private static string LogPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Log");

        /// <summary>
        /// Set while CheckDir runs: CheckDir logs its own failures through Add.
        /// </summary>
        private static bool checkingDir = false;

        public static void Add(string strLog)
        {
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

        private static bool CheckDir()
        {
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
    }
}
