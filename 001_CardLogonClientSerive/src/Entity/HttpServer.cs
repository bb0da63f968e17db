/*
 * Serves local HTTP requests. Start opens the loopback listener and runs an accept loop on a
 * background thread, and each accepted connection is answered on a thread-pool thread. Stop closes
 * the listener, which ends the loop. Each request gets its own HttpApplication and HttpContext, so
 * no request state is shared between connections.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace CardLogonClientSerive.Entity
{
    /// <summary>
    /// The small local HTTP answer: listens on 127.0.0.1, reads one request per connection, lets
    /// HttpApplication fill the response, writes it and closes. A request that HttpApplication
    /// leaves unanswered is closed without an answer.
    /// </summary>
    public class HttpServer
    {
        private TcpListener listener;

        public HttpServer(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        public void Start()
        {
            listener.Start();
            // Background thread, so the accept loop does not keep the process alive after the
            // service ends.
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            listener.Stop();
        }

        private void Listen()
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
                    // AcceptTcpClient throws once Stop has closed the listener, and returning here
                    // is how the loop ends.
                    return;
                }
                ThreadPool.QueueUserWorkItem(o => Answer(client));
            }
        }

        private void Answer(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                {
                    byte[] buffer = new byte[8192];
                    // The request text is whatever this single Read returns, up to 8192 bytes; 0
                    // bytes read gives an empty string.
                    int count = stream.Read(buffer, 0, buffer.Length);
                    HttpContext context = new HttpContext(Encoding.UTF8.GetString(buffer, 0, count));
                    IHttpHandler handler = new HttpApplication();
                    handler.ProcessRequest(context);
                    HttpResponse response = context.Response;
                    if (response.Body == null)
                        return;
                    // Content-Length counts body bytes, not characters; for example, a body of 3
                    // bytes gives 3.
                    byte[] head = Encoding.ASCII.GetBytes(string.Format("HTTP/1.1 {0} {1}\r\nContent-Type: {2}\r\nContent-Length: {3}\r\nConnection: close\r\n\r\n",
                        response.StateCode, response.StateDescription, response.ContentType, response.Body.Length));
                    stream.Write(head, 0, head.Length);
                    stream.Write(response.Body, 0, response.Body.Length);
                }
            }
            catch (Exception ex)
            {
                lg.Add(ex.ToString());
            }
        }
    }
}
