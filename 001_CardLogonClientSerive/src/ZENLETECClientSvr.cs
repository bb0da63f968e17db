/*
 * Runs as a Windows service. On start it opens the local database, runs CompleteRecord_All, sets
 * the server URL, and creates the record saver and the RFID reader. Stop, pause and shutdown all
 * clear RRS.Working. Pause and shutdown also call SaveandExit, while stop calls rs.OnStop instead.
 * Any custom command sets the static NeedUpdateEEP flag.
 */
using System;
using System.ServiceProcess;
using System.Management;


namespace CardLogonClientSerive
{
    public partial class ZENLETECClientSvr : ServiceBase
    {
        private ReadRecordSave RRS = null;

        private DataConn conn = null;

        private RFIDReaderSevice rs = null;
        public ZENLETECClientSvr()
        {
            InitializeComponent();
            // Unhandled exceptions from any thread in the process are only logged here.
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);

        }

        protected override void OnStart(string[] args)
        {
            conn = new DataConn();
            conn.DBOpen();
            conn.CompleteRecord_All();
            if (args != null)
            {
                if (args.Length>0)
                {
                    // Logging is enabled only when the first start argument is "log", in any case;
                    // otherwise it is turned off.
                    lg.NeedAddLog = args[0].Equals("log", StringComparison.OrdinalIgnoreCase);
                }

            }

            nettransfer.URL = CardReg.GetUrl();
            RRS = new ReadRecordSave(conn);

            rs = new RFIDReaderSevice();


        }

        protected override void OnStop()
        {

            this.RRS.Working = false;

            rs.OnStop();

            base.OnStop();

        }

        protected override void OnPause()
        {
            this.RRS.Working = false;
            this.RRS.SaveandExit();
            base.OnPause();

        }

        protected override void OnShutdown()
        {
            this.RRS.Working = false;
            this.RRS.SaveandExit();
            base.OnShutdown();
        }

        protected override void OnCustomCommand(int command)
        {
            ReadRecordSave.NeedUpdateEEP = true;

            base.OnCustomCommand(command);
        }

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            lg.Add(e.ExceptionObject.ToString());
        }


    }
}
