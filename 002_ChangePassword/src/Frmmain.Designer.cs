namespace ChangePassword
{
    partial class Frmmain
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Frmmain));
            this.btnRefresh = new System.Windows.Forms.Button();
            this.lbUserName = new System.Windows.Forms.Label();
            this.edtUserName = new System.Windows.Forms.TextBox();
            this.lbNewpwd1 = new System.Windows.Forms.Label();
            this.edtNewpwd1 = new System.Windows.Forms.TextBox();
            this.btnChange = new System.Windows.Forms.Button();
            this.lbNewpwd2 = new System.Windows.Forms.Label();
            this.edtNewpwd2 = new System.Windows.Forms.TextBox();
            this.ckCard = new ChangePassword.ConnectionStatusCheckBox();
            this.ckDomain = new ChangePassword.ConnectionStatusCheckBox();
            this.ckServer = new ChangePassword.ConnectionStatusCheckBox();
            this.SuspendLayout();
            // 
            // btnRefresh
            // 
            this.btnRefresh.Location = new System.Drawing.Point(333, 32);
            this.btnRefresh.Margin = new System.Windows.Forms.Padding(5);
            this.btnRefresh.Name = "btnRefresh";
            this.btnRefresh.Size = new System.Drawing.Size(84, 82);
            this.btnRefresh.TabIndex = 0;
            this.btnRefresh.Text = "重连";
            this.btnRefresh.UseVisualStyleBackColor = true;
            this.btnRefresh.Click += new System.EventHandler(this.btnRefresh_Click);
            // 
            // lbUserName
            // 
            this.lbUserName.Location = new System.Drawing.Point(11, 181);
            this.lbUserName.Name = "lbUserName";
            this.lbUserName.Size = new System.Drawing.Size(129, 20);
            this.lbUserName.TabIndex = 3;
            this.lbUserName.Text = "我的用户名：";
            this.lbUserName.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtUserName
            // 
            this.edtUserName.Location = new System.Drawing.Point(146, 178);
            this.edtUserName.Name = "edtUserName";
            this.edtUserName.ReadOnly = true;
            this.edtUserName.Size = new System.Drawing.Size(178, 30);
            this.edtUserName.TabIndex = 4;
            // 
            // lbNewpwd1
            // 
            this.lbNewpwd1.Location = new System.Drawing.Point(12, 231);
            this.lbNewpwd1.Name = "lbNewpwd1";
            this.lbNewpwd1.Size = new System.Drawing.Size(128, 20);
            this.lbNewpwd1.TabIndex = 5;
            this.lbNewpwd1.Text = "新密码：";
            this.lbNewpwd1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtNewpwd1
            // 
            this.edtNewpwd1.Location = new System.Drawing.Point(146, 228);
            this.edtNewpwd1.Name = "edtNewpwd1";
            this.edtNewpwd1.PasswordChar = '*';
            this.edtNewpwd1.Size = new System.Drawing.Size(178, 30);
            this.edtNewpwd1.TabIndex = 6;
            // 
            // btnChange
            // 
            this.btnChange.Enabled = false;
            this.btnChange.Location = new System.Drawing.Point(333, 228);
            this.btnChange.Name = "btnChange";
            this.btnChange.Size = new System.Drawing.Size(84, 73);
            this.btnChange.TabIndex = 7;
            this.btnChange.Text = "修改  密码";
            this.btnChange.UseVisualStyleBackColor = true;
            this.btnChange.Click += new System.EventHandler(this.btnChange_Click);
            // 
            // lbNewpwd2
            // 
            this.lbNewpwd2.Location = new System.Drawing.Point(-2, 277);
            this.lbNewpwd2.Name = "lbNewpwd2";
            this.lbNewpwd2.Size = new System.Drawing.Size(151, 20);
            this.lbNewpwd2.TabIndex = 8;
            this.lbNewpwd2.Text = "重复新密码：";
            this.lbNewpwd2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtNewpwd2
            // 
            this.edtNewpwd2.Location = new System.Drawing.Point(146, 274);
            this.edtNewpwd2.Name = "edtNewpwd2";
            this.edtNewpwd2.PasswordChar = '*';
            this.edtNewpwd2.Size = new System.Drawing.Size(178, 30);
            this.edtNewpwd2.TabIndex = 9;
            // 
            // ckCard
            // 
            this.ckCard.Connected = false;
            this.ckCard.ConnectedText = "读卡成功";
            this.ckCard.DisconnectedText = "读卡失败，请放上卡";
            this.ckCard.Enabled = false;
            this.ckCard.Location = new System.Drawing.Point(29, 13);
            this.ckCard.Margin = new System.Windows.Forms.Padding(5);
            this.ckCard.Name = "ckCard";
            this.ckCard.Size = new System.Drawing.Size(282, 36);
            this.ckCard.TabIndex = 10;
            this.ckCard.Testing = false;
            this.ckCard.Text = "ck3";
            this.ckCard.UseVisualStyleBackColor = true;
            // 
            // ckDomain
            // 
            this.ckDomain.Connected = false;
            this.ckDomain.ConnectedText = "连接域成功";
            this.ckDomain.DisconnectedText = "连接域失败";
            this.ckDomain.Enabled = false;
            this.ckDomain.Location = new System.Drawing.Point(30, 102);
            this.ckDomain.Margin = new System.Windows.Forms.Padding(5);
            this.ckDomain.Name = "ckDomain";
            this.ckDomain.Size = new System.Drawing.Size(282, 36);
            this.ckDomain.TabIndex = 2;
            this.ckDomain.Testing = false;
            this.ckDomain.Text = "ck2";
            this.ckDomain.UseVisualStyleBackColor = true;
            // 
            // ckServer
            // 
            this.ckServer.Connected = false;
            this.ckServer.ConnectedText = "连接后台成功";
            this.ckServer.DisconnectedText = "连接后台失败";
            this.ckServer.Enabled = false;
            this.ckServer.Location = new System.Drawing.Point(30, 57);
            this.ckServer.Margin = new System.Windows.Forms.Padding(5);
            this.ckServer.Name = "ckServer";
            this.ckServer.Size = new System.Drawing.Size(282, 36);
            this.ckServer.TabIndex = 1;
            this.ckServer.Testing = false;
            this.ckServer.Text = "ck1";
            this.ckServer.UseVisualStyleBackColor = true;
            // 
            // Frmmain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(431, 319);
            this.Controls.Add(this.ckCard);
            this.Controls.Add(this.edtNewpwd2);
            this.Controls.Add(this.lbNewpwd2);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.edtNewpwd1);
            this.Controls.Add(this.lbNewpwd1);
            this.Controls.Add(this.edtUserName);
            this.Controls.Add(this.lbUserName);
            this.Controls.Add(this.ckDomain);
            this.Controls.Add(this.ckServer);
            this.Controls.Add(this.btnRefresh);
            this.DoubleBuffered = true;
            this.Font = new System.Drawing.Font("宋体", 15F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Frmmain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "修改域密码";
            this.Load += new System.EventHandler(this.Frmmain_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnRefresh;
        private ConnectionStatusCheckBox ckServer;
        private ConnectionStatusCheckBox ckDomain;
        private System.Windows.Forms.Label lbUserName;
        private System.Windows.Forms.TextBox edtUserName;
        private System.Windows.Forms.Label lbNewpwd1;
        private System.Windows.Forms.TextBox edtNewpwd1;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Label lbNewpwd2;
        private System.Windows.Forms.TextBox edtNewpwd2;
        private ConnectionStatusCheckBox ckCard;
    }
}
