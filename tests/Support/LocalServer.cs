/*
 * Runs a throwaway HTTP server on a free loopback port for tests that need a real URL. It answers
 * each request either from a handler or from files under a root folder. Requests are served one at
 * a time by a background loop that ends when the listener is closed. Disposing the server right
 * after creating it leaves a URL with nothing listening on it.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

/// <summary>
/// A plain HTTP server on 127.0.0.1 for the tests: serves the files of a folder, or answers with a
/// handler given the request's path and body.
/// </summary>
public sealed class LocalServer : IDisposable
{
    readonly HttpListener listener = new HttpListener();
    readonly Func<string, string, string> handler;
    public readonly string Url;
    public readonly string Root;

    /// <summary>handler(path, body) returns the reply text, or null for 404.</summary>
    public LocalServer(Func<string, string, string> handler = null, string root = null)
    {
        this.handler = handler;
        Root = root;
        // Binding to port 0 lets the OS pick a free port. The probe is then stopped so
        // HttpListener can register the same port.
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        Url = "http://127.0.0.1:" + port;
        listener.Prefixes.Add(Url + "/");
        listener.Start();
        // The serve loop runs on the thread pool, so the constructor returns as soon as the
        // listener is accepting.
        Task.Run(Serve);
    }

    async Task Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext ctx;
            try
            {
                ctx = await listener.GetContextAsync();
            }
            catch (Exception)
            {
                // GetContextAsync throws once Dispose closes the listener. Returning here is how
                // the loop ends.
                return;
            }
            // The path is unescaped so the handler and the file lookup see plain characters; for
            // example, "/a%20b" becomes "/a b".
            string path = Uri.UnescapeDataString(ctx.Request.Url.AbsolutePath);
            string body = new StreamReader(ctx.Request.InputStream).ReadToEnd();
            byte[] reply = null;
            // A handler, when given, takes precedence and Root is never consulted. The path keeps
            // its leading '/', so Root is joined without adding a separator.
            if (handler != null)
            {
                string text = handler(path, body);
                reply = text == null ? null : Encoding.UTF8.GetBytes(text);
            }
            else if (File.Exists(Root + path))
            {
                reply = File.ReadAllBytes(Root + path);
            }
            // Any null reply becomes a 404 with an empty body, whether the handler returned null
            // or no file matched.
            ctx.Response.StatusCode = reply == null ? 404 : 200;
            if (reply != null)
            {
                ctx.Response.OutputStream.Write(reply, 0, reply.Length);
            }
            ctx.Response.Close();
        }
    }

    public void Dispose()
    {
        listener.Close();
    }
}
