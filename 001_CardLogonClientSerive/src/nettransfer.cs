/*
 * Talks to the server's handler page. Each request method builds a small JSON body and passes it
 * to PostUrl with a mode name, and PostUrl adds the identifying headers and returns the reply
 * text. URL must be set before the first call. Every failure, including an empty URL, comes back
 * as "", which GetDataFromJSON turns into null.
 */
using System;
using System.Net;
using System.Text; 
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace CardLogonClientSerive
{
    public static class nettransfer
    {
        public static string URL = "";
        /// <summary>
        /// Computed once at type initialization, so an id saved later is not seen unless this field
        /// is reassigned.
        /// </summary>
        public static string COMPUTERID = GetComputerID();

        public static string PostUrl(string Mode,string postData, int timeout = 5000)
        {
            try
            {
                string url = URL;
                int strlen = url.Length;
                string urlofch = "TranferDataSvr.ashx";
                // Adds a slash only when URL lacks one, so a base ending in "app" or in "app/"
                // both give "app/TranferDataSvr.ashx". An empty URL makes Substring throw, and the
                // catch returns "".
                if (!url.Substring(strlen - 1, 1).Equals("/"))
                {
                    urlofch = "/" + urlofch;
                }
                url += urlofch;
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                myRequest.Method = "POST";
                myRequest.Timeout = timeout;
                myRequest.ContentType = "application/json";
                myRequest.Headers["computerid"] = COMPUTERID;
                string TimeStamp;
                TimeStamp= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                myRequest.Headers["TimeStamp"] = TimeStamp;

                // CHK is built from the same TimeStamp value sent in the header above; GetChk only
                // appends the current millisecond.
                myRequest.Headers["CHK"] = GetChk(TimeStamp);
                myRequest.Headers["Mode"] = Mode;
                // 这里是发送的数据
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                // ContentLength is the UTF-8 byte count, which exceeds the character count for
                // non-ASCII text such as Chinese names.
                myRequest.ContentLength = byteArray.Length;
                using (Stream newStream = myRequest.GetRequestStream())
                {
                    newStream.Write(byteArray, 0, byteArray.Length);//写入参数
                    newStream.Close();
                }
                HttpWebResponse response = (HttpWebResponse)myRequest.GetResponse();
                Stream stream = response.GetResponseStream();

                string result = "";
                using (StreamReader sr = new StreamReader(stream, Encoding.UTF8))
                {
                    result = sr.ReadToEnd();
                }
                return result;

            }
            catch{
                // Timeouts, HTTP error statuses raised by GetResponse and bad URLs all end here,
                // so callers cannot tell them apart from an empty reply.
                return "";
            }


        }
        public static string GetChk(string org)
        {
            // Appends the current millisecond (0 to 999, written with one to three digits) to the
            // text, then Base64-encodes the ASCII bytes. For example, text T at millisecond 42
            // encodes T followed by "42".
            byte[] bytes = Encoding.ASCII.GetBytes(org + DateTime.Now.Millisecond.ToString());
            string outStr = Convert.ToBase64String(bytes);
            return outStr;
              
        }

        /// <summary>
        /// The computer id that ClientConfig saved, else the CPU id.
        /// </summary>
        public static string GetComputerID()
        {
            string computerid = CardReg.GetComputerID();
            if (computerid == "")
            {
                computerid = Computer.GetCpuID();
            }
            return computerid;
        }

        public static Dictionary<string,string> GetDataFromJSON(string jsonstr)
        {
            // An empty reply, which is also what PostUrl returns on failure, gives null rather
            // than an empty dictionary, so callers must check for null.
            if (jsonstr == "")
                return null;
            // Only a flat JSON object deserializes here; a nested value makes DeserializeObject
            // throw, and this method does not catch it.
            Dictionary<string, string> mydata = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonstr);
            return  mydata;
        }

        public static string UpRecord(string JSON)
        {
            return PostUrl("uprow", JSON, 5000);
        }

        public static string GetChangedCard()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            // Some requests repeat the mode in the body as well as in the Mode header, while the
            // card requests send only the card number.
            dic.Add("mode", "changedcard");
            return PostUrl("changedcard", JsonConvert.SerializeObject(dic), 5000);
        }

        public static string GetOneCard(string CardNo)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("cardno", CardNo );
            return PostUrl("getonecard", JsonConvert.SerializeObject(dic), 5000);
        }

        public static string OneCardOK(string CardNo)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("cardno", CardNo);
            return PostUrl("onecardok", JsonConvert.SerializeObject(dic), 5000);
        }

        public static string GetDeleteCards()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "cardsfordel");
            return PostUrl("cardsfordel", JsonConvert.SerializeObject(dic), 5000);
        }

        public static string DeleteCardOK(string CardNo)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("cardno", CardNo);
            return PostUrl("deletecard", JsonConvert.SerializeObject(dic), 5000);
        }

        public static string GetComputerLock()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "GetComputerLock");
            return PostUrl("computer", JsonConvert.SerializeObject(dic), 5000);
        }


        public static string SetComputerBandTick()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "pctick");
            return PostUrl("pctick", JsonConvert.SerializeObject(dic), 5000);
        }
    }
}
