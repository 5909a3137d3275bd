// Engine stand-in: UnityEngine.Networking (UnityWebRequest over System.Net.Http; results land on the main thread).
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Security;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// Imitates Unity's web request classes over HttpClient. SendWebRequest runs the request on a
    /// worker task, but the status, error, body and completion are applied only inside Engine.Post,
    /// so a request's fields change only when the engine runs posted work. A request with a
    /// certificate handler gets its own client, which asks that handler about the server
    /// certificate.
    /// </summary>
    public class CertificateHandler : IDisposable
    {
        protected virtual bool ValidateCertificate(byte[] certificateData) => false;
        internal bool Validate(byte[] certificateData) => ValidateCertificate(certificateData);
        public void Dispose() { }
    }

    public class UploadHandler : IDisposable
    {
        public byte[] data { get; protected set; }
        public string contentType { get; set; }
        public void Dispose() { }
    }
    public sealed class UploadHandlerRaw : UploadHandler
    {
        public UploadHandlerRaw(byte[] data) { this.data = data; }
    }

    public class DownloadHandler : IDisposable
    {
        internal byte[] received;
        public byte[] data => received;
        public virtual string text => received == null ? null : Encoding.UTF8.GetString(received);
        public bool isDone { get; internal set; }
        public void Dispose() { }
    }
    public sealed class DownloadHandlerBuffer : DownloadHandler { }
    public sealed class DownloadHandlerTexture : DownloadHandler
    {
        Texture2D texture;
        public DownloadHandlerTexture() { }
        public Texture2D GetTexture()
        {
            if (texture == null && received != null) { texture = new Texture2D(2, 2); texture.LoadImage(received); }
            return texture;
        }
        public static Texture2D GetContent(UnityWebRequest www) => (www.downloadHandler as DownloadHandlerTexture)?.GetTexture();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        public UnityWebRequest webRequest { get; internal set; }
    }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress = 0, Success = 1, ConnectionError = 2, ProtocolError = 3 }
        public const string kHttpVerbGET = "GET";

        static readonly HttpClient sharedClient = new HttpClient(new SocketsHttpHandler { UseCookies = false }) { Timeout = Timeout.InfiniteTimeSpan };
        readonly List<KeyValuePair<string, string>> headers = new List<KeyValuePair<string, string>>();
        CancellationTokenSource abort;
        UnityWebRequestAsyncOperation operation;

        public string url { get; set; }
        public string method { get; set; } = kHttpVerbGET;
        public int timeout { get; set; }
        public UploadHandler uploadHandler { get; set; }
        public DownloadHandler downloadHandler { get; set; }
        public CertificateHandler certificateHandler { get; set; }
        public bool disposeDownloadHandlerOnDispose { get; set; } = true;
        public bool disposeUploadHandlerOnDispose { get; set; } = true;
        public bool disposeCertificateHandlerOnDispose { get; set; } = true;
        public bool isDone { get; private set; }
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public long responseCode { get; private set; }

        public UnityWebRequest() { }
        public UnityWebRequest(string url) { this.url = url; }
        public UnityWebRequest(string url, string method) { this.url = url; this.method = method; }
        public UnityWebRequest(string url, string method, DownloadHandler downloadHandler, UploadHandler uploadHandler)
        { this.url = url; this.method = method; this.downloadHandler = downloadHandler; this.uploadHandler = uploadHandler; }

        public void SetRequestHeader(string name, string value)
        {
            headers.RemoveAll(h => string.Equals(h.Key, name, StringComparison.OrdinalIgnoreCase));
            headers.Add(new KeyValuePair<string, string>(name, value));
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            if (operation != null) throw new InvalidOperationException("UnityWebRequest has already been sent; its request cannot be sent again.");
            operation = new UnityWebRequestAsyncOperation { webRequest = this };
            abort = timeout > 0 ? new CancellationTokenSource(TimeSpan.FromSeconds(timeout)) : new CancellationTokenSource();
            Task.Run(Perform);
            return operation;
        }

        async Task Perform()
        {
            long code = 0; string err = null; Result res; byte[] body = null;
            HttpClient client = sharedClient;
            try
            {
                if (certificateHandler != null)
                {
                    var handler = new SocketsHttpHandler { UseCookies = false };
                    var ch = certificateHandler;
                    handler.SslOptions.RemoteCertificateValidationCallback = (s, cert, chain, errors) => cert != null && ch.Validate(cert.GetRawCertData());
                    client = new HttpClient(handler) { Timeout = Timeout.InfiniteTimeSpan };
                }
                using (var req = new HttpRequestMessage(new HttpMethod(method ?? "GET"), Engine.Redirect(url)))
                {
                    string contentType = uploadHandler?.contentType;
                    if (uploadHandler?.data != null) req.Content = new ByteArrayContent(uploadHandler.data);
                    foreach (var h in headers)
                    {
                        if (string.Equals(h.Key, "Content-Type", StringComparison.OrdinalIgnoreCase)) { contentType = h.Value; continue; }
                        req.Headers.TryAddWithoutValidation(h.Key, h.Value);
                    }
                    if (req.Content != null && contentType != null) req.Content.Headers.TryAddWithoutValidation("Content-Type", contentType);
                    using (var resp = await client.SendAsync(req, abort.Token).ConfigureAwait(false))
                    {
                        code = (long)resp.StatusCode;
                        body = await resp.Content.ReadAsByteArrayAsync(abort.Token).ConfigureAwait(false);
                        res = code >= 400 ? Result.ProtocolError : Result.Success;
                        if (code >= 400) err = "HTTP/1.1 " + code + " " + resp.ReasonPhrase;
                    }
                }
            }
            catch (OperationCanceledException)
            {
                res = Result.ConnectionError;
                err = timeout > 0 && abort.IsCancellationRequested ? "Request timeout" : "Request aborted";
            }
            catch (HttpRequestException e)
            {
                res = Result.ConnectionError;
                err = e.InnerException is System.Security.Authentication.AuthenticationException ? "Unable to complete SSL connection" : "Cannot connect to destination host";
            }
            catch (Exception e)
            {
                res = Result.ConnectionError;
                err = e.Message;
            }
            finally
            {
                if (client != sharedClient) client.Dispose();
            }
            Engine.Post(() =>
            {
                responseCode = code;
                result = res;
                error = err;
                if (downloadHandler != null) { downloadHandler.received = body ?? new byte[0]; downloadHandler.isDone = true; }
                isDone = true;
                operation.Complete();
            });
        }

        /// <summary>
        /// This disposes the cancellation source without cancelling it, so a sent request keeps
        /// running and its result is still posted, unlike Unity, which aborts a request still in
        /// progress.
        /// </summary>
        public void Dispose()
        {
            abort?.Dispose();
            if (disposeDownloadHandlerOnDispose) downloadHandler?.Dispose();
            if (disposeUploadHandlerOnDispose) uploadHandler?.Dispose();
            if (disposeCertificateHandlerOnDispose) certificateHandler?.Dispose();
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri) => new UnityWebRequest(uri, UnityWebRequest.kHttpVerbGET, new DownloadHandlerTexture(), null);
    }
}
