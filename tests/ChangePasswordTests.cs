/*
 * Runs the ChangePassword main form under xUnit with and without a card on the reader. Without a
 * card, the card check stays unconnected and the change button is disabled. With card 2345678901
 * on the reader and the stub card server's URL stored, the card, server and domain checks are all
 * connected as soon as Show returns, the user name box is filled and the button is enabled.
 * Helpers.MessageOf then reads the message that each click of the button shows.
 */
using System.Windows.Forms;
using ChangePassword;
using ServerStub;
using Xunit;

namespace Tests
{
    public class ChangePasswordTests
    {
        [Fact]
        public void WithoutACardTheFirstCheckFailsAndTheFormDrawsItsStatusBoxes()
        {
            Helpers.CardOnReader(null);
            using (Frmmain form = new Frmmain())
            {
                form.Show();
                Assert.NotNull(form.Icon);
                ConnectionStatusCheckBox card = Helpers.Find<ConnectionStatusCheckBox>(form, "ckCard");
                Assert.False(card.Connected);
                Assert.False(Helpers.Find<Button>(form, "btnChange").Enabled);
                using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(card.Width, card.Height))
                {
                    // Painting the unconnected box into a bitmap must not throw; nothing is
                    // asserted about the pixels.
                    card.DrawToBitmap(bitmap, card.ClientRectangle);
                }
            }
        }

        [Fact]
        public void WithACardAllThreeChecksConnectAndNewPasswordsMustMatch()
        {
            Helpers.Server();
            ClientConfig.CardReg.SetUrl(Helpers.ServerUrl);
            Helpers.CardOnReader("2345678901");
            using (Frmmain form = new Frmmain())
            {
                form.Show();
                Assert.True(Helpers.Find<ConnectionStatusCheckBox>(form, "ckCard").Connected);
                Assert.True(Helpers.Find<ConnectionStatusCheckBox>(form, "ckServer").Connected);
                Assert.True(Helpers.Find<ConnectionStatusCheckBox>(form, "ckDomain").Connected);
                Assert.Equal("bob", Helpers.Find<TextBox>(form, "edtUserName").Text);
                Button change = Helpers.Find<Button>(form, "btnChange");
                Assert.True(change.Enabled);

                Helpers.Find<TextBox>(form, "edtNewpwd1").Text = "new-pw-1";
                Helpers.Find<TextBox>(form, "edtNewpwd2").Text = "new-pw-2";
                Assert.Equal("the password must be the same!", Helpers.MessageOf(() => change.PerformClick()));

                // The server refuses the administrator account: its error reply has no account.
                Helpers.Find<TextBox>(form, "edtNewpwd2").Text = "new-pw-1";
                StubAccount admin = Helpers.Data.admin;
                // A new StubAccount has a null user, so the stub's GetAD branch is skipped and its
                // reply keeps result false with no UserName or Pwd.
                Helpers.Data.admin = new StubAccount();
                try
                {
                    Assert.Equal("Get AD Authorize fail!", Helpers.MessageOf(() => change.PerformClick()));
                }
                finally
                {
                    // Put back in finally because the other tests read the same Helpers.Data.
                    Helpers.Data.admin = admin;
                }
            }
            Helpers.CardOnReader(null);
        }
    }
}
