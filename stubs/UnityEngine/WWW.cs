// Stand-in for the Unity engine: WWW and WWWForm (a real HTTP request on a background task).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
        internal byte[] data => Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => WebUtility.UrlEncode(f.Key) + "=" + WebUtility.UrlEncode(f.Value))));
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        static int running;
        internal static int inFlight => Volatile.Read(ref running);
        volatile bool done;
        string err;
        byte[] body = new byte[0];

        public WWW(string url, WWWForm form) : this(url, form?.data ?? new byte[0]) { }
        WWW(string url, byte[] postData)
        {
            this.url = url;
            Interlocked.Increment(ref running);
            Task.Run(async () =>
            {
                try
                {
                    var req = new HttpRequestMessage(postData != null ? System.Net.Http.HttpMethod.Post : System.Net.Http.HttpMethod.Get, url);
                    if (postData != null)
                    {
                        req.Content = new ByteArrayContent(postData);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using var resp = await client.SendAsync(req);
                    body = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { err = (e.InnerException ?? e).Message; }
                finally { done = true; Interlocked.Decrement(ref running); }
            });
        }

        public string url { get; }
        public bool isDone => done;
        public string error => done ? err : null;
        public string text => done ? Encoding.UTF8.GetString(body) : "";
        /// <summary>
        /// This does nothing here, while Unity's Dispose aborts a request that has not finished.
        /// </summary>
        public void Dispose() { }
    }
}
