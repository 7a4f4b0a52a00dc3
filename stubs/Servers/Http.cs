// A minimal HTTP/1.1 server on loopback for the stand-in servers: one request a connection, the
// path taken from the request line whether it is a path or an absolute URL (a proxied request).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public abstract class HttpStandIn
    {
        readonly TcpListener listener;
        public Action<string> Log = s => { };
        /// <summary>Every request path (with its query), in order.</summary>
        public readonly List<string> Requests = new List<string>();

        protected HttpStandIn(int port) { listener = new TcpListener(IPAddress.Loopback, port); }
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }
        public void Start() { listener.Start(); new Thread(AcceptLoop) { IsBackground = true }.Start(); }
        public void Stop() { listener.Stop(); }

        /// <summary>The reply's status, content type and body for a request.</summary>
        protected abstract (int status, string type, byte[] body) Handle(string method, string path, string body);

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch { return; }
                ThreadPool.QueueUserWorkItem(_ => Serve(c));
            }
        }

        void Serve(TcpClient c)
        {
            using (c)
            {
                try
                {
                    NetworkStream s = c.GetStream();
                    string head = ReadHead(s);
                    string[] first = head.Split('\n')[0].Trim().Split(' ');
                    if (first.Length < 2) return;
                    // Only Content-Length sets the body size; a chunked request body is not
                    // decoded and is read as empty, unlike a full HTTP/1.1 server.
                    int length = 0;
                    foreach (string h in head.Split('\n'))
                        if (h.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) length = int.Parse(h.Substring(15).Trim());
                    byte[] body = new byte[length];
                    for (int read = 0; read < length;) read += s.Read(body, read, length - read);
                    string target = first[1];
                    if (target.StartsWith("http://")) target = target.Substring(target.IndexOf('/', 7));
                    lock (Requests) Requests.Add(target);
                    Log(first[0] + " " + target);
                    var reply = Handle(first[0], target, Encoding.UTF8.GetString(body));
                    // Any status other than 200 or 404 gets the reason text Unavailable, whatever
                    // its code, and every reply closes the connection, with no keep-alive.
                    byte[] header = Encoding.ASCII.GetBytes("HTTP/1.1 " + reply.status + (reply.status == 200 ? " OK" : reply.status == 404 ? " Not Found" : " Unavailable") +
                        "\r\nContent-Type: " + reply.type + "\r\nContent-Length: " + reply.body.Length + "\r\nConnection: close\r\n\r\n");
                    s.Write(header, 0, header.Length);
                    s.Write(reply.body, 0, reply.body.Length);
                }
                catch (IOException) { }
            }
        }

        static string ReadHead(Stream s)
        {
            var sb = new StringBuilder();
            int b;
            while ((b = s.ReadByte()) >= 0)
            {
                sb.Append((char)b);
                if (sb.Length >= 4 && sb.ToString(sb.Length - 4, 4) == "\r\n\r\n") break;
            }
            return sb.ToString();
        }

        protected static Dictionary<string, string> Form(string encoded)
        {
            var d = new Dictionary<string, string>();
            foreach (string pair in encoded.Split('&'))
            {
                int eq = pair.IndexOf('=');
                if (eq > 0) d[WebUtility.UrlDecode(pair.Substring(0, eq))] = WebUtility.UrlDecode(pair.Substring(eq + 1));
            }
            return d;
        }
    }
}
