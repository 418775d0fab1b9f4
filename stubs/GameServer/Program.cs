// Stand-in for the game's server, which cannot be had here. It listens on 127.0.0.1 and the port
// given, decodes packets with the game's own EncodeTool, keeps its players in memory for its
// lifetime and answers from them. Options: --version V, --qq Q (the version answer),
// --start-gold N (a new player's goldOne), --forbidden on|off (Black's forbidden moves).
using System;
using System.Threading;

public static class Program
{
    public static int Main(string[] args)
    {
        if (args.Length < 1)
        {
            Console.WriteLine("usage: GameServer <port> [--version V] [--qq Q] [--start-gold N] [--forbidden on|off]");
            return 2;
        }
        ServerOptions options = new ServerOptions();
        for (int i = 1; i + 1 < args.Length; i += 2)
        {
            switch (args[i])
            {
                case "--version": options.Version = args[i + 1]; break;
                case "--qq": options.QQQun = args[i + 1]; break;
                case "--start-gold": options.StartGold = int.Parse(args[i + 1]); break;
                case "--forbidden": options.Forbidden = args[i + 1] == "on"; break;
            }
        }
        GameServer server = new GameServer(options);
        int port = server.Start(int.Parse(args[0]));
        Console.WriteLine("game server on 127.0.0.1:" + port);
        Thread.Sleep(Timeout.Infinite);
        return 0;
    }
}
