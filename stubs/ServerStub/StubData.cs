// Stand-in data for the central card server and the Windows domain: read once from
// stubs/stubdata.json and kept in memory while the stand-ins run.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;

namespace ServerStub
{
    public class StubCard
    {
        public string cardno;
        public string holder;
        public string cardinfo;
        public string user;
        public string password;
        public bool deleted;
    }

    public class StubAccount
    {
        public string user;
        public string password;
    }

    public class StubData
    {
        public List<StubCard> cards = new List<StubCard>();
        public StubAccount admin = new StubAccount();
        public Dictionary<string, int> groups = new Dictionary<string, int>();
        public Dictionary<string, string> @lock = new Dictionary<string, string>();

        public static StubData Load(string file)
        {
            return JsonConvert.DeserializeObject<StubData>(File.ReadAllText(file));
        }

        public StubCard FindCard(string cardno)
        {
            return cards.FirstOrDefault(c => c.cardno == cardno);
        }

        /// <summary>
        /// The password of a domain account (card users and the administrator), or null.
        /// </summary>
        public string PasswordOf(string user)
        {
            if (string.Equals(admin.user, user, StringComparison.OrdinalIgnoreCase))
                return admin.password;
            StubCard card = cards.FirstOrDefault(c => string.Equals(c.user, user, StringComparison.OrdinalIgnoreCase));
            return card == null ? null : card.password;
        }
    }

    /// <summary>
    /// Accepts connections on 127.0.0.1 and serves each one on the thread pool.
    /// </summary>
    public abstract class LoopbackServer
    {
        private readonly TcpListener listener;

        protected LoopbackServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    TcpClient client;
                    try
                    {
                        client = listener.AcceptTcpClient();
                    }
                    catch
                    {
                        return;
                    }
                    ThreadPool.QueueUserWorkItem(o => Serve(client));
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        protected abstract void Serve(TcpClient client);
    }

    static class Program
    {
        /// <summary>
        /// mono ServerStub.exe [card server port, 35816] [LDAP port, 389] [data file, stubdata.json]
        /// </summary>
        static void Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 35816;
            int ldapPort = args.Length > 1 ? int.Parse(args[1]) : 389;
            string file = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "stubdata.json");
            StubData data = StubData.Load(file);
            new CardServer(data, port).Start();
            new LdapServer(data, ldapPort).Start();
            Console.WriteLine("card server on http://127.0.0.1:{0}/, domain (LDAP) on 127.0.0.1:{1}", port, ldapPort);
            System.Threading.Thread.Sleep(System.Threading.Timeout.Infinite);
        }
    }
}
