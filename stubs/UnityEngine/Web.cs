// Stand-in for Unity's WWW, WWWForm and Ping: file:// addresses are read from disk at once, http
// addresses are fetched for real in the background. A plain replacement, not Unity.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        internal readonly List<(string name, byte[] data, string file, string type)> files = new List<(string, byte[], string, string)>();
        public Dictionary<string, string> headers { get; } = new Dictionary<string, string> { { "Content-Type", "application/x-www-form-urlencoded" } };
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value ?? string.Empty)); }
        public void AddField(string name, int value) { AddField(name, value.ToString()); }
        /// <summary>
        /// The encoding argument is ignored here. Unity encodes the value with the given encoding.
        /// </summary>
        public void AddField(string name, string value, System.Text.Encoding e) { AddField(name, value); }
        public void AddBinaryData(string name, byte[] data, string fileName = "file.dat", string mimeType = "application/octet-stream")
        {
            files.Add((name, data, fileName, mimeType));
        }
        internal HttpContent Content()
        {
            if (files.Count == 0) return new FormUrlEncodedContent(fields);
            MultipartFormDataContent m = new MultipartFormDataContent();
            foreach (KeyValuePair<string, string> f in fields) m.Add(new StringContent(f.Value), f.Key);
            foreach (var f in files) m.Add(new ByteArrayContent(f.data), f.name, f.file);
            return m;
        }
    }

    public enum AudioType { WAV, MPEG, OGGVORBIS }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        internal static int open;
        readonly Task task;
        Texture2D tex;
        public string url { get; }
        public byte[] bytes { get; private set; } = new byte[0];
        public string error { get; private set; }
        public bool isDone { get { return task == null || task.IsCompleted; } }
        /// <summary>
        /// Progress jumps straight from 0 to 1 here. Unity reports fractions in between as the
        /// download goes on.
        /// </summary>
        public float progress { get { return isDone ? 1 : 0; } }
        public float uploadProgress { get { return isDone ? 1 : 0; } }
        public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file:", StringComparison.OrdinalIgnoreCase))
            {
                string path = "/" + url.Substring(5).TrimStart('/');
                if (File.Exists(path)) bytes = File.ReadAllBytes(path);
                else error = "Couldn't open file " + path;
                return;
            }
            Interlocked.Increment(ref open);
            task = Fetch(form);
        }

        async Task Fetch(WWWForm form)
        {
            try
            {
                HttpResponseMessage res = form == null ? await client.GetAsync(url) : await client.PostAsync(url, form.Content());
                bytes = await res.Content.ReadAsByteArrayAsync();
                if (!res.IsSuccessStatusCode) error = (int)res.StatusCode + " " + res.ReasonPhrase;
            }
            catch (Exception e) { error = e.InnerException?.Message ?? e.Message; }
            finally { Interlocked.Decrement(ref open); }
        }

        /// <summary>The picture (PNG or JPEG); anything else gives a small blank texture.</summary>
        public Texture2D texture
        {
            get
            {
                if (tex == null) { tex = new Texture2D(8, 8); tex.LoadImage(bytes); }
                return tex;
            }
        }
        public void LoadImageIntoTexture(Texture2D t) { t.LoadImage(bytes); }
        public AudioClip GetAudioClip(bool threeD) { return AudioClip.FromWav(bytes, Path.GetFileNameWithoutExtension(url)); }
        public AudioClip GetAudioClip(bool threeD, bool stream) { return GetAudioClip(threeD); }
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType type) { return GetAudioClip(threeD); }
        /// <summary>
        /// Dispose does nothing in this stub. Unity's Dispose aborts the request and frees its
        /// data.
        /// </summary>
        public void Dispose() { }
    }

    /// <summary>Done at once.</summary>
    public class Ping
    {
        public Ping(string address) { ip = address; }
        public string ip { get; }
        /// <summary>
        /// The ping counts as done at once, with a time of 0. Unity waits for a real reply and
        /// gives -1 until then.
        /// </summary>
        public bool isDone { get { return true; } }
        public int time { get { return 0; } }
    }
}
