using System;
using System.Threading;
using CardLogonClientSerive.Entity;

namespace CardLogonClientSerive
{
    /// <summary>
    /// The card reader: polls for a card about twice a second and writes each swipe into the
    /// registry for the logon screen (1 = log on, 0 = log off). It also runs the local HTTP answer.
    /// </summary>
    class RFIDReaderSevice
    {
        private bool working = true;

        private HttpServer http = new HttpServer(8090);

        /// <summary>
        /// The card on the reader at the last poll, "" when none.
        /// </summary>
        private string lastCard = "";

        private DateTime lastSwipe = DateTime.MinValue;

        public RFIDReaderSevice()
        {
            http.Start();
            new Thread(() =>
            {
                while (working)
                {
                    try
                    {
                        Poll();
                    }
                    catch (Exception ex)
                    {
                        lg.Add(ex.ToString());
                    }
                    Thread.Sleep(500);
                }
            }) { IsBackground = true }.Start();
        }

        private void Poll()
        {
            string cardno;
            if (Card.RequestM1Card(out cardno))
            {
                if (cardno != lastCard)
                    CardPut(cardno);
                lastCard = cardno;
                return;
            }
            if (lastCard != "" && CardReg.GetLogonOn() != 0)
            {
                int edition, outoftime, cardleave;
                CardReg.GetValue(out edition, out outoftime, out cardleave);
                if (cardleave != 0)
                    Swipe(lastCard, 0);
            }
            lastCard = "";
        }

        /// <summary>
        /// Logs on when nobody is, else logs off, but not sooner than the idle seconds after the
        /// last swipe.
        /// </summary>
        private void CardPut(string cardno)
        {
            if (CardReg.GetLogonOn() == 0)
            {
                Swipe(cardno, 1);
                Card.BeepOK();
            }
            else if ((DateTime.Now - lastSwipe).TotalSeconds >= CardReg.GetIdleSec())
            {
                Swipe(cardno, 0);
                Card.BeepOK();
            }
        }

        private void Swipe(string cardno, int action)
        {
            lg.Add(string.Format("Swipe CardNo={0}, ActionType={1}", cardno, action));
            CardReg.WriteBandCard(cardno, action, DataConn.NowToUnixStamp());
            lastSwipe = DateTime.Now;
        }

        public void OnStop()
        {
            working = false;
            http.Stop();
        }
    }
}
