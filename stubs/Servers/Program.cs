// Stand-in servers for runs and tests of the game client (not part of the game): starts the game
// socket server and/or the order and file HTTP server on 127.0.0.1.
using System;
using System.Threading;

namespace StubServers
{
    /// <summary>
    /// Servers [game [PORT [KEYHEX]]] [http [PORT [FOLDER]]]; with no arguments both start.
    /// Defaults come from STUB_GAME_PORT, STUB_AES_KEY (hex), STUB_HTTP_PORT and STUB_HTTP_ROOT,
    /// else port 0 (a free one), 16 zero bytes and the current folder.
    /// Console commands: "close" closes every game connection, "quit" stops.
    /// </summary>
    public static class Program
    {
        public static void Main(string[] args)
        {
            if (args.Length == 0)
            {
                args = new[] { "game", "http" };
            }
            GameServer game = null;
            HttpServer http = null;
            for (int i = 0; i < args.Length; i++)
            {
                string verb = args[i];
                string port = Next(args, ref i);
                string extra = Next(args, ref i);
                if (verb == "game")
                {
                    game = new GameServer();
                    string key = extra ?? Environment.GetEnvironmentVariable("STUB_AES_KEY");
                    if (!string.IsNullOrEmpty(key))
                    {
                        game.Key = Convert.FromHexString(key);
                    }
                    game.Start(Port(port, "STUB_GAME_PORT"));
                    Console.WriteLine("game socket server listening on 127.0.0.1:" + game.Port);
                }
                else if (verb == "http")
                {
                    http = new HttpServer(extra ?? Environment.GetEnvironmentVariable("STUB_HTTP_ROOT") ?? ".");
                    http.Start(Port(port, "STUB_HTTP_PORT"));
                    Console.WriteLine("http server listening on http://127.0.0.1:" + http.Port + "/ serving " + http.Root);
                }
                else
                {
                    Console.WriteLine("usage: Servers [game [PORT [KEYHEX]]] [http [PORT [FOLDER]]]");
                    return;
                }
            }
            ManualResetEvent quit = new ManualResetEvent(false);
            Console.CancelKeyPress += (s, e) =>
            {
                e.Cancel = true;
                quit.Set();
            };
            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
                {
                    if (line.Trim() == "close")
                    {
                        game?.CloseAll();
                    }
                }
                if (line != null)
                {
                    quit.Set();
                }
            }) { IsBackground = true }.Start();
            quit.WaitOne();
            game?.Stop();
            http?.Stop();
        }

        static string Next(string[] args, ref int i)
        {
            if (i + 1 < args.Length && args[i + 1] != "game" && args[i + 1] != "http")
            {
                return args[++i];
            }
            return null;
        }

        static int Port(string value, string setting)
        {
            return int.Parse(value ?? Environment.GetEnvironmentVariable(setting) ?? "0");
        }
    }
}
