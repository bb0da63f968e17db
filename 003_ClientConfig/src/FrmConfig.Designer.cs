namespace ClientConfig
{
    partial class FrmConfig
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmConfig));
            this.lbAddr = new System.Windows.Forms.Label();
            this.lbGroup = new System.Windows.Forms.Label();
            this.edtAddr = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.btnData = new System.Windows.Forms.Button();
            this.pb = new System.Windows.Forms.ProgressBar();
            this.lbComputerID = new System.Windows.Forms.Label();
            this.edtComputerID = new System.Windows.Forms.TextBox();
            this.lbPwd = new System.Windows.Forms.Label();
            this.edtpwd = new System.Windows.Forms.TextBox();
            this.lbUser = new System.Windows.Forms.Label();
            this.edtuser = new System.Windows.Forms.TextBox();
            this.lbDomain = new System.Windows.Forms.Label();
            this.edtdomain = new System.Windows.Forms.TextBox();
            this.cbGroup = new System.Windows.Forms.ComboBox();
            this.cbBeep = new System.Windows.Forms.CheckBox();
            this.lbSec = new System.Windows.Forms.Label();
            this.edtSec = new System.Windows.Forms.NumericUpDown();
            this.lbSecUnit = new System.Windows.Forms.Label();
            this.cbEdit = new System.Windows.Forms.CheckBox();
            this.edtidlesec = new System.Windows.Forms.NumericUpDown();
            this.lbIdleSecUnit = new System.Windows.Forms.Label();
            this.lbIdleSec = new System.Windows.Forms.Label();
            this.btnDownEEP = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.edtSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtidlesec)).BeginInit();
            this.SuspendLayout();
            // 
            // lbAddr
            // 
            this.lbAddr.Location = new System.Drawing.Point(3, 71);
            this.lbAddr.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbAddr.Name = "lbAddr";
            this.lbAddr.Size = new System.Drawing.Size(119, 20);
            this.lbAddr.TabIndex = 0;
            this.lbAddr.Text = "网址:";
            this.lbAddr.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lbGroup
            // 
            this.lbGroup.Location = new System.Drawing.Point(7, 119);
            this.lbGroup.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbGroup.Name = "lbGroup";
            this.lbGroup.Size = new System.Drawing.Size(114, 20);
            this.lbGroup.TabIndex = 1;
            this.lbGroup.Text = "计算机组:";
            this.lbGroup.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtAddr
            // 
            this.edtAddr.Location = new System.Drawing.Point(130, 68);
            this.edtAddr.Name = "edtAddr";
            this.edtAddr.Size = new System.Drawing.Size(308, 30);
            this.edtAddr.TabIndex = 2;
            this.edtAddr.Text = "http://localhost:35816/";
            // 
            // btnTest
            // 
            this.btnTest.Location = new System.Drawing.Point(444, 67);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(141, 35);
            this.btnTest.TabIndex = 4;
            this.btnTest.Text = "测试连接";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // btnSave
            // 
            this.btnSave.Location = new System.Drawing.Point(369, 365);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(99, 40);
            this.btnSave.TabIndex = 5;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnClose
            // 
            this.btnClose.Location = new System.Drawing.Point(486, 365);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(99, 40);
            this.btnClose.TabIndex = 6;
            this.btnClose.Text = "关闭";
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnData
            // 
            this.btnData.Location = new System.Drawing.Point(24, 365);
            this.btnData.Name = "btnData";
            this.btnData.Size = new System.Drawing.Size(166, 40);
            this.btnData.TabIndex = 7;
            this.btnData.Text = "保存并同步";
            this.btnData.UseVisualStyleBackColor = true;
            this.btnData.Click += new System.EventHandler(this.btnData_Click);
            // 
            // pb
            // 
            this.pb.Location = new System.Drawing.Point(24, 336);
            this.pb.Name = "pb";
            this.pb.Size = new System.Drawing.Size(531, 23);
            this.pb.Step = 1;
            this.pb.TabIndex = 8;
            this.pb.Visible = false;
            // 
            // lbComputerID
            // 
            this.lbComputerID.Location = new System.Drawing.Point(7, 26);
            this.lbComputerID.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbComputerID.Name = "lbComputerID";
            this.lbComputerID.Size = new System.Drawing.Size(126, 20);
            this.lbComputerID.TabIndex = 9;
            this.lbComputerID.Text = "UniqueCode:";
            this.lbComputerID.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtComputerID
            // 
            this.edtComputerID.Location = new System.Drawing.Point(130, 22);
            this.edtComputerID.Name = "edtComputerID";
            this.edtComputerID.ReadOnly = true;
            this.edtComputerID.Size = new System.Drawing.Size(308, 30);
            this.edtComputerID.TabIndex = 10;
            this.edtComputerID.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.edtComputerID_KeyPress);
            // 
            // lbPwd
            // 
            this.lbPwd.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbPwd.Location = new System.Drawing.Point(24, 237);
            this.lbPwd.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbPwd.Name = "lbPwd";
            this.lbPwd.Size = new System.Drawing.Size(354, 26);
            this.lbPwd.TabIndex = 11;
            this.lbPwd.Text = "当前windows登录密码(可不填写)";
            // 
            // edtpwd
            // 
            this.edtpwd.Location = new System.Drawing.Point(129, 257);
            this.edtpwd.Name = "edtpwd";
            this.edtpwd.PasswordChar = '*';
            this.edtpwd.Size = new System.Drawing.Size(300, 30);
            this.edtpwd.TabIndex = 12;
            // 
            // lbUser
            // 
            this.lbUser.Location = new System.Drawing.Point(-8, 155);
            this.lbUser.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbUser.Name = "lbUser";
            this.lbUser.Size = new System.Drawing.Size(133, 40);
            this.lbUser.TabIndex = 13;
            this.lbUser.Text = "当前登录用户:";
            this.lbUser.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtuser
            // 
            this.edtuser.Location = new System.Drawing.Point(131, 163);
            this.edtuser.Name = "edtuser";
            this.edtuser.ReadOnly = true;
            this.edtuser.Size = new System.Drawing.Size(298, 30);
            this.edtuser.TabIndex = 14;
            this.edtuser.Text = "10000A";
            // 
            // lbDomain
            // 
            this.lbDomain.Location = new System.Drawing.Point(7, 207);
            this.lbDomain.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbDomain.Name = "lbDomain";
            this.lbDomain.Size = new System.Drawing.Size(114, 30);
            this.lbDomain.TabIndex = 15;
            this.lbDomain.Text = "域:";
            this.lbDomain.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtdomain
            // 
            this.edtdomain.Location = new System.Drawing.Point(131, 204);
            this.edtdomain.Name = "edtdomain";
            this.edtdomain.ReadOnly = true;
            this.edtdomain.Size = new System.Drawing.Size(298, 30);
            this.edtdomain.TabIndex = 16;
            this.edtdomain.Text = "10000A";
            // 
            // cbGroup
            // 
            this.cbGroup.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGroup.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbGroup.FormattingEnabled = true;
            this.cbGroup.ItemHeight = 20;
            this.cbGroup.Location = new System.Drawing.Point(130, 119);
            this.cbGroup.Name = "cbGroup";
            this.cbGroup.Size = new System.Drawing.Size(139, 28);
            this.cbGroup.TabIndex = 18;
            // 
            // cbBeep
            // 
            this.cbBeep.AutoSize = true;
            this.cbBeep.Checked = true;
            this.cbBeep.CheckState = System.Windows.Forms.CheckState.Checked;
            this.cbBeep.Location = new System.Drawing.Point(447, 163);
            this.cbBeep.Name = "cbBeep";
            this.cbBeep.Size = new System.Drawing.Size(108, 24);
            this.cbBeep.TabIndex = 19;
            this.cbBeep.Text = "蜂鸣器响";
            this.cbBeep.UseVisualStyleBackColor = true;
            // 
            // lbSec
            // 
            this.lbSec.Location = new System.Drawing.Point(270, 117);
            this.lbSec.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbSec.Name = "lbSec";
            this.lbSec.Size = new System.Drawing.Size(159, 30);
            this.lbSec.TabIndex = 20;
            this.lbSec.Text = "同步时间:";
            this.lbSec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtSec
            // 
            this.edtSec.Location = new System.Drawing.Point(444, 117);
            this.edtSec.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.edtSec.Minimum = new decimal(new int[] {
            30,
            0,
            0,
            0});
            this.edtSec.Name = "edtSec";
            this.edtSec.Size = new System.Drawing.Size(59, 30);
            this.edtSec.TabIndex = 21;
            this.edtSec.Value = new decimal(new int[] {
            30,
            0,
            0,
            0});
            // 
            // lbSecUnit
            // 
            this.lbSecUnit.Location = new System.Drawing.Point(511, 119);
            this.lbSecUnit.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbSecUnit.Name = "lbSecUnit";
            this.lbSecUnit.Size = new System.Drawing.Size(39, 30);
            this.lbSecUnit.TabIndex = 22;
            this.lbSecUnit.Text = "秒";
            // 
            // cbEdit
            // 
            this.cbEdit.AutoSize = true;
            this.cbEdit.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.cbEdit.Location = new System.Drawing.Point(444, 32);
            this.cbEdit.Name = "cbEdit";
            this.cbEdit.Size = new System.Drawing.Size(72, 16);
            this.cbEdit.TabIndex = 23;
            this.cbEdit.Text = "修改编码";
            this.cbEdit.UseVisualStyleBackColor = true;
            this.cbEdit.CheckedChanged += new System.EventHandler(this.cbEdit_CheckedChanged);
            // 
            // edtidlesec
            // 
            this.edtidlesec.Location = new System.Drawing.Point(184, 295);
            this.edtidlesec.Maximum = new decimal(new int[] {
            300,
            0,
            0,
            0});
            this.edtidlesec.Name = "edtidlesec";
            this.edtidlesec.Size = new System.Drawing.Size(59, 30);
            this.edtidlesec.TabIndex = 28;
            this.edtidlesec.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.edtidlesec.Visible = false;
            // 
            // lbIdleSecUnit
            // 
            this.lbIdleSecUnit.Location = new System.Drawing.Point(250, 299);
            this.lbIdleSecUnit.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbIdleSecUnit.Name = "lbIdleSecUnit";
            this.lbIdleSecUnit.Size = new System.Drawing.Size(39, 30);
            this.lbIdleSecUnit.TabIndex = 29;
            this.lbIdleSecUnit.Text = "秒";
            this.lbIdleSecUnit.Visible = false;
            // 
            // lbIdleSec
            // 
            this.lbIdleSec.Location = new System.Drawing.Point(3, 295);
            this.lbIdleSec.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbIdleSec.Name = "lbIdleSec";
            this.lbIdleSec.Size = new System.Drawing.Size(173, 30);
            this.lbIdleSec.TabIndex = 27;
            this.lbIdleSec.Text = "刷卡锁屏最小间隔";
            this.lbIdleSec.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lbIdleSec.Visible = false;
            // 
            // btnDownEEP
            // 
            this.btnDownEEP.Location = new System.Drawing.Point(197, 365);
            this.btnDownEEP.Name = "btnDownEEP";
            this.btnDownEEP.Size = new System.Drawing.Size(101, 40);
            this.btnDownEEP.TabIndex = 30;
            this.btnDownEEP.Text = "USB同步";
            this.btnDownEEP.UseVisualStyleBackColor = true;
            this.btnDownEEP.Click += new System.EventHandler(this.btnDownEEP_Click);
            // 
            // FrmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(597, 428);
            this.Controls.Add(this.btnDownEEP);
            this.Controls.Add(this.edtidlesec);
            this.Controls.Add(this.lbIdleSecUnit);
            this.Controls.Add(this.lbIdleSec);
            this.Controls.Add(this.cbEdit);
            this.Controls.Add(this.edtSec);
            this.Controls.Add(this.lbSec);
            this.Controls.Add(this.cbBeep);
            this.Controls.Add(this.cbGroup);
            this.Controls.Add(this.edtdomain);
            this.Controls.Add(this.lbDomain);
            this.Controls.Add(this.edtuser);
            this.Controls.Add(this.lbUser);
            this.Controls.Add(this.edtpwd);
            this.Controls.Add(this.lbPwd);
            this.Controls.Add(this.edtComputerID);
            this.Controls.Add(this.lbComputerID);
            this.Controls.Add(this.pb);
            this.Controls.Add(this.btnData);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.edtAddr);
            this.Controls.Add(this.lbGroup);
            this.Controls.Add(this.lbAddr);
            this.Controls.Add(this.lbSecUnit);
            this.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "FrmConfig";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "智能卡登录客户端配置";
            this.Load += new System.EventHandler(this.FrmConfig_Load);
            ((System.ComponentModel.ISupportInitialize)(this.edtSec)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtidlesec)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label lbAddr;
        private System.Windows.Forms.Label lbGroup;
        private System.Windows.Forms.TextBox edtAddr;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Button btnClose;
        private System.Windows.Forms.Button btnData;
        private System.Windows.Forms.ProgressBar pb;
        private System.Windows.Forms.Label lbComputerID;
        private System.Windows.Forms.TextBox edtComputerID;
        private System.Windows.Forms.Label lbPwd;
        private System.Windows.Forms.TextBox edtpwd;
        private System.Windows.Forms.Label lbUser;
        private System.Windows.Forms.TextBox edtuser;
        private System.Windows.Forms.Label lbDomain;
        private System.Windows.Forms.TextBox edtdomain;
        private System.Windows.Forms.ComboBox cbGroup;
        private System.Windows.Forms.CheckBox cbBeep;
        private System.Windows.Forms.Label lbSec;
        private System.Windows.Forms.NumericUpDown edtSec;
        private System.Windows.Forms.Label lbSecUnit;
        private System.Windows.Forms.CheckBox cbEdit;
        private System.Windows.Forms.NumericUpDown edtidlesec;
        private System.Windows.Forms.Label lbIdleSecUnit;
        private System.Windows.Forms.Label lbIdleSec;
        private System.Windows.Forms.Button btnDownEEP;
    }
}
