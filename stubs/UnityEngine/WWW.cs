// Stand-in for the Unity engine: WWW, real HTTP through HttpClient, with the WWW_HOSTMAP host redirection.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine {
    /// <summary>
    /// A GET with the given headers. The next frame waits for the answer and shows it (isDone) at its
    /// start, so a request takes one frame of game time whatever it takes in real time, and game code only
    /// sees it on the frame loop. error is null on a 2xx answer, else "status reason" or the
    /// connection failure. WWW_HOSTMAP="host=ip:port[,host2=ip:port]" rewrites a url naming that host to
    /// the address (so the request's Host header is the address).
    /// </summary>
    public class WWW {
        static readonly List<WWW> s_pending = new List<WWW>();
        readonly Task<Tuple<byte[], string>> m_task;
        bool m_done;

        public WWW(string url, byte[] postData, Dictionary<string, string> headers) {
            m_task = Send(url, headers);
            s_pending.Add(this);
        }

        internal static void Poll() {
            foreach (var w in s_pending) {
                w.m_task.Wait();
                w.m_done = true;
            }
            s_pending.Clear();
        }

        public bool isDone {
            get { return m_done; }
        }

        public string error {
            get { return m_done ? m_task.Result.Item2 : null; }
        }

        public byte[] bytes {
            get { return m_done ? m_task.Result.Item1 : new byte[0]; }
        }

        static async Task<Tuple<byte[], string>> Send(string url, Dictionary<string, string> headers) {
            try {
                using (var client = new HttpClient())
                using (var request = new HttpRequestMessage(HttpMethod.Get, Redirect(url))) {
                    client.Timeout = TimeSpan.FromSeconds(30);
                    if (headers != null) {
                        foreach (var kv in headers) request.Headers.TryAddWithoutValidation(kv.Key, kv.Value);
                    }
                    using (var response = await client.SendAsync(request).ConfigureAwait(false)) {
                        var body = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                        string error = response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase;
                        return Tuple.Create(body, error);
                    }
                }
            } catch (Exception e) {
                return Tuple.Create(new byte[0], e.GetBaseException().Message);
            }
        }

        /// <summary>The url with its host and port replaced when WWW_HOSTMAP names its host.</summary>
        static string Redirect(string url) {
            var uri = new UriBuilder(url);
            foreach (var entry in (Environment.GetEnvironmentVariable("WWW_HOSTMAP") ?? "").Split(',')) {
                int eq = entry.IndexOf('='), colon = entry.LastIndexOf(':');
                if (eq > 0 && colon > eq && string.Equals(entry.Substring(0, eq).Trim(), uri.Host, StringComparison.OrdinalIgnoreCase)) {
                    uri.Host = entry.Substring(eq + 1, colon - eq - 1).Trim();
                    uri.Port = int.Parse(entry.Substring(colon + 1));
                    return uri.Uri.ToString();
                }
            }
            return url;
        }
    }
}
