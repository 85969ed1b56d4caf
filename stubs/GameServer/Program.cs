// Stand-in for the game's web server: runs it on 127.0.0.1 (port from the first argument, default 8099).
using System;
using System.Threading;

public static class Program {
  public static void Main(string[] args) {
    GameServer server = GameServer.Start(args.Length > 0 ? int.Parse(args[0]) : 8099);
    Console.WriteLine("Game server on " + server.Url);
    Thread.Sleep(Timeout.Infinite);
  }
}
