/*
 * Edits and saves the card-logon client's settings through CardReg, checks the server link and
 * syncs local data with the server. The constructor fills the controls from saved values, and
 * LoadLanguage sets every caption and message text. Test asks the server for the computer's group
 * list and fills the combo. Save writes the settings back. Sync saves the same way, then opens a
 * DataConn and runs, in order, lock settings, record upload, card deletion and card download. The
 * handlers share allpcgroup, nowgroupid, the cbGroup.Enabled flag and the nettransfer.URL setting.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using System.ServiceProcess;
using System.Net.NetworkInformation;

using Newtonsoft.Json;


namespace ClientConfig
{
    public partial class FrmConfig : Form
    {
        /// <summary>
        /// Holds the items shown in cbGroup. The constructor seeds it with one saved group, and a
        /// successful test replaces it with the server's full list.
        /// </summary>
        List<pcgroup> allpcgroup = new List<pcgroup>();

        /// <summary>
        /// Group id taken from CardReg, the server reply or the combo selection; each button
        /// handler reads it again from the selection before using it.
        /// </summary>
        private int nowgroupid;

        /// <summary>
        /// Message texts are reassigned by LoadLanguage, so dialogs show the language chosen there.
        /// </summary>
        private string connectok = "连接成功！";
        private string connnectfail = "连接失败！";
        private string saveok = "保存成功！";
        private string savefail = "保存失败，请确认是否以管理员身份运行！";


        public FrmConfig()
        {
            InitializeComponent();
            // Must follow InitializeComponent because it writes captions onto the controls created
            // there; passing true selects Chinese.
            LoadLanguage(true);

            string addr = CardReg.GetUrl();
            string groupid = CardReg.GetGroupID();

            // A null or empty saved address becomes "" before it is put into the textbox.
            if (string.IsNullOrEmpty(addr))
            {
                addr = "";
            }

            if (string.IsNullOrEmpty(groupid))
            {
                groupid = "10000A";
            }

            edtAddr.Text = addr;
            // NumericUpDown throws ArgumentOutOfRangeException for values outside its range, which
            // the designer sets to 30..300 here and 0..300 for the idle interval below.
            edtSec.Value = CardReg.Getsec();

            this.edtidlesec.Value = CardReg.Getidlesec();

            // Any nonzero stored value ticks the box.
            this.cbBeep.Checked = CardReg.GetBeep() != 0;
            edtuser.Text = Computer.GetUserName();
            edtdomain.Text = Computer.GetDomain();



            string groupname;
            // Only the saved group is listed, and the combo stays disabled until a test loads the
            // server's groups; Save and Sync push the group to the server only when it is enabled.
            nowgroupid = CardReg.GetpcGroupID(out groupname);

            allpcgroup.Add(new pcgroup(nowgroupid, groupname));
            cbGroup.Items.AddRange(allpcgroup.ToArray());
            cbGroup.SelectedIndex = 0;
            cbGroup.Enabled = false;

            this.btnDownEEP.Visible = false;

        }

        /// <summary>
        /// True sets Chinese captions and messages, false sets English; these override the
        /// designer's texts.
        /// </summary>
        private void LoadLanguage(bool Chinese)
        {
            if (Chinese)
            {
                this.Text = "智能卡登录客户端配置";

                lbComputerID.Text = "编码:";
                lbAddr.Text = "网址:";
                lbGroup.Text = "计算机组:";
                lbSec.Text = "同步时间:";
                lbSecUnit.Text = "秒";
                lbUser.Text = "当前登录用户:";
                cbBeep.Text = "蜂鸣器响";
                lbDomain.Text = "域:";
                lbPwd.Text = "当前windows登录密码(可不填写)";
                cbEdit.Text = "修改编码";
                btnTest.Text = "测试连接";
                btnData.Text = "保存并同步";
                btnSave.Text = "保存";
                btnClose.Text = "关闭";
                connectok = "连接成功！";
                connnectfail = "连接失败！";
                saveok = "保存成功！";
                savefail = "保存失败，请确认是否以管理员身份运行！";
            }
            else
            {
                this.Text = "Card Logon System Client Config";

                lbComputerID.Text = "UniqueCode:";
                lbAddr.Text = "Web:";
                lbGroup.Text = "PC Group:";
                lbSec.Text = "Connect Time:";
                lbSecUnit.Text = "s";
                lbUser.Text = "User:";
                cbBeep.Text = "Beep";
                lbDomain.Text = "Domain:";
                lbPwd.Text = "password of user(can be empty)";
                cbEdit.Text = "Edit Unique Code";
                btnTest.Text = "TestConnect";
                btnData.Text = "Save and Sync";
                btnSave.Text = "Save";
                btnClose.Text = "Close";
                connectok = "Connect OK";
                connnectfail = "Connect Fail";
                saveok = "Save OK";
                savefail = "Save Fail, Please run it as administator";
            }
        }

        /// <summary>
        /// With no selection it returns 0 and an empty name; the cast holds because cbGroup only
        /// ever receives pcgroup arrays.
        /// </summary>
        private int GetSelectGroupIDName(out string Name)
        {
            Name = "";
            object obj = cbGroup.SelectedItem;
            if (obj == null)
                return 0;


            pcgroup g = (pcgroup)obj;
            Name = g.Name;
            return g.ID;
        }

        /// <summary>
        /// A reply counts as success only if it contains an "echo" key.
        /// </summary>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // The code is stored before the request, so it is kept even when the test fails;
            // nettransfer.URL is shared state that later requests use.
            CardReg.SetComputerID(edtComputerID.Text.Trim());
            nettransfer.URL = edtAddr.Text.Trim();

            string pcgroupname;
            this.nowgroupid = GetSelectGroupIDName(out pcgroupname);

            string data = nettransfer.Test("10000A", edtpwd.Text.Trim(), this.nowgroupid);
            Dictionary<string, string> dict = nettransfer.GetDataFromJSON(data);
            if (dict != null)
            {
                if (dict.ContainsKey("echo"))
                {
                    if (dict.ContainsKey("pcgroupid"))
                    {
                        // A group id reported by the server overrides the user's selection, so
                        // that group is preselected below.
                        this.nowgroupid = Convert.ToInt32(dict["pcgroupid"]);
                    }

                    if (dict.ContainsKey("groups"))
                    {
                        // "groups" is a JSON object of group name to numeric id. The selection is
                        // the last entry whose id equals nowgroupid, or index 0 if none matches;
                        // an empty map leaves nothing to select.
                        Dictionary<string, int> allgroup = JsonConvert.DeserializeObject<Dictionary<string, int>>(dict["groups"]);

                        allpcgroup.Clear();
                        int selectindex = 0;
                        foreach (KeyValuePair<string, int> kp in allgroup)
                        {
                            allpcgroup.Add(new pcgroup(kp.Value, kp.Key));
                            // Example: groups {"A":1,"B":2} with nowgroupid 2 give selectindex 1,
                            // so "B" is chosen.
                            if (nowgroupid == kp.Value)
                                selectindex = allpcgroup.Count - 1;
                        }

                        cbGroup.Items.Clear();
                        cbGroup.Items.AddRange(allpcgroup.ToArray());

                        // An enabled combo marks the list as loaded from the server.
                        cbGroup.Enabled = true;
                        if (cbGroup.Items.Count > 0)
                            cbGroup.SelectedIndex = selectindex;
                    }
                    MessageBox.Show(connectok);
                    return;
                }
            }
            MessageBox.Show(connnectfail);

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            CardReg.SetComputerID(edtComputerID.Text.Trim());
            string url = edtAddr.Text.Trim();
            string groupid = "10000A";

            string pcgroupname;
            this.nowgroupid = GetSelectGroupIDName(out pcgroupname);

            // Short-circuit: if SetUrl fails, SetGroupID is not called, and no other setting is
            // written.
            if (CardReg.SetUrl(url) && CardReg.SetGroupID(groupid))
            {
                CardReg.SetBeep(this.cbBeep.Checked ? 1 : 0);
                CardReg.Setsec((int)edtSec.Value);
                CardReg.SetpcGroupID(nowgroupid, pcgroupname);

                CardReg.Setidlesec((int)this.edtidlesec.Value);


                // The group goes to the server only after a test has loaded the group list.
                if (cbGroup.Enabled)
                {
                    nettransfer.SetComputerPCGroup(nowgroupid);
                }
                MessageBox.Show(saveok);
            }
            else
            {
                MessageBox.Show(savefail);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }


        /// <summary>
        /// Uploads each local record not yet sent. The bar's maximum is the row count and i starts
        /// at 1, so with 3 rows the values are 1, 2, 3. An empty table runs no loop. DoEvents keeps
        /// the window responsive between rows.
        /// </summary>
        private void UPAllRecord(DataConn Conn)
        {
            DataSet data = Conn.GetRecordsWithoutUp();
            if (data.Tables.Count > 0)
            {
                nettransfer.URL = CardReg.GetUrl();
                pb.Maximum = data.Tables[0].Rows.Count;
                pb.Visible = true;
                int i = 1;
                foreach (DataRow row in data.Tables[0].Rows)
                {
                    // The bar advances before the upload, so it moves on even when a row fails.
                    pb.Value = i;
                    i = i + 1;
                    Application.DoEvents();
                    try
                    {
                        // ID is read as long and narrowed to int; the other columns are passed as
                        // object, and DBNull values become null.
                        LogonRecord lr = new LogonRecord((int)row.Field<long>("ID"), row.Field<object>("CardNo"), row.Field<object>("CardHolderName"), row.Field<object>("ComputerName"), row.Field<object>("ComputerLogonName"), row.Field<object>("LogonTime"), row.Field<object>("LogoutTime"), row.Field<object>("TotalTime"), row.Field<object>("LogonResult"), row.Field<object>("ActionType"));
                        string data2 = lr.ToJSON();
                        string resp = nettransfer.UpRecord(data2);
                        Dictionary<string, string> dict = nettransfer.GetDataFromJSON(resp);
                        if (dict != null)
                        {
                            if (dict.ContainsKey("Result"))
                            {
                                // The record is flagged with the ID the server returns, not the
                                // local row's; an unparsable ID gives 0, and a missing "ID" key
                                // throws into the catch below.
                                if (dict["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                                {
                                    int ID = 0;
                                    int.TryParse(dict["ID"], out ID);
                                    Conn.EditRecord(ID, 1);
                                }
                            }
                        }
                    }
                    catch(Exception error)
                    {
                        // Row errors are logged and the loop moves to the next row.
                        lg.Add(error.ToString());
                    }

                }
            }
        }
        /// <summary>
        /// The server returns a comma-separated card list. Empty entries are skipped but still
        /// count as steps: "x,,y" gives 3 steps and 2 fetches. Exceptions here are not caught and
        /// reach the caller's finally block.
        /// </summary>
        private void UPAllCard(DataConn Conn)
        {
            string resp = nettransfer.GetAllCard();
            Dictionary<string, string> dict = nettransfer.GetDataFromJSON(resp);
            if (dict != null)
            {
                if (dict.ContainsKey("Result"))
                {
                    if (dict["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        string cards = dict["Cards"];
                        string[] s = cards.Split(',');
                        pb.Maximum = s.Length;
                        pb.Visible = true;
                        int i = 1;
                        foreach (var cardno in s)
                        {
                            if (!string.IsNullOrEmpty(cardno))
                            {
                                GetOneCard(Conn, cardno);
                            }
                            pb.Value = i;
                            i = i + 1;
                            Application.DoEvents();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The card's info and holder are stored locally first, and the server is told OneCardOK
        /// only after that update.
        /// </summary>
        private void GetOneCard(DataConn Conn, string CardNo)
        {
            string resp = nettransfer.GetOneCard(CardNo);
            Dictionary<string, string> dict = nettransfer.GetDataFromJSON(resp);
            if (dict != null)
            {
                if (dict.ContainsKey("Result"))
                {
                    if (dict["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        string cn = dict["cardno"];
                        string cholder = dict["cardholder"];
                        string cardinfo = dict["cardinfo"];
                        Conn.UpdateCardInfo(cn, cardinfo, cholder);
                        nettransfer.OneCardOK(cn);
                    }
                }
            }
        }

        /// <summary>
        /// Same list handling as UPAllCard, but each listed card is deleted locally.
        /// </summary>
        private void DeleteCards(DataConn Conn)
        {
            string resp = nettransfer.GetDeleteCards();
            Dictionary<string, string> dict = nettransfer.GetDataFromJSON(resp);
            if (dict != null)
            {
                if (dict.ContainsKey("Result"))
                {
                    if (dict["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        string cards = dict["Cards"];
                        string[] s = cards.Split(',');
                        pb.Maximum = s.Length;
                        pb.Visible = true;
                        int i = 1;
                        foreach (var cardno in s)
                        {
                            if (!string.IsNullOrEmpty(cardno))
                            {
                                DeleteOneCard(Conn, cardno);
                            }
                            pb.Value = i;
                            i = i + 1;
                            Application.DoEvents();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Deletes locally, then acknowledges the deletion to the server.
        /// </summary>
        private void DeleteOneCard(DataConn Conn, string CardNo)
        {
            Conn.DeleteCard(CardNo);
            nettransfer.DeleteCardOK(CardNo);
        }

        /// <summary>
        /// Copies three server integers into WinConfig values; an unparsable value is written as 0,
        /// and a missing key throws.
        /// </summary>
        private void GetComputerLock()
        {
            string resp = nettransfer.GetComputerLock();
            Dictionary<string, string> dict = nettransfer.GetDataFromJSON(resp);

            if (dict != null)
            {
                if (dict.ContainsKey("Result"))
                {
                    if (dict["Result"].Equals("true", StringComparison.OrdinalIgnoreCase))
                    {
                        int outoftime = 0;
                        int outofcard = 0;
                        int showedit = 0;

                        int.TryParse(dict["outoftime"], out outoftime);
                        int.TryParse(dict["outofcard"], out outofcard);
                        int.TryParse(dict["showedit"], out showedit);

                        CardReg.WriteValue_WinConfig("OutofTime", outoftime);
                        CardReg.WriteValue_WinConfig("CardLeave", outofcard);
                        CardReg.WriteValue_WinConfig("showedit", showedit);

                    }
                }
            }
        }

        /// <summary>
        /// Saves like Save, then syncs. All steps share one progress bar, and each step sets its
        /// own maximum.
        /// </summary>
        private void btnData_Click(object sender, EventArgs e)
        {
            string url = edtAddr.Text.Trim();
            string groupid = "10000A";

            CardReg.SetComputerID(edtComputerID.Text.Trim());

            string pcgroupname;
            this.nowgroupid = GetSelectGroupIDName(out pcgroupname);

            // A failed save returns before the database is opened.
            if (!CardReg.SetUrl(url) || !CardReg.SetGroupID(groupid))
            {
                MessageBox.Show(savefail);
                return;
            }

            CardReg.SetBeep(this.cbBeep.Checked ? 1 : 0);
            CardReg.Setsec((int)edtSec.Value);
            CardReg.SetpcGroupID(nowgroupid, pcgroupname);



            if (cbGroup.Enabled)
            {
                nettransfer.SetComputerPCGroup(nowgroupid);
            }


            DataConn Conn = new DataConn();
            Conn.DBOpen();
            // The button stays disabled while syncing because the loops call Application.DoEvents,
            // which would otherwise let a second click start a nested sync. The finally block
            // closes the database, re-enables the button and hides the bar even when a step throws.
            btnData.Enabled = false;
            nettransfer.URL = edtAddr.Text.Trim();
            try
            {
                // Lock settings come first, then record upload, card deletion and card download,
                // all on the same open connection.
                this.GetComputerLock();

                UPAllRecord(Conn);
                DeleteCards(Conn);
                UPAllCard(Conn);
            }
            finally
            {
                Conn.DBClose();
                pb.Visible = false;
                btnData.Enabled = true;
            }
        }

        private void FrmConfig_Load(object sender, EventArgs e)
        {
            // An empty stored code is replaced by the CPU id; Edition is written as 1 every time
            // the form loads.
            string computerid = CardReg.GetComputerID();
            if (computerid == "")
            {
                computerid = Computer.GetCpuID();
            }

            edtComputerID.Text = computerid;
            CardReg.WriteValue_WinConfig("Edition", 1);
        }

        private void cbEdit_CheckedChanged(object sender, EventArgs e)
        {
            // Ticking the box unlocks the code field; unticking locks it again.
            edtComputerID.ReadOnly = !cbEdit.Checked;
        }

        private void edtComputerID_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Commas and hyphens typed into the code field are replaced with '\0', so they do not
            // enter the text.
            if (e.KeyChar == ',')
                e.KeyChar = '\0';
            if (e.KeyChar == '-')
                e.KeyChar = '\0';
        }

        public void RestartDownEEP()
        {
            ServiceController[] scList = ServiceController.GetServices();
            // Looks the service up by its exact name among installed services; if there is no
            // match, nothing is sent.
            ServiceController sc = scList.FirstOrDefault(service => service.ServiceName == "YOWORFID Logon");
            if (sc != null)
                sc.ExecuteCommand(200);
        }

        private void btnDownEEP_Click(object sender, EventArgs e)
        {
            // The constructor hides this button. The message is shown whether or not the service
            // was found.
            this.RestartDownEEP();
            MessageBox.Show("指令已发送，等待读卡器结束闪灯");
        }
    }
}
