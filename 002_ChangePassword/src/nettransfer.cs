/*
 * Sends JSON requests to two handlers under a shared base URL and returns the raw response text.
 * PostUrl serves the card, record and computer calls, naming the operation in a Mode header and
 * adding a computerid header. ADPostUrl serves the directory calls and names the operation as a
 * Mode key in the body. Both add a TimeStamp header and a CHK value made from it by GetChk. Every
 * failure comes back as an empty string, which GetDataFromJSON maps to null.
 */
using System;
using System.Net;
using System.Text; 
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;


namespace ChangePassword
{
    public static class nettransfer
    {
        /// <summary>
        /// Base address shared by both post methods. While it is empty, taking its last character
        /// throws inside the try, so every request returns "".
        /// </summary>
        public static string URL = "";
        /// <summary>
        /// Filled once by the static initialiser from Computer.GetCpuID, then sent as the
        /// computerid header on each PostUrl request.
        /// </summary>
        public static string COMPUTERID = GetComputerID();

        /// <summary>
        /// Asks the server to check this machine's name, Windows user, domain, group and password.
        /// The reply text, or "" on any failure, is returned unparsed.
        /// </summary>
        public static string Test(string pcgroup, string pwd)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "test");
            dic.Add("computername", Computer.GetComputerName());
            dic.Add("winuser", Computer.GetUserName());
            dic.Add("pcdomain", Computer.GetDomain());
            dic.Add("pcgroup", pcgroup);
            dic.Add("pcpwd", pwd);
            string JSON = JsonConvert.SerializeObject(dic);
            string Ret = PostUrl("test", JSON, 5000);
            return Ret;

        }
        /// <summary>
        /// Any exception is caught and turned into "". That includes a bad URL, a timeout, or an
        /// error HTTP status, which HttpWebRequest raises from GetResponse. An empty result
        /// therefore stands for both a failure and an empty reply body.
        /// </summary>
        public static string PostUrl(string Mode,string postData, int timeout = 5000)
        {
            try
            {
                string url = URL;
                int strlen = url.Length;
                string urlofch = "TranferDataSvr.ashx";
                // Adds a slash only when the base lacks one: bases ending in "/app" and in "/app/"
                // both give ".../app/TranferDataSvr.ashx".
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
                // The same TimeStamp text is sent as a header and passed to GetChk, so the decoded
                // CHK value begins with exactly this text.
                TimeStamp= DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                myRequest.Headers["TimeStamp"] = TimeStamp;

                myRequest.Headers["CHK"] = GetChk(TimeStamp);
                myRequest.Headers["Mode"] = Mode;
                // 这里是发送的数据
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
                // ContentLength must be the UTF-8 byte count, not the string length, because
                // Chinese or other non-ASCII text takes several bytes per character.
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
                return "";
            }


        }
        /// <summary>
        /// Appends the current millisecond to the text, takes its ASCII bytes and Base64-encodes
        /// them; with timestamp T and millisecond 37, the encoded input is T followed by "37".
        /// ASCII turns any non-ASCII character into '?'.
        /// </summary>
        public static string GetChk(string org)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(org + DateTime.Now.Millisecond.ToString());
            string outStr = Convert.ToBase64String(bytes);
            return outStr;
              
        }

        public static string GetComputerID()
        {
            return Computer.GetCpuID();
        }

        public static System.String DataTableToJsonWithJsonNet(System.Data.DataRow table)
        {
            return JsonConvert.SerializeObject(table);
        }


        /// <summary>
        /// An empty string, which every post method returns on failure, yields null. Other text
        /// must be a flat JSON object, and malformed JSON throws from Json.NET without being caught
        /// here.
        /// </summary>
        public static Dictionary<string,string> GetDataFromJSON(string jsonstr)
        {
            if (jsonstr == "")
                return null;
            Dictionary<string, string> mydata = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonstr);
            return  mydata;
        }

        /// <summary>
        /// Uploads text that is already serialised, such as the output of LogonRecord.ToJSON, with
        /// the header Mode "uprow".
        /// </summary>
        public static string UpRecord(string JSON)
        {
            return PostUrl("uprow", JSON, 5000);
        }

        public static string GetAllCard()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "allcard");
            return PostUrl("allcard", JsonConvert.SerializeObject(dic), 5000);
        }

        public static string GetChangedCard()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "changedcard");
            return PostUrl("changedcard", JsonConvert.SerializeObject(dic), 5000);
        }

        /// <summary>
        /// The body holds only the card number; the operation is named solely by the Mode header
        /// passed to PostUrl.
        /// </summary>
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

        /// <summary>
        /// The header Mode is "computer", while the body carries "GetComputerLock" as its mode
        /// value.
        /// </summary>
        public static string GetComputerLock()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("mode", "GetComputerLock");
            return PostUrl("computer", JsonConvert.SerializeObject(dic), 5000);
        }


        /// <summary>
        /// Builds, sends and handles errors the same way as PostUrl, but targets GetCardAD.ashx and
        /// sends no computerid or Mode header. The operation is named only by the body's Mode key.
        /// </summary>
        public static string ADPostUrl(string postData, int timeout = 5000)
        {
            try
            {
                string url = URL;
                int strlen= url.Length;
                string urlofch = "GetCardAD.ashx";
                if (!url.Substring(strlen - 1, 1).Equals("/") )
                {
                    urlofch = "/" + urlofch;
                }
                url += urlofch;
                HttpWebRequest myRequest = (HttpWebRequest)WebRequest.Create(url);
                myRequest.Method = "POST";
                myRequest.Timeout = timeout;
                myRequest.ContentType = "application/json";
                string TimeStamp = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                myRequest.Headers["TimeStamp"] = TimeStamp;

                myRequest.Headers["CHK"] = GetChk(TimeStamp);
                // 这里是发送的数据
                byte[] byteArray = Encoding.UTF8.GetBytes(postData);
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
            catch
            {
                return "";
            }

        }


        public static string GetCardAD(string CardNo)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("Mode", "GetCard");
            dic.Add("CardNo", CardNo);
            string JSON = JsonConvert.SerializeObject(dic);
            string Ret = ADPostUrl(JSON, 5000);
            return Ret;
        }

        public static string GetADAuth()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("Mode", "GetAD");
            string JSON = JsonConvert.SerializeObject(dic);
            string Ret = ADPostUrl(JSON, 5000);
            return Ret;
        }


        /// <summary>
        /// Sends the card number, user name and new password in one body with Mode "Update", and
        /// returns the raw reply, or "" on failure.
        /// </summary>
        public static string UpdatePwd(string CardNo, string UserName, string Pwd)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("Mode", "Update");
            dic.Add("CardNo", CardNo);
            dic.Add("UserName", UserName);
            dic.Add("NewPassword", Pwd);
            string JSON = JsonConvert.SerializeObject(dic);
            string Ret = ADPostUrl(JSON, 5000);
            return Ret;
        }


    }
}
