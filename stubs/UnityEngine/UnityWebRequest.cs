// Stand-in for Unity's engine: UnityEngine.Networking (UnityWebRequest GET, DownloadHandler).
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>One web request; SendWebRequest starts it in the background.</summary>
    public class UnityWebRequest
    {
        private readonly string _url;
        private Task<WebResult> _task;
        private WebResult _result;

        private UnityWebRequest(string url)
        {
            _url = url;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            _task = WebResult.Fetch(_url, null);
            return new UnityWebRequestAsyncOperation(this);
        }

        /// <summary>True once the response arrived; results are taken here, on the caller's thread.</summary>
        public bool isDone
        {
            get
            {
                if (_result == null && _task != null && _task.IsCompleted)
                {
                    _result = _task.Result;
                    downloadHandler.Data = _result.Data;
                }
                return _result != null;
            }
        }

        /// <summary>The server could not be reached (or the file read).</summary>
        public bool isNetworkError => isDone && _result.Error != null;

        /// <summary>The server answered with a status of 400 or above.</summary>
        public bool isHttpError => isDone && _result.Code >= 400;

        public string error
        {
            get
            {
                if (!isDone)
                {
                    return null;
                }
                return _result.Error ?? (_result.Code >= 400 ? "HTTP/1.1 " + _result.Code + " " + _result.Reason : null);
            }
        }
    }

    /// <summary>Holds the downloaded body.</summary>
    public class DownloadHandler
    {
        internal byte[] Data = System.Array.Empty<byte>();

        public string text => WebResult.Decode(Data);
    }

    /// <summary>Yield value of SendWebRequest: done when the request is.</summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest _request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            _request = request;
        }

        public override bool isDone => _request.isDone;
    }
}
