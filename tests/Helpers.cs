using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ServerStub;

namespace Tests
{
    /// <summary>
    /// What the tests share: the test's own copy of the database, the reader stand-in's folder,
    /// the card server and domain stand-ins (started once, on their usual ports, inside the test
    /// run's private network namespace), and closing a MessageBox.
    /// </summary>
    static class Helpers
    {
        public const string ServerUrl = "http://127.0.0.1:35816/";
        public static readonly string Dir = AppDomain.CurrentDomain.BaseDirectory;
        private static CardServer server;

        /// <summary>
        /// The stand-ins' data, which a test may change while they run.
        /// </summary>
        public static StubData Data;

        public static CardServer Server()
        {
            if (server == null)
            {
                Data = StubData.Load(Path.Combine(Dir, "stubdata.json"));
                server = new CardServer(Data, 35816);
                server.Start();
                new LdapServer(Data, 389).Start();
            }
            return server;
        }

        public static object Sql(string sql, params object[] args)
        {
            using (SQLiteConnection conn = new SQLiteConnection("Data Source=" + Path.Combine(Dir, "Data", "CardLogonData.db")))
            {
                conn.Open();
                using (SQLiteCommand cmd = new SQLiteCommand(sql, conn))
                {
                    for (int i = 0; i < args.Length; i++)
                        cmd.Parameters.AddWithValue("@p" + i, args[i]);
                    return cmd.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Puts a card on the reader stand-in, or takes it away (null).
        /// </summary>
        public static void CardOnReader(string cardno)
        {
            Directory.CreateDirectory(Path.Combine(Dir, "reader"));
            string file = Path.Combine(Dir, "reader", "card");
            if (cardno == null)
                File.Delete(file);
            else
                File.WriteAllText(file, cardno);
        }

        public static T Find<T>(Form form, string name) where T : Control
        {
            return (T)form.Controls.Find(name, true).Single();
        }

        /// <summary>
        /// Runs the action and returns the text of the first MessageBox it shows, closing the box;
        /// null when none was shown.
        /// </summary>
        public static string MessageOf(Action action)
        {
            string text = null;
            Timer timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                Form box = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                if (box != null)
                {
                    text = (string)box.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(box);
                    box.Close();
                }
            };
            timer.Start();
            try
            {
                action();
            }
            finally
            {
                timer.Stop();
                timer.Dispose();
            }
            return text;
        }
    }
}
