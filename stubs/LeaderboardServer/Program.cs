// Starts the leaderboard server stand-in: dotnet run --project stubs/LeaderboardServer -- [data file] [port]
using System;
using System.IO;
using System.Threading;

namespace LeaderboardServer
{
    public static class Program
    {
        /// <summary>
        /// Serves the data file (default: leaderboards.json beside the program) on 127.0.0.1 (default port
        /// 8082) until the process is stopped.
        /// </summary>
        public static void Main(string[] args)
        {
            string dataFile = Path.GetFullPath(args.Length > 0 ? args[0] : Path.Combine(AppContext.BaseDirectory, "leaderboards.json"));
            int port = args.Length > 1 ? int.Parse(args[1]) : 8082;

            using (Server server = new Server(dataFile, port))
            {
                server.Start();
                Console.WriteLine("Leaderboard server: " + dataFile + " on http://127.0.0.1:" + port + "/");
                Thread.Sleep(Timeout.Infinite);
            }
        }
    }
}
