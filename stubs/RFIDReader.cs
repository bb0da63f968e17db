// Stand-in for the USB card reader's vendor library (a device that cannot be had here).
// It keeps the reader's state in the folder "reader" beside the exe: a card lies on the reader
// while reader/card holds its number (decimal UInt64); reader/eeprom is the reader's card list,
// one number a line; reader/events gets a line for each beep and LED signal.
// Members that no job reaches (user file, balance, reader memory) answer the failure code -1.
using System;
using System.IO;
using System.Linq;

public class RFIDReader
{
    static string Dir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "reader");

    static string StateFile(string name)
    {
        Directory.CreateDirectory(Dir);
        return Path.Combine(Dir, name);
    }

    static int CardOnReader(byte[] UID)
    {
        string file = StateFile("card");
        ulong cardno;
        if (!File.Exists(file) || !UInt64.TryParse(File.ReadAllText(file).Trim(), out cardno))
            return -1;
        Array.Copy(BitConverter.GetBytes(cardno), UID, 8);
        return 1;
    }

    static void Event(string line)
    {
        File.AppendAllText(StateFile("events"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + line + Environment.NewLine);
    }

    public static int YW_USBHIDInitial() { return 1; }
    public static int YW_USBHIDFree() { return 1; }
    public static int YW_AntennaStatus(int ReaderID, bool Status) { return 1; }
    public static int YW_SearchCardMode(int ReaderID, int Mode) { return 1; }
    public static int YW_CardHalt(int ReaderID) { return 1; }

    public static int YW_GetReaderNo(int ReaderID, byte[] ReaderNo)
    {
        byte[] name = System.Text.Encoding.ASCII.GetBytes("YW-DL");
        Array.Copy(name, ReaderNo, Math.Min(name.Length, ReaderNo.Length));
        return 1;
    }

    public static int YW_GetReaderSerial(int ReaderID, byte[] ReaderSerial)
    {
        return -1;
    }

    public static int YW_RequestAntiandSelect(int ReaderID, int SearchMode, int MultiTag, ref short TagType, byte[] Sak, ref byte UIDLen, byte[] UID)
    {
        UIDLen = 8;
        return CardOnReader(UID);
    }

    public static int YW_ISO15693_Inventory(int ReaderID, byte[] UID, ref byte UIDLen)
    {
        UIDLen = 8;
        return CardOnReader(UID);
    }

    public static int YW_ChinaIDV2_RequestCardNo(int ReaderID, ref byte UIDLen, byte[] UID)
    {
        UIDLen = 8;
        return CardOnReader(UID);
    }

    public static int YW_EY5K_Request(int ReaderID, byte[] UID)
    {
        return CardOnReader(UID);
    }

    public static int YW_Buzzer(int ReaderID, int Time_ON, int Time_OFF, int Cycle)
    {
        Event(string.Format("buzzer {0} {1} {2}", Time_ON, Time_OFF, Cycle));
        return 1;
    }

    public static int YW_Led(int ReaderID, int LEDIndex, int Time_ON, int Time_OFF, int Cycle, int LedIndexOn)
    {
        Event(string.Format("led {0} {1} {2} {3} {4}", LEDIndex, Time_ON, Time_OFF, Cycle, LedIndexOn));
        return 1;
    }

    public static int YW_EEP_Clear(int ReaderID)
    {
        File.WriteAllText(StateFile("eeprom"), "");
        return 1;
    }

    public static int YW_EEP_Append(int ReaderID, ulong UID)
    {
        File.AppendAllText(StateFile("eeprom"), UID + Environment.NewLine);
        return 1;
    }

    public static int YW_EEP_Delete(int ReaderID, ulong UID)
    {
        string file = StateFile("eeprom");
        string[] cards = File.Exists(file) ? File.ReadAllLines(file) : new string[0];
        if (!cards.Contains(UID.ToString()))
            return -1;
        File.WriteAllLines(file, cards.Where(c => c != UID.ToString()));
        return 1;
    }

    public static int YW_ReadReaderMemory(int ReaderID, int StartAddress, int MemLen, byte[] Data) { return -1; }
    public static int YW_WriteReaderMemory(int ReaderID, int StartAddress, int MemLen, byte[] Data) { return -1; }
    public static int YW_EY5K_Balance(int ReaderID, ref int Balance) { return -1; }
    public static int YW_EY5K_ReadUserFile(int ReaderID, int FileID, int Offset, int Length, ref int ReadLength, byte[] Data) { return -1; }
    public static int YW_EY5K_WriteUserFile(int ReaderID, int FileID, int Offset, int Length, byte[] Data) { return -1; }
}
