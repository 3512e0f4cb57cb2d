// Stand-in for UnityEngine.Networking.UnityWebRequest (Unity's HTTP client): this machine reaches no
// game server, so every request finishes at once as a connection error and no address is contacted.
namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? null : System.Text.Encoding.UTF8.GetString(data);
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : System.IDisposable
    {
        public string url { get; set; }
        public string method { get; set; }
        public DownloadHandler downloadHandler { get; set; } = new DownloadHandler();
        public bool isDone { get; private set; }
        public bool isNetworkError { get; private set; }
        public bool isHttpError => false;
        public long responseCode { get; private set; }
        public string error { get; private set; }

        public UnityWebRequest(string url, string method)
        {
            this.url = url;
            this.method = method;
        }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri, "GET");

        /// <summary>Finishes at once as "Cannot connect to destination host"; nothing is sent.</summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var op = new UnityWebRequestAsyncOperation { webRequest = this };
            isDone = true;
            isNetworkError = true;
            responseCode = 0;
            error = "Cannot connect to destination host";
            op.Complete();
            return op;
        }

        public void Dispose() { }
    }
}
