// Stand-in for the Windows domain controller: a minimal LDAPv3 responder (BER over TCP) for what
// Mono's System.DirectoryServices sends: a simple bind with a plain user name, a search whose
// filter names sAMAccountName, and unbind. Accounts are the card users and the administrator in
// StubData. Prints one line per request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;

namespace ServerStub
{
    public class LdapServer : LoopbackServer
    {
        private readonly StubData data;

        public LdapServer(StubData data, int port)
            : base(port)
        {
            this.data = data;
        }

        /// <summary>
        /// One BER element: its tag and its content bytes.
        /// </summary>
        private class Ber
        {
            public int Tag;
            public byte[] Content;

            public static Ber Read(Stream s)
            {
                int tag = s.ReadByte();
                if (tag < 0)
                    return null;
                int length = s.ReadByte();
                if ((length & 0x80) != 0)
                {
                    int count = length & 0x7f;
                    length = 0;
                    for (int i = 0; i < count; i++)
                        length = (length << 8) | s.ReadByte();
                }
                byte[] content = new byte[length];
                for (int read = 0; read < length;)
                {
                    int n = s.Read(content, read, length - read);
                    if (n <= 0)
                        return null;
                    read += n;
                }
                return new Ber { Tag = tag, Content = content };
            }

            public List<Ber> Children()
            {
                List<Ber> list = new List<Ber>();
                MemoryStream ms = new MemoryStream(Content);
                while (ms.Position < ms.Length)
                    list.Add(Read(ms));
                return list;
            }

            public string Text()
            {
                return Encoding.UTF8.GetString(Content);
            }

            public static byte[] Make(int tag, params byte[][] parts)
            {
                byte[] content = parts.SelectMany(p => p).ToArray();
                List<byte> bytes = new List<byte> { (byte)tag };
                if (content.Length < 0x80)
                    bytes.Add((byte)content.Length);
                else
                    bytes.AddRange(new byte[] { 0x82, (byte)(content.Length >> 8), (byte)content.Length });
                bytes.AddRange(content);
                return bytes.ToArray();
            }

            public static byte[] Str(string s)
            {
                return Make(0x04, Encoding.UTF8.GetBytes(s));
            }
        }

        private static byte[] Result(int messageID, int op, int code, string message)
        {
            return Ber.Make(0x30, Ber.Make(0x02, new[] { (byte)messageID }),
                Ber.Make(op, Ber.Make(0x0a, new[] { (byte)code }), Ber.Str(""), Ber.Str(message)));
        }

        /// <summary>
        /// The value of an equality match on sAMAccountName anywhere in the filter, or null.
        /// </summary>
        private static string AccountInFilter(Ber filter)
        {
            if (filter.Tag == 0xa3)
            {
                List<Ber> ava = filter.Children();
                return ava[0].Text().Equals("sAMAccountName", StringComparison.OrdinalIgnoreCase) ? ava[1].Text() : null;
            }
            if (filter.Tag == 0xa0 || filter.Tag == 0xa1)
                return filter.Children().Select(AccountInFilter).FirstOrDefault(a => a != null);
            return null;
        }

        protected override void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                Ber message;
                while ((message = Ber.Read(stream)) != null)
                {
                    List<Ber> parts = message.Children();
                    int id = parts[0].Content.Aggregate(0, (v, b) => (v << 8) | b);
                    Ber op = parts[1];
                    List<byte[]> answers = new List<byte[]>();
                    if (op.Tag == 0x60)
                    {
                        // BindRequest: version, name, simple password [0]
                        List<Ber> bind = op.Children();
                        string user = bind[1].Text();
                        string password = bind[2].Text();
                        string known = data.PasswordOf(user);
                        bool ok = known != null && known == password;
                        Console.WriteLine("{0} LDAP bind {1} {2}", DateTime.Now.ToString("HH:mm:ss"), user, ok ? "ok" : "invalidCredentials");
                        answers.Add(Result(id, 0x61, ok ? 0 : 49, ok ? "" : "invalid credentials"));
                    }
                    else if (op.Tag == 0x63)
                    {
                        // SearchRequest: base, scope, deref, size, time, typesOnly, filter, attributes
                        string account = AccountInFilter(op.Children()[6]);
                        // Only an equality on sAMAccountName under and/or counts. Active Directory
                        // evaluates every term of the filter.
                        bool found = account != null && data.PasswordOf(account) != null;
                        Console.WriteLine("{0} LDAP search {1} {2}", DateTime.Now.ToString("HH:mm:ss"), account, found ? "found" : "none");
                        if (found)
                        {
                            // Base, scope and the requested attribute list are ignored: the entry
                            // always carries these three attributes under a bare CN name. Active
                            // Directory returns the full distinguished name and only the
                            // attributes asked for.
                            answers.Add(Ber.Make(0x30, Ber.Make(0x02, new[] { (byte)id }), Ber.Make(0x64,
                                Ber.Str("CN=" + account),
                                Ber.Make(0x30,
                                    Ber.Make(0x30, Ber.Str("objectClass"), Ber.Make(0x31, Ber.Str("user"))),
                                    Ber.Make(0x30, Ber.Str("sAMAccountName"), Ber.Make(0x31, Ber.Str(account))),
                                    Ber.Make(0x30, Ber.Str("cn"), Ber.Make(0x31, Ber.Str(account)))))));
                        }
                        answers.Add(Result(id, 0x65, 0, ""));
                    }
                    else if (op.Tag == 0x42)
                    {
                        Console.WriteLine("{0} LDAP unbind", DateTime.Now.ToString("HH:mm:ss"));
                        return;
                    }
                    else
                    {
                        // Any other request is refused with unwillingToPerform in a matching response.
                        answers.Add(Result(id, op.Tag + 1, 53, "not supported"));
                    }
                    foreach (byte[] answer in answers)
                        stream.Write(answer, 0, answer.Length);
                }
            }
        }
    }
}
