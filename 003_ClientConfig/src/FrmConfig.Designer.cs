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
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.edtAddr = new System.Windows.Forms.TextBox();
            this.btnTest = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.btnData = new System.Windows.Forms.Button();
            this.pb = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.edtComputerID = new System.Windows.Forms.TextBox();
            this.lbUsername = new System.Windows.Forms.Label();
            this.edtpwd = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.edtuser = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.edtdomain = new System.Windows.Forms.TextBox();
            this.cbGroup = new System.Windows.Forms.ComboBox();
            this.cbBeep = new System.Windows.Forms.CheckBox();
            this.label6 = new System.Windows.Forms.Label();
            this.edtSec = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.cbEdit = new System.Windows.Forms.CheckBox();
            this.edtidlesec = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.edtSec)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.edtidlesec)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(3, 71);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 20);
            this.label1.TabIndex = 0;
            this.label1.Text = "网址:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(7, 119);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(114, 20);
            this.label2.TabIndex = 1;
            this.label2.Text = "计算机组:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.btnTest.Click += new System.EventHandler(this.button1_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(369, 365);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(99, 40);
            this.button2.TabIndex = 5;
            this.button2.Text = "保存";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(486, 365);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(99, 40);
            this.button3.TabIndex = 6;
            this.button3.Text = "关闭";
            this.button3.UseVisualStyleBackColor = true;
            this.button3.Click += new System.EventHandler(this.button3_Click);
            // 
            // btnData
            // 
            this.btnData.Location = new System.Drawing.Point(24, 365);
            this.btnData.Name = "btnData";
            this.btnData.Size = new System.Drawing.Size(166, 40);
            this.btnData.TabIndex = 7;
            this.btnData.Text = "保存并同步";
            this.btnData.UseVisualStyleBackColor = true;
            this.btnData.Click += new System.EventHandler(this.button4_Click);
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
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(7, 26);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 20);
            this.label3.TabIndex = 9;
            this.label3.Text = "UniqueCode:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            // lbUsername
            // 
            this.lbUsername.Font = new System.Drawing.Font("宋体", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lbUsername.Location = new System.Drawing.Point(24, 237);
            this.lbUsername.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lbUsername.Name = "lbUsername";
            this.lbUsername.Size = new System.Drawing.Size(354, 26);
            this.lbUsername.TabIndex = 11;
            this.lbUsername.Text = "当前windows登录密码(可不填写)";
            // 
            // edtpwd
            // 
            this.edtpwd.Location = new System.Drawing.Point(129, 257);
            this.edtpwd.Name = "edtpwd";
            this.edtpwd.PasswordChar = '*';
            this.edtpwd.Size = new System.Drawing.Size(300, 30);
            this.edtpwd.TabIndex = 12;
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(-8, 155);
            this.label4.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(133, 40);
            this.label4.TabIndex = 13;
            this.label4.Text = "当前登录用户:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(7, 207);
            this.label5.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 30);
            this.label5.TabIndex = 15;
            this.label5.Text = "域:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(270, 117);
            this.label6.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(159, 30);
            this.label6.TabIndex = 20;
            this.label6.Text = "同步时间:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            // label7
            // 
            this.label7.Location = new System.Drawing.Point(511, 119);
            this.label7.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(39, 30);
            this.label7.TabIndex = 22;
            this.label7.Text = "秒";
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
            // label9
            // 
            this.label9.Location = new System.Drawing.Point(250, 299);
            this.label9.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(39, 30);
            this.label9.TabIndex = 29;
            this.label9.Text = "秒";
            this.label9.Visible = false;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(3, 295);
            this.label8.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(173, 30);
            this.label8.TabIndex = 27;
            this.label8.Text = "刷卡锁屏最小间隔";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.label8.Visible = false;
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(197, 365);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(101, 40);
            this.button1.TabIndex = 30;
            this.button1.Text = "USB同步";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // FrmConfig
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(597, 428);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.edtidlesec);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.cbEdit);
            this.Controls.Add(this.edtSec);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.cbBeep);
            this.Controls.Add(this.cbGroup);
            this.Controls.Add(this.edtdomain);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.edtuser);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.edtpwd);
            this.Controls.Add(this.lbUsername);
            this.Controls.Add(this.edtComputerID);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pb);
            this.Controls.Add(this.btnData);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.edtAddr);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label7);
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

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edtAddr;
        private System.Windows.Forms.Button btnTest;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private System.Windows.Forms.Button btnData;
        private System.Windows.Forms.ProgressBar pb;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox edtComputerID;
        private System.Windows.Forms.Label lbUsername;
        private System.Windows.Forms.TextBox edtpwd;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.TextBox edtuser;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.TextBox edtdomain;
        private System.Windows.Forms.ComboBox cbGroup;
        private System.Windows.Forms.CheckBox cbBeep;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.NumericUpDown edtSec;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox cbEdit;
        private System.Windows.Forms.NumericUpDown edtidlesec;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Button button1;
    }
}
