// Stand-in for the game's leaderboard server (not rebuilt here): serves leaderboard JSON from a data file over HTTP on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace LeaderboardServer
{
    /// <summary>
    /// Answers a GET with the entry of the data file named by the request path. The file is one JSON object,
    /// e.g. {"/leaderboards": {"LastUpdated": ..., "List": [...]}, "/leaderboards/Tedd": {...}}, and is read
    /// again for every request; a path it does not name is 404.
    /// </summary>
    public sealed class Server : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string dataFile;
        private readonly List<string> requests = new List<string>();

        public Server(string dataFile, int port)
        {
            this.dataFile = dataFile;
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        }

        /// <summary>The paths requested so far, in order.</summary>
        public string[] Requests
        {
            get { lock (requests) return requests.ToArray(); }
        }

        public void Start()
        {
            listener.Start();
            Task.Run(Serve);
        }

        public void Dispose()
        {
            listener.Close();
        }

        private async Task Serve()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // closed
                }
                Answer(context);
            }
        }

        private void Answer(HttpListenerContext context)
        {
            string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
            lock (requests) requests.Add(path);

            byte[] body = new byte[0];
            context.Response.StatusCode = 404;
            using (JsonDocument data = JsonDocument.Parse(File.ReadAllText(dataFile)))
            {
                JsonElement board;
                if (data.RootElement.TryGetProperty(path, out board))
                {
                    body = Encoding.UTF8.GetBytes(board.GetRawText());
                    context.Response.StatusCode = 200;
                    context.Response.ContentType = "application/json";
                }
            }
            context.Response.OutputStream.Write(body, 0, body.Length);
            context.Response.Close();
        }
    }
}
