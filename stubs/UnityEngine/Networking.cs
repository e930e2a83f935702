// Stand-in for Unity's web requests (UnityWebRequest with the old Send()/isError API, DownloadHandler, WWW): real HTTP and file://.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One transfer on a worker thread; the player loop polls isDone.
    internal sealed class Transfer
    {
        static readonly HttpClient sClient = new HttpClient { Timeout = System.Threading.Timeout.InfiniteTimeSpan };
        readonly CancellationTokenSource mCancel = new CancellationTokenSource();
        volatile bool mDone;
        public long Code;
        public byte[] Data = new byte[0];
        public string Error;
        public bool NetworkError;
        public readonly Dictionary<string, string> ResponseHeaders = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public bool Done => mDone;

        public Transfer(string url, string method, byte[] body, IDictionary<string, string> headers, int timeoutSeconds)
        {
            if (timeoutSeconds > 0) mCancel.CancelAfter(TimeSpan.FromSeconds(timeoutSeconds));
            Task.Run(() => Run(url, method, body, headers));
        }

        // Any server address is pointed at Host.ServerAddress, so nothing leaves this machine.
        internal static Uri Redirect(string url)
        {
            var uri = new Uri(url);
            if (Host.ServerAddress == null || (uri.Scheme != "http" && uri.Scheme != "https")) return uri;
            return new UriBuilder(uri) { Host = Host.ServerAddress }.Uri;
        }

        async Task Run(string url, string method, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                Uri uri = Redirect(url);
                if (uri.IsFile)
                {
                    Data = await File.ReadAllBytesAsync(uri.LocalPath, mCancel.Token);
                    Code = 200;
                    return;
                }
                var req = new HttpRequestMessage(new HttpMethod(method), uri);
                if (body != null) req.Content = new ByteArrayContent(body);
                foreach (var h in headers)
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value))
                    {
                        req.Content ??= new ByteArrayContent(new byte[0]);
                        req.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                using (HttpResponseMessage resp = await sClient.SendAsync(req, mCancel.Token))
                {
                    Code = (long)resp.StatusCode;
                    foreach (var h in resp.Headers) ResponseHeaders[h.Key] = string.Join(",", h.Value);
                    foreach (var h in resp.Content.Headers) ResponseHeaders[h.Key] = string.Join(",", h.Value);
                    Data = await resp.Content.ReadAsByteArrayAsync(mCancel.Token);
                    if (Code >= 400) Error = "HTTP/1.1 " + Code + " " + resp.ReasonPhrase;
                }
            }
            catch (Exception e)
            {
                NetworkError = true;
                Error = mCancel.IsCancellationRequested ? "Request timeout" : e is FileNotFoundException || e is DirectoryNotFoundException ? "Cannot open file" : "Cannot connect to destination host";
            }
            finally { mDone = true; }
        }

        public void Abort() { mCancel.Cancel(); }
    }

    public class DownloadHandler : IDisposable
    {
        internal Transfer mTransfer;
        public bool isDone => mTransfer != null && mTransfer.Done;
        public byte[] data => isDone ? mTransfer.Data : null;
        public string text => isDone ? Encoding.UTF8.GetString(mTransfer.Data) : null;
        public void Dispose() { }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler { }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public const string kHttpVerbGET = "GET", kHttpVerbPOST = "POST", kHttpVerbHEAD = "HEAD";
        readonly Dictionary<string, string> mHeaders = new Dictionary<string, string>();
        byte[] mBody;
        Transfer mTransfer;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public bool isDone => mTransfer != null && mTransfer.Done;
        public bool isNetworkError => isDone && mTransfer.NetworkError;
        public bool isHttpError => isDone && !mTransfer.NetworkError && mTransfer.Code >= 400;
        public bool isError => isNetworkError;
        public string error => isDone ? mTransfer.Error : null;

        public UnityWebRequest() { }
        public UnityWebRequest(string url, string method = kHttpVerbGET) { this.url = url; this.method = method; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri) { downloadHandler = new DownloadHandlerBuffer() };
        /// <summary>
        /// The body is sent as the UTF-8 bytes of postData without escaping it, unlike Unity, which
        /// URL-encodes postData first.
        /// </summary>
        public static UnityWebRequest Post(string uri, string postData) =>
            new UnityWebRequest(uri, kHttpVerbPOST) { downloadHandler = new DownloadHandlerBuffer(), mBody = Encoding.UTF8.GetBytes(postData ?? "") }.WithHeader("Content-Type", "application/x-www-form-urlencoded");

        UnityWebRequest WithHeader(string name, string value) { mHeaders[name] = value; return this; }

        public UnityWebRequestAsyncOperation Send() => SendWebRequest();
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second send reuses the running transfer and returns a new operation for it, unlike
            // Unity, which throws when a request is sent again.
            if (mTransfer == null)
            {
                mTransfer = new Transfer(url, method, mBody, mHeaders, timeout);
                if (downloadHandler != null) downloadHandler.mTransfer = mTransfer;
            }
            return new UnityWebRequestAsyncOperation { webRequest = this, mCheck = () => isDone };
        }

        public void Abort() => mTransfer?.Abort();
        public void Dispose() { mTransfer?.Abort(); downloadHandler?.Dispose(); }
    }
}

namespace UnityEngine
{
    public class WWW : IEnumerator, IDisposable
    {
        readonly Networking.Transfer mTransfer;
        public string url { get; }
        public WWW(string url) : this(url, null, new Dictionary<string, string>()) { }
        public WWW(string url, byte[] postData) : this(url, postData, new Dictionary<string, string>()) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            this.url = url;
            mTransfer = new Networking.Transfer(url, postData == null ? "GET" : "POST", postData, headers, 0);
        }
        public bool isDone => mTransfer.Done;
        /// <summary>
        /// Only 0 or 1 in this stub, unlike Unity, which reports download progress in between.
        /// </summary>
        public float progress => isDone ? 1f : 0f;
        public string error => isDone ? mTransfer.Error : null;
        public byte[] bytes => isDone ? mTransfer.Data : new byte[0];
        public string text => isDone ? Encoding.UTF8.GetString(mTransfer.Data) : "";
        public void Dispose() => mTransfer.Abort();
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !isDone;
        void IEnumerator.Reset() { }
    }
}
