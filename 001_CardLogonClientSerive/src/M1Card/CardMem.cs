/*
 * Holds a second card record with the same byte layout as CardLogonClientSerive.CardMem, but its
 * login constructor sets card type 2. ToBytes and DecodeAllBytes take an extra byte chk that is
 * XOR-ed into the mask key, so unmasking uses the same chk that masked. DecodeAllBytes accepts the
 * full length-prefixed ToBytes output, strips the prefix, unmasks, compares the XOR check and
 * passes the rest to FromBytes.
 */
using System;
using System.Linq;
using System.Text;

namespace CardLogonClientSerive.M1Card
{
  public struct CardMem
  {
    public int Len;//0:3数据长度
    public byte CardType;//4:1
    public string ConfigKey;
    public string UserName;
    public string Password;
    public string Domain;
    public string Server;
    public string ValidDate;
    public int[,] ValidTime;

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
    /// Same defaults as the other CardMem's login constructor, except for card type 2.
    /// </summary>
    public CardMem(string configkey, string user, string pwd, string domain)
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
      int i, j;
      for (i = 0; i < 7; i++)
        for (j = 0; j < 3; j++)
        {
          ValidTime[i, j] = 0;
        }

    }

    /// <summary>
    /// Example: a check byte of 0x5A and chk 0x0F mask the payload with 0x55, while byte 4 still
    /// holds the plain 0x5A.
    /// </summary>
    public byte[] ToBytes(byte chk)
    {

      StringBuilder sb = new StringBuilder();
      sb.Append(ConfigKey);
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

      Data[4] = GetCheck(Data, 5, Len - 5);

      Encode(Data, 5, Len - 5, (byte)(Data[4] ^ chk));
      return Data;
    }


    /// <summary>
    /// Xor1 is the plain check byte, and XOR with Xor1 ^ chk restores the payload: 0x5A ^ 0x0F =
    /// 0x55 in the ToBytes example. Index 0 is XOR-ed too and becomes chk, which FromBytes never
    /// reads. The check over index 1 onward must then equal Xor1.
    /// </summary>
    public bool DecodeAllBytes(byte[] Data, byte chk)
    {
      lg.Add("DecodeAllBytes length=" + (Data == null ? 0 : Data.Length));
      if (Data == null)
        return false;

      // The 4-byte length prefix is dropped unread, so the record length comes from Data.Length
      // alone.
      int oldlen = Data.Length - 4;
      byte[] olddata = new byte[oldlen];
      Array.Copy(Data, 4, olddata, 0, oldlen);
      byte Xor1 = olddata[0];
      Encode(olddata, 0, oldlen, (byte)(Xor1 ^ chk));
      byte Xor2 = GetCheck(olddata, 1, oldlen - 1);
      if (Xor1 != Xor2)
        return false;

      return FromBytes(olddata);
    }

    /// <summary>
    /// Parses like the other CardMem: index 1 type, 2–5 date, text up to the last 84 bytes, and six
    /// 0xFFFE-separated parts required. ValidTime must already be allocated.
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
          ValidTime[i, j] = BitConverter.ToInt32(Data, len - 84 + offset);
          lg.Add(string.Format("ValidTime From Decode,i={0},j={1},value={2}", i, j, ValidTime[i, j]));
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
}
