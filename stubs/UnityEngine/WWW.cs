// Stand-in for Unity's engine: WWW, WWWForm and the shared fetch of http(s) URLs and jar:// or file:// bundle folders.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>A form to post; the game adds no fields, so its body is empty.</summary>
    public class WWWForm
    {
    }

    /// <summary>A download running in the background; yield it to wait until isDone.</summary>
    public class WWW : CustomYieldInstruction
    {
        private readonly Task<WebResult> _task;
        private WebResult _result;

        public WWW(string url)
        {
            this.url = url;
            _task = WebResult.Fetch(url, null);
        }

        public WWW(string url, WWWForm form)
        {
            this.url = url;
            _task = WebResult.Fetch(url, Array.Empty<byte>());
        }

        public string url { get; }

        /// <summary>True once the background request has finished; its results are taken here, on the caller's thread.</summary>
        public bool isDone
        {
            get
            {
                if (_result == null && _task.IsCompleted)
                {
                    _result = _task.Result;
                }
                return _result != null;
            }
        }

        public override bool keepWaiting => !isDone;

        /// <summary>Null while running and on success; "404 Not Found" style text or a connection message on failure.</summary>
        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                return _result.Error ?? (_result.Code >= 400 ? _result.Code + " " + _result.Reason : null);
            }
        }

        public string text => isDone ? WebResult.Decode(_result.Data) : "";

        /// <summary>The bundle when the URL names a bundle folder, else null.</summary>
        public AssetBundle assetBundle => isDone && _result.Folder != null ? new AssetBundle(_result.Folder) : null;

        /// <summary>Nothing native is held; a bundle taken from it stays usable.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The outcome of one fetch, made on a background task.</summary>
    internal sealed class WebResult
    {
        private static readonly HttpClient _client = new HttpClient();

        internal byte[] Data = Array.Empty<byte>();
        internal int Code;
        internal string Reason;
        internal string Error;
        internal string Folder;

        /// <summary>Starts a GET (or a POST when body is given) for http(s); a jar:// or file:// URL names a local bundle folder.</summary>
        internal static Task<WebResult> Fetch(string url, byte[] body)
        {
            if (url.StartsWith("http://", StringComparison.OrdinalIgnoreCase) || url.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
            {
                return Task.Run(() => Http(url, body));
            }
            string path = url.StartsWith("jar://", StringComparison.Ordinal) ? url.Substring("jar://".Length) : url;
            path = path.StartsWith("file://", StringComparison.Ordinal) ? path.Substring("file://".Length) : path;
            return Task.Run(() => Local(path));
        }

        internal static string Decode(byte[] data)
        {
            bool bom = data.Length >= 3 && data[0] == 0xEF && data[1] == 0xBB && data[2] == 0xBF;
            return bom ? Encoding.UTF8.GetString(data, 3, data.Length - 3) : Encoding.UTF8.GetString(data);
        }

        private static WebResult Local(string path)
        {
            var r = new WebResult();
            if (Directory.Exists(path))
            {
                r.Folder = path;
            }
            else
            {
                r.Error = "Couldn't open file " + path;
            }
            return r;
        }

        private static async Task<WebResult> Http(string url, byte[] body)
        {
            var r = new WebResult();
            try
            {
                var method = body == null ? HttpMethod.Get : HttpMethod.Post;
                using (var request = new HttpRequestMessage(method, url))
                {
                    if (body != null)
                    {
                        request.Content = new ByteArrayContent(body);
                    }
                    using (HttpResponseMessage response = await _client.SendAsync(request))
                    {
                        r.Code = (int)response.StatusCode;
                        r.Reason = response.ReasonPhrase;
                        r.Data = await response.Content.ReadAsByteArrayAsync();
                    }
                }
            }
            catch (Exception e) when (e is HttpRequestException || e is TaskCanceledException)
            {
                r.Error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host";
            }
            return r;
        }
    }
}
