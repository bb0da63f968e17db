using System;
using System.Globalization;
using System.Threading;

namespace CardLogonClientSerive
{
    /// <summary>
    /// The record saver: about once a second it saves the logon record that the logon screen
    /// leaves in the registry, keeps the open session's hold record up to date, and writes the
    /// card list into the reader when asked. It also owns the server sync.
    /// </summary>
    class ReadRecordSave
    {
        /// <summary>
        /// Set by the service's custom command: rewrite the reader's card list.
        /// </summary>
        public static bool NeedUpdateEEP = false;

        public bool Working = false;

        private DataConn conn;

        private TrasferwithServer transfer;

        public ReadRecordSave(DataConn conn)
        {
            this.conn = conn;
            Working = true;
            transfer = new TrasferwithServer(conn);
            new Thread(() =>
            {
                while (Working)
                {
                    try
                    {
                        SaveRecord();
                        UpdateHoldRecord();
                        UpdateEEP();
                    }
                    catch (Exception ex)
                    {
                        lg.Add(ex.ToString());
                    }
                    Thread.Sleep(1000);
                }
            }) { IsBackground = true }.Start();
        }

        private static string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        /// <summary>
        /// Minutes since the current logon began, 0 when its time is unknown.
        /// </summary>
        private static int Minutes()
        {
            DateTime logon;
            if (!DateTime.TryParseExact(CardReg.GetCurrentdt(), "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out logon))
                return 0;
            return (int)(DateTime.Now - logon).TotalMinutes;
        }

        /// <summary>
        /// Saves the logon screen's record; a successful logon (Result 1) becomes the current one
        /// and opens a hold record when none is open.
        /// </summary>
        private void SaveRecord()
        {
            string dt = CardReg.GetRecordDateTime();
            if (dt == "")
                return;
            string cardno = CardReg.GetValue_Record("CardNo");
            string username = CardReg.GetValue_Record("UserName");
            int result = CardReg.GetIntValue_Record("Result");
            conn.AddNewRecord(cardno, username, dt, dt, 0, result);
            if (result == 1)
            {
                CardReg.SetCurrentCardNo(cardno);
                CardReg.SetCurrentdt(dt);
                if (CardReg.GetRecordID() == 0)
                {
                    CardReg.SetRecordID(conn.AddRecord_Hold(cardno, username, dt, dt, 0, result));
                }
            }
            CardReg.ClearValues();
        }

        /// <summary>
        /// While the session is on, the hold record follows it; when it is off, it is completed.
        /// </summary>
        private void UpdateHoldRecord()
        {
            int id = CardReg.GetRecordID();
            if (id == 0)
                return;
            if (CardReg.GetLogonOn() != 0)
            {
                conn.UpdateRecord_Hold(id, Now(), Minutes());
            }
            else
            {
                conn.CompleteRecord_Hold(id, Now(), Minutes(), 0);
                CardReg.SetRecordID(0);
            }
        }

        /// <summary>
        /// Rewrites the reader's card list from every card in LogonCards.
        /// </summary>
        private void UpdateEEP()
        {
            if (!NeedUpdateEEP)
                return;
            NeedUpdateEEP = false;
            conn.FillCardWaitAll();
            if (!Card.OpenReader())
                return;
            Card.ClearEEP();
            CardNoWait[] waits;
            while ((waits = conn.GetCardWait()).Length > 0)
            {
                foreach (CardNoWait wait in waits)
                {
                    if (wait.waittype == 1)
                        Card.AddToEEP(wait.CardNo);
                    else
                        Card.DelFromEEP(wait.CardNo);
                    conn.DeleteCardWait(wait.ID);
                    Card.LED();
                }
            }
            Card.CloseReader();
        }

        /// <summary>
        /// Saves a pending record, completes the open hold record and stops the server sync.
        /// </summary>
        public void SaveandExit()
        {
            SaveRecord();
            int id = CardReg.GetRecordID();
            if (id != 0)
            {
                conn.CompleteRecord_Hold(id, Now(), Minutes(), 0);
                CardReg.SetRecordID(0);
            }
            transfer.Stop();
        }
    }
}
