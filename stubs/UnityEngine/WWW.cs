// Stand-in for UnityEngine.WWW: plain paths, file:// and http(s) to 127.0.0.1/localhost only; the request runs at once, done is reported a frame later.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly int startFrame;
        byte[] data = new byte[0];

        public string url { get; private set; }
        public string error { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; } = new Dictionary<string, string>();
        public bool isDone { get { return Time.frameCount > startFrame; } }
        /// <summary>
        /// Progress jumps from 0 to 1 here, while Unity reports partial download progress.
        /// </summary>
        public float progress { get { return isDone ? 1f : 0f; } }
        public byte[] bytes { get { return data; } }
        public string text
        {
            get { int bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF ? 3 : 0; return Encoding.UTF8.GetString(data, bom, data.Length - bom); }
        }
        public override bool keepWaiting { get { return !isDone; } }

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            startFrame = Time.frameCount;
            try { Fetch(postData, headers); }
            catch (Exception e) { error = e is HttpRequestException h && h.InnerException != null ? h.InnerException.Message : e.Message; }
        }

        void Fetch(byte[] postData, Dictionary<string, string> headers)
        {
            bool http = url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase);
            if (!http)
            {
                string path = url.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? Uri.UnescapeDataString(url.Substring(7)) : url;
                if (!File.Exists(path)) { error = "Couldn't open file " + path; return; }
                data = File.ReadAllBytes(path);
                return;
            }
            var uri = new Uri(url);
            if (!uri.IsLoopback) { error = "Connection refused"; return; }
            var req = new HttpRequestMessage(postData != null ? HttpMethod.Post : HttpMethod.Get, uri);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value) && req.Content != null) req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
            using (var resp = client.Send(req))
            {
                using (var ms = new MemoryStream()) { resp.Content.ReadAsStream().CopyTo(ms); data = ms.ToArray(); }
                foreach (var h in resp.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                foreach (var h in resp.Content.Headers) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
                if (!resp.IsSuccessStatusCode) error = (int)resp.StatusCode + " " + resp.ReasonPhrase;
            }
        }

        /// <summary>
        /// Dispose does nothing here, while Unity's WWW disposes the request it wraps.
        /// </summary>
        public void Dispose() { }
    }
}
