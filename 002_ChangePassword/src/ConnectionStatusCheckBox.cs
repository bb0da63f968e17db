/*
 * A CheckBox that paints its own three-state connection indicator: connected, testing and
 * disconnected. Checked holds the connected state, and the private testing flag adds the
 * in-progress state. Setting Connected clears testing, and setting Testing to false also unchecks
 * the box. Every setter calls Refresh so the new text or icon is painted at once.
 */
using System.Windows.Forms;


using System.Drawing;

namespace ChangePassword
{
    /// <summary>
    /// 主要用于替代CheckBox 显示连接情况 可以采用不同Text
    /// </summary>
    public class ConnectionStatusCheckBox : CheckBox
    {
        private bool testing;
        private string disconnecttext = "Disconnected";
        private string connecttext = "Connected";
        public bool Connected
        {
            get
            {
                return this.Checked;
            }
            set
            {
                this.Checked = value;
                this.testing = false;
                this.Refresh();
            }
        }

        public bool Testing
        {
            get
            {
                return this.testing;
            }
            set
            {
                this.testing = value;
                if (!value)
                {
                    this.Checked = false;
                }
                this.Refresh();
            }
        }

        public string DisconnectedText
        {
            get
            {
                return this.disconnecttext;
            }
            set
            {
                this.disconnecttext = value;
                this.Refresh();
            }
        }

        public string ConnectedText
        {
            get
            {
                return this.connecttext;
            }
            set
            {
                this.connecttext = value;
                this.Refresh();
            }
        }

        /// <summary>
        /// The base CheckBox painting is never called, so no standard box or caption appears. The
        /// control is cleared with the parent's background colour, which requires a parent.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            Graphics g = pevent.Graphics;
            Rectangle r = this.ClientRectangle;
            //背景清空
            using (SolidBrush back = new SolidBrush(this.Parent.BackColor))
                g.FillRectangle(back, r);

            if (this.Checked)
            {
                //字体颜色赋予绿色 显示文本为已连接
                g.DrawString(this.connecttext, this.Font, Brushes.Green, 1, 5);
                // Icons are drawn 32 pixels in from the right edge at the top, so the control must
                // be wide enough for both the text and the icon.
                g.DrawImage(ChangePassword.Properties.Resources._checked, new Point(r.Width - 32, 1));
            }
            else
            {
                //字体颜色赋予红色 显示文本为未连接
                g.DrawString(this.disconnecttext, this.Font, Brushes.Red, 1, 5);
                // Testing changes only the icon. The text stays the disconnected text until
                // Connected is set.
                if (this.testing)
                {
                    g.DrawImage(ChangePassword.Properties.Resources.testing, new Point(r.Width - 32, 1));
                }
                else
                {
                    g.DrawImage(ChangePassword.Properties.Resources._unchecked, new Point(r.Width - 32, 1));
                }
            }
        }
    }
}
