// Stand-in for the UniWebView package: loads pages with HttpClient and raises the page events; no drawing.
// Test hook: PressBackKey() stands in for the device's back key (there is no key input here).
using System;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
    public delegate void PageStartedDelegate(UniWebView webView, string url);
    public delegate void PageFinishedDelegate(UniWebView webView, int statusCode, string url);
    public delegate void PageErrorReceivedDelegate(UniWebView webView, int errorCode, string errorMessage);
    public delegate void KeyCodeReceivedDelegate(UniWebView webView, int keyCode);
    public delegate void MessageReceivedDelegate(UniWebView webView, UniWebViewMessage message);
    public delegate bool ShouldCloseDelegate(UniWebView webView);

    public event PageStartedDelegate OnPageStarted;
    public event PageFinishedDelegate OnPageFinished;
    public event PageErrorReceivedDelegate OnPageErrorReceived;
    public event KeyCodeReceivedDelegate OnKeyCodeReceived;
    public event MessageReceivedDelegate OnMessageReceived;
    public event ShouldCloseDelegate OnShouldClose;

    const int AndroidBackKey = 4;

    HttpClient client = new HttpClient();
    CancellationTokenSource cancel;
    Task<int> pending;
    string pendingUrl;
    bool startRaised;
    string pendingMessage;
    bool backButtonEnabled = true;
    public bool Visible { get; private set; }

    public void SetBackButtonEnabled(bool enabled)
    {
        backButtonEnabled = enabled;
    }

    public void SetShowToolbar(bool show)
    {
    }

    public void SetReferenceRectTransform(GameObject obj)
    {
    }

    public void Show()
    {
        Visible = true;
    }

    public void Hide()
    {
        Visible = false;
    }

    // Drops the cookies and connections of earlier pages.
    public void CleanCache()
    {
        client.Dispose();
        client = new HttpClient();
    }

    // A "uniwebview://" URL is a message from the page rather than a page; anything else is fetched
    // (http(s) or file). Events are raised on the main thread from Update.
    public void Load(string url)
    {
        Stop();
        if (url.StartsWith("uniwebview://", StringComparison.OrdinalIgnoreCase))
        {
            pendingMessage = url;
            return;
        }
        pendingUrl = url;
        startRaised = false;
        cancel = new CancellationTokenSource();
        pending = Fetch(client, url, cancel.Token);
    }

    public void Stop()
    {
        if (cancel != null)
            cancel.Cancel();
        cancel = null;
        pending = null;
    }

    public void PressBackKey()
    {
        if (OnKeyCodeReceived != null)
            OnKeyCodeReceived(this, AndroidBackKey);
        if (this == null || !backButtonEnabled)
            return;
        bool close = OnShouldClose == null || OnShouldClose(this);
        if (close && this != null)
            Destroy(gameObject);
    }

    // The HTTP status code of the response (200 for a file that was read).
    static async Task<int> Fetch(HttpClient client, string url, CancellationToken token)
    {
        Uri uri = new Uri(url);
        if (uri.IsFile)
        {
            await File.ReadAllBytesAsync(uri.LocalPath, token);
            return 200;
        }
        using (HttpResponseMessage response = await client.GetAsync(uri, token))
        {
            await response.Content.ReadAsByteArrayAsync(token);
            return (int)response.StatusCode;
        }
    }

    void Update()
    {
        if (pendingMessage != null)
        {
            pendingMessage = null;
            if (OnMessageReceived != null)
                OnMessageReceived(this, new UniWebViewMessage());
        }
        if (pending == null)
            return;
        if (!startRaised)
        {
            startRaised = true;
            if (OnPageStarted != null)
                OnPageStarted(this, pendingUrl);
        }
        if (pending == null || !pending.IsCompleted)
            return;
        Task<int> done = pending;
        pending = null;
        if (done.IsCompletedSuccessfully)
        {
            if (OnPageFinished != null)
                OnPageFinished(this, done.Result, pendingUrl);
        }
        else if (OnPageErrorReceived != null)
        {
            Exception e = done.Exception != null ? done.Exception.GetBaseException() : null;
            OnPageErrorReceived(this, -1, e != null ? e.Message : "cancelled");
        }
    }

    void OnDestroy()
    {
        Stop();
        client.Dispose();
    }
}

// A message sent by a page as a "uniwebview://" URL; the game's handler reads nothing of it.
public class UniWebViewMessage
{
}
