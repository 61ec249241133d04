// Stands in for the Unity engine: WWW, a download handed on to HttpClient; a coroutine waits on it until done.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task _task;
        byte[] _bytes;
        string _error;
        Texture2D _texture;

        public WWW(string url)
        {
            this.url = url;
            _task = Task.Run(async () =>
            {
                try
                {
                    using var response = await _http.GetAsync(url);
                    _bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e) { _error = e.GetBaseException().Message; _bytes = new byte[0]; }
            });
        }

        public string url { get; }
        public bool isDone => _task.IsCompleted;
        public override bool keepWaiting => !isDone;
        /// <summary>
        /// Unity's WWW returns empty data until the download finishes; here error, bytes, text and
        /// texture block the caller until the task ends.
        /// </summary>
        public string error { get { Wait(); return _error; } }
        public byte[] bytes { get { Wait(); return _bytes; } }
        public string text { get { Wait(); return System.Text.Encoding.UTF8.GetString(_bytes); } }
        public Texture2D texture
        {
            get
            {
                Wait();
                if (_texture == null) { _texture = new Texture2D(2, 2); _texture.LoadImage(_bytes); }
                return _texture;
            }
        }
        void Wait() { _task.Wait(); }
        public void Dispose() { }
    }
}
