// Stand-in for the server-message host (http://gamedb.example/message), which can't be had here.
// The game reaches it through the standard http_proxy setting pointed at it. It decrypts the
// request with the protocol's own scheme (the hex XOR encoding of DYMsgDownload, key 1682),
// answers from its own table of messages by game and language (status, version, file name,
// command), encrypted the same way, and serves the pictures it holds (blank placeholder PNGs).
using System;
using System.Collections.Generic;
using System.Text;

namespace StandIns
{
    public sealed class MessageServer : HttpStandIn
    {
        const int Key = 1682;

        public sealed class Message
        {
            public int Status = 1;
            public int Version;
            public string FileName;
            public string Command;
        }

        /// <summary>Messages by "GameID/LanID".</summary>
        public readonly Dictionary<string, Message> Table = new Dictionary<string, Message>
        {
            { "100/CHS", new Message { Version = 1, FileName = "msg100_chs.png", Command = "SwitchGame\t160" } },
            { "159/JPN", new Message { Version = 1, FileName = "msg159_jpn.png", Command = "SwitchGame\t160" } },
        };

        /// <summary>While set, every request fails (503), as an unreachable host would.</summary>
        public bool Failing;

        public MessageServer(int port) : base(port) { }

        protected override (int, string, byte[]) Handle(string method, string path, string body)
        {
            if (Failing) return (503, "text/plain", new byte[0]);
            const string query = "/message/Manager.aspx?data=", pictures = "/message/data/";
            if (path.StartsWith(query))
            {
                var request = Properties(Decrypt(path.Substring(query.Length)));
                string gameId, lanId;
                request.TryGetValue("GAMEID", out gameId);
                request.TryGetValue("LANID", out lanId);
                Message m;
                string reply = Table.TryGetValue(gameId + "/" + lanId, out m) && m.Status != 0
                    ? "STATUS=" + m.Status + "\nVERSION=" + m.Version + "\nFILENAME=" + m.FileName + "\nCOMMAND=" + m.Command
                    : "STATUS=0";
                return (200, "text/plain", Encoding.UTF8.GetBytes(Encrypt(reply)));
            }
            if (path.StartsWith(pictures))
            {
                string file = path.Substring(pictures.Length);
                foreach (Message m in Table.Values)
                    if (m.FileName == file) return (200, "image/png", BlankPng);
            }
            return (404, "text/plain", new byte[0]);
        }

        static Dictionary<string, string> Properties(string text)
        {
            var d = new Dictionary<string, string>();
            foreach (string line in text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0) d[line.Substring(0, eq).Trim().ToUpperInvariant()] = line.Substring(eq + 1).Trim();
            }
            return d;
        }

        static string Encrypt(string text)
        {
            byte key = Key % 127, salt = (byte)new Random().Next(125);
            var sb = new StringBuilder();
            foreach (byte b in Encoding.UTF8.GetBytes(text)) sb.Append(((byte)(b ^ salt ^ key)).ToString("x2"));
            return sb.Append(salt.ToString("x2")).ToString();
        }

        static string Decrypt(string hex)
        {
            if (hex.Length < 4) return "";
            byte key = Key % 127, salt = Convert.ToByte(hex.Substring(hex.Length - 2), 16);
            var bytes = new byte[hex.Length / 2 - 1];
            for (int i = 0; i < bytes.Length; i++) bytes[i] = (byte)(Convert.ToByte(hex.Substring(i * 2, 2), 16) ^ salt ^ key);
            return Encoding.UTF8.GetString(bytes);
        }

        /// <summary>A blank 1x1 PNG: the placeholder picture.</summary>
        static readonly byte[] BlankPng = Convert.FromBase64String(
            "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");
    }
}
