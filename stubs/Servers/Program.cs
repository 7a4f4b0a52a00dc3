// Starts one of the stand-in servers on loopback:
//   dotnet run --project stubs/Servers -- gamezone [port]     the Game Zone launcher (default 7788)
//   dotnet run --project stubs/Servers -- privilege [port]    the privilege (licence) server (default 8090)
//   dotnet run --project stubs/Servers -- message [port]      the server-message host (default 8091)
// Each prints what it receives; the launcher also sends every line typed on its console to the game.
using System;
using System.Threading;

namespace StandIns
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            string which = args.Length > 0 ? args[0] : "";
            int port = args.Length > 1 ? int.Parse(args[1]) : 0;
            switch (which)
            {
                case "gamezone":
                    var zone = new GameZoneLauncher(port == 0 ? 7788 : port) { Log = Console.WriteLine };
                    zone.Start();
                    Console.WriteLine("Game Zone launcher stand-in on 127.0.0.1:" + zone.Port + "; type controller lines such as 1P_Key:Enter");
                    string line;
                    while ((line = Console.ReadLine()) != null) zone.Send(line);
                    Thread.Sleep(Timeout.Infinite);
                    return 0;
                case "privilege":
                    var priv = new PrivilegeServer(port == 0 ? 8090 : port) { Log = Console.WriteLine };
                    priv.Start();
                    Console.WriteLine("privilege server stand-in on 127.0.0.1:" + priv.Port);
                    Thread.Sleep(Timeout.Infinite);
                    return 0;
                case "message":
                    var msg = new MessageServer(port == 0 ? 8091 : port) { Log = Console.WriteLine };
                    msg.Start();
                    Console.WriteLine("server-message host stand-in on 127.0.0.1:" + msg.Port + " (point http_proxy at it)");
                    Thread.Sleep(Timeout.Infinite);
                    return 0;
                default:
                    Console.Error.WriteLine("usage: StandInServers gamezone|privilege|message [port]");
                    return 2;
            }
        }
    }
}
