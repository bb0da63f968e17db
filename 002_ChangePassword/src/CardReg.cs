/*
 * Reads and writes the application's settings and card data as values under HKEY_LOCAL_MACHINE, in
 * three subkeys: a record key, a window configuration key and a per-card key. Every accessor opens
 * the base key in the 64-bit view on 64-bit Windows and opens or creates the subkey. It then does
 * one value operation and closes both keys in finally. Failures are swallowed: writers and
 * deleters return false, string readers return an empty string, the byte reader returns null and
 * the integer reader yields zeros. Most public helpers are thin wrappers that fix the subkey and
 * the value name.
 */
using System;

using Microsoft.Win32;

namespace ChangePassword
{
    class CardReg
    {
        /// <summary>
        /// Holds the record values that ClearValues deletes and GetRecordDateTime reads.
        /// </summary>
        private static string SoftKey = "Software\\YOWORFID\\WinLogon\\Record";
        private static string WinKey = "Software\\YOWORFID\\WinLogon\\WinConfig";
        /// <summary>
        /// Values under this key are named by card number and hold binary card data.
        /// </summary>
        private static string CardKey = "Software\\YOWORFID\\WinLogon\\Config";

        public static bool WriteValue_WinConfig(string key, byte[] Data)
        {
            return WriteValue(key, Data, WinKey);
        }

        public static bool WriteValue_CardKey(string key, byte[] Data)
        {
            return WriteValue(key, Data, CardKey);
        }

        public static bool WriteValue(string ValueName, byte[] Data, string path)
        {
            bool result = false;

            // Choosing the 64-bit view on a 64-bit OS makes a 32-bit process see the same keys as
            // a 64-bit one, rather than the redirected 32-bit copy.
            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                // CreateSubKey opens the key or creates it when it is missing, so the first write
                // needs no setup. Writing under HKLM needs matching rights, and a denial ends in
                // the empty catch with false.
                rkey = HKLM.CreateSubKey(path);
                rkey.SetValue(ValueName, Data, RegistryValueKind.Binary);
                result = true;
            }
            catch
            {
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }

            return result;
        }

        public static bool WriteValue_WinConfig(string key, Int32 Data)
        {
            return WriteIntValue(key, Data, WinKey);
        }

        public static bool WriteIntValue(string ValueName, Int32 Data, string path)
        {
            bool result = false;

            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                rkey = HKLM.CreateSubKey(path);
                // Stored as a DWORD, which GetValue(out ...) later reads back with
                // Convert.ToInt32.
                rkey.SetValue(ValueName, Data, RegistryValueKind.DWord);
                result = true;
            }
            catch
            {
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }

            return result;
        } 


        public static bool WriteValue_WinConfig(string key, string Data)
        {
            return WriteValue(key, Data, WinKey);
        }

        public static bool WriteValue(string Key, string Data, string path)
        {
            bool result = false;

            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                rkey = HKLM.CreateSubKey(path);
                rkey.SetValue(Key, Data, RegistryValueKind.String);
                result = true;
            }
            catch
            {
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }

            return result;
        }

        /// <summary>
        /// Deletes each record value separately. A missing value makes only that one DelValue
        /// return false, and the results are ignored.
        /// </summary>
        public static void ClearValues()
        {
            DelValue("CardNo",SoftKey);
            DelValue("DateTime", SoftKey);
            DelValue("Result", SoftKey);
            DelValue("UserName", SoftKey);
        }

        public static string GetUrl()
        {
            // The value name is spelled "SeverUrl" in both GetUrl and SetUrl. Changing one without
            // the other loses the stored URL.
            return GetValue_WinConfig("SeverUrl");
        }

        public static bool SetUrl(string url)
        {
            return WriteValue_WinConfig("SeverUrl", url);
        }

        public static bool SetComputerID(string computerid)
        {
            // Updates the in-memory nettransfer.COMPUTERID even if the registry write that follows
            // fails.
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
        
        public static string GetRecordDateTime()
        {
            return GetValue("DateTime",SoftKey);
        }

        public static bool DelValue_Card(string CardNo)
        {
            return DelValue(CardNo, CardKey);
        }

        public static bool DelValue(string ValueName, string path)
        {
            bool result = false;

            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                rkey = HKLM.CreateSubKey(path);
                // DeleteValue throws when the value does not exist, so deleting an absent value
                // returns false.
                rkey.DeleteValue(ValueName);
                result = true;
            }
            catch
            {
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }
            return result;
        }

        public static string GetValue_WinConfig(string ValueName)
        {
            return GetValue(ValueName, WinKey);
        }

        public static string GetValue(string ValueName, string path)
        {
            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                // ReadSubTree asks only for read access, but CreateSubKey still creates the key
                // when it is absent. Reading an unset value therefore yields an empty string
                // rather than an error.
                rkey = HKLM.CreateSubKey(path, RegistryKeyPermissionCheck.ReadSubTree);

                Object obj = rkey.GetValue(ValueName);
                if (obj == null)
                    return "";
                // Any stored kind is converted to text, so a binary value becomes its type name
                // rather than its bytes.
                return Convert.ToString(obj);

            }
            catch
            {
                return "";
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }
        }

        public static byte[] GetbytesValue(string CardNo)
        {
            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, 
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                rkey = HKLM.CreateSubKey(CardKey, RegistryKeyPermissionCheck.ReadSubTree);

                Object obj = rkey.GetValue(CardNo);
                if (obj == null)
                    return null;
                // A value that is not binary fails the cast and ends in the catch, which returns
                // null.
                return (byte[])obj;
            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }
        }

        /// <summary>
        /// Reads three DWORD settings from the window configuration key. A missing value gives 0
        /// for that value alone, while any exception resets all three to 0 so every out parameter
        /// is assigned.
        /// </summary>
        public static void GetValue(out int Edition, out int OutofTime, out int CardLeave)
        {
            RegistryKey HKLM = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine,
                Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey rkey = null;
            try
            {
                rkey = HKLM.CreateSubKey(WinKey, RegistryKeyPermissionCheck.ReadSubTree);

                Object obj = rkey.GetValue("Edition");
                if (obj == null)
                    Edition = 0;
                else
                    Edition = Convert.ToInt32(obj);
                obj = rkey.GetValue("OutofTime");
                if (obj == null)
                    OutofTime = 0;
                else
                    OutofTime = Convert.ToInt32(obj);
                obj = rkey.GetValue("CardLeave");
                if (obj == null)
                    CardLeave = 0;
                else
                    CardLeave = Convert.ToInt32(obj);
            }
            catch
            {
                Edition = 0;
                OutofTime = 0;
                CardLeave = 0;
            }
            finally
            {
                if (rkey != null)
                    rkey.Close();
                HKLM.Close();
            }
        }
    }
}
