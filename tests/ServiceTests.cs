using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Reflection;
using System.Threading;
using CardLogonClientSerive;
using Newtonsoft.Json.Linq;
using Xunit;

namespace Tests
{
    /// <summary>
    /// The service runs as it does here for real: under mono-service, from the test's output
    /// folder (its database, reader stand-in and registry). The test plays the logon screen.
    /// </summary>
    public class ServiceTests
    {
        const string Config = @"Software\YOWORFID\WinLogon\Config";
        const string Current = @"Software\YOWORFID\WinLogon\Current";
        const string Record = @"Software\YOWORFID\WinLogon\Record";

        private static Process Start(string args = "")
        {
            // The -l lock file gets a fresh Guid name so that a lock left by an earlier run cannot
            // block this start. The -d option makes the output folder the service's directory,
            // --no-daemon keeps the service in the started process so its Id can be signalled, and
            // args is passed on to the service.
            Process service = Process.Start(new ProcessStartInfo("mono-service",
                string.Format("-l:{0} -d:{1} --no-daemon CardLogonClientSerive.exe {2}", Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".lock"), Helpers.Dir, args))
            { UseShellExecute = false });
            // There is no readiness check, so this fixed two-second wait is the only thing that
            // lets the service come up before the test acts.
            Thread.Sleep(2000);
            return service;
        }

        private static void Signal(Process service, string signal)
        {
            // Sends the signal through kill, for example TERM to stop or USR1, which mono-service
            // treats as a pause.
            Process.Start("kill", "-" + signal + " " + service.Id).WaitForExit();
        }

        private static void Stop(Process service)
        {
            Signal(service, "TERM");
            // Waits at most ten seconds and does not check whether the process exited.
            service.WaitForExit(10000);
            // Takes the card off the reader so the next test does not start with a card present.
            Helpers.CardOnReader(null);
        }

        private static void WaitFor(Func<bool> condition, int seconds = 15)
        {
            // Polls every 200 ms until the deadline, so the default of 15 s gives about 75 checks.
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (!condition() && DateTime.Now < end)
                Thread.Sleep(200);
            // Evaluates the condition once more, so a timeout fails the test here instead of
            // returning silently.
            Assert.True(condition());
        }

        /// <summary>
        /// No server sync unless the test asks for it; nobody logged on; no record pending.
        /// </summary>
        private static void Reset()
        {
            // An empty URL means the service does no server sync.
            CardReg.SetUrl("");
            CardReg.WriteIntValue("LogonOn", 0, Current);
            CardReg.SetRecordID(0);
            CardReg.ClearValues();
            Helpers.CardOnReader(null);
            Helpers.Sql("delete from LogonClient");
            Helpers.Sql("delete from LogonCards");
        }

        /// <summary>
        /// Writes a logon result into the Record key the way the logon screen would, with Result 1
        /// and the given time.
        /// </summary>
        private static void LeaveRecord(string cardno, string dt)
        {
            CardReg.WriteValue("CardNo", cardno, Record);
            CardReg.WriteValue("UserName", "alice", Record);
            CardReg.WriteIntValue("Result", 1, Record);
            CardReg.WriteValue("DateTime", dt, Record);
        }

        private static string Get(string path)
        {
            // Port 8090 is where the service answers HTTP queries.
            using (WebClient web = new WebClient())
                return web.DownloadString("http://127.0.0.1:8090" + path);
        }

        [Fact]
        public void CardSwipesReachTheRegistryAndTheLogIsWritten()
        {
            Reset();
            // These settings are written before the service starts.
            CardReg.WriteValue_WinConfig("haltsec", 3);
            CardReg.WriteValue_WinConfig("CardLeave", 0);
            // The Log folder is removed first so that the check at the end proves this run,
            // started with the "log" argument, wrote a log.
            if (Directory.Exists(Path.Combine(Helpers.Dir, "Log")))
                Directory.Delete(Path.Combine(Helpers.Dir, "Log"), true);
            Process service = Start("log");
            try
            {
                Helpers.CardOnReader("1234567890");
                // A non-empty TimeStamp marks the first swipe; ActionType is then 1, and 0 after a
                // logoff.
                WaitFor(() => CardReg.GetValue("TimeStamp", Config) != "");
                Assert.Equal(1, CardReg.GetIntValue("ActionType", Config));
                Assert.Equal("1234567890", CardReg.GetValue("CardNo", Config));
                // Keeps the logon stamp so the check after the short removal can show that nothing
                // new was written.
                string logon = CardReg.GetValue("TimeStamp", Config);

                // Logged on: taking the card away (CardLeave off) and putting it back within the
                // idle seconds is no swipe; after them it logs off.
                CardReg.WriteIntValue("LogonOn", 1, Current);
                Helpers.CardOnReader(null);
                Thread.Sleep(1000);
                Helpers.CardOnReader("1234567890");
                Thread.Sleep(1000);
                Assert.Equal(logon, CardReg.GetValue("TimeStamp", Config));
                Helpers.CardOnReader(null);
                // This time the card stays off for two seconds before it goes back on, which the
                // wait below expects to end as a logoff.
                Thread.Sleep(2000);
                Helpers.CardOnReader("1234567890");
                WaitFor(() => CardReg.GetIntValue("ActionType", Config) == 0);
                // Keeps the logoff stamp so the next wait can spot a newer event.
                string logoff = CardReg.GetValue("TimeStamp", Config);

                // With CardLeave on, taking the card away while logged on logs off.
                CardReg.WriteValue_WinConfig("CardLeave", 1);
                // Gives the running service time to see the changed CardLeave before the card is
                // removed.
                Thread.Sleep(1500);
                Helpers.CardOnReader(null);
                WaitFor(() => CardReg.GetValue("TimeStamp", Config) != logoff);
                Assert.Equal(0, CardReg.GetIntValue("ActionType", Config));

                Assert.NotEmpty(Directory.GetFiles(Path.Combine(Helpers.Dir, "Log")));
            }
            finally
            {
                Stop(service);
            }
        }

        [Fact]
        public void ALogonRecordBecomesARowTheCurrentLogonAndAHoldRecordUntilLogoff()
        {
            Reset();
            // The card row lets the service report Alice as the holder.
            Helpers.Sql("insert into LogonCards (CardNo, CardHolderName, CardInfo) values ('1234567890', 'Alice', 'QWxpY2UncyBjYXJk')");
            // The logon time is ten minutes in the past, so the TotalTime checked at logoff comes
            // out as 10.
            string logon = DateTime.Now.AddMinutes(-10).ToString("yyyy-MM-dd HH:mm:ss");
            Process service = Start();
            try
            {
                CardReg.WriteIntValue("LogonOn", 1, Current);
                LeaveRecord("1234567890", logon);
                // One DataStatus 3 row is the hold record, and one DataStatus 0 row with
                // ActionType 1 is the logon itself.
                WaitFor(() => Convert.ToInt64(Helpers.Sql("select count(*) from LogonClient where DataStatus = 3")) == 1);
                Assert.Equal("Alice", Helpers.Sql("select CardHolderName from LogonClient where DataStatus = 0 and ActionType = 1 and LogonResult = 1"));
                // The record's time is cleared once the service has taken it.
                Assert.Equal("", CardReg.GetRecordDateTime());

                JObject answer = JObject.Parse(Get("/GetCardNo"));
                Assert.Equal(0, (int)answer["errorcode"]);
                Assert.Equal("1234567890", (string)answer["cardno"]);
                Assert.Equal("Alice", (string)answer["name"]);
                Assert.Equal(logon, (string)answer["logontime"]);
                // A path the service does not serve answers with errorcode 101.
                Assert.Equal(101, (int)JObject.Parse(Get("/Other"))["errorcode"]);

                // Logging off resets RecordID to 0, leaves no row with a non-zero DataStatus, and
                // adds an ActionType 0 row with TotalTime 10 and a LogoutTime different from the
                // logon time.
                CardReg.WriteIntValue("LogonOn", 0, Current);
                WaitFor(() => CardReg.GetRecordID() == 0);
                Assert.Equal(0L, Helpers.Sql("select count(*) from LogonClient where DataStatus <> 0"));
                Assert.Equal(10L, Helpers.Sql("select TotalTime from LogonClient where ActionType = 0"));
                Assert.NotEqual(logon, Helpers.Sql("select LogoutTime from LogonClient where ActionType = 0"));
            }
            finally
            {
                Stop(service);
            }
        }

        [Fact]
        public void PauseCompletesTheOpenSession()
        {
            Reset();
            CardReg.WriteIntValue("LogonOn", 1, Current);
            Process service = Start();
            try
            {
                LeaveRecord("1234567890", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
                // A non-zero RecordID shows the service has opened the session before it is
                // paused.
                WaitFor(() => CardReg.GetRecordID() != 0);
                // After the pause, RecordID returns to 0 and the hold row is gone.
                Signal(service, "USR1");
                WaitFor(() => CardReg.GetRecordID() == 0);
                Assert.Equal(0L, Helpers.Sql("select count(*) from LogonClient where DataStatus = 3"));
            }
            finally
            {
                Stop(service);
            }
        }

        [Fact]
        public void ASyncTickUploadsRecordsAndAppliesDeletedAndChangedCards()
        {
            Reset();
            Helpers.Server();
            // The server's record count before the run lets the check after the sync index the
            // first record uploaded in this run.
            int before = Helpers.Server().Records.Count;
            CardReg.SetUrl(Helpers.ServerUrl);
            CardReg.SetGroupID("10000A");
            CardReg.SetComputerID("pc-service");
            CardReg.WriteValue_WinConfig("ConnSvrSec", 30);
            // The bitmap is deleted so that its reappearance proves the sync fetched it.
            File.Delete(Path.Combine(Helpers.Dir, "logoui.bmp"));
            // Carol's card is expected to be deleted by the sync.
            Helpers.Sql("insert into LogonCards (CardNo, CardHolderName, CardInfo) values ('3456789012', 'Carol', 'Q2Fyb2wncyBjYXJk')");
            // This DataStatus 0 row is expected to be uploaded and marked 1.
            Helpers.Sql("insert into LogonClient (CardNo, LogonTime, LogoutTime, TotalTime, LogonResult, ActionType, DataStatus) values ('2345678901', '2026-12-13 08:00:00', '2026-12-13 08:30:00', 30, 1, 1, 0)");
            Process service = Start();
            try
            {
                WaitFor(() => Convert.ToInt64(Helpers.Sql("select count(*) from LogonCards where CardInfoByte is not null")) == 2, 60);
                Assert.Equal(1L, Helpers.Sql("select DataStatus from LogonClient"));
                Assert.Equal("2345678901", Helpers.Server().Records[before]["cardNo"]);
                Assert.Equal(0L, Helpers.Sql("select count(*) from LogonCards where CardNo = '3456789012'"));
                WaitFor(() => File.Exists(Path.Combine(Helpers.Dir, "logoui.bmp")));

                // TryUpdate fills the binary copy of a card that lacks it, also when the column
                // is already there (its ALTER then fails).
                Helpers.Sql("insert into LogonCards (CardNo, CardHolderName, CardInfo) values ('4567890123', 'Dave', 'RGF2ZSdzIGNhcmQ=')");
                new DataConn().TryUpdate();
                Assert.Equal(1L, Helpers.Sql("select count(*) from LogonCards where CardNo = '4567890123' and CardInfoByte is not null"));
            }
            finally
            {
                Stop(service);
            }
        }

        [Fact]
        public void TheCustomCommandWritesEveryCardIntoTheReader()
        {
            Reset();
            Helpers.Sql("insert into LogonCards (CardNo, CardHolderName) values ('1234567890', 'Alice')");
            Helpers.Sql("insert into LogonCards (CardNo, CardHolderName) values ('2345678901', 'Bob')");
            string eeprom = Path.Combine(Helpers.Dir, "reader", "eeprom");
            // The stale "999" line means a file of exactly two lines can only come from a rewrite.
            File.WriteAllText(eeprom, "999\n");
            DataConn conn = new DataConn();
            conn.DBOpen();
            // A ReadRecordSave on an open connection runs during the command and is stopped in the
            // finally block.
            ReadRecordSave saver = new ReadRecordSave(conn);
            try
            {
                // OnCustomCommand is non-public, so it is called by reflection with code 200 on a
                // service object that was never started.
                typeof(ZENLETECClientSvr).GetMethod("OnCustomCommand", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(new ZENLETECClientSvr(), new object[] { 200 });
                WaitFor(() => File.ReadAllLines(eeprom).Length == 2);
                Assert.Equal(new[] { "1234567890", "2345678901" }, File.ReadAllLines(eeprom));
                // The CardWait table is expected to be empty once both cards are written.
                Assert.Equal(0L, Helpers.Sql("select count(*) from CardWait"));
            }
            finally
            {
                saver.Working = false;
                saver.SaveandExit();
            }
        }
    }
}
