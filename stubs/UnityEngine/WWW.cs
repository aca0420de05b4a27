// Stand-in for Unity's UnityEngine.WWW: a real HTTP request (through http_proxy when set) or a file:// read, started at construction.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : CustomYieldInstruction
    {
        readonly string url;
        volatile bool done;

        public WWW(string url) : this(url, null)
        {
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                try
                {
                    bytes = File.ReadAllBytes(Uri.UnescapeDataString(url.Substring(7)));
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                done = true;
            }
            else
                Task.Run(() => Send(form));
        }

        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public string text { get { return bytes == null ? "" : Encoding.UTF8.GetString(bytes); } }
        public override bool keepWaiting { get { return !done; } }

        async Task Send(WWWForm form)
        {
            try
            {
                string proxy = Environment.GetEnvironmentVariable(url.StartsWith("https:", StringComparison.OrdinalIgnoreCase) ? "https_proxy" : "http_proxy");
                HttpClientHandler handler = new HttpClientHandler();
                if (!string.IsNullOrEmpty(proxy))
                    handler.Proxy = new WebProxy(proxy.Contains("://") ? proxy : "http://" + proxy);
                using (HttpClient client = new HttpClient(handler))
                {
                    HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, Content(form));
                    bytes = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        error = (int)response.StatusCode + " " + response.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
            }
            done = true;
        }

        static HttpContent Content(WWWForm form)
        {
            if (form.files.Count == 0)
                return new FormUrlEncodedContent(form.fields);
            MultipartFormDataContent multipart = new MultipartFormDataContent();
            foreach (var field in form.fields)
                multipart.Add(new StringContent(field.Value, Encoding.UTF8), field.Key);
            foreach (var file in form.files)
            {
                ByteArrayContent content = new ByteArrayContent(file.contents);
                content.Headers.TryAddWithoutValidation("Content-Type", file.mimeType);
                multipart.Add(content, file.field, file.fileName);
            }
            return multipart;
        }
    }
}
