// Stand-in for UnityEngine.WWW and WWWForm (the engine is not rebuilt): reads file:// URLs and
// does HTTP GET, or POST with a form, in the background; a coroutine yielding it waits for isDone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed partial class WWW : IDisposable
    {
        /// <summary>
        /// Requests here give up after ten seconds and report the timeout message as their error.
        /// </summary>
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data = new byte[0];
        string err;
        Dictionary<string, string> headers = new Dictionary<string, string>();

        public string url { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://"))
            {
                string path = url.Substring("file://".Length);
                if (File.Exists(path)) data = File.ReadAllBytes(path);
                else err = "Couldn't open file " + path;
                task = Task.CompletedTask;
            }
            else task = Task.Run(() => Fetch(form));
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                HttpResponseMessage r = form == null ? await client.GetAsync(url)
                    : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                headers = r.Headers.Concat(r.Content.Headers).ToDictionary(h => h.Key.ToUpperInvariant(), h => string.Join(",", h.Value));
                headers["STATUS"] = "HTTP/1.1 " + (int)r.StatusCode + " " + r.ReasonPhrase;
                data = await r.Content.ReadAsByteArrayAsync();
                if (!r.IsSuccessStatusCode) err = (int)r.StatusCode + " " + r.ReasonPhrase;
            }
            catch (Exception e) { err = e.Message; }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { task.Wait(); return err; } }
        public byte[] bytes { get { task.Wait(); return data; } }
        public string text { get { return Encoding.UTF8.GetString(bytes); } }
        public Dictionary<string, string> responseHeaders { get { task.Wait(); return headers; } }
        public void Dispose() { }
    }

    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }
}
