/*
 * Packs login details, a yyyyMMdd validity date and a 7×3 int table into a length-prefixed record
 * whose payload is XOR-checked and XOR-masked, and moves it and other data to and from a USB RFID
 * reader through RFIDReader calls. CardMem.ToBytes builds the record that Card.WriteFile stores in
 * the card's user file. Card.ReadFile reads it back, unmasks and checks it, and hands it to
 * CardMem.FromBytes. Card methods share one reader number and a NeedPower flag. The Alone, Reset,
 * BeepOK and M1 methods open and close the reader themselves; the rest leave that to the caller.
 */
using System;
using System.Linq;
using System.Text;

namespace CardLogonClientSerive
{
  /// <summary>
  /// Value type, so copies share the ValidTime array, and a default-constructed instance has it
  /// null. Build records with a constructor before CopyFrom or FromBytes write into the table.
  /// </summary>
  public struct CardMem
  {
    public int Len;//0:3数据长度
    public byte CardType;//4:1
    public string ConfigKey;
    public string UserName;
    public string Password;
    public string Domain;
    public string Server;
    /// <summary>
    /// ToBytes stores this as a uint, or 0 if it does not parse, and FromBytes turns it back into
    /// decimal text.
    /// </summary>
    public string ValidDate;
    public int[,] ValidTime;

    /// <summary>
    /// Copies the table entry by entry into this record's own array, so both arrays must already
    /// hold 7×3 entries.
    /// </summary>
    public void CopyFrom(CardMem cm)
    {
      Len = cm.Len;
      CardType = cm.CardType;
      ConfigKey = cm.ConfigKey;
      UserName = cm.UserName;
      Password = cm.Password;
      Domain = cm.Domain;
      Server = cm.Server;
      ValidDate = cm.ValidDate;
      for (int i = 0; i < 7; i++)
        for (int j = 0; j < 3; j++)
        {
          ValidTime[i, j] = cm.ValidTime[i, j];
        }
    }

    public CardMem(byte cardtype)
    {
      Len = 0;
      CardType = cardtype;
      ConfigKey = "";
      UserName = "";
      Password = "";
      Domain = "";
      Server = "";
      ValidDate = DateTime.Now.AddYears(10).ToString("yyyyMMdd");
      ValidTime = new int[7, 3];//0-周日  1-周1  2-周二  3-周3  4-周4  5-周五  6-周六
      int i, j;
      for (i = 0; i < 7; i++)
        for (j = 0; j < 3; j++)
        {
          ValidTime[i, j] = 0;
        }

    }

    /// <summary>
    /// Builds a card type 1 record with no server; ResetCard writes one of these.
    /// </summary>
    public CardMem(string configkey, string user, string pwd, string domain)
    {
      Len = 0;
      CardType = 1;
      ConfigKey = configkey;
      UserName = user;
      Password = pwd;
      Domain = domain;
      Server = "";
      ValidDate = DateTime.Now.AddYears(10).ToString("yyyyMMdd");
      ValidTime = new int[7, 3];
      int i, j;
      for (i = 0; i < 7; i++)
        for (j = 0; j < 3; j++)
        {
          ValidTime[i, j] = 0;
        }

    }

    /// <summary>
    /// Sets Len as a side effect. Layout: bytes 0–3 Len, 4 check, 5 CardType, 6–9 date, then the
    /// UTF-16 text, then 84 table bytes. Example: fields "a", "b", "c", "d", "" give 4 letters, 5
    /// separators and 8 trailer letters, which is 17 characters or 34 bytes, so Len = 34 + 94 =
    /// 128.
    /// </summary>
    public byte[] ToBytes()
    {

      StringBuilder sb = new StringBuilder();
      sb.Append(ConfigKey);
      // FromBytes splits on 0xFFFE and needs exactly six parts, so a field containing this
      // character makes the record unreadable.
      sb.Append((char)0xFFFE);
      sb.Append(UserName);
      sb.Append((char)0xFFFE);
      sb.Append(Password);
      sb.Append((char)0xFFFE);
      sb.Append(Domain);
      sb.Append((char)0xFFFE);
      sb.Append(Server);
      sb.Append((char)0xFFFE);
      sb.Append("YOWORFID");
      byte[] str = System.Text.Encoding.Unicode.GetBytes(sb.ToString());

      // The 10 header bytes (4 length, 1 check, 1 type, 4 date) plus the 84-byte table of 21
      // four-byte ints.
      Len = str.Length + 6 + 84 + 4;

      byte[] Data = new byte[Len];
      Array.Copy(BitConverter.GetBytes(Len), Data, 4);
      Data[5] = CardType;

      uint value;
      if (!uint.TryParse(ValidDate, out value))
        value = 0;
      Array.Copy(BitConverter.GetBytes(value), 0, Data, 6, 4);
      Array.Copy(str, 0, Data, 10, str.Length);

      int offset = str.Length + 10;
      for (int i = 0; i < 7; i++)
        for (int j = 0; j < 3; j++)
        {
          Array.Copy(BitConverter.GetBytes(ValidTime[i, j]), 0, Data, offset, 4);
          offset += 4;
        }

      // The check is the XOR of everything from the type byte to the end. The length prefix is
      // left out so ReadFile can read it unmasked, and the check byte stays plain so it can act as
      // the mask key.
      Data[4] = GetCheck(Data, 5, Len - 5);

      // Masking twice with the same byte restores the data. After unmasking, the XOR of the check
      // byte plus the payload is 0, which ReadFile tests. Example: payload 0x01, 0x02 gives check
      // 0x03 and is stored as 0x02, 0x01.
      Encode(Data, 5, Len - 5, Data[4]);
      return Data;
    }


    /// <summary>
    /// Expects the unmasked record from the check byte on, without the length prefix, as ReadFile
    /// supplies it. In the 128-byte example that is 124 bytes, of which 124 − 90 = 34 are text.
    /// Returns false when the text does not split into six parts, with type and date already
    /// overwritten.
    /// </summary>
    public bool FromBytes(byte[] Data)
    {

      int len = Data.Length;
      byte[] str = new byte[len - 84 - 2 - 4];
      CardType = Data[1];
      uint value = BitConverter.ToUInt32(Data, 2);
      ValidDate = value.ToString();
      Array.Copy(Data, 6, str, 0, str.Length);
      string s1 = System.Text.Encoding.Unicode.GetString(str);
      string[] sa = s1.Split((char)0xFFFE);
      if (sa.Length != 6)
        return false;

      ConfigKey = sa[0];
      UserName = sa[1];
      Password = sa[2];
      Domain = sa[3];
      Server = sa[4];

      int offset = 0;
      for (int i = 0; i < 7; i++)
        for (int j = 0; j < 3; j++)
        {
          // The table is the last 84 bytes, read row by row in the same order ToBytes wrote it.
          ValidTime[i, j] = BitConverter.ToInt32(Data, len - 84 + offset);
          offset += 4;
        }
      return true;
    }

    public static byte GetCheck(byte[] src, int from, int count)
    {
      byte chk = 0x00;

      for (int i = from; i < from + count; i++)
      {
        chk ^= src[i];
      }
      return chk;
    }

    public static void Encode(byte[] src, int from, int count, byte CHK)
    {
      for (int i = from; i < from + count; i++)
      {
        src[i] ^= CHK;
      }
    }
  }

  public class Card
  {
    private static int ReaderID = 1;

    /// <summary>
    /// When set, the next successful OpenReader switches the antenna off for 200 ms and on again,
    /// then clears the flag.
    /// </summary>
    public static bool NeedPower = false;

    public static bool OpenReader()
    {
      if (RFIDReader.YW_USBHIDInitial() > 0)
      {
        if (NeedPower)
        {
          RFIDReader.YW_AntennaStatus(ReaderID, false);
          System.Threading.Thread.Sleep(200);
          RFIDReader.YW_AntennaStatus(ReaderID, true);
          NeedPower = false;
        }

        return true;
      }
      else
        return false;
    }

    public static bool OpenReaderOnly()
    {
      if (RFIDReader.YW_USBHIDInitial() > 0)
        return true;
      else
        return false;
    }

    /// <summary>
    /// Opens and frees the connection itself; if it cannot open, nothing happens and nothing is
    /// reported.
    /// </summary>
    public static void BeepOK()
    {
      if (RFIDReader.YW_USBHIDInitial() > 0)
      {
        RFIDReader.YW_Buzzer(ReaderID, 2, 0, 1);
        RFIDReader.YW_USBHIDFree();
      }
    }

    //发信给LED，可以闪灯和鸣声
    public static void LED()
    {
      RFIDReader.YW_Led(ReaderID, 2, 1, 1, 2, 2);
    }

    /// <summary>
    /// Returns the first 8 of up to 30 buffer bytes as 16 hex digits. The call's result is not
    /// checked, so if it writes nothing the answer is sixteen zeros.
    /// </summary>
    public static string GetReaderSerial()
    {
      byte[] SN = new byte[30];
      RFIDReader.YW_GetReaderSerial(ReaderID, SN);
      StringBuilder sb = new StringBuilder();
      for (int i = 0; i < 8; i++)
      {
        sb.Append(SN[i].ToString("X2"));
      }
      return sb.ToString();
    }

    public static void CloseReader()
    {
      RFIDReader.YW_USBHIDFree();
    }

    //需要先打开读卡器USB连接，然后再调用该函数读秘钥
    public static string GetConfigKeyFromReader()
    {
      string key = "";
      byte[] configkey = new byte[17];

      // Memory at address 0 holds a byte count followed by the UTF-16 key, as SetConfigKeyToReader
      // writes it. A failed read leaves key empty.
      if (RFIDReader.YW_ReadReaderMemory(ReaderID, 0, 17, configkey) > 0)
      {

        byte l = configkey[0];
        // A key longer than 8 characters does not fit in the first 17 bytes: read all of it.
        if (l > 16)
        {
          configkey = new byte[1 + l];
          if (RFIDReader.YW_ReadReaderMemory(ReaderID, 0, 1 + l, configkey) <= 0)
            return key;
        }
        key = System.Text.Encoding.Unicode.GetString(configkey, 1, l);

      }

      return key;
    }

    //需要先打开读卡器USB连接，然后再调用该函数写秘钥
    public static bool SetConfigKeyToReader(string configkey)
    {
      // A 4-character key is 8 bytes, so 9 bytes starting with the count 8 are written. The
      // one-byte count stores lengths exactly only up to 127 characters.
      byte[] strkey = Encoding.Unicode.GetBytes(configkey);
      byte[] bytes = new byte[1 + strkey.Length];
      bytes[0] = (byte)strkey.Length;
      Array.Copy(strkey, 0, bytes, 1, strkey.Length);
      return RFIDReader.YW_WriteReaderMemory(ReaderID, 0, bytes.Length, bytes) > 0;

    }

    //返回余额单位是分
    public static bool GetBanlance(ref int Balance)
    {
      return RFIDReader.YW_EY5K_Balance(ReaderID, ref Balance) > 0;
    }


    public static bool AddValue(int Value)
    {

      return false;
    }

    public static string HexToStr(byte[] hexarr)
    {
      StringBuilder sb = new StringBuilder();
      if (hexarr == null)
        return "";
      foreach (byte b in hexarr)
      {
        sb.Append(b.ToString("X2"));
      }

      return sb.ToString();
    }

    /// <summary>
    /// mem is a copy, so the Len that ToBytes sets does not reach the caller.
    /// </summary>
    public static bool WriteFile(CardMem mem)
    {
      byte[] bytes = mem.ToBytes();
      return (RFIDReader.YW_EY5K_WriteUserFile(ReaderID, 0, 0, bytes.Length, bytes) > 0);
    }

    public static bool RequestCard(out string CardUID)
    {
      byte[] cardUID = new byte[8];
      bool ret = (RFIDReader.YW_EY5K_Request(ReaderID, cardUID) > 0);
      CardUID = HexToStr(cardUID);
      return ret;
    }

    public static bool RequestCardAlone(out string CardUID)
    {
      CardUID = "";
      if (!Card.OpenReader())
        return false;

      if (!RequestCard(out CardUID))
      {
        Card.CloseReader();
        return false;
      }
      else
      {
        Card.CloseReader();
        return true;
      }
    }



    //请先放卡！
    public static bool RequestM1Card(out string CardUID)
    {
      byte[] str = new byte[8];
      byte[] uid = new byte[18];//YW_RequestM1Card2要求18字节的帧
      CardUID = "";
      //检查设备连接
      if (!OpenReader())
        return false;

      //检查设备类型
      if (RFIDReader.YW_GetReaderNo(ReaderID, str) < 0)
      {
        CloseReader();
        return false;
      }

      // Only a negative YW_GetReaderNo result counted as failure above. The model text must
      // contain "YW-DL".
      string s = System.Text.Encoding.ASCII.GetString(str);
      if (!s.Contains("YW-DL"))
      {
        CloseReader();
        return false;
      }


      if (!GetNowCardNo(uid))
      {
        CloseReader();
        return false;
      }

      // Reads the first 8 bytes as a UInt64 and returns it in decimal form, unlike RequestCard's
      // hex; the other 10 frame bytes are ignored.
      ulong l = BitConverter.ToUInt64(uid, 0);
      CardUID = l.ToString();
      CloseReader();
      return true;
    }

    /// <summary>
    /// The registry CardType picks the search mode and request call: 1 and 2 have their own
    /// branches, and any other value, including the default 0, takes the last. uidLen is filled but
    /// unused.
    /// </summary>
    private static bool GetNowCardNo(byte[] UID)
    {
      short tagType = 0;
      byte[] SAK1 = new byte[5];
      byte uidLen = 0;
      int cardType = CardReg.GetCardType();

      if (cardType == 1)//中国身份证模式
      {
        if (RFIDReader.YW_SearchCardMode(ReaderID, 0x42) < 0)
          return false;

        if (RFIDReader.YW_ChinaIDV2_RequestCardNo(ReaderID, ref uidLen, UID) > 0)
        {
          return true;
        }
      }
      else
      if (cardType == 2)//15693标签
      {
        if (RFIDReader.YW_SearchCardMode(ReaderID, 0x31) < 0)//搜索15693模式
          return false;

        if (RFIDReader.YW_ISO15693_Inventory(ReaderID, UID, ref uidLen) > 0)
        {
          return true;
        }
      }
      else//M1
      {

        if (RFIDReader.YW_SearchCardMode(ReaderID, 0x41) < 0)
          return false;
        if (RFIDReader.YW_RequestAntiandSelect(ReaderID, 0x52, 1, ref tagType, SAK1, ref uidLen, UID) > 0)
        {

          return true;
        }
      }

      return false;

    }

    public static bool ClearEEP()
    {
      return (RFIDReader.YW_EEP_Clear(ReaderID) > 0);
    }

    public static bool AddToEEP(ulong UID)
    {
      return (RFIDReader.YW_EEP_Append(ReaderID, UID) > 0);
    }

    public static bool DelFromEEP(ulong UID)
    {
      return (RFIDReader.YW_EEP_Delete(ReaderID, UID) > 0);
    }

    public static bool ReadFileAlone(ref CardMem mem)
    {
      string UID = "";
      if (!OpenReader())
        return false;

      if (!RequestCard(out UID))
      {
        CloseReader();
        return false;
      }
      if (!ReadFile(ref mem))
      {
        CloseReader();
        return false;
      }
      else
      {
        CloseReader();
        return true;
      }

    }

    //读取卡内的文件数据，失败时需要重新放卡并且认证
    public static bool ReadFile(ref CardMem mem)
    {
      // Reads the 4-byte length first, then the remaining length − 4 bytes from file offset 4,
      // which begin at the check byte. For the 128-byte example the second read is 124 bytes.
      int readSize = 4;
      byte[] numarr = new byte[4];

      if (RFIDReader.YW_EY5K_ReadUserFile(ReaderID, 0, 0, 4, ref readSize, numarr) <= 0)
      {
        return false;
      }
      else
      {
        readSize = BitConverter.ToInt32(numarr, 0);
        // A blank or corrupt card gives a length too short to hold the check byte.
        if (readSize < 5)
          return false;
        byte[] data = new byte[readSize - 4];
        if (RFIDReader.YW_EY5K_ReadUserFile(ReaderID, 0, 4, readSize - 4, ref readSize, data) <= 0)
        {
          return false;
        }
        else
        {
          CardMem.Encode(data, 1, data.Length - 1, data[0]);

          // The XOR of the unmasked check byte and payload is 0 exactly when the stored check
          // still matches the data.
          if (CardMem.GetCheck(data, 0, data.Length) != 0)
            return false;
          if (!mem.FromBytes(data))
            return false;

          return true;
        }
      }
    }



    //清卡，把卡内信息重置为初始数据（初始化卡片）
    public static bool ResetCard()
    {
      string UID;
      bool r = false;
      if (!OpenReader())
        return false;

      if (!RequestCard(out UID))
      {
        CloseReader();
        return false;
      }

      // Writes a fixed default record over whatever the card held; the reader is closed whether or
      // not the write succeeds.
      CardMem mem = new CardMem("8888", "ZENLETEC", "zenletec", "zenletec");
      r = WriteFile(mem);
      CloseReader();
      return r;
    }
  }
}
