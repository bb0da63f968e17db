/*
 * Turns a card record into a length-prefixed, checksummed, XOR-masked byte block and reads it
 * back. ToBytes writes, in order, a 4-byte length, a check byte, the card type, a 4-byte date
 * number, the five text fields as UTF-16 joined by the 0xFFFE char with a trailing marker, and
 * then 21 four-byte time slots. DecodeAllBytes removes the mask with the same chk, verifies the
 * check byte and passes the rest to FromBytes. GetCheck and Encode are the XOR helpers used on
 * both sides, and FromBytes relies on ValidTime already being the 7×3 array the constructors
 * allocate.
 */
using System;
using System.Linq;
using System.Text;
namespace ClientConfig
{
    #region 存储器结构体定义
    public struct CardMem
    {
        /// <summary>
        /// Total byte length of the block last built by ToBytes; only ToBytes sets it.
        /// </summary>
        public int Len;
        public byte CardType; //卡类型，常规卡、配置卡、加密卡
        public String ConfigKey;
        public String UserName; //持卡者的名字
        public String Password;//该卡关联的用户的登录密码
        public String Domain;
        public String Server;
        public String ValidDate;//卡有效期的结束日期，在此日期以后将会拒绝该卡登录
        public int[,] ValidTime; //有效的星期几及时间，一星期共7天，每天分成早中晚3部分
        /// <summary>
        /// Builds an empty card of the given type that expires ten years from now in local time,
        /// with all 21 time slots set to the same constant.
        /// </summary>
        public CardMem(byte cardtype)
        {
            Len = 0;
            CardType = cardtype;
            ConfigKey = "";
            UserName = "";
            Password = "";
            Domain = "";
            Server = "";
            // Kept as an 8-digit yyyyMMdd string so that ToBytes can parse it as a decimal number.
            ValidDate = DateTime.Now.AddYears(10).ToString("yyyyMMdd");
            ValidTime = new int[7, 3];
            for (int i = 0; i < 7; i++)
                for (int j = 0; j < 3; j++)
                    ValidTime[i, j] = 0x000173B;
        }
        /// <summary>
        /// Builds a type-2 card with the given key and credentials; Server stays empty and the date
        /// and time slots get the same defaults as the other constructor.
        /// </summary>
        public CardMem(String configkey, String user, String pwd, String domain)
        {
            Len = 0;
            CardType = 2;
            ConfigKey = configkey;
            UserName = user;
            Password = pwd;
            Domain = domain;
            Server = "";
            ValidDate = DateTime.Now.AddYears(10).ToString("yyyyMMdd");
            ValidTime = new int[7, 3];
            for (int i = 0; i < 7; i++)
                for (int j = 0; j < 3; j++)
                    ValidTime[i, j] = 0x000173B;
        }
        /// <summary>
        /// Layout: bytes 0-3 hold the length, byte 4 the check byte, byte 5 the type, bytes 6-9 the
        /// date, then the text, then 84 bytes of slots. The check byte is the XOR of bytes 5 to the
        /// end before masking, and those bytes are then XORed with check^chk. Bytes 0-4 stay plain
        /// so that a reader can find the length and the check byte.
        /// </summary>
        public byte[] ToBytes(byte chk)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(ConfigKey);
            // FromBytes splits on this separator and expects exactly six parts, so a field that
            // contains this char makes the block unreadable.
            sb.Append((char)0xfffe);
            sb.Append(UserName);
            sb.Append((char)0xfffe);
            sb.Append(Password);
            sb.Append((char)0xfffe);
            sb.Append(Domain);
            sb.Append((char)0xfffe);
            sb.Append(Server);
            sb.Append((char)0xfffe);
            // The trailing marker becomes the sixth part after splitting and is not read back into
            // any field.
            sb.Append("MIREVIK");
            var content = Encoding.Unicode.GetBytes(sb.ToString()); //内容
            // The 94 extra bytes are 6 header bytes after the length, 84 for the slots (7 days × 3
            // × 4 bytes) and the 4-byte length. Example: with all five fields empty there are 5
            // separators and 7 marker chars, 12 UTF-16 chars or 24 bytes, so len1 = 24 + 94 = 118.
            var len1 = content.Length + 6 + 84 + 4;
            Len = len1;
            var data = new byte[len1];
            Array.Copy(BitConverter.GetBytes(len1), data, 4);
            data[5] = CardType;
            uint vd = 0;
            // A date that is not a plain unsigned decimal number is stored as 0, and FromBytes
            // then returns it as the string "0".
            if (!uint.TryParse(ValidDate, out vd))
                vd = 0;
            Array.Copy(BitConverter.GetBytes(vd), 0, data, 6, 4); //有效期
            Array.Copy(content, 0, data, 10, content.Length); //从第10位开始复制字符串数据
            var index = content.Length + 10;
            for (int i = 0; i < 7; i++) //对7天进行循环
            {
                for (int j = 0; j < 3; j++) //对每天进行循环
                {
                    Array.Copy(BitConverter.GetBytes(ValidTime[i, j]), 0, data, index, 4);
                    index += 4;
                }
            }
            // The checksum must be taken before Encode masks the same range, because the decoder
            // checks the unmasked bytes.
            data[4] = GetCheck(data, 5, Len - 5); //第四位
            Encode(data, 5, Len - 5, (byte)(data[4] ^ chk));
            return data;
        }

        /// <summary>
        /// Expects a full ToBytes block and the same chk. Dropping the 4 length bytes makes
        /// data2[0] the check byte, and the mask key is check^chk. Returns false for null input or
        /// a checksum mismatch, otherwise the result of FromBytes.
        /// </summary>
        public bool DecodeAllBytes(byte[] Data, byte chk)
        {
            if (Data == null)
                return false;
            int len2 = Data.Length - 4;
            var data2 = new byte[len2];
            Array.Copy(Data, 4, data2, 0, len2);
            var codebyte = data2[0];
            // Index 0 is XORed as well, but codebyte was saved first and only the bytes from index
            // 1 on are used afterwards.
            Encode(data2, 0, len2, (byte)(codebyte ^ chk)); //编码还原
            var ckb = GetCheck(data2, 1, len2 - 1);//校验
            if (codebyte != ckb)
            {
                return false;
                //校验失败。
            }
            else
                return FromBytes(data2); //从字节转成数据结构
        }
        /// <summary>
        /// Takes an unmasked block without its length prefix: byte 1 is the type, bytes 2-5 the
        /// date, then text up to the last 84 bytes, which hold the slots. The text length is
        /// Data.Length - 90, which matches the content length in ToBytes. CardType and ValidDate
        /// are set before the field count is checked, so a false return can leave them changed.
        /// </summary>
        public bool FromBytes(byte[] Data)
        {
            var len2 = Data.Length;
            var data2 = new byte[len2 - 84 - 2 - 4];
            CardType = Data[1];
            var v = BitConverter.ToUInt32(Data, 2);
            ValidDate = v.ToString();
            Array.Copy(Data, 6, data2, 0, data2.Length); //将字节转成Unicode字符串
            var str = Encoding.Unicode.GetString(data2);
            //提取各字段内容
            var content = str.Split((char)0xfffe);
            if (content.Length != 6)
                return false;
            ConfigKey = content[0];
            UserName = content[1];
            Password = content[2];
            Domain = content[3];
            Server = content[4];
            //提取时间信息
            var index = 0;
            for (int i = 0; i < 7; i++)
            {
                for (int j = 0; j < 3; j++)
                {
                    // Writes into the existing ValidTime array, so it must already be allocated as
                    // the constructors do.
                    ValidTime[i, j] = BitConverter.ToInt32(Data, len2 - 84 + index);
                    index += 4;
                }
            }
            return true;
        }
        /// <summary>
        /// XOR of count bytes starting at from; a count of 0 gives 0.
        /// </summary>
        public static byte GetCheck(byte[] src, int from, int count)
        {
            byte b = 0;
            for (int i = from; i < from + count; i++)
            {
                b = (byte)(src[i] ^ b);
            }
            return b;
        }
        /// <summary>
        /// XORs each byte in place with CHK. Running it twice with the same key restores the input,
        /// which is how DecodeAllBytes reverses ToBytes.
        /// </summary>
        public static void Encode(byte[] src, int from, int count, byte CHK)
        {
            for (int i = from; i < from + count; i++)
            {
                src[i] = (byte)(src[i] ^ CHK);
            }
        }
        /// <summary>
        /// XOR of the four little-endian bytes of the card number parsed as a decimal uint, or 0 if
        /// it does not parse. Example: "258" = 0x102 gives bytes 02 01 00 00, so the result is 3.
        /// </summary>
        public byte GetCardUIDCheck(string cardno)
        {
            byte bt = 0;
            var s1 = cardno;
            uint cardid = 0;
            if (uint.TryParse(s1, out cardid))
            {
                var bytes = BitConverter.GetBytes(cardid);
                foreach (var b in bytes)
                {
                    bt ^= b;
                }
            }
            return bt;
        }
    }
    #endregion
}
