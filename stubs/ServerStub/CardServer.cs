// Stand-in for the central card server: answers POST TranferDataSvr.ashx (request kind in the
// header Mode, per computer by the header computerid), POST GetCardAD.ashx ("Mode" in the JSON
// body) and GET of the logo file, from the data in StubData. Prints one line per request.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Newtonsoft.Json;

namespace ServerStub
{
    public class CardServer : LoopbackServer
    {
        private readonly StubData data;
        private readonly Dictionary<string, string> pcGroups = new Dictionary<string, string>();
        private readonly Dictionary<string, DateTime> pcTicks = new Dictionary<string, DateTime>();
        private readonly HashSet<string> cardsConfirmed = new HashSet<string>();
        private readonly HashSet<string> deletesConfirmed = new HashSet<string>();

        /// <summary>
        /// The logon records received with uprow, in order.
        /// </summary>
        public readonly List<Dictionary<string, string>> Records = new List<Dictionary<string, string>>();

        public CardServer(StubData data, int port)
            : base(port)
        {
            this.data = data;
        }

        protected override void Serve(TcpClient client)
        {
            using (client)
            using (NetworkStream stream = client.GetStream())
            {
                // The head ends at the first empty line; the body is Content-Length bytes.
                List<byte> head = new List<byte>();
                while (head.Count < 4 || head[head.Count - 1] != '\n' || head[head.Count - 3] != '\n')
                {
                    int b = stream.ReadByte();
                    if (b < 0)
                        return;
                    head.Add((byte)b);
                }
                string[] lines = Encoding.ASCII.GetString(head.ToArray()).Split(new[] { "\r\n" }, StringSplitOptions.None);
                string[] requestLine = lines[0].Split(' ');
                Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                foreach (string line in lines.Skip(1).Where(l => l.Contains(":")))
                    headers[line.Substring(0, line.IndexOf(':')).Trim()] = line.Substring(line.IndexOf(':') + 1).Trim();
                if (headers.ContainsKey("Expect"))
                {
                    byte[] goOn = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
                    stream.Write(goOn, 0, goOn.Length);
                }
                // Only Content-Length framing is read, so a chunked request body arrives here
                // empty, where an ASP.NET handler behind .ashx would get the whole body.
                int length = headers.ContainsKey("Content-Length") ? int.Parse(headers["Content-Length"]) : 0;
                byte[] body = new byte[length];
                for (int read = 0; read < length;)
                {
                    int n = stream.Read(body, read, length - read);
                    if (n <= 0)
                        return;
                    read += n;
                }
                string path = requestLine.Length > 1 ? requestLine[1].Split('?')[0] : "/";
                string computer = headers.ContainsKey("computerid") ? headers["computerid"] : "";
                string text = Encoding.UTF8.GetString(body);

                string status = "200 OK";
                string contentType = "application/json; charset=utf-8";
                byte[] answer;
                if (requestLine[0] == "GET")
                {
                    string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Path.GetFileName(path));
                    answer = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                    status = File.Exists(file) ? status : "404 Not Found";
                    contentType = "application/octet-stream";
                    Console.WriteLine("{0} GET {1} {2}", DateTime.Now.ToString("HH:mm:ss"), path, status);
                }
                else
                {
                    Dictionary<string, string> request = ParseJSON(text);
                    Dictionary<string, string> reply;
                    string mode;
                    if (path.EndsWith("GetCardAD.ashx", StringComparison.OrdinalIgnoreCase))
                    {
                        mode = request.ContainsKey("Mode") ? request["Mode"] : "";
                        reply = CardAD(mode, request);
                    }
                    else
                    {
                        mode = headers.ContainsKey("Mode") ? headers["Mode"] : "";
                        reply = Transfer(mode, computer, request);
                    }
                    string json = JsonConvert.SerializeObject(reply);
                    answer = Encoding.UTF8.GetBytes(json);
                    Console.WriteLine("{0} {1} computer={2} mode={3} request={4} answer={5}",
                        DateTime.Now.ToString("HH:mm:ss"), Path.GetFileName(path), computer, mode, text, json);
                }
                byte[] header = Encoding.ASCII.GetBytes(string.Format(
                    "HTTP/1.1 {0}\r\nContent-Type: {1}\r\nContent-Length: {2}\r\nConnection: close\r\n\r\n",
                    status, contentType, answer.Length));
                stream.Write(header, 0, header.Length);
                stream.Write(answer, 0, answer.Length);
            }
        }

        private static Dictionary<string, string> ParseJSON(string text)
        {
            try
            {
                return JsonConvert.DeserializeObject<Dictionary<string, string>>(text) ?? new Dictionary<string, string>();
            }
            catch (JsonException)
            {
                return new Dictionary<string, string>();
            }
        }

        private static string Value(Dictionary<string, string> request, string key)
        {
            return request.ContainsKey(key) ? request[key] : "";
        }

        /// <summary>
        /// TranferDataSvr.ashx: every value in the answer is a string.
        /// </summary>
        private Dictionary<string, string> Transfer(string mode, string computer, Dictionary<string, string> request)
        {
            Dictionary<string, string> reply = new Dictionary<string, string>();
            reply["Result"] = "true";
            lock (this)
            {
                switch (mode)
                {
                    case "test":
                        reply["echo"] = Value(request, "computername");
                        reply["pcgroupid"] = pcGroups.ContainsKey(computer) ? pcGroups[computer] : "0";
                        reply["groups"] = JsonConvert.SerializeObject(data.groups);
                        break;
                    case "setpcgroup":
                        pcGroups[computer] = Value(request, "pcgroupid");
                        break;
                    case "pctick":
                        pcTicks[computer] = DateTime.Now;
                        break;
                    case "computer":
                        foreach (string key in new[] { "outoftime", "outofcard", "showedit", "img", "text1", "text2" })
                            reply[key] = data.@lock.ContainsKey(key) ? data.@lock[key] : "";
                        break;
                    case "uprow":
                        Records.Add(request);
                        reply["ID"] = Value(request, "id");
                        break;
                    case "allcard":
                        reply["Cards"] = string.Join(",", data.cards.Where(c => !c.deleted).Select(c => c.cardno));
                        break;
                    case "changedcard":
                        reply["Cards"] = string.Join(",", data.cards.Where(c => !c.deleted && !cardsConfirmed.Contains(computer + "|" + c.cardno)).Select(c => c.cardno));
                        break;
                    case "getonecard":
                        StubCard card = data.FindCard(Value(request, "cardno"));
                        if (card == null || card.deleted)
                            return new Dictionary<string, string> { { "Result", "false" } };
                        reply["cardno"] = card.cardno;
                        reply["cardholder"] = card.holder;
                        reply["cardinfo"] = card.cardinfo;
                        break;
                    case "onecardok":
                        cardsConfirmed.Add(computer + "|" + Value(request, "cardno"));
                        break;
                    case "cardsfordel":
                        reply["Cards"] = string.Join(",", data.cards.Where(c => c.deleted && !deletesConfirmed.Contains(computer + "|" + c.cardno)).Select(c => c.cardno));
                        break;
                    case "deletecard":
                        deletesConfirmed.Add(computer + "|" + Value(request, "cardno"));
                        break;
                    default:
                        reply["Result"] = "false";
                        break;
                }
            }
            return reply;
        }

        /// <summary>
        /// GetCardAD.ashx: the card's domain account, the administrator, a new password.
        /// </summary>
        private Dictionary<string, string> CardAD(string mode, Dictionary<string, string> request)
        {
            Dictionary<string, string> reply = new Dictionary<string, string>();
            reply["result"] = "false";
            lock (this)
            {
                StubCard card = data.FindCard(Value(request, "CardNo"));
                if (mode == "GetAD" && !string.IsNullOrEmpty(data.admin.user))
                {
                    reply["result"] = "true";
                    reply["UserName"] = Encode(data.admin.user);
                    reply["Pwd"] = Encode(data.admin.password);
                }
                else if (card != null && !card.deleted && mode == "GetCard")
                {
                    reply["result"] = "true";
                    reply["UserName"] = card.user;
                    reply["Pwd"] = card.password;
                }
                else if (card != null && !card.deleted && mode == "Update")
                {
                    card.password = Value(request, "NewPassword");
                    cardsConfirmed.RemoveWhere(c => c.EndsWith("|" + card.cardno));
                    reply["result"] = "true";
                }
            }
            return reply;
        }

        /// <summary>
        /// The protocol's encoding of the administrator account: each UTF-8 byte XOR the byte
        /// count, then Base64.
        /// </summary>
        private static string Encode(string s)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(s);
            for (int i = 0; i < bytes.Length; i++)
                bytes[i] = (byte)(bytes[i] ^ bytes.Length);
            return Convert.ToBase64String(bytes);
        }
    }
}
