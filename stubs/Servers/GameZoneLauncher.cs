// Stand-in for the Game Zone, the launcher program that starts the game (a host program that
// can't be had here). It listens on loopback for the game's one-line messages and answers from its
// own state: the user's name and info, the controllers and their state, each player's pairing
// string, the licence and the result of a switch-game command. The licence stays in force: it
// answers License (and the CopyRight check) with Trial, always. Lines typed on its console (or
// given to Send) go to the game as controller input, e.g. "1P_Key:Enter".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace StandIns
{
    public sealed class GameZoneLauncher
    {
        readonly TcpListener listener;
        readonly List<StreamWriter> games = new List<StreamWriter>();

        public string UserName = "player.001";
        public string UserInfo = "player.001\t0";
        public string[] DeviceTypes = { null, "Joystick", "LenovoRC" };
        public int[] DeviceStates = { 0, 1, 1 };
        public string[] PairingStrings = { null, "gamezone://pair/1P", "gamezone://pair/2P" };
        /// <summary>The answer to SwitchGame; null gives none.</summary>
        public string SwitchGameResult = "0";
        /// <summary>Every line the game sent, in order.</summary>
        public readonly List<string> Received = new List<string>();
        public Action<string> Log = s => { };

        public GameZoneLauncher(int port) { listener = new TcpListener(IPAddress.Loopback, port); }
        public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

        public void Start()
        {
            listener.Start();
            new Thread(AcceptLoop) { IsBackground = true }.Start();
        }

        public void Stop() { listener.Stop(); lock (games) foreach (var w in games) try { w.BaseStream.Close(); } catch { } }

        /// <summary>Sends a line to every connected game.</summary>
        public void Send(string line)
        {
            lock (games)
                foreach (StreamWriter w in games.ToArray())
                    try { w.WriteLine(line); } catch { games.Remove(w); }
        }

        void AcceptLoop()
        {
            while (true)
            {
                TcpClient c;
                try { c = listener.AcceptTcpClient(); } catch { return; }
                var writer = new StreamWriter(c.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                lock (games) games.Add(writer);
                Log("game connected");
                new Thread(() => ReadLoop(c, writer)) { IsBackground = true }.Start();
            }
        }

        void ReadLoop(TcpClient c, StreamWriter writer)
        {
            var reader = new StreamReader(c.GetStream(), Encoding.UTF8);
            try
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    lock (Received) Received.Add(line);
                    Log("game: " + line.Replace("\t", "\\t"));
                    foreach (string reply in Answer(line)) lock (games) writer.WriteLine(reply);
                }
            }
            catch (IOException) { }
            lock (games) games.Remove(writer);
            Log("game disconnected");
        }

        IEnumerable<string> Answer(string line)
        {
            string[] parts = line.Split('\t');
            switch (parts[0])
            {
                case "License":
                case "CopyRight":
                    yield return "License\tTrial";
                    break;
                case "UserInfo":
                case "UserInfo2":
                    yield return "UserInfo:" + UserInfo;
                    break;
                case "GetDevList":
                    for (int p = 1; p <= 2; p++)
                    {
                        if (DeviceTypes[p] == null) continue;
                        yield return p + "P_DeviceType\t" + DeviceTypes[p];
                        yield return p + "P_DevStat:" + DeviceStates[p];
                    }
                    break;
                case "UnsetAllPlayDev":
                    DeviceStates[1] = DeviceStates[2] = 0;
                    break;
                case "GetQRString":
                    int player;
                    if (parts.Length > 1 && int.TryParse(parts[1], out player) && player >= 1 && player <= 2)
                        yield return "QRString\t" + player + "\t" + PairingStrings[player];
                    break;
                case "SwitchGame":
                    if (SwitchGameResult != null) yield return "SwitchGameResult\t" + SwitchGameResult;
                    break;
            }
        }
    }
}
