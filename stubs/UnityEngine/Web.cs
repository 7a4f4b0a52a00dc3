// Engine stand-in (not the engine): WWW and WWWForm over real HTTP through HttpClient, which honours
// the standard http_proxy setting. A coroutine that yields a WWW resumes once it is done.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public sealed class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
        readonly Task task;
        byte[] body = new byte[0];
        string _error;

        public WWW(string url) : this(url, null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage response = form == null
                        ? await http.GetAsync(url)
                        : await http.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    body = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode) _error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                catch (Exception e)
                {
                    _error = e.GetBaseException().Message;
                }
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return task.IsCompleted; } }
        public string error { get { return isDone ? _error : null; } }
        public byte[] bytes { get { return isDone ? body : new byte[0]; } }
        public string text { get { return isDone ? System.Text.Encoding.UTF8.GetString(body) : ""; } }
        public Texture2D texture
        {
            get
            {
                var t = new Texture2D(2, 2);
                if (isDone) t.LoadImage(body);
                return t;
            }
        }
        /// <summary>
        /// Dispose does nothing here, so the request keeps running, unlike Unity, where disposing a
        /// WWW stops its download.
        /// </summary>
        public void Dispose() { }
    }
}
