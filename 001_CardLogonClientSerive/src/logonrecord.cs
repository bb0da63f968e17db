/*
 * Holds one logon record built from loosely typed values, such as database columns, and turns it
 * into a flat JSON object whose values are all strings. Missing or unparsable values become empty
 * strings or 0.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;


namespace CardLogonClientSerive
{
    public class LogonRecord
    {
        int id;
        string cardNo;
        string cardholder;
        string computerName;
        string winUser;
        string logonTime;
        int logonType;
        int logonResult;
        string logouttime;
        int totalmins;
        /// <summary>
        /// Every field is first reset to its empty value and then overwritten only by a non-null
        /// argument; a DBNull argument passes the null check, and its ToString gives "".
        /// </summary>
        public LogonRecord(int ID,object CardNo,object Cardholder, object ComputerName,object WinUser, object LogonTime,object LogoutTime,object Mins, object LogonResult, object LogonType)
        {
            id = ID;
            cardNo = "";
            cardholder= "";
            computerName= "";
            winUser= "";
            logonTime= "";
            logouttime= "";
            totalmins = 0;
        logonType= 0;
        logonResult= 0;
        if (CardNo!= null)
            {
                cardNo = CardNo.ToString();
            }
            if (Cardholder != null)
            {
                cardholder = Cardholder.ToString();
            }
            if (ComputerName != null)
            {
                computerName = ComputerName.ToString();
            }
            if (WinUser != null)
            {
                winUser = WinUser.ToString();
            }
            if (LogonTime != null)
            {
                logonTime = LogonTime.ToString();
            }
            if (LogoutTime != null)
            {
                logouttime = LogoutTime.ToString();
            }
            if (Mins != null)
            {
                // TryParse sets totalmins to 0 when the text is not an integer: "12" gives 12,
                // while "12.5" or "" gives 0. The same holds for the two fields parsed below.
                Int32.TryParse(Mins.ToString(), out totalmins);
            }
            if (LogonResult != null)
            {
                Int32.TryParse(LogonResult.ToString(), out logonResult);
            }
            if (LogonType != null)
            {
                Int32.TryParse(LogonType.ToString(), out logonType);
            }
            
            
        }

        public string ToJSON()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            dic.Add("id", id.ToString()) ;
            dic.Add("cardNo", cardNo);
            dic.Add("cardholder", cardholder);
            dic.Add("computerName", computerName);
            dic.Add("winUser", winUser);
            dic.Add("logonTime", logonTime);
            dic.Add("logonType",logonType.ToString());
            dic.Add("logonResult",logonResult.ToString()) ;
            // groupid is not kept in the record; it is read from CardReg each time ToJSON runs, so
            // two calls can differ.
            dic.Add("groupid",CardReg.GetGroupID());
            dic.Add("logouttime", logouttime);
            dic.Add("totalmins", totalmins.ToString());
            // Numbers are written as JSON strings, so id 5 becomes "5".
            return JsonConvert.SerializeObject(dic);
        }
    }
}
