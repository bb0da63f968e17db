/*
 * Drives the ClientConfig settings form and its CardReg store against the stub card server from
 * Helpers, covering opening with stored values, testing a connection, saving, and syncing with the
 * local database. Buttons are clicked with PerformClick, and Helpers.MessageOf reads the message
 * each click shows. The tests share the stub's state, so Records is counted from its starting
 * length, and swapped Helpers.Data groups are restored in finally. The saved settings are read
 * back through ChangePassword.CardReg as well.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ClientConfig;
using Xunit;

namespace Tests
{
    public class ClientConfigTests
    {
        /// <summary>
        /// Distinct computer IDs keep apart the per-computer state the stub server holds.
        /// </summary>
        private static FrmConfig Open(string computerid)
        {
            FrmConfig form = new FrmConfig();
            form.Show();
            Helpers.Find<TextBox>(form, "edtComputerID").Text = computerid;
            return form;
        }

        private static void Click(FrmConfig form, string button)
        {
            Helpers.Find<Button>(form, button).PerformClick();
        }

        [Fact]
        public void OpensShowingTheStoredSettings()
        {
            CardReg.SetUrl("http://127.0.0.1:35816/");
            CardReg.Setsec(60);
            CardReg.SetpcGroupID(2, "Lab");
            using (FrmConfig form = new FrmConfig())
            {
                form.Show();
                Assert.Equal("http://127.0.0.1:35816/", Helpers.Find<TextBox>(form, "edtAddr").Text);
                Assert.Equal(60, Helpers.Find<NumericUpDown>(form, "edtSec").Value);
                Assert.Equal("Lab", Helpers.Find<ComboBox>(form, "cbGroup").Text);
                // A stored group is shown by name, but the list stays disabled until a connection
                // test succeeds.
                Assert.False(Helpers.Find<ComboBox>(form, "cbGroup").Enabled);
            }
        }

        [Fact]
        public void TestConnectionListsTheServersGroupsOrShowsTheFailure()
        {
            Helpers.Server();
            using (FrmConfig form = Open("pc-test"))
            {
                ComboBox groups = Helpers.Find<ComboBox>(form, "cbGroup");
                // Nothing is expected to listen on port 1, so the test must fail with the
                // connection-failed message and leave the group list disabled.
                Helpers.Find<TextBox>(form, "edtAddr").Text = "http://127.0.0.1:1/";
                Assert.Equal("连接失败！", Helpers.MessageOf(() => Click(form, "btnTest")));
                Assert.False(groups.Enabled);

                Helpers.Find<TextBox>(form, "edtAddr").Text = Helpers.ServerUrl;
                Assert.Equal("连接成功！", Helpers.MessageOf(() => Click(form, "btnTest")));
                Assert.True(groups.Enabled);
                // Library, at index 1, is the group the save test picks and expects back with ID
                // 1.
                Assert.Equal(new[] { "Default", "Library", "Lab" }, new[] { groups.Items[0].ToString(), groups.Items[1].ToString(), groups.Items[2].ToString() });

                // A server with no groups: connected, nothing to choose.
                Dictionary<string, int> all = Helpers.Data.groups;
                Helpers.Data.groups = new Dictionary<string, int>();
                try
                {
                    Assert.Equal("连接成功！", Helpers.MessageOf(() => Click(form, "btnTest")));
                    Assert.Equal(0, groups.Items.Count);
                }
                finally
                {
                    Helpers.Data.groups = all;
                }
            }
        }

        [Fact]
        public void SaveWritesTheSettingsWhereTheOtherPartsReadThemAndSendsTheGroup()
        {
            Helpers.Server();
            using (FrmConfig form = Open("pc-save"))
            {
                Helpers.Find<TextBox>(form, "edtAddr").Text = Helpers.ServerUrl;
                Helpers.MessageOf(() => Click(form, "btnTest"));
                Helpers.Find<ComboBox>(form, "cbGroup").SelectedIndex = 1;
                Helpers.Find<NumericUpDown>(form, "edtSec").Value = 45;
                Assert.Equal("保存成功！", Helpers.MessageOf(() => Click(form, "btnSave")));
            }
            // ChangePassword reads the same keys as ClientConfig writes.
            Assert.Equal(Helpers.ServerUrl, ChangePassword.CardReg.GetUrl());
            Assert.Equal("pc-save", ChangePassword.CardReg.GetComputerID());
            Assert.Equal(45, CardReg.Getsec());
            string name;
            Assert.Equal(1, CardReg.GetpcGroupID(out name));
            Assert.Equal("Library", name);
            // The server now answers the group it was sent.
            Dictionary<string, string> answer = nettransfer.GetDataFromJSON(nettransfer.Test("10000A", "", 0));
            Assert.Equal("1", answer["pcgroupid"]);
        }

        [Fact]
        public void SaveAndSyncUploadsRecordsAndAppliesCardsAndLockSettings()
        {
            // Records lives as long as the shared stub server, so the count is taken first and the
            // new upload is read at that index.
            int before = Helpers.Server().Records.Count;
            Helpers.Sql("delete from LogonClient");
            Helpers.Sql("delete from LogonCards");
            Helpers.Sql("insert into LogonCards (CardNo, CardHolderName, CardInfo) values ('3456789012', 'Carol', 'Q2Fyb2wncyBjYXJk')");
            // DataStatus 0 marks the record as not yet uploaded; after the sync it is expected to
            // be 1.
            Helpers.Sql("insert into LogonClient (CardNo, CardHolderName, ComputerName, ComputerLogonName, LogonTime, LogoutTime, TotalTime, LogonResult, ActionType, DataStatus) values ('1234567890', 'Alice', 'pc', 'alice', '2026-12-13 08:00:00', '2026-12-13 09:00:00', 60, 1, 1, 0)");
            // The pending record is found also as the first query of a new connection.
            Assert.Equal(1, new DataConn().GetRecordsWithoutUp().Tables[0].Rows.Count);
            using (FrmConfig form = Open("pc-sync"))
            {
                Helpers.Find<TextBox>(form, "edtAddr").Text = Helpers.ServerUrl;
                // The sync runs within the click: the checks below follow directly after the form
                // is closed.
                Click(form, "btnData");
            }
            Assert.Equal(1L, Helpers.Sql("select DataStatus from LogonClient"));
            Assert.Equal(before + 1, Helpers.Server().Records.Count);
            Assert.Equal("1234567890", Helpers.Server().Records[before]["cardNo"]);
            Assert.Equal(2L, Helpers.Sql("select count(*) from LogonCards where CardInfoByte is not null"));
            // Before the sync, Alice's card is only in LogonClient, so her holder name here comes
            // from the server's card data.
            Assert.Equal("Alice", Helpers.Sql("select CardHolderName from LogonCards where CardNo = '1234567890'"));
            // Carol's card, inserted only locally, is expected to be removed by the sync.
            Assert.Equal(0L, Helpers.Sql("select count(*) from LogonCards where CardNo = '3456789012'"));
            int edition, outoftime, cardleave;
            // These values come from the lock settings the stub returns in mode computer.
            CardReg.GetValue(out edition, out outoftime, out cardleave);
            Assert.Equal(30, outoftime);
            Assert.Equal(1, cardleave);
            Assert.Equal("1", CardReg.GetValue_WinConfig("showedit"));
        }
    }
}
