/*
 * Drives the web view singleton against pages served by LocalServer, reading page events from
 * console output captured for the whole test. RunUntil waits until a wanted log line appears. The
 * tests cover both closing the view, which hides it but keeps the same instance, and destroying
 * it, after which GetWebView returns a new one.
 */
using System;
using System.IO;
using FenroLix.Common.Singleton;
using Xunit;

public class WebViewTests : GameTest
{
    readonly StringWriter log = new StringWriter();
    readonly TextWriter console = Console.Out;

    public WebViewTests()
    {
        // Redirected in the constructor so events logged before any assertion are captured.
        // Dispose puts the console back.
        Console.SetOut(log);
    }

    public override void Dispose()
    {
        Console.SetOut(console);
        base.Dispose();
    }

    static UnityWebViewHelper Helper { get { return TSingletonMono<UnityWebViewHelper>.Instance; } }

    /// <summary>Job 16: a page served on 127.0.0.1 opens and its finish is handled; closing hides the view, destroying makes a new one next time.</summary>
    [Fact]
    public void OpensServedPageThenClosesAndDestroys()
    {
        // The handler serves only "/page"; every other path returns null and so gets a 404.
        using (LocalServer server = new LocalServer((path, body) => path == "/page" ? "<html>ok</html>" : null))
        {
            Helper.OpenUrl(server.Url + "/page");
            UniWebView view = Helper.GetWebView();
            Assert.True(view.Visible);
            Assert.True(RunUntil(() => log.ToString().Contains("OnPageFinished statusCode:200,url:" + server.Url + "/page")));
            // Exactly one finish line shows the page completed once.
            Assert.Single(log.ToString().Split('\n'), l => l.Contains("OnPageFinished"));
            Assert.Contains("OnPageStarted url:" + server.Url + "/page", log.ToString());
            // The same view loads a path the handler rejects, and the finish line carries the 404.
            Helper.OpenUrl(server.Url + "/missing");
            Assert.True(RunUntil(() => log.ToString().Contains("OnPageFinished statusCode:404")));
            Helper.CloseUrl();
            Assert.False(view.Visible);
            Assert.Same(view, Helper.GetWebView());
            Helper.DestroyUrl();
            // A destroyed Unity object compares equal to null through Unity's overloaded ==.
            Assert.True(view == null);
            Assert.NotSame(view, Helper.GetWebView());
        }
    }

    /// <summary>An unreachable URL takes the error path; the back key (when enabled) closes the page through OnShouldClose.</summary>
    [Fact]
    public void ErrorPathAndBackKeyClose()
    {
        // Disposing right away frees the port, so the URL points at nothing and the load must
        // fail.
        LocalServer gone = new LocalServer();
        gone.Dispose();
        Helper.OpenUrl(gone.Url + "/x", true);
        Assert.True(RunUntil(() => log.ToString().Contains("OnPageErrorReceived  errorCode:-1")));
        Assert.DoesNotContain("OnPageFinished", log.ToString());
        UniWebView view = Helper.GetWebView();
        view.PressBackKey();
        // The back key is logged as code 4. Because the page was opened with back-key handling on,
        // the view is then destroyed.
        Assert.Contains("OnKeyCodeReceived keyCode:4", log.ToString());
        Assert.True(view == null);
        Assert.NotSame(view, Helper.GetWebView());
    }
}
