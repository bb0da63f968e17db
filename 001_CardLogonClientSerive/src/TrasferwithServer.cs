/*
 * Keeps a local card and logon database in step with a remote server on a repeating timer whose
 * period, in seconds, comes from CardReg. On each tick it reads the server URL and group ID and
 * stops if either is empty. Otherwise it fetches lock and display settings and an optional logo
 * image, sends a band tick when cards are in use, uploads logon records, applies card deletions
 * sent by the server, and then pulls changed cards. The handlers act on a reply only when its
 * "Result" entry equals "true", ignoring case. After each card change or deletion is applied
 * locally, the handler reports it back to the server. The constructor starts the timer, so syncing
 * begins as soon as an instance exists.
 */
using System.Data;
using System;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Threading;
using System.Timers;
using System.Net;
using System.ComponentModel;


namespace CardLogonClientSerive
{
    class TrasferwithServer
    {
        /// <summary>
        /// The interval is 1000 times the configured seconds, so 30 gives 30000 ms. It is computed
        /// once, when the object is built, so a later change to the setting only takes effect in a
        /// new instance.
        /// </summary>
        System.Timers.Timer t = new System.Timers.Timer(1000 * CardReg.GetConnectServerSec());

        DataConn Conn;

        /// <summary>
        /// 1 while a sync runs.
        /// </summary>
        int syncing = 0;

        public TrasferwithServer(DataConn conn)
        {
            Conn = conn;
            t.AutoReset = true;
            // Each tick runs on its own task, so a slow server round-trip does not delay the timer;
            // a tick that comes while the previous sync still runs is skipped, so syncs never
            // overlap.
            t.Elapsed += (o, e) =>
            {
                // This sets the flag to 1 only if it was 0 and returns the old value, so a nonzero
                // result means another sync still holds the flag.
                if (Interlocked.CompareExchange(ref syncing, 1, 0) != 0)
                    return;

                // Inside this lambda, this local Task named t hides the timer field t.
                Task t = new Task(() =>
                {
                    lg.Add(  "enter TrasferwithServer");
                    string url = CardReg.GetUrl();
                    string pc = CardReg.GetGroupID();
                    lg.Add(  string.Format("URL={0},PC={1}", url, pc) );
                    // Returning here ends the task without contacting the server; the continuation
                    // below still clears the flag.
                    if (string.IsNullOrEmpty(url) || string.IsNullOrEmpty(pc))
                    {
                        return;
                    }
                    // nettransfer.URL is a static setting, and the later nettransfer calls in this
                    // task run after it is set here.
                    nettransfer.URL = url;

                    GetComputerLock();
                    lg.Add(  "UPAllRecord");
                    updatepctick();
                    UPAllRecord(Conn);
                    lg.Add(  "DeleteCards");
                    DeleteCards(Conn);

                    lg.Add(  "UPAllCard");
                    UPAllCard(Conn);
                });
                // The continuation runs however the task ends: normally, by an early return, or by
                // an uncaught exception from GetComputerLock or UPAllCard. So the flag is always
                // cleared and a later tick can sync again.
                t.ContinueWith(done => Interlocked.Exchange(ref syncing, 0));
                t.Start();

            };
            Start();

        }

        protected string DataTableToJsonWithJsonNet(DataTable table)
        {
            return JsonConvert.SerializeObject(table);

        }
        public void Start()
        {
            t.Start();
        }

        public void Stop()
        {
            t.Stop();
            t.Close();
        }

        private void UPAllRecord(DataConn Conn)
        {
            // Only the first table of the returned set is read.
            DataSet ds =Conn.GetRecordsWithoutUp();
            if (ds.Tables.Count>0)
            {
                nettransfer.URL = CardReg.GetUrl();
                foreach ( DataRow dr in ds.Tables[0].Rows   )
                {
                    // A failure on one row is logged so the remaining rows are still sent; that
                    // row stays unsent and is retried on a later tick.
                    try
                    {
                        // The ID column is read as Int64 and narrowed to int. The other columns
                        // are read as object, so a DBNull cell arrives as null.
                        LogonRecord lr = new LogonRecord(
                        (int)dr.Field<Int64>("ID"),
                        dr.Field<object>("CardNo"),
                        dr.Field<object>("CardHolderName"),
                        dr.Field<object>("ComputerName"),
                        dr.Field<object>("ComputerLogonName"),
                        dr.Field<object>("LogonTime"),
                        dr.Field<object>("LogoutTime"),
                        dr.Field<object>("TotalTime"),
                        dr.Field<object>("LogonResult"),
                        dr.Field<object>("ActionType") );
                        string s = lr.ToJSON();
                        string ret= nettransfer.UpRecord(s);
                        var retdt = nettransfer.GetDataFromJSON(ret);
                        //Result
                        if (retdt != null)
                        {
                            if (retdt.ContainsKey("Result") && retdt["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                            {
                                int id = 0;
                                // The record is marked using the ID from the server's reply, not
                                // the row's own ID. A non-numeric ID leaves id at 0.
                                int.TryParse(retdt["ID"], out id);
                                Conn.EditRecord(id, 1);
                            }
                        }

                    }
                    catch (Exception ex) {
                        lg.Add(ex.ToString());
                    }

                }

                
            }
        }

        private void UPAllCard(DataConn Conn)
        {
            string ret = nettransfer.GetChangedCard();
            var retdt=nettransfer.GetDataFromJSON(ret);
            if (retdt != null)
            {
                if (retdt.ContainsKey("Result") && retdt["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    string cards = retdt["Cards"];
                    // The card list is a comma-separated string, so "A1,B2," splits into "A1",
                    // "B2" and "", and the empty entry is skipped below.
                    string[] Cards = cards.Split(',');
                    foreach (string c in Cards)
                    {
                        if (!string.IsNullOrEmpty(c))
                        {
                            GetOneCard(Conn, c);
                        }
                    }
                }
            }
        }

        private void GetOneCard(DataConn Conn,string CardNo)
        {
            string ret = nettransfer.GetOneCard(CardNo);

            var retdt = nettransfer.GetDataFromJSON(ret);
            if (retdt != null)
            {
                if (retdt.ContainsKey("Result") && retdt["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    string c = retdt["cardno"];
                    string han = retdt["cardholder"];
                    string info = retdt["cardinfo"];
                    // UpdateCardInfo takes the card info before the holder name. The
                    // acknowledgement then uses the card number from the reply, not the one
                    // requested.
                    Conn.UpdateCardInfo(c, info, han);
                    nettransfer.OneCardOK(c);
                }
            }
        }

        private void DeleteCards(DataConn Conn)
        {
            lg.Add(  "DeleteCards:1---5" );
            // The catch keeps a deletion error from leaving the sync task, so UPAllCard still runs
            // afterward on the same tick.
            try
            {
                string ret = nettransfer.GetDeleteCards();

                lg.Add(  "DeleteCards:2,resp"+ret );

                var retdt = nettransfer.GetDataFromJSON(ret);
                if (retdt != null)
                {
                    lg.Add(  retdt.ToString() );
                    if (retdt.ContainsKey("Result") && retdt["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        string cards = retdt["Cards"];
                        string[] Cards = cards.Split(',');
                        foreach (string c in Cards)
                        {
                            if (!string.IsNullOrEmpty(c))
                            {
                                DeleteOneCard(Conn,c);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                lg.Add(  ex.Message );
                
            }
          
        }

        private void DeleteOneCard(DataConn Conn,string CardNo)
        {
            // The local delete runs first. If it throws, no acknowledgement is sent, and the
            // exception ends the loop in DeleteCards.
            Conn.DeleteCard(CardNo);
            nettransfer.DeleteCardOK(CardNo);
        }


        private void DownFile(string url,string localfile)
        {
            WebClient webClient = new WebClient(); 

            webClient.DownloadFileCompleted += new AsyncCompletedEventHandler  ((o, e) =>
            {
                return;
            });

            webClient.DownloadFileAsync(new Uri(url), localfile, null);
        }

        private void updatepctick()
        {
            // The band tick is sent only when DataConn.UseCard is set.
            if (DataConn.UseCard)
            {
                nettransfer.SetComputerBandTick();
            }
        }
        private void GetComputerLock()
        {
            lg.Add(  "Start GetComputerLock" );

            string ret = nettransfer.GetComputerLock();
            lg.Add( ret);
            var retdt = nettransfer.GetDataFromJSON(ret);
            if (retdt != null)
            {
                if (retdt.ContainsKey("Result") && retdt["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    int outoftime = 0;
                    int outofcard = 0;
                    // A value that fails to parse leaves the setting at 0, and 0 is what gets
                    // written to the config.
                    int.TryParse(retdt["outoftime"], out outoftime);
                    int.TryParse(retdt["outofcard"], out outofcard);

                    int ed = 0;
                    int.TryParse(retdt["showedit"], out ed);
                    string img = retdt["img"];
                    string l1 = retdt["text1"];
                    string l2 = retdt["text2"];


                    CardReg.WriteValue_WinConfig("OutofTime", outoftime);
                    CardReg.WriteValue_WinConfig("CardLeave", outofcard);
                    CardReg.SetShowEdit(ed);
                    

                    CardReg.WriteValue_WinConfig("Line1", l1);
                    CardReg.WriteValue_WinConfig("Line2", l2);

                    lg.Add( img);
                    if (img != "")
                    {
                        string localfile = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "logoui.bmp");
                        string url = nettransfer.URL;
                        // A "/" is added only when the base URL lacks one. A base ending in "app"
                        // with img "logo.bmp" becomes "app/logo.bmp"; a base ending in "app/" gets
                        // "logo.bmp" appended directly.
                        var lastc=url.Substring(url.Length - 1, 1);
                        if (!lastc.Equals("/"))
                        {
                            url = url+"/" + img;
                        }
                        else
                        {
                            url = url + img;
                        }
                        lg.Add( url);
                        // The download runs asynchronously, so the sync task goes on without
                        // waiting for it. ImageFilePath is written, and the client disposed, only
                        // in the completion handler.
                        WebClient webClient = new WebClient();

                        webClient.DownloadFileCompleted += new AsyncCompletedEventHandler((o, e) =>
                        {
                            lg.Add(  "start down file ok" );

                            CardReg.WriteValue_WinConfig("ImageFilePath", localfile);
                            webClient.Dispose();
                        });

                        webClient.DownloadFileAsync(new Uri(url), localfile, null);

                        lg.Add(  "start down file" );

                    }
                }
            }

        }
    }


}
