// Stand-in for Unity's WWW, WWWForm, Ping and UnityEngine.Networking.UnityWebRequest (engine not available here): HttpClient, the file system or an ICMP ping on a worker thread, observed by polling isDone.
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    // One transfer on a worker thread; the main thread only reads it after done turns true.
    internal sealed class WebJob
    {
        static readonly HttpClient s_client = new HttpClient { Timeout = Timeout.InfiniteTimeSpan };

        readonly CancellationTokenSource m_cancel = new CancellationTokenSource();
        volatile bool m_done;
        long m_received;
        internal byte[] data = new byte[0];
        internal string error;          // null when the transfer and the HTTP status are fine
        internal bool networkError;
        internal long status;
        internal string reason = "";

        internal bool done { get { return m_done; } }

        internal long received { get { return Interlocked.Read(ref m_received); } }

        internal WebJob(string url, string method, byte[] body)
        {
            Task.Run(() => Run(url, method, body));
        }

        internal void Cancel() { m_cancel.Cancel(); }

        // file:// URLs and plain paths are read from disk (a URL's query is not part of the file name).
        internal static string LocalPath(string url)
        {
            if (url.StartsWith("file://", StringComparison.OrdinalIgnoreCase))
            {
                string p = url.Substring(7);
                int q = p.IndexOf('?');
                p = Uri.UnescapeDataString(q >= 0 ? p.Substring(0, q) : p);
                if (p.Length > 2 && p[0] == '/' && p[2] == ':')
                {
                    return p.Substring(1);
                }
                return Path.DirectorySeparatorChar == '/' ? "/" + p.TrimStart('/') : p;
            }
            return url.Contains("://") ? null : url;
        }

        async Task Run(string url, string method, byte[] body)
        {
            try
            {
                string path = LocalPath(url);
                if (path != null)
                {
                    if (!File.Exists(path))
                    {
                        networkError = true;
                        error = "Couldn't open file " + path;
                        return;
                    }
                    data = File.ReadAllBytes(path);
                    Interlocked.Exchange(ref m_received, data.Length);
                    return;
                }
                using (HttpRequestMessage req = new HttpRequestMessage(new HttpMethod(method), url))
                {
                    if (body != null)
                    {
                        req.Content = new ByteArrayContent(body);
                        req.Content.Headers.TryAddWithoutValidation("Content-Type", "application/x-www-form-urlencoded");
                    }
                    using (HttpResponseMessage resp = await s_client.SendAsync(req, HttpCompletionOption.ResponseHeadersRead, m_cancel.Token))
                    {
                        status = (long)resp.StatusCode;
                        reason = resp.ReasonPhrase ?? "";
                        MemoryStream ms = new MemoryStream();
                        using (Stream s = await resp.Content.ReadAsStreamAsync())
                        {
                            byte[] buf = new byte[16384];
                            int n;
                            while ((n = await s.ReadAsync(buf, 0, buf.Length, m_cancel.Token)) > 0)
                            {
                                ms.Write(buf, 0, n);
                                Interlocked.Add(ref m_received, n);
                            }
                        }
                        data = ms.ToArray();
                        if (status >= 400)
                        {
                            error = "HTTP/1.1 " + status + " " + reason;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                networkError = true;
                Exception inner = e;
                while (inner.InnerException != null)
                {
                    inner = inner.InnerException;
                }
                error = inner.Message;
            }
            finally
            {
                m_done = true;
            }
        }
    }

    public sealed class WWWForm
    {
        readonly StringBuilder m_body = new StringBuilder();

        public void AddField(string fieldName, string value)
        {
            if (m_body.Length > 0)
            {
                m_body.Append('&');
            }
            m_body.Append(WebUtility.UrlEncode(fieldName)).Append('=').Append(WebUtility.UrlEncode(value ?? ""));
        }

        public byte[] data { get { return Encoding.UTF8.GetBytes(m_body.ToString()); } }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly WebJob m_job;

        public WWW(string url)
        {
            m_job = new WebJob(url, "GET", null);
        }

        public override bool keepWaiting { get { return !m_job.done; } }

        // Unity's WWW error for an HTTP status is "404 Not Found".
        public string error
        {
            get
            {
                if (!m_job.done || m_job.error == null)
                {
                    return null;
                }
                return m_job.networkError ? m_job.error : m_job.status + " " + m_job.reason;
            }
        }

        public byte[] bytes { get { return m_job.done ? m_job.data : new byte[0]; } }

        public string text { get { return m_job.done ? Texts.Decode(m_job.data) : ""; } }

        public void Dispose() { m_job.Cancel(); }
    }

    // The ping goes out through System.Net.NetworkInformation.Ping on a worker thread; time is the round trip in ms, -1 when it failed.
    public sealed class Ping
    {
        volatile bool m_done;
        int m_time = -1;

        public Ping(string address)
        {
            Task.Run(() =>
            {
                try
                {
                    using (System.Net.NetworkInformation.Ping p = new System.Net.NetworkInformation.Ping())
                    {
                        PingReply reply = p.Send(address, 1000);
                        if (reply.Status == IPStatus.Success)
                        {
                            m_time = (int)reply.RoundtripTime;
                        }
                    }
                }
                catch (Exception)
                {
                }
                finally
                {
                    m_done = true;
                }
            });
        }

        public bool isDone { get { return m_done; } }

        public int time { get { return m_time; } }

        /// <summary>
        /// This body is empty in the stub, so the worker thread runs on until its send returns.
        /// Unity's DestroyPing destroys the ping.
        /// </summary>
        public void DestroyPing() { }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal WebJob job;

        public byte[] data { get { return job != null && job.done ? job.data : null; } }

        public string text { get { return job != null && job.done ? Texts.Decode(job.data) : null; } }
    }

    public sealed class DownloadHandlerBuffer : DownloadHandler
    {
    }

    public sealed class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { webRequest = request; }

        public UnityWebRequest webRequest { get; private set; }

        public override bool isDone { get { return webRequest.isDone; } }
    }

    public class UnityWebRequest : IDisposable
    {
        readonly string m_url, m_method;
        readonly byte[] m_body;
        WebJob m_job;

        UnityWebRequest(string url, string method, byte[] body)
        {
            m_url = url;
            m_method = method;
            m_body = body;
            downloadHandler = new DownloadHandlerBuffer();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri, "GET", null);
        }

        // The form goes out url-encoded in the body.
        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            return new UnityWebRequest(uri, "POST", formData.data);
        }

        public DownloadHandler downloadHandler { get; set; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // A second call here starts no new transfer and only wraps the same job in a new
            // operation. Unity, unlike this stub, throws InvalidOperationException because the
            // request was already sent.
            if (m_job == null)
            {
                m_job = new WebJob(m_url, m_method, m_body);
                downloadHandler.job = m_job;
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone { get { return m_job != null && m_job.done; } }

        public string error { get { return isDone ? m_job.error : null; } }

        public long responseCode { get { return isDone ? m_job.status : 0; } }

        public ulong downloadedBytes { get { return m_job != null ? (ulong)m_job.received : 0; } }

        public void Dispose()
        {
            if (m_job != null && !m_job.done)
            {
                m_job.Cancel();
            }
        }
    }
}
