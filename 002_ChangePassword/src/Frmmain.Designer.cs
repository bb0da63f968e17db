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
            this.button1 = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.edtUserName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.edtNewpwd1 = new System.Windows.Forms.TextBox();
            this.btnChange = new System.Windows.Forms.Button();
            this.label3 = new System.Windows.Forms.Label();
            this.edtNewpwd2 = new System.Windows.Forms.TextBox();
            this.ckCard = new ChangePassword.ConnectionStatusCheckBox();
            this.ckDomain = new ChangePassword.ConnectionStatusCheckBox();
            this.ckServer = new ChangePassword.ConnectionStatusCheckBox();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(333, 32);
            this.button1.Margin = new System.Windows.Forms.Padding(5);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(84, 82);
            this.button1.TabIndex = 0;
            this.button1.Text = "重连";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(11, 181);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(129, 20);
            this.label1.TabIndex = 3;
            this.label1.Text = "我的用户名：";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // edtUserName
            // 
            this.edtUserName.Location = new System.Drawing.Point(146, 178);
            this.edtUserName.Name = "edtUserName";
            this.edtUserName.ReadOnly = true;
            this.edtUserName.Size = new System.Drawing.Size(178, 30);
            this.edtUserName.TabIndex = 4;
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 231);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(128, 20);
            this.label2.TabIndex = 5;
            this.label2.Text = "新密码：";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.btnChange.Click += new System.EventHandler(this.button2_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(-2, 277);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(151, 20);
            this.label3.TabIndex = 8;
            this.label3.Text = "重复新密码：";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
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
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnChange);
            this.Controls.Add(this.edtNewpwd1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.edtUserName);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.ckDomain);
            this.Controls.Add(this.ckServer);
            this.Controls.Add(this.button1);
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

        private System.Windows.Forms.Button button1;
        private ConnectionStatusCheckBox ckServer;
        private ConnectionStatusCheckBox ckDomain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox edtUserName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox edtNewpwd1;
        private System.Windows.Forms.Button btnChange;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox edtNewpwd2;
        private ConnectionStatusCheckBox ckCard;
    }
}
