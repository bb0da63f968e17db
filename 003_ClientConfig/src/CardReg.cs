/*
 * Stores and reads client settings and card records as values under three keys in HKLM, using the
 * 64-bit registry view on 64-bit systems and the 32-bit view otherwise. Each named getter or
 * setter picks a value name and a key and passes them to a generic helper (WriteValue,
 * WriteIntValue, DelValue, GetValue, GetIntValue or GetbytesValue). Each helper opens the base
 * key, creates or opens the subkey and closes both in finally. Writes report failure as false, and
 * reads fall back to an empty string, a default number or null, so registry exceptions never reach
 * callers. pcgroup is a small pair of an ID and a name.
 */
using Microsoft.Win32;
using System;
namespace ClientConfig
{
    /// <summary>
    /// Pairs a PC group ID with its name; ToString returns only the name, so any text display of
    /// the object shows the name.
    /// </summary>
    class pcgroup
    {
        public int ID = 0;
        public string Name = "";
        public pcgroup(int id, string name)
        {
            ID = id; Name = name;
        }
        public override string ToString()
        {
            return Name;
        }
    }
    class CardReg
    {
        static string SoftKey = @"Software\YOWORFID\WinLogon\Record";       //软件自己的注册表项目
        static string WinKey = @"Software\YOWORFID\WinLogon\WinConfig";      //版本和运行方式设置
        static string CardKey = @"Software\YOWORFID\WinLogon\Config";     //CHECKSUM表
        public static bool WriteValue_WinConfig(string key, byte[] Data)
        {
            return WriteValue(key, Data, WinKey);
        }
        public static bool WriteValue_CardKey(string key, byte[] Data)
        {
            return WriteValue(key, Data, CardKey);
        }
        /// <summary>
        /// Writes a REG_BINARY value and creates the key path if it is missing. Any exception, such
        /// as lacking rights to HKLM, is swallowed and reported as false.
        /// </summary>
        public static bool WriteValue(string ValueName, Byte[] Data, string path)
        {
            var res = false;
            var HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
               Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(path);
                rk.SetValue(ValueName, Data, RegistryValueKind.Binary);
                res = true;
            }
            catch
            {
                //以管理员身份运行加密部件。
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
            return res;
        }
        public static bool WriteValue_WinConfig(string key, int Data)
        {
            return WriteIntValue(key, Data, WinKey);
        }
        /// <summary>
        /// Same pattern as the binary writer, but stores a REG_DWORD.
        /// </summary>
        public static bool WriteIntValue(string ValueName, int Data, string path)
        {
            bool res = false;
            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(path);
                rk.SetValue(ValueName, Data, RegistryValueKind.DWord);
                res = true;
            }
            catch
            {
                //以管理员身份运行加密部件。
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
            return res;
        }
        public static bool WriteValue_WinConfig(string key, string Data)
        {
            return WriteValue(key, Data, WinKey);
        }
        /// <summary>
        /// Same pattern again, storing a REG_SZ string.
        /// </summary>
        public static bool WriteValue(string Key, String Data, string path)
        {
            bool res = false;
            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(path);
                rk.SetValue(Key, Data, RegistryValueKind.String);
                res = true;
            }
            catch
            {
                //以管理员身份运行加密部件。
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
            return res;
        }
        public static bool Setidlesec(int sec)
        {
            return WriteValue_WinConfig("haltsec", sec);
        }
        /// <summary>
        /// Reads haltsec from WinKey, defaulting to 10 when it is absent or unreadable, and clamps
        /// it to 0..300; a stored 600 returns 300 and -5 returns 0.
        /// </summary>
        public static int Getidlesec()
        {
            int sec = GetIntValue("haltsec", 10);
            if (sec > 300)
                sec = 300;
            if (sec < 0)
                sec = 0;
            return sec;
        }
        /// <summary>
        /// Removes the four last-record values; each delete fails quietly when its value is absent.
        /// </summary>
        public static void ClearValues()
        {
            DelValue("CardNo", SoftKey);
            DelValue("DateTime", SoftKey);
            DelValue("Result", SoftKey);
            DelValue("UserName", SoftKey);
        }
        #region 自产本地配置操作
        public static string GetUrl()
        {
            return GetValue_WinConfig("SeverUrl");
        }
        public static bool SetUrl(string url)
        {
            return WriteValue_WinConfig("SeverUrl", url);
        }
        /// <summary>
        /// nettransfer.COMPUTERID is updated first, so the in-memory value changes even when the
        /// registry write fails.
        /// </summary>
        public static bool SetComputerID(string computerid)
        {
            nettransfer.COMPUTERID = computerid;
            return WriteValue_WinConfig("computerid", computerid);
        }
        public static string GetComputerID()
        {
            return GetValue_WinConfig("computerid");
        }
        public static string GetGroupID()
        {
            return GetValue_WinConfig("GroupID");

        }
        public static bool SetGroupID(string GroupID)
        {
            return WriteValue_WinConfig("GroupID", GroupID);

        }
        /// <summary>
        /// 设置PC编组ID，和编组的名称
        /// </summary>
        /// <param name="pcGroupID"></param>
        /// <param name="pcGroupName"></param>
        /// <returns></returns>
        public static bool SetpcGroupID(int pcGroupID, string pcGroupName)
        {
            // Because of short-circuit evaluation the name is written only if the ID write
            // succeeded; true means both were stored.
            return WriteValue_WinConfig("PCGroupID", pcGroupID) && WriteValue_WinConfig("PCGroupName", pcGroupName);
        }
        /// <summary>
        /// 获取PCGroup
        /// </summary>
        /// <param name="pcGroupName">组名称</param>
        /// <returns>ID</returns>
        public static int GetpcGroupID(out string pcGroupName)
        {
            // A missing name reads back as an empty string and is replaced by a default label; a
            // missing ID reads as 0.
            pcGroupName = GetValue_WinConfig("PCGroupName");
            if (pcGroupName == "")
                pcGroupName = "默认(default)";
            return GetIntValue("PCGroupID", 0);
        }
        public static bool Setsec(int sec)
        {
            return WriteValue_WinConfig("ConnSvrSec", sec);
        }
        /// <summary>
        /// Defaults to 180 when absent and is clamped to 30..180, so a stored 10 returns 30.
        /// </summary>
        public static int Getsec()
        {
            int sec = GetIntValue("ConnSvrSec", 180);
            if (sec > 180)
                sec = 180;
            if (sec < 30)
                sec = 30;
            return sec;
        }
        public static bool SetBeep(int beep)
        {
            return WriteValue_WinConfig("Beep", beep);
        }
        public static int GetBeep()
        {
            // Defaults to 1 when the value is absent or unreadable.
            return GetIntValue("Beep", 1);
        }
        #endregion
        #region 本地卡操作
        public static string GetRecordDateTime()
        {
            return GetValue("DateTime", SoftKey);
        }
        public static bool DelValue_Card(string CardNo)
        {
            return DelValue(CardNo, CardKey);
        }
        /// <summary>
        /// DeleteValue throws when the value does not exist, so a missing value returns false, just
        /// as a failed open does.
        /// </summary>
        public static bool DelValue(string ValueName, string path)
        {
            bool res = false;
            var HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
              Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(path);
                rk.DeleteValue(ValueName);
                res = true;
            }
            catch
            {
                //以管理员身份运行加密部件。
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
            return res;
        }
        public static string GetValue_WinConfig(string ValueName)
        {
            return GetValue(ValueName, WinKey);
        }
        /// <summary>
        /// The key is opened with CreateSubKey, so a read can create it if it is absent. Any
        /// failure returns "", and a non-string value is turned into text with Convert.ToString.
        /// </summary>
        public static string GetValue(string ValueName, string path)
        {
            var HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
               Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(path, RegistryKeyPermissionCheck.ReadSubTree);
                Object o = rk.GetValue(ValueName);
                if (o == null)
                    return "";
                else
                    return Convert.ToString(o);
            }
            catch
            {
                return "";
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
        }
        /// <summary>
        /// Always reads from WinKey, whatever setting is asked for; a missing value, or one that
        /// Convert.ToInt32 rejects, yields defaultval.
        /// </summary>
        public static int GetIntValue(string ValueName, int defaultval = 0)
        {
            string path = WinKey;
            var HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
               Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(path, RegistryKeyPermissionCheck.ReadSubTree);
                Object o = rk.GetValue(ValueName);
                if (o == null)
                    return defaultval;
                else
                    return Convert.ToInt32(o);
            }
            catch
            {
                return defaultval;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
        }

        /// <summary>
        /// Returns the stored card block under CardKey. It returns null if the value is absent or
        /// unreadable, or if it is not binary, since the cast to byte[] then throws inside the try.
        /// </summary>
        public static byte[] GetbytesValue(string CardNo)
        {
            var HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
               Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(CardKey, RegistryKeyPermissionCheck.ReadSubTree);
                Object o = rk.GetValue(CardNo);
                if (o == null)
                    return null;
                else
                    return (byte[])o;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
        }
        /// <summary>
        /// Reads Edition, OutofTime and CardLeave from WinKey, each 0 when absent; any exception
        /// resets all three to 0, including ones already read.
        /// </summary>
        public static void GetValue(out int Edition, out int OutofTime, out int CardLeave)
        {
            var HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
               Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rk = null;
            try
            {
                rk = HKLM.CreateSubKey(WinKey, RegistryKeyPermissionCheck.ReadSubTree);
                Object o1 = rk.GetValue("Edition");
                if (o1 == null)
                    Edition = 0;
                else
                    Edition = Convert.ToInt32(o1);
                Object o2 = rk.GetValue("OutofTime");
                if (o2 == null)
                    OutofTime = 0;
                else
                    OutofTime = Convert.ToInt32(o2);
                Object o3 = rk.GetValue("CardLeave");
                if (o3 == null)
                    CardLeave = 0;
                else
                    CardLeave = Convert.ToInt32(o3);
            }
            catch
            {
                Edition = 0;
                OutofTime = 0;
                CardLeave = 0;
            }
            finally
            {
                if (rk != null)
                    rk.Close();
                HKLM.Close();
            }
        }
    }
    #endregion
}
