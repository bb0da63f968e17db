/*
 * Reads and writes the card logon service's settings and state as values under four subkeys of
 * HKEY_LOCAL_MACHINE, using the 64-bit registry view on 64-bit Windows. Each method opens the base
 * key, opens or creates its subkey with CreateSubKey, does one read, write or delete, and closes
 * both keys, so calls share nothing but the registry. Writers return false and readers return "",
 * 0 or null when a call throws inside the try. Readers also go through CreateSubKey, so they need
 * write access too. Card.GetNowCardNo takes its card mode from GetCardType.
 */
using System;
using Microsoft.Win32;

namespace CardLogonClientSerive
{
	class CardReg
	{
        /// <summary>
        /// Record subkey: read by the Record getters and GetRecordDateTime, and emptied by
        /// ClearValues.
        /// </summary>
        private static string SoftKey = @"Software\YOWORFID\WinLogon\Record";
        /// <summary>
        /// WinConfig subkey: server URL, computer and group IDs, haltsec, ConnSvrSec, CardType,
        /// showedit, and the Edition, OutofTime and CardLeave values.
        /// </summary>
        private static string WinKey = @"Software\YOWORFID\WinLogon\WinConfig";
        /// <summary>
        /// Config subkey: per-card binary values named by card number, plus the CardNo, ActionType
        /// and TimeStamp values that WriteBandCard writes.
        /// </summary>
        private static string CardKey = @"Software\YOWORFID\WinLogon\Config";
        /// <summary>
        /// Current subkey: current card number, LogonTime, RecordID and LogonOn.
        /// </summary>
        private static string CurrentKey = @"Software\YOWORFID\WinLogon\Current";

		#region 
		public static bool WriteValue_WinConfig(string key, byte[] Data)
		{
			return WriteValue(key, Data, WinKey);
		}

		/// <summary>
		/// Stores a card's byte blob under Config, named by the card number. GetbytesValue reads it
		/// back and DelValue_Card removes it by the same name.
		/// </summary>
		public static bool WriteValue_CardKey(string key, byte[] Data)
		{
			return WriteValue(key, Data, CardKey);
		}

		/// <summary>
		/// Creates the subkey if missing and sets ValueName as REG_BINARY, replacing any value of
		/// that name. Returns false instead of throwing when the create or set fails, for example
		/// without rights to HKLM.
		/// </summary>
		public static bool WriteValue(string ValueName, byte[] Data, string path)
		{

			bool ret = false;

			// The view follows the operating system rather than the process, so a 32-bit process
			// on 64-bit Windows still reaches the 64-bit keys. OpenBaseKey sits outside the try,
			// so a failure there is not turned into false.
			RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
			RegistryKey key = null;
			try
			{
				// 创建新密钥。
				key = baseKey.CreateSubKey(path);

				// 然后我们添加一个值并关闭密钥。
				key.SetValue(ValueName, Data, RegistryValueKind.Binary  );
				ret = true;

			}
			catch 
			{
				
			}
			finally
			{
				// key stays null if CreateSubKey threw, hence the check; baseKey is always open by
				// this point.
				if (key != null)
					key.Close();
				baseKey.Close();
			}

			return ret;
		}
        public static bool WriteValue_WinConfig(string key, int Data)
        {
            return WriteIntValue(key, Data, WinKey);
        }

        /// <summary>
        /// Same pattern as the byte overload but stores a REG_DWORD. The argument's C# type picks
        /// the overload: int and uint give REG_DWORD, and ulong gives REG_QWORD.
        /// </summary>
        public static bool WriteIntValue(string ValueName, int Data, string path)
        {

            bool ret = false;

            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey key = null;
            try
            {
                // 创建新密钥。
                key = baseKey.CreateSubKey(path);

                // 然后我们添加一个值并关闭密钥。
                key.SetValue(ValueName, Data, RegistryValueKind.DWord);
                ret = true;

            }
            catch
            {

            }
            finally
            {
                if (key != null)
                    key.Close();
                baseKey.Close();
            }

            return ret;
        }

        /// <summary>
        /// Used for the 64-bit card number and time stamp in WriteBandCard.
        /// </summary>
        public static bool WriteIntValue(string ValueName, ulong Data, string path)
        {

            bool ret = false;

            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey key = null;
            try
            {
                // 创建新密钥。
                key = baseKey.CreateSubKey(path);

                // 然后我们添加一个值并关闭密钥。
                key.SetValue(ValueName, Data, RegistryValueKind.QWord );
                ret = true;

            }
            catch
            {

            }
            finally
            {
                if (key != null)
                    key.Close();
                baseKey.Close();
            }

            return ret;
        }

        public static bool WriteIntValue(string ValueName, uint Data, string path)
        {

            bool ret = false;

            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey key = null;
            try
            {
                // 创建新密钥。
                key = baseKey.CreateSubKey(path);

                // 然后我们添加一个值并关闭密钥。
                key.SetValue(ValueName, Data, RegistryValueKind.DWord);
                ret = true;

            }
            catch
            {

            }
            finally
            {
                if (key != null)
                    key.Close();
                baseKey.Close();
            }

            return ret;
        }
        /// <summary>
        /// String overload, stored as REG_SZ under WinConfig.
        /// </summary>
        public static bool WriteValue_WinConfig(string key, string Data)
		{
			return WriteValue(key, Data, WinKey);
		}
       // 卡号，1=登录，0=注销,时间戳
        public static void WriteBandCard(string cardno, int status, UInt64 timestamp)
        {
            // Writes the card number and time stamp as REG_QWORD and the status as REG_DWORD under
            // Config, ignoring each write's result. A card number that is not plain decimal fails
            // TryParse and is stored as 0. For example, "12345" is stored as 12345, but hex text
            // such as "0AFF" is stored as 0.
            UInt64 CardNoInt;
            UInt64.TryParse(cardno, out CardNoInt);
            WriteIntValue("CardNo", CardNoInt, CardKey);
            WriteIntValue("ActionType", status, CardKey);
            WriteIntValue("TimeStamp", timestamp, CardKey);
        }

        /// <summary>
        /// Creates the subkey if needed and sets Key as REG_SZ, with the same false-on-failure
        /// result as the byte overload.
        /// </summary>
        public static bool WriteValue(string Key, string Data, string path)
		{

			bool ret = false;

			RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
			RegistryKey key = null;
			try
			{
				// 创建新密钥。
				key = baseKey.CreateSubKey(path);

				// 然后我们添加一个值并关闭密钥。
				key.SetValue(Key, Data, RegistryValueKind.String);
				ret = true;

			}
			catch 
			{
				
			}
			finally
			{
				if (key != null)
					key.Close();
				baseKey.Close();
			}

			return ret;
		}

        /// <summary>
        /// Deletes the four Record values one by one. An absent value makes its DelValue return
        /// false, which is ignored, so the remaining values are still deleted.
        /// </summary>
        public static void ClearValues()
        {
            DelValue("CardNo", SoftKey);
            DelValue("DateTime", SoftKey);
            DelValue("Result", SoftKey);
            DelValue("UserName", SoftKey);
            
        }

        /// <summary>
        /// GetUrl and SetUrl use the same value name, so renaming it means changing both.
        /// </summary>
        public static string GetUrl()
        {
            return GetValue_WinConfig("SeverUrl");
        }
        public static bool SetUrl( string url )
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

        public static bool SetGroupID( string GroupID)
        {
            return WriteValue_WinConfig("GroupID", GroupID);
        }


        /// <summary>
        /// The int argument selects the REG_DWORD overload of WriteValue_WinConfig.
        /// </summary>
        public static bool SetShowEdit(int value)
        {
            return WriteValue_WinConfig("showedit", value);
        }
       
        public static string GetRecordDateTime()
        {
            return GetValue("DateTime", SoftKey);
        }

        public static string GetValue_Record(string key)
        {
            return GetValue(key, SoftKey);
        }

        /// <summary>
        /// Returns 0 both for a missing value and for one Convert.ToInt32 cannot convert, such as
        /// non-numeric text.
        /// </summary>
        public static int GetIntValue_Record(string key)
        {
            return GetIntValue(key, SoftKey);
        }

        /// <summary>
        /// The value name is the card number itself, matching WriteValue_CardKey and GetbytesValue.
        /// </summary>
        public static bool DelValue_Card(string CardNo)
        {

            return DelValue(CardNo, CardKey);
        }


        /// <summary>
        /// CreateSubKey means deleting from a missing subkey creates it empty. DeleteValue throws
        /// when the value does not exist, which is caught and reported as false.
        /// </summary>
        public static bool DelValue(string ValueName, string path)
        {

            bool ret = false;

            RegistryKey baseKey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            RegistryKey key = null;
            try
            {
                key = baseKey.CreateSubKey(path);
                key.DeleteValue(ValueName);
                ret = true;

            }
            catch 
            {
            }
            finally
            {
                if (key != null)
                    key.Close();
                baseKey.Close();
            }

            return ret;
        }

        /// <summary>
        /// Reads haltsec from WinConfig and uses 10 when it is missing or unreadable, then clamps
        /// the result to 0–300. For example, 500 gives 300 and -5 gives 0.
        /// </summary>
        public static int GetIdleSec()
        {
            int halt = 10;
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(WinKey);


                object obj = key.GetValue("haltsec");
                // The key is closed before the conversion, so a conversion error still leaves it
                // closed.
                key.Close();
                if (obj == null)
                {
                    halt = 10;
                }
                else
                {
                    halt = Convert.ToInt32(obj);
                }
            }
            catch
            {
                halt = 10;
            }
            finally
            {
                baseKey.Close();
            }

            if (halt < 0)
                halt = 0;

            if (halt > 300)
                halt = 300;
           


            return halt;
        }

        public static string GetValue_WinConfig(string ValueName)
        {
            return GetValue(ValueName, WinKey);
        }

        /// <summary>
        /// Convert.ToString turns any stored type into text, so a DWORD 5 comes back as "5". A
        /// missing value or an exception gives "".
        /// </summary>
        public static string GetValue(string ValueName, string path)
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(path);


                object obj = key.GetValue(ValueName);
                key.Close();
                if (obj == null)
                {
                    return "";
                }
                else
                {
                    return Convert.ToString(obj);
                }
            }
            catch
            {
                return "";
            }
            finally
            {
                baseKey.Close();
            }



        }

        /// <summary>
        /// Returns the card mode for Card.GetNowCardNo, or 0 when missing, unreadable or
        /// non-numeric. Stored numbers are returned unchecked, so values other than 1 and 2 fall
        /// into that method's last branch.
        /// </summary>
        public static int GetCardType()
        {
            int cardType = 0;
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(WinKey);


                object obj = key.GetValue("CardType");
                key.Close();
                if (obj == null)
                {
                    cardType = 0;
                }
                else
                {
                    cardType = Convert.ToInt32(obj);
                }

            }
            catch
            {
                cardType = 0;
            }
            finally
            {
                baseKey.Close();
            }





            return cardType;

        }

        /// <summary>
        /// Returns 0 when LogonOn is missing or not convertible; no method in this class writes
        /// LogonOn.
        /// </summary>
        public static int GetLogonOn()
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(CurrentKey);

                object obj = key.GetValue("LogonOn");
                key.Close();
                if (obj == null)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt32(obj);
                }
            }
            catch
            {
                return 0;
            }
            finally
            {
                baseKey.Close();
            }
        }


        /// <summary>
        /// Stores the card number as REG_SZ under Current for GetCurrentCardNo.
        /// </summary>
        public static bool SetCurrentCardNo(string CardNo)
        {

            return CardReg.WriteValue("CurrentCardNo", CardNo, CurrentKey);
        }

        public static bool SetCurrentdt(string dt)
        {

            return CardReg.WriteValue("LogonTime", dt, CurrentKey);
        }

        /// <summary>
        /// Stored as REG_DWORD. GetRecordID reads it back and also returns 0 when the value is
        /// missing or unreadable.
        /// </summary>
        public static bool SetRecordID( int RecordID )
        {
            return CardReg.WriteIntValue("RecordID", RecordID, CurrentKey);
        }

        public static int GetRecordID()
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(CurrentKey);

                object obj = key.GetValue("RecordID");
                key.Close();
                if (obj == null)
                {
                    return 0;
                }
                else
                {
                    return Convert.ToInt32(obj);
                }
            }
            catch
            {
                return 0;
            }
            finally
            {
                baseKey.Close();
            }
        }

        /// <summary>
        /// Same lookup as GetValue on the Current subkey, but each outcome (value, missing,
        /// exception) is passed to lg.Add first. Missing and error both return "".
        /// </summary>
        public static string GetCurrentCardNo()
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(CurrentKey);

                object obj = key.GetValue("CurrentCardNo");
                key.Close();
                if (obj == null)
                {
                    lg.Add("Get CurrentCardNo=null");
                    return "";
                }
                else
                {
                    lg.Add("Get CurrentCardNo=" + Convert.ToString(obj));
                    return Convert.ToString(obj);
                }
            }
            catch
            {
                lg.Add("Get CurrentCardNo exception null");
                return "";
            }
            finally
            {
                baseKey.Close();
            }
        }

        public static string GetCurrentdt()
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(CurrentKey);

                object obj = key.GetValue("LogonTime");
                key.Close();
                if (obj == null)
                {
                    return "";
                }
                else
                {
                    return Convert.ToString(obj);
                }
            }
            catch
            {
                return "";
            }
            finally
            {
                baseKey.Close();
            }
        }

        /// <summary>
        /// Returns 0 for a missing value, a failed conversion or a registry error, so a stored 0
        /// looks the same as these cases.
        /// </summary>
        public static int GetIntValue(string ValueName, string path)
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(path);
                object obj = key.GetValue(ValueName);
                key.Close();

                if (obj == null)
                {

                    return 0;
                }
                else
                {
                    
                    return Convert.ToInt32(obj);
                }



            }
            catch
            {
                return 0;
            }
            finally
            {
                baseKey.Close();
            }
        }

        /// <summary>
        /// Returns the binary value named by the card number, or null when it is missing or on any
        /// error. A stored value that is not REG_BINARY makes the byte[] cast throw, which also
        /// gives null.
        /// </summary>
        public static byte[] GetbytesValue(string CardNo)
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
           
            try
            {
                RegistryKey key = baseKey.CreateSubKey(CardKey);
                object obj = key.GetValue(CardNo);
                key.Close();

                if (obj == null)
                {

                    return null;
                }
                else
                {
                    
                    return (byte[])obj;
                }



            }
            catch (Exception)
            {
                return null;
            }
            finally
            {
                baseKey.Close();
            }
        }

        /// <summary>
        /// Reads ConnSvrSec, default 120. Unlike GetIdleSec, out-of-range values are replaced
        /// rather than clamped: below 30 or at or above 600 becomes 120. So 20 gives 120, 599 stays
        /// 599, and 600 gives 120.
        /// </summary>
        public static int GetConnectServerSec()
        {
            int halt = 120;
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(WinKey);


                object obj = key.GetValue("ConnSvrSec");
                key.Close();
                if (obj == null)
                {
                    halt = 120;
                }
                else
                {
                    halt = Convert.ToInt32(obj);
                }
            }
            catch
            {
                halt = 120;
            }
            finally
            {
                baseKey.Close();
            }

            if (halt < 30 || halt >= 600)
                halt = 120;
            


            return halt;
        }

        /// <summary>
        /// Reads Edition, OutofTime and CardLeave from WinConfig, each 0 when missing. If any read
        /// or conversion throws, all three are reset to 0, discarding values already read, so every
        /// out parameter is assigned on every path.
        /// </summary>
        public static void GetValue(out int Edition, out int OutofTime, out int CardLeave)
        {
            Microsoft.Win32.RegistryKey baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, Environment.Is64BitOperatingSystem ? RegistryView.Registry64 : RegistryView.Registry32);
            try
            {
                RegistryKey key = baseKey.CreateSubKey(WinKey);

                object obj = key.GetValue("Edition");
                if (obj == null)
                {
                    Edition = 0;
                }
                else
                {
                    Edition = Convert.ToInt32(obj);
                }

                object obj1 = key.GetValue("OutofTime");
                if (obj1 == null)
                {
                    OutofTime = 0;
                }
                else
                {
                    OutofTime = Convert.ToInt32(obj1);
                }

                object obj2 = key.GetValue("CardLeave");
                key.Close();
                if (obj2 == null)
                {
                    CardLeave = 0;
                }
                else
                {
                    CardLeave = Convert.ToInt32(obj2);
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
                baseKey.Close();
            }

            return ;
        }
		#endregion
    }
}
