/*
 * Reads, writes and deletes values under three fixed key paths in the local-machine registry hive,
 * using the 64-bit view on 64-bit Windows and the 32-bit view otherwise. Every call opens the
 * hive, opens or creates the subkey, does one get, set or delete and closes both handles in
 * finally, so no handle is shared between calls. Failures are swallowed: writers and DelValue
 * return false, string reads give "", byte reads give null and integer reads give 0. Named
 * wrappers fix the value name and path for the server address, computer id and group id.
 */
using System;
using Microsoft.Win32;

namespace ClientShow
{
    class CardReg
    {
        /// <summary>
        /// Holds the last-logon record values CardNo, DateTime, Result and UserName, read by
        /// GetRecordDateTime and removed by ClearValues.
        /// </summary>
        static string SoftKey = @"Software\YOWORFID\WinLogon\Record";
        /// <summary>
        /// Holds configuration values such as the server address, computer id, group id and the
        /// Edition, OutofTime and CardLeave integers.
        /// </summary>
        static string WinKey = @"Software\YOWORFID\WinLogon\WinConfig";
        /// <summary>
        /// Holds one binary value per card, named by the card number.
        /// </summary>
        static string CardKey = @"Software\YOWORFID\WinLogon\Config";

        /// <summary>
        /// The WriteValue_WinConfig overloads differ by Data type, and that type picks the stored
        /// kind: byte[] is REG_BINARY, int is REG_DWORD and string is REG_SZ.
        /// </summary>
        public static bool WriteValue_WinConfig(string key,byte[] Data)
        {
            return WriteValue(key, Data, CardReg.WinKey);
        }

        public static bool WriteValue_CardKey(string key, byte[] Data)
        {
            return WriteValue(key, Data, CardReg.CardKey);

        }
        /// <summary>
        /// Stores Data as REG_BINARY named by ValueName under path, creating the key if absent.
        /// Returns false on any failure, including lack of rights to write HKLM.
        /// </summary>
        public static bool WriteValue(string ValueName,byte[] Data,string path)
        {
            bool rbRtn = false;
            // Choosing the view explicitly lets a 32-bit process on 64-bit Windows reach the same
            // keys as a 64-bit one instead of the redirected 32-bit copy.
            RegistryKey OpenLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey myreg_c = null;
            try
            {
                // CreateSubKey opens the key if it exists and creates it otherwise, so the first
                // write on a fresh machine needs no separate create step.
                myreg_c = OpenLocalMachine.CreateSubKey(path);
                myreg_c.SetValue(ValueName, Data, RegistryValueKind.Binary);
                rbRtn = true;
            }
            catch
            {

            }
            finally
            {
                // myreg_c is still null when CreateSubKey threw, so only the hive handle needs
                // closing in that case.
                if (myreg_c != null)
                    myreg_c.Close();
                OpenLocalMachine.Close();
            }
            return rbRtn;
        }

     

        public static bool WriteValue_WinConfig(string key, int Data)
        {
            return CardReg.WriteIntValue(key, Data, CardReg.WinKey);
        }

        /// <summary>
        /// Stores Data as REG_DWORD and returns false on any failure, the same way as the byte[]
        /// writer.
        /// </summary>
        public static bool WriteIntValue(string ValueName, int Data, string path)
        {
            bool rbRtn = false;
            RegistryKey OpenLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey myreg_c = null;
            try
            {
                myreg_c = OpenLocalMachine.CreateSubKey(path);
                myreg_c.SetValue(ValueName, Data, RegistryValueKind.DWord);
                rbRtn = true;
            }
            catch
            {

            }
            finally
            {
                if (myreg_c != null)
                    myreg_c.Close();
                OpenLocalMachine.Close();
            }
            return rbRtn;
        }

        public static bool WriteValue_WinConfig(string key, string Data)
        {
            return CardReg.WriteValue(key, Data, CardReg.WinKey);
        }

        /// <summary>
        /// Stores Data as REG_SZ; a null Data makes SetValue throw, which ends in a false return.
        /// </summary>
        public static bool WriteValue(string Key, string Data, string path)
        {
            bool rbRtn = false;
            RegistryKey OpenLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey myreg_c = null;
            try
            {
                myreg_c = OpenLocalMachine.CreateSubKey(path);
                myreg_c.SetValue(Key, Data, RegistryValueKind.String);
                rbRtn = true;
            }
            catch
            {

            }
            finally
            {
                if (myreg_c != null)
                    myreg_c.Close();
                OpenLocalMachine.Close();
            }
            return rbRtn;
        }
        
        /// <summary>
        /// Each value is deleted in its own call, so a missing one makes DelValue return false and
        /// the remaining deletes still run.
        /// </summary>
        public static void ClearValues()
        {
            DelValue("CardNo", SoftKey);
            DelValue("DateTime", SoftKey);
            DelValue("Result", SoftKey);
            DelValue("UserName", SoftKey);
        }

        /// <summary>
        /// GetUrl and SetUrl share the value name "SeverUrl", so a change to the name must be made
        /// in both.
        /// </summary>
        public static string GetUrl()
        {
            return GetValue_WinConfig("SeverUrl");
        }
        public static bool SetUrl(string url)
        {
            return WriteValue_WinConfig("SeverUrl", url);
        }

        public static bool SetComputerID(string computerid)
        {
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
            return GetValue("DateTime", SoftKey);
        }

        public static bool DelValue_Card(string CardNo)
        {
            return DelValue(CardNo, CardKey);
        }

        /// <summary>
        /// DeleteValue throws when the value does not exist, so false means either "absent" or "no
        /// rights"; the key itself is created if missing.
        /// </summary>
        public static bool DelValue(string ValueName, string path)
        {
            bool rbRtn = false;
            RegistryKey OpenLocalMachine = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey myreg_c = null;
            try
            {
                myreg_c = OpenLocalMachine.CreateSubKey(path);
                myreg_c.DeleteValue(ValueName);
                rbRtn = true;
            }
            catch
            {

            }
            finally
            {
                if (myreg_c != null)
                    myreg_c.Close();
                OpenLocalMachine.Close();
            }
            return rbRtn;
        }

        public static string GetValue_WinConfig(string ValueName)
        {
            return GetValue(ValueName, WinKey);
        }

        /// <summary>
        /// Returns "" both for an absent value and for any error, so callers cannot tell a stored
        /// empty string from a missing one. A REG_DWORD of 5 comes back as "5".
        /// </summary>
        public static string GetValue(string ValueName,string path)
        {
            RegistryKey RootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);

            RegistryKey reg_c = null;
            try
            {

                    // CreateSubKey is used for reading too, so a missing key is created, which
                    // needs write rights; without them the call throws and "" is returned.
                    reg_c = RootKey.CreateSubKey(path,RegistryKeyPermissionCheck.ReadSubTree);

                    Object strRegValue = reg_c.GetValue(ValueName);
                    if (strRegValue == null)
                    {
                        return "";
                    }
                    else
                    {
                        return Convert.ToString(strRegValue);
                    }

                
            }
            catch
            {
                return "";
            }
            finally
            {
                if (reg_c != null)
                    reg_c.Close();
                RootKey.Close();
            }

        }

        /// <summary>
        /// Looks up the value named by the card number under CardKey. Null means the value is
        /// absent, is not binary (the cast throws) or could not be read.
        /// </summary>
        public static byte[] GetbytesValue(string CardNo)
        {
            RegistryKey RootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);

            RegistryKey reg_c = null;
            try
            {

                reg_c = RootKey.CreateSubKey(CardKey, RegistryKeyPermissionCheck.ReadSubTree);

                Object strRegValue = reg_c.GetValue(CardNo);
                if (strRegValue == null)
                {
                    return null;
                }
                else
                {
                    return (byte[])strRegValue;
                }


            }
            catch (Exception e)
            {
                return null;
            }
            finally
            {
                if (reg_c != null)
                    reg_c.Close();
                RootKey.Close();
            }

        }


        /// <summary>
        /// Out parameters must be assigned on every path, so each missing value becomes 0. Any
        /// exception sets all three to 0, discarding any already read. A string "12" converts to
        /// 12, and a non-numeric string throws, which zeroes all three.
        /// </summary>
        public static void GetValue(out int Edition, out int OutofTime, out int CardLeave)
        {
            RegistryKey RootKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, (Environment.Is64BitOperatingSystem) ? RegistryView.Registry64 : RegistryView.Registry32);

            RegistryKey reg_c = null;
            try
            {
               
                    reg_c = RootKey.CreateSubKey(WinKey, RegistryKeyPermissionCheck.ReadSubTree);

                    Object strRegValue = reg_c.GetValue("Edition");
                    if (strRegValue == null)
                    {
                        Edition = 0;
                    }
                    else
                    {
                        Edition= Convert.ToInt32(strRegValue);
                    }

                Object strRegValue1 = reg_c.GetValue("OutofTime");
                if (strRegValue1== null)
                {
                    OutofTime = 0;
                }
                else
                {
                    OutofTime = Convert.ToInt32(strRegValue1);
                }

                Object strRegValue2 = reg_c.GetValue("CardLeave");
                if (strRegValue2 == null)
                {
                    CardLeave = 0;
                }
                else
                {
                    CardLeave = Convert.ToInt32(strRegValue2);
                }
            }
            catch
            {
                Edition = 0;
                OutofTime = 0;
                CardLeave = 0;
            }
            finally
            {
                if (reg_c != null)
                    reg_c.Close();
                RootKey.Close();
            }
        }


    }
}
