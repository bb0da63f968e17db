/*
 * Guides a card holder through changing their domain password. A refresh runs three checks in
 * order: a card read that yields CardNo, a server lookup by CardNo that fills UserName and Pwd,
 * and a domain check of those credentials. Only when all three pass is the change button enabled.
 * A change then fetches domain admin credentials from the server, updates the domain account,
 * reports the new password to the server, syncs local records and cards with the server, and
 * closes the form. Every server call first sets nettransfer.URL from CardReg.GetUrl().
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;

namespace ChangePassword
{
    public partial class Frmmain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Shared state across the checks: CardNo comes from the card read, UserName and Pwd from
        /// the server reply; all three are reused by the domain check, the domain update and
        /// UpdatePwd.
        /// </summary>
        string CardNo = "";
        string UserName = "";
        string Pwd = "";

        /// <summary>
        /// Filled only by GetADServerAuth and passed to UpdateADAccount, so they hold values only
        /// after a change has been attempted.
        /// </summary>
        string ADAdminUser = "";
        string ADPwd = "";


        public Frmmain()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it sets texts on controls created there;
            // passing false selects the English texts, replacing the Chinese ones the designer
            // assigns.
            LoadLanguage(false);
        }

        private void LoadLanguage(bool Chinese)
        {
            // The title appends Computer.GetDomain(), which is the same domain later used for the
            // account check and the password update.
            this.Text = (Chinese ? "修改域密码,当前域：" : "Change AD Password,AD：") 
                        + Computer.GetDomain();
            ckCard.ConnectedText = (Chinese ? "读卡成功" : "Read Card OK");
            ckCard.DisconnectedText = (Chinese ? "读卡失败，请放上卡" : "Read Card Fail");
            ckServer.ConnectedText = (Chinese ? "连接后台成功" : "Connect Server OK");
            ckServer.DisconnectedText = (Chinese ? "连接后台失败" : "Connect Server Fail");
            ckDomain.ConnectedText = (Chinese ? "连接域成功" : "Connect AD OK");
            ckDomain.DisconnectedText = (Chinese ? "连接域失败" : "Connect AD Fail ");

          

            this.lbUserName.Text = (Chinese ? "我的用户名：" : "UserName:");
            this.lbNewpwd1.Text = (Chinese ? "新密码：" : "NewPassword:");
            this.lbNewpwd2.Text = (Chinese ? "重复新密码：" : "RepeatPassword:");

            this.btnRefresh.Text = (Chinese ? "重连" : "Refresh");
            this.btnChange.Text = (Chinese ? "修改  密码" : "Change Password");
            

            // These messages are stored in fields because btnChange_Click shows them later; they
            // stay empty until this method runs.
            this.tipsamepwd = (Chinese ? "两次新密码必须相同！" : "the password must be the same!");
            this.tipauthfail = (Chinese ? "获取域服务器授权失败！" : "Get AD Authorize fail!");
            this.tipadpwdfail = (Chinese ? "域密码修改失败！" : "AD Password changed fail!");
            this.tipsvrpwdfail = (Chinese ? "服务器密码修改失败！" : "Server password changed fail!");
            this.tipadpwdok = (Chinese ? "密码修改成功！同步数据后，界面会自动关闭" : "Change password ok");
        }

        /// <summary>
        /// Each check stops the sequence on failure, and the order matters: the server lookup needs
        /// CardNo from the card step, and the domain check needs UserName and Pwd from the server
        /// step.
        /// </summary>
        private void btnRefresh_Click(object sender, EventArgs e)
        {
            // Disabling the button and clearing all three states first means a failed rerun cannot
            // leave an earlier success showing or the change still available.
            btnChange.Enabled = false;

            //重置前置条件
            this.ckCard.Connected = false;
            this.ckServer.Connected = false;
            this.ckDomain.Connected = false;          

            // Lets the form repaint the reset states before the blocking checks run on the UI
            // thread.
            Application.DoEvents();

            //0.验从卡片身份
            this.ckCard.Testing = true;

            bool cardOK = CheckCardConnection();
            this.ckCard.Connected = cardOK;
            if (!cardOK)
            {
                return;
            }

            //1.验证后台数据链接
            this.ckServer.Testing = true;

            Application.DoEvents();

            bool serverOK = CheckServerConnection();
            this.ckServer.Connected = serverOK;
            if (!serverOK)
            {
                return;
            }

            this.edtUserName.Text = UserName;

            //2.验证域链接

            this.ckDomain.Testing = true;

            Application.DoEvents();

            bool domainOK = CheckADConnection();
            this.ckDomain.Connected = domainOK;
            if (!domainOK)
            {
                return;
            }
          
            // The only place that enables the change button, so it is enabled only after all three
            // checks succeed.
            btnChange.Enabled = true;

        }
        
        #region 验证各类连接
      
        //0.找卡片

        private bool CheckCardConnection()
        {
            // On success CardNo holds the number read from the card; CheckServerConnection sends
            // it as the lookup key.
            bool result = Card.RequestM1Card(out CardNo);
            return result;
        }

        //1.验证后台数据链接

        private bool CheckServerConnection()
        {
            string strURL = CardReg.GetUrl();

            string result = "false";

            nettransfer.URL = strURL;
            string returnStr = nettransfer.GetCardAD(CardNo);

            // A null dictionary means the reply could not be used and the check fails. UserName
            // and Pwd are copied before "result" is read, so they are set even when the server
            // reports false.
            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(returnStr);
            if (dit != null)
            {
                dit.TryGetValue("UserName", out UserName);
                this.edtUserName.Text = UserName;
                dit.TryGetValue("Pwd", out Pwd);
              
                dit.TryGetValue("result", out result);

                // The comparison ignores case, so "True" or "TRUE" also count as success.
                return result.Equals("true", StringComparison.OrdinalIgnoreCase);
            }

            return false;
        }

        private string DecodeFromBase64(string s)
        {
            // Decodes Base64 and then XORs every byte with the decoded byte count. For example,
            // with 3 bytes, 0x41 ^ 3 gives 0x42. The cast to byte keeps the low 8 bits, and the
            // result is read as UTF-8.
            byte[] puDecodedBytes = Convert.FromBase64String(s);
            for (int i = 0; i < puDecodedBytes.Length; i++)
            {
                puDecodedBytes[i] = (byte)(puDecodedBytes[i] ^ puDecodedBytes.Length);
            }
            return Encoding.UTF8.GetString(puDecodedBytes);
        }
      
        //3.验证域链接
       
        private bool GetADServerAuth()
        {
            string strURL = CardReg.GetUrl();

            string result = "false";

            nettransfer.URL = strURL;
            // Requests the admin credentials used for the domain update. Both values arrive
            // encoded and are passed through DecodeFromBase64.
            string returnStr = nettransfer.GetADAuth();

            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(returnStr);
            if (dit != null)
            {
                string temp = "";
                string temp1 = "";
                dit.TryGetValue("UserName", out temp);
                dit.TryGetValue("Pwd", out temp1);
                // An error reply has neither key: decode them as empty.
                ADAdminUser = DecodeFromBase64(temp ?? "");
                ADPwd = DecodeFromBase64(temp1 ?? "");

                dit.TryGetValue("result", out result);

                return result.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        private bool CheckADConnection()
        {            
            // Verifies the card holder's account on the current domain using the password the
            // server returned for this card.
            bool state = ActiveDirectoryAccount.CheckAccount(Computer.GetDomain(), UserName, Pwd);
            return state;
        }

        private bool UpdatePwd(string newpwd)
        {
            string strURL = CardReg.GetUrl();

            string result = "false";

            nettransfer.URL = strURL;
            // Sends the card, user and new password so the server's stored password matches the
            // new domain password.
            string returnStr = nettransfer.UpdatePwd(CardNo, UserName, newpwd);

            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(returnStr);
            if (dit != null)
            {
                dit.TryGetValue("result", out result);

                return result.Equals("true", StringComparison.OrdinalIgnoreCase);
            }
            return false;
        }

        #endregion

        string tipsamepwd = "";
        string tipauthfail = "";
        string tipadpwdfail = "";
        string tipsvrpwdfail = "";
        string tipadpwdok = "";


        private void btnChange_Click(object sender, EventArgs e)
        {
            string pwd = this.edtNewpwd1.Text;
            string pwd1 = this.edtNewpwd2.Text;
            // Ordinal comparison, so letter case counts; two empty boxes match and pass this
            // check.
            if (!pwd1.Equals(pwd))
            {
                MessageBox.Show(tipsamepwd);
                return;
            }
           
           

            //1.验证域服务器授权，以备更改域密码
            bool authOK = GetADServerAuth();
            if (!authOK)
            {
                MessageBox.Show(tipauthfail);
                return;
            }

         
            //2.改域密码

            bool adpwdok = ActiveDirectoryAccount.UpdateADAccount(Computer.GetDomain(), ADAdminUser, ADPwd, UserName, pwd);
            if (!adpwdok)
            {
                MessageBox.Show(tipadpwdfail);
                return;
            }
          
            //3.改服务器密码
            bool svrpwdok = UpdatePwd(pwd);
            if (!svrpwdok)
            {
                MessageBox.Show(tipsvrpwdfail);
                return;
            }
                
            MessageBox.Show(tipadpwdok);

            // Syncing runs synchronously on the UI thread before the form closes, matching the
            // success message about closing after the data sync.
            GetAllDataFromServer();

            this.Close();
        }

        private void Frmmain_Load(object sender, EventArgs e)
        {
            // Runs the full check sequence as soon as the form opens, so the user does not have to
            // press refresh first.
            btnRefresh_Click(sender, e);
        }

        private void GetAllDataFromServer()
        {
            // Opens the local store, then runs four steps in order: lock settings, uploading
            // pending records, removing cards the server lists for deletion, and refreshing card
            // details.
            string URL = CardReg.GetUrl();

            string computerid = CardReg.GetComputerID();

            DataConn Conn = new DataConn();
            Conn.DBOpen();

            nettransfer.URL = URL;
            GetComputerLock();

            UPAllRecord(Conn);

            DeleteCards(Conn);

            UPAllCard(Conn);
        }

        #region 从服务器获取指定设备数据


        //更新本地记录上传状态，并读取所有最新数据

        private void GetComputerLock()
        {
            string AdminsInfo = nettransfer.GetComputerLock();

            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(AdminsInfo);
            if (dit != null
                && dit.ContainsKey("Result")
                && dit["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                int outoftime = 0;
                int outofcard = 0;
                int showedit = 0;

                // If a value fails to parse, TryParse leaves it at 0, and 0 is written to the
                // config.
                int.TryParse(dit["outoftime"], out outoftime);
                int.TryParse(dit["outofcard"], out outofcard);
                int.TryParse(dit["showedit"], out showedit);

                CardReg.WriteValue_WinConfig("OutofTime", outoftime);
                // The server's "outofcard" value is stored under the config name "CardLeave".
                CardReg.WriteValue_WinConfig("CardLeave", outofcard);
                CardReg.WriteValue_WinConfig("showedit", showedit);
            }
        }

        private void UPAllRecord(DataConn Conn)
        {
            DataSet table = Conn.GetRecordsWithoutUp();
            // If the query returns no tables, there is nothing to upload.
            if (table.Tables.Count <= 0)
            {
                return;
            }

            nettransfer.URL = CardReg.GetUrl();

            int i = 1;
            foreach (DataRow dr in table.Tables[0].Rows)
            {
                i++;

                Application.DoEvents();
                try{
                // The row ID is read as Int64 and narrowed to int for LogonRecord.
                LogonRecord record = new LogonRecord((int)dr.Field<Int64>("ID"),
                            dr.Field<object>("CardNo"),
                            dr.Field<object>("CardHolderName"),
                            dr.Field<object>("ComputerName"),
                            dr.Field<object>("ComputerLogonName"),
                            dr.Field<object>("LogonTime"),
                            dr.Field<object>("LogoutTime"),
                            dr.Field<object>("TotalTime"),
                            dr.Field<object>("LogonResult"),
                            dr.Field<object>("ActionType"));

                string jsonStr = record.ToJSON();

                string returnStr = nettransfer.UpRecord(jsonStr);
                Dictionary<string, string> returnValueDit = nettransfer.GetDataFromJSON(returnStr);
                if (returnValueDit != null && returnValueDit.ContainsKey("Result")
                    && returnValueDit["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                {
                    int tempID = 0;
                    // The record is marked with flag 1 using the ID echoed back by the server, not
                    // the local row ID.
                    int.TryParse(returnValueDit["ID"], out tempID);

                    Conn.EditRecord(tempID, 1);
                }
                }
                catch (Exception) { }
            }
        }

        private void DeleteCards(DataConn Conn)
        {
            string returnStr = nettransfer.GetDeleteCards();

            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(returnStr);
            if (dit != null
                && dit.ContainsKey("Result")
                && dit["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                string needDeleteCards = dit["Cards"];

                // Empty entries are skipped below. For example, "A,,B," splits into "A", "", "B",
                // "" and deletes only A and B.
                string[] cardsList = needDeleteCards.Split(',');
                int j = 1;
                foreach (string item in cardsList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        DeleteOneCard(Conn, item);
                    }

                    j++;
                    Application.DoEvents();
                }
            }
        }

        private void UPAllCard(DataConn Conn)
        {
            string returnStr = nettransfer.GetAllCard();

            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(returnStr);
            if (dit != null
                && dit.ContainsKey("Result")
                && dit["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                string CardNos = dit["Cards"];
                string[] cardsList = CardNos.Split(',');

                int j = 1;
                foreach (string item in cardsList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        GetOneCard(Conn, item);
                    }
                    j++;
                    Application.DoEvents();
                }
            }
        }

        private void DeleteOneCard(DataConn Conn, string CardNo)
        {
            // The card is removed locally before the server is notified with DeleteCardOK.
            Conn.DeleteCard(CardNo);
            nettransfer.DeleteCardOK(CardNo);
        }

        private void GetOneCard(DataConn Conn, string CardNo)
        {
            string returnStr = nettransfer.GetOneCard(CardNo);

            Dictionary<string, string> dit = nettransfer.GetDataFromJSON(returnStr);
            if (dit != null
                && dit.ContainsKey("Result")
                && dit["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
            {
                // These reply keys are lowercase, unlike "Result", which is capitalized in this
                // sync code.
                string CardNumberId = dit["cardno"];
                string CardHolderName = dit["cardholder"];
                string CardHolderInfo = dit["cardinfo"];

                Conn.UpdateCardInfo(CardNumberId, CardHolderInfo, CardHolderName);
                // Confirms to the server only after the local card info has been updated.
                nettransfer.OneCardOK(CardNumberId);
            }
        }
       
        #endregion
    }
}
