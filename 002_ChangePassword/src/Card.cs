/*
 * Drives a USB RFID reader through native RFIDReader calls and defines the byte layout of the
 * logon data kept on a card. Every reader call passes reader number 1. The "Alone" and M1 variants
 * open the reader, search for a card, do their work and close the reader again after a successful
 * open. RequestCard and ReadFile instead assume the caller has already opened the reader, and
 * ReadFile also assumes a card was found. CardMem turns its fields into a length-prefixed block
 * with an XOR check byte and an XOR mask, and parses the unmasked block back; ReadFile removes the
 * mask before handing the bytes to FromBytes.
 */
using System;
using System.Linq;
using System.Text;

namespace ChangePassword
{
    public class Card
    {
        /// <summary>
        /// Every native call in this class passes this same reader number.
        /// </summary>
        private static int ReaderID = 1;

        /// <summary>
        /// 打开读卡器
        /// </summary>
        /// <returns></returns>
        public static bool OpenReader()
        {
            // Only a positive result from initialisation counts as success. The antenna is then
            // switched off and back on before the reader is reported as open.
            if (RFIDReader.YW_USBHIDInitial() > 0)
            {
                RFIDReader.YW_AntennaStatus(ReaderID, false);
                RFIDReader.YW_AntennaStatus(ReaderID, true);
                return true;
            }
            return false;
        }

        /// <summary>
        /// 用于获取读写器的序列号
        /// </summary>
        /// <returns></returns>
        public static string GetReaderSerial()
        {
            // The buffer holds 30 bytes, but only the first 8 are formatted, which gives a
            // 16-digit upper-case hex string.
            byte[] readerserial = new byte[30];
            RFIDReader.YW_GetReaderSerial(ReaderID, readerserial);

            StringBuilder sb = new StringBuilder();

            for (int index = 0; index < 8; index++)
            {
                sb.Append(readerserial[index].ToString("X2"));
            }

            return sb.ToString();
        }

        /// <summary>
        /// 关闭读卡器
        /// </summary>
        public static void CloseReader()
        {
            RFIDReader.YW_USBHIDFree();
        }

        /// <summary>
        /// 从卡内固化区读取读卡器的配置信息 此函数失败 不影响使用
        /// </summary>
        /// <returns></returns>
        public static string GetConfigKeyFromReader()
        {
            string key = "";
            byte[] str = new byte[17];
            // The first read fetches 17 bytes: one length byte plus room for 8 UTF-16 characters,
            // since sizeof(char) is 2.
            if (RFIDReader.YW_ReadReaderMemory(ReaderID, 0x00, sizeof(char) * 8 + 1, str) > 0)
            {
                // The first byte holds the key's byte count, as written by SetConfigKeyToReader.
                // For the key "AB" it is 4, and bytes 1 to 4 hold the text.
                byte count = str[0];
                // 超过8个字符的配置信息不在前17字节内，按存储的长度整段读取
                if (count > sizeof(char) * 8)
                {
                    str = new byte[count + 1];
                    if (RFIDReader.YW_ReadReaderMemory(ReaderID, 0x00, count + 1, str) <= 0)
                        return key;
                }
                // Decodes exactly count bytes after the length byte, so a count of 0 yields an
                // empty string. A failed first read also leaves the empty string.
                key = System.Text.Encoding.Unicode.GetString(str, 1, count);
            }
            return key;
        }

        /// <summary>
        /// 将配置信息写入卡内固化区
        /// </summary>
        /// <param name="configkey"></param>
        /// <returns></returns>
        public static bool SetConfigKeyToReader(string configkey)
        {
            // The layout is one length byte followed by the UTF-16LE bytes. Because the length
            // fits in one byte, the prefix is correct only for keys of up to 127 characters (254
            // bytes).
            byte[] keybyte = System.Text.Encoding.Unicode.GetBytes(configkey);
            byte[] bytes = new byte[keybyte.Length + 1];
            bytes[0] = (byte)keybyte.Length;
            Array.Copy(keybyte, 0, bytes, 1, keybyte.Length);
            return RFIDReader.YW_WriteReaderMemory(ReaderID, 0x00, bytes.Length, bytes) > 0;
        }

        /// <summary>
        /// 读取卡内的余额
        /// </summary>
        /// <param name="Balance"></param>
        /// <returns></returns>
        public static bool GetBanlance(ref int Balance)
        {
            // Balance is written by the native call through ref. Only a positive return counts as
            // success.
            int retval = RFIDReader.YW_EY5K_Balance(ReaderID, ref Balance);
            return retval > 0;
        }

        /// <summary>
        /// 增加金额
        /// </summary>
        /// <param name="Value"></param>
        /// <returns></returns>
        public static bool AddValue(int Value)
        {
            return false;
        }

        /// <summary>
        /// Hex转换
        /// </summary>
        /// <param name="hexarr"></param>
        /// <returns></returns>
        public static string HexToStr(byte[] hexarr)
        {
            // Each byte becomes two upper-case hex digits, so {0x0A, 0xFF} gives "0AFF". Null
            // gives an empty string.
            StringBuilder sb = new StringBuilder();
            if (hexarr == null)
                return "";
            foreach (byte hex in hexarr)
                sb.Append(hex.ToString("X2"));
            return sb.ToString();
        }

        /// <summary>
        /// 往卡内写入数据
        /// </summary>
        /// <param name="mem"></param>
        /// <returns></returns>
        public static bool WriteFile(CardMem mem)
        {
            return false;
        }

        /// <summary>
        /// 搜索卡
        /// </summary>
        /// <param name="CardUID"></param>
        /// <returns></returns>
        public static bool RequestCard(out string CardUID)
        {
            // The UID buffer is 8 bytes, so CardUID is always 16 hex digits. It is set from the
            // buffer even when the request fails.
            byte[] uid = new byte[8];
            bool success = RFIDReader.YW_EY5K_Request(ReaderID, uid) > 0;
            CardUID = HexToStr(uid);
            return success;
        }

        /// <summary>
        /// 搜索卡
        /// </summary>
        /// <param name="CardUID"></param>
        /// <returns></returns>
        public static bool RequestCardAlone(out string CardUID)
        {
            CardUID = "";
            // Opens the reader, searches and closes it in one call. Every exit after a successful
            // open closes the reader again.
            if (!OpenReader())
                return false;
            if (!RequestCard(out CardUID))
            {
                CloseReader();
                return false;
            }
            CloseReader();
            return true;
        }

        /// <summary>
        /// 搜索卡
        /// </summary>
        /// <param name="CardUID"></param>
        /// <returns></returns>
        public static bool RequestM1Card(out string CardUID)
        {
            byte[] PICCStyle = new byte[8];
            byte[] UID = new byte[8];
            CardUID = "";

            if (!OpenReader())
                return false;

            // Sets the search mode before querying the reader type. GetNowCardNo sets the mode
            // again itself.
            RFIDReader.YW_SearchCardMode(ReaderID, 0x41);
            if (RFIDReader.YW_GetReaderNo(ReaderID, PICCStyle) < 0)
            {
                CloseReader();
                return false;
            }

            // The 8 reported bytes are read as ASCII and must contain the expected model prefix.
            // Otherwise the reader is closed and the search fails.
            string pinccstr = System.Text.Encoding.ASCII.GetString(PICCStyle);
            if (!pinccstr.Contains("YW-DL"))
            {
                CloseReader();
                return false;
            }

            if (!GetNowCardNo(UID))
            {
                CloseReader();
                return false;
            }
            // The 8 UID bytes are read as a little-endian unsigned 64-bit number and returned in
            // decimal, so bytes 01 00 00 00 00 00 00 00 give "1". This is a different form from
            // the hex string that RequestCard returns.
            ulong UID_INT = BitConverter.ToUInt64(UID, 0);
            CardUID = UID_INT.ToString();

            // The card is halted after its number is read and before the reader is closed.
            RFIDReader.YW_CardHalt(ReaderID);

            CloseReader();
            return true;
        }

        /// <summary>
        /// 搜索14443A和15693卡
        /// </summary>
        /// <param name="UID"></param>
        /// <returns></returns>
        private static bool GetNowCardNo(byte[] UID)
        {
            // The tag type, ATQA and size outputs are filled by the native call but never used;
            // only UID is kept.
            short nTagType = 0x00;
            byte[] bAtqA = new byte[5]; byte bSnr = 0x00;
            if (RFIDReader.YW_SearchCardMode(ReaderID, 0x41) < 0)
                return false;
            if (RFIDReader.YW_RequestAntiandSelect(ReaderID, 0x26, 0x01, ref nTagType, bAtqA, ref bSnr, UID) > 0) //先搜寻ISO14443A协议的标签
                return true;

            // Falls back to ISO 15693 only when the 14443A search found no tag. The mode has to be
            // switched before the inventory call.
            if (RFIDReader.YW_SearchCardMode(ReaderID, 0x31) < 0)
                return false;
            if (RFIDReader.YW_ISO15693_Inventory(ReaderID, UID, ref bSnr) > 0) //搜索15693标准标签
                return true;
            return false;

        }

        /// <summary>
        /// 读取卡内数据 读写器请在此时拿开
        /// </summary>
        /// <param name="mem"></param>
        /// <returns></returns>
        public static bool ReadFileAlone(ref CardMem mem)
        {
            string CardUID = "";

            if (!OpenReader())
                return false;

            if (!RequestCard(out CardUID))
            {
                CloseReader();
                return false;
            }

            if (!ReadFile(ref mem))
            {
                CloseReader();
                return false;
            }

            CloseReader();
            return true;
        }

        /// <summary>
        /// 读取卡内数据 以外部已搜索过卡为前提
        /// </summary>
        /// <param name="mem"></param>
        /// <returns></returns>
        public static bool ReadFile(ref CardMem mem)
        {
            // The card file matches CardMem.ToBytes: a 4-byte little-endian total length, then the
            // check byte and the masked payload.
            int len = 4;
            byte[] lenbytes = new byte[4];
            if (RFIDReader.YW_EY5K_ReadUserFile(ReaderID, 0, 0, 4, ref len, lenbytes) <= 0)
                return false;
            // len now holds the total length written by ToBytes, which counts the 4 length bytes
            // themselves.
            len = BitConverter.ToInt32(lenbytes, 0);
            if (len < 5) //空卡或坏卡，长度放不下校验位
                return false;
            // Reads the rest of the file from offset 4, so rdata[0] is the check byte and
            // rdata[1..] is the masked payload.
            byte[] rdata = new byte[len - 4];
            if (RFIDReader.YW_EY5K_ReadUserFile(ReaderID, 0, 4, len - 4, ref len, rdata) <= 0)
                return false;
            // Unmasks using the check byte alone, which reverses ToBytes when it was called with
            // chk 0. The check byte itself is left as it is.
            CardMem.Encode(rdata, 1, rdata.Length - 1, rdata[0]);

            // The check byte equals the XOR of the unmasked payload, so the XOR over the check
            // byte and payload together is 0 for intact data. For a check byte of 0x5A and a
            // payload XOR of 0x5A, the result is 0.
            if (CardMem.GetCheck(rdata, 0, rdata.Length) != 0)
                return false;

            // FromBytes expects exactly this buffer: the check byte at 0, the card type at 1 and
            // the date at 2.
            if (!mem.FromBytes(rdata))
                return false;
            return true;
        }

        /// <summary>
        /// 重置卡的数据
        /// </summary>
        /// <returns></returns>
        public static bool ResetCard()
        {
            string CardUID;
            bool result = false;
            if (!OpenReader())
                return false;

            if (!RequestCard(out CardUID))
            {
                CloseReader();
                return false;
            }

            // Builds a local-logon card (type 2) with fixed key, user, password and domain values.
            CardMem cm = new CardMem("8888", "ZENLETEC", "zenletec", "zenletec");
            result = WriteFile(cm);
            CloseReader();

            return result;
        }

    }

    /// <summary>
    /// 卡内部文件存储结构
    /// 复位卡时需要。
    /// </summary>
    public struct CardMem
    {
        /// <summary>
        /// Set by ToBytes to the full block size, including these 4 bytes.
        /// </summary>
        public int Len;//总长度
        public byte CardType;
        public string ConfigKey;    //unicode
        public string UserName;		//unicode
        public string Password;		//unicode
        public string Domain;		//unicode
        public string Server;       //unicode
        /// <summary>
        /// Kept as yyyyMMdd digits. ToBytes stores it as an unsigned number, and FromBytes turns
        /// that number back into its decimal text.
        /// </summary>
        public string ValidDate;
        /*
        字符串 yyyyMMdd
        */

        public int[,] ValidTime;

        /*时段控制
            共7天 每天3段
        */

        public CardMem(byte cardtype)
        {
            Len = 0;
            CardType = cardtype;
            ConfigKey = "";
            UserName = "";
            Password = "";
            Domain = "";
            Server = "";
            // Both constructors set validity to ten years from the current local date, and every
            // one of the 21 time slots to 5947.
            ValidDate = DateTime.Now.AddYears(10).ToString("yyyyMMdd");

            ValidTime = new int[7, 3];
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    ValidTime[i, j] = 5947;
                }
            }
        }

        /// <summary>
        /// 本地登录卡
        /// </summary>
        public CardMem(string configkey, string user, string pwd, string domain)
        {
            Len = 0;
            // Type 2 marks cards built by this constructor; the other constructor takes the type
            // as given.
            CardType = 2; 
            ConfigKey = configkey;
            UserName = user;
            Password = pwd;
            Domain = domain;
            Server = "";
            ValidDate = DateTime.Now.AddYears(10).ToString("yyyyMMdd");

            ValidTime = new int[7, 3];
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    ValidTime[i, j] = 5947;
                }
            }
        }

        /// <summary>
        /// 转换成存储于卡的字节
        /// </summary>
        /// <returns></returns>
        public byte[] ToBytes(byte chk)
        {
            // The fields are joined by U+FFFE separators and followed by a fixed 8-character
            // trailer, so parsing yields exactly 6 parts. A field that itself contains U+FFFE
            // would change that count.
            StringBuilder sb = new StringBuilder();
            sb.Append(ConfigKey);
            sb.Append('\xFFFE');
            sb.Append(UserName);
            sb.Append('\xFFFE');
            sb.Append(Password);
            sb.Append('\xFFFE');
            sb.Append(Domain);
            sb.Append('\xFFFE');
            sb.Append(Server);
            sb.Append('\xFFFE');
            sb.Append("YOWORFID");
            byte[] tmp = System.Text.Encoding.Unicode.GetBytes(sb.ToString());
            // Len is 4 length bytes, 1 check byte, 1 type byte and 4 date bytes, plus the string
            // bytes and 21 four-byte time slots (84). With every field empty there are 5
            // separators plus 8 trailer characters, which is 26 string bytes and a Len of 120.
            Len = tmp.Length + 6 + 84 + 4; //头长度+ 有效期 + 时段 + 校验位
            byte[] totalbytes = new byte[Len];
            Array.Copy(BitConverter.GetBytes(Len), totalbytes, 4);
            // Byte 4 is left for the check byte, which is filled in after everything else is laid
            // out.
            totalbytes[5] = CardType;
            uint date;
            // A date that does not parse as digits is stored as 0.
            if (!UInt32.TryParse(ValidDate, out date))
                date = 0;
            Array.Copy(BitConverter.GetBytes(date), 0, totalbytes, 6, 4);
            Array.Copy(tmp, 0, totalbytes, 10, tmp.Length);
            int index = tmp.Length + 10;
            // Time slots are written day by day, three per day, right after the strings.
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    Array.Copy(BitConverter.GetBytes(ValidTime[i, j]), 0, totalbytes, index, 4);
                    index += 4;
                }
            }
            // The check byte is the XOR of bytes 5 to the end, taken before masking.
            totalbytes[4] = GetCheck(totalbytes, 5, Len - 5);
            // Masks bytes 5 onward with check ^ chk. The length and the check byte stay unmasked,
            // so a reader can rebuild the key from the check byte and the same chk.
            Encode(totalbytes, 5, Len - 5, (byte)(totalbytes[4] ^ chk));
            return totalbytes;
        }

        public bool DecodeAllBytes(byte[] Data, byte chk)
        {
            if (Data == null)
                return false;
            // Drops the 4 length bytes so the buffer matches what ReadFile passes to FromBytes.
            // Data must hold at least 5 bytes.
            int len = Data.Length - 4;
            byte[] DecodeData = new byte[len];
            Array.Copy(Data, 4, DecodeData, 0, len);
            // The check byte is read before unmasking because Encode below also XORs index 0.
            // FromBytes never reads index 0, so that change does not affect the parse.
            byte readchk = DecodeData[0];
            Encode(DecodeData, 0, len, (byte)(readchk ^ chk));
            // The XOR recomputed over the unmasked payload must equal the stored check byte.
            byte calchk = GetCheck(DecodeData, 1, len - 1);
            if (readchk != calchk)
                return false;
            return FromBytes(DecodeData);
        }
        /// <summary>
        /// 从解码后的卡数据还原各字段
        /// </summary>
        /// <param name="Data"></param>
        /// <returns></returns>
        public bool FromBytes(byte[] Data)
        {
            int total = Data.Length;

            // The string area is the total minus the 84 time bytes, minus 2 for the check and type
            // bytes, minus 4 for the date. Data shorter than 90 bytes makes the size negative and
            // throws.
            byte[] tmp = new byte[total - 84 - 2 - 4];
            CardType = Data[1];
            uint date = BitConverter.ToUInt32(Data, 2);
            ValidDate = date.ToString();
            Array.Copy(Data, 6, tmp, 0, tmp.Length);
            string str = System.Text.Encoding.Unicode.GetString(tmp);
            string[] strs = str.Split('\xFFFE');
            // Requires exactly five fields plus the trailer. Any other count rejects the data,
            // although CardType and ValidDate have already been overwritten by then.
            if (strs.Length != 6)
                return false;

            ConfigKey = strs[0];
            UserName = strs[1];
            Password = strs[2];
            Domain = strs[3];
            Server = strs[4];

            int index = 0;
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // The time slots are the last 84 bytes, read in the order ToBytes wrote them.
                    // ValidTime must already be a 7-by-3 array, as both constructors create.
                    ValidTime[i, j] = BitConverter.ToInt32(Data, total - 84 + index);
                    index += 4;
                }
            }

            return true;
        }

        /// <summary>
        /// 取校验字节
        /// </summary>
        /// <param name="src"></param>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <returns></returns>
        public static byte GetCheck(byte[] src, int from, int count)
        {
            // XORs count bytes starting at from. XOR-ing a block that already includes its own
            // check byte gives 0.
            byte result = 0x00;
            for (int i = from; i < from + count; i++)
            {
                result ^= src[i];
            }
            return result;
        }

        /// <summary>
        /// 编码解码
        /// </summary>
        /// <param name="src"></param>
        /// <param name="from"></param>
        /// <param name="count"></param>
        /// <param name="CHK"></param>
        /// <returns></returns>
        public static void Encode(byte[] src, int from, int count, byte CHK)
        {
            // XOR with a single key undoes itself, so the same call both masks and unmasks.
            for (int i = from; i < from + count; i++)
            {
                src[i] = (byte)(src[i] ^ CHK);
            }
        }

        public byte GetCardUIDCheck(string cardno)
        {
            // XORs the 4 little-endian bytes of the card number parsed as a uint. "16909060"
            // (0x01020304) gives 01^02^03^04 = 0x04, while a number that does not parse or is too
            // large gives 0.
            byte chk = 0x00;
            string tmp = cardno;
            uint cnduint = 0;
            if (UInt32.TryParse(tmp, out cnduint))
            {
                byte[] CNDbytes = BitConverter.GetBytes(cnduint);
                foreach (byte b in CNDbytes)
                    chk = (byte)(chk ^ b);
            }
            return chk;
        }
    }
}
