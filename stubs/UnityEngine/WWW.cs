// Stand-in for Unity's WWW and WWWForm (UnityEngine): a real HTTP GET/POST on one shared HttpClient, run in the background.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value ?? string.Empty));
        }

        public void AddField(string fieldName, int i)
        {
            AddField(fieldName, i.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        // The fields as application/x-www-form-urlencoded, in the order they were added.
        public byte[] data
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (KeyValuePair<string, string> f in fields)
                {
                    if (sb.Length > 0)
                        sb.Append('&');
                    sb.Append(Escape(f.Key)).Append('=').Append(Escape(f.Value));
                }
                return Encoding.UTF8.GetBytes(sb.ToString());
            }
        }

        static string Escape(string s)
        {
            return Uri.EscapeDataString(s).Replace("%20", "+");
        }
    }

    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile bool done;
        string responseText = string.Empty;
        string responseError;

        public WWW(string url)
        {
            this.url = url;
            Begin(() => new HttpRequestMessage(HttpMethod.Get, url));
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            byte[] body = form.data;
            Begin(() =>
            {
                HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
                request.Content = new ByteArrayContent(body);
                request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/x-www-form-urlencoded");
                return request;
            });
        }

        public string url { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        // Null on success; the failure's message otherwise (no connection, HTTP error status, aborted).
        public string error
        {
            get { return done ? responseError : null; }
        }

        public string text
        {
            get { return done ? responseText : string.Empty; }
        }

        public void Dispose()
        {
            cancel.Cancel();
        }

        void Begin(Func<HttpRequestMessage> makeRequest)
        {
            CancellationToken token = cancel.Token;
            Task.Run(async () =>
            {
                try
                {
                    using (HttpRequestMessage request = makeRequest())
                    using (HttpResponseMessage response = await client.SendAsync(request, token))
                    {
                        byte[] bytes = await response.Content.ReadAsByteArrayAsync(token);
                        // Always decoded as UTF-8; Unity uses the response's charset when one is
                        // given.
                        responseText = Encoding.UTF8.GetString(bytes);
                        if (!response.IsSuccessStatusCode)
                            responseError = (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
                catch (OperationCanceledException)
                {
                    responseError = token.IsCancellationRequested ? "aborted" : "timed out";
                }
                catch (Exception e)
                {
                    responseError = e.Message;
                }
                done = true;
            });
        }
    }
}
