// Stands in for Unity's UnityEngine.Networking.UnityWebRequest: real HTTP through HttpClient, run off the frame.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    // One HTTP exchange started at once on the thread pool; the frame only polls isDone.
    internal sealed class WebCall
    {
        private static readonly HttpClient client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };
        private readonly CancellationTokenSource cancel = new CancellationTokenSource();
        private volatile bool done;

        public long responseCode = -1;
        public string reason;
        public string networkError;
        public byte[] data = new byte[0];

        public WebCall(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            Task.Run(() => Run(method, url, body, headers));
        }

        public bool isDone { get { return done; } }

        public void Abort()
        {
            cancel.Cancel();
        }

        private async Task Run(string method, string url, byte[] body, IDictionary<string, string> headers)
        {
            try
            {
                using (var request = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (body != null)
                        request.Content = new ByteArrayContent(body);
                    if (headers != null)
                        foreach (var h in headers)
                            if (!request.Headers.TryAddWithoutValidation(h.Key, h.Value))
                            {
                                if (request.Content == null)
                                    request.Content = new ByteArrayContent(new byte[0]);
                                request.Content.Headers.Remove(h.Key);
                                request.Content.Headers.TryAddWithoutValidation(h.Key, h.Value);
                            }
                    using (var response = await client.SendAsync(request, cancel.Token))
                    {
                        responseCode = (long)response.StatusCode;
                        reason = response.ReasonPhrase;
                        data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                    }
                }
            }
            catch (Exception e)
            {
                networkError = ErrorText(e);
            }
            done = true;
        }

        // Our texts for failures below HTTP (no answer came).
        private string ErrorText(Exception e)
        {
            if (cancel.IsCancellationRequested)
                return "Request cancelled";
            if (e is HttpRequestException http)
                switch (http.HttpRequestError)
                {
                    case HttpRequestError.NameResolutionError: return "Host name not found";
                    case HttpRequestError.ConnectionError: return "No connection to the host";
                    case HttpRequestError.SecureConnectionError: return "Secure connection failed";
                    default: return "Network failure";
                }
            if (e is NotSupportedException)
                return "URL scheme not supported";
            if (e is UriFormatException || e is InvalidOperationException || e is ArgumentException)
                return "Bad URL";
            return "Network failure";
        }
    }

    /// <summary>
    /// Unlike Unity's UnityWebRequestAsyncOperation, this stub has no webRequest property that
    /// leads back to the request, so the caller must keep its own reference to the UnityWebRequest.
    /// </summary>
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        private readonly UnityWebRequest request;

        internal UnityWebRequestAsyncOperation(UnityWebRequest request)
        {
            this.request = request;
        }

        public override bool isDone { get { return request.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        private readonly string url;
        private readonly string method;
        private readonly byte[] body;
        private readonly Dictionary<string, string> headers = new Dictionary<string, string>();
        private WebCall call;

        private UnityWebRequest(string url, string method, byte[] body)
        {
            this.url = url;
            this.method = method;
            this.body = body;
        }

        // A PUT of the string as UTF-8.
        public static UnityWebRequest Put(string uri, string bodyData)
        {
            return new UnityWebRequest(uri, "PUT", Encoding.UTF8.GetBytes(bodyData));
        }

        public void SetRequestHeader(string name, string value)
        {
            if (call != null)
                throw new InvalidOperationException("Headers can't change once the request is sent");
            headers[name] = value;
        }

        // Starts the request; the operation is done when the answer (or the failure) has arrived.
        public UnityWebRequestAsyncOperation Send()
        {
            if (call != null)
                throw new InvalidOperationException("The request was sent already");
            call = new WebCall(method, url, body, headers);
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return call != null && call.isDone; } }

        // True for a failure below HTTP (no answer); an HTTP error status is not one.
        public bool isError { get { return isDone && call.networkError != null; } }

        // -1 until an answer has arrived (and after a failure below HTTP).
        public long responseCode { get { return isDone ? call.responseCode : -1; } }

        public string error
        {
            get
            {
                if (!isDone)
                    return null;
                if (call.networkError != null)
                    return call.networkError;
                // An error status reads here as "HTTP 404 Not Found", built from the code and
                // reason phrase, while Unity's error text for it names the protocol version, as in
                // "HTTP/1.1 404 Not Found".
                return call.responseCode >= 400 ? "HTTP " + call.responseCode + " " + call.reason : null;
            }
        }

        public void Dispose()
        {
            if (call != null && !call.isDone)
                call.Abort();
        }
    }
}
