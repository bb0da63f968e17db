// Stand-in for the Windows logon screen's card part: it reads the swipe that the service writes
// (Config: CardNo, ActionType, TimeStamp) and answers as a logon would: for action 1 it writes the
// session flag (Current: LogonOn = 1) and the logon record (Record: CardNo, DateTime, Result 1,
// UserName); for action 0 it writes LogonOn = 0. It closes its keys after each read and write
// and prints a line per swipe.
using System;
using System.Threading;
using Microsoft.Win32;

namespace LogonScreen
{
    static class Program
    {
        const string Root = @"Software\YOWORFID\WinLogon\";

        static object Read(string key, string name)
        {
            RegistryKey k = Registry.LocalMachine.CreateSubKey(Root + key);
            object value = k.GetValue(name);
            k.Close();
            return value;
        }

        static void Write(string key, string name, object value, RegistryValueKind kind)
        {
            RegistryKey k = Registry.LocalMachine.CreateSubKey(Root + key);
            k.SetValue(name, value, kind);
            k.Close();
        }

        static void Main()
        {
            string last = Convert.ToString(Read("Config", "TimeStamp"));
            Console.WriteLine("logon screen stand-in: waiting for swipes");
            while (true)
            {
                Thread.Sleep(300);
                string stamp = Convert.ToString(Read("Config", "TimeStamp"));
                if (stamp == last)
                    continue;
                last = stamp;
                string cardno = Convert.ToString(Read("Config", "CardNo"));
                int action = Convert.ToInt32(Read("Config", "ActionType"));
                if (action == 1)
                {
                    Write("Current", "LogonOn", 1, RegistryValueKind.DWord);
                    Write("Record", "CardNo", cardno, RegistryValueKind.String);
                    Write("Record", "Result", 1, RegistryValueKind.DWord);
                    Write("Record", "UserName", Environment.UserName, RegistryValueKind.String);
                    // The service takes a record once DateTime is set, so it comes last.
                    Write("Record", "DateTime", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), RegistryValueKind.String);
                }
                else
                {
                    Write("Current", "LogonOn", 0, RegistryValueKind.DWord);
                }
                Console.WriteLine("{0} swipe card {1} action {2}: {3}", DateTime.Now.ToString("HH:mm:ss"), cardno, action, action == 1 ? "logged on" : "logged off");
            }
        }
    }
}
