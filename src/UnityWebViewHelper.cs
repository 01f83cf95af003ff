/*
 * Owns a single UniWebView, created lazily as a child of this singleton's object and wired to six
 * event handlers. Those handlers only log when logEnable is set, and the message handler does
 * nothing. OpenUrl configures and shows the view. CloseUrl hides it and clears its cache but keeps
 * it. DestroyUrl, or a close request from the view, unsubscribes the handlers and destroys its
 * object. After destruction the field compares equal to null under Unity's object rules, so the
 * next GetWebView call builds a fresh view.
 */
using UnityEngine;
using FenroLix.Common.Singleton;

public class UnityWebViewHelper: TSingletonMono<UnityWebViewHelper>
{
    UniWebView uniWebView;
    public bool logEnable;

    public UnityWebViewHelper()
    {
        logEnable = true;
    }

    public UniWebView GetWebView()
    {
        // Unity's overloaded null check also treats a destroyed view as missing here.
        if (uniWebView != null)
        {
            return uniWebView;
        }

        var obj = new GameObject();
        obj.transform.SetParent(transform);
        uniWebView = obj.AddComponent<UniWebView>();
        uniWebView.OnPageFinished += OnPageFinished;
        uniWebView.OnPageStarted += OnPageStarted;
        uniWebView.OnMessageReceived += OnMessageReceived;
        uniWebView.OnKeyCodeReceived += OnKeyCodeReceived;
        uniWebView.OnPageErrorReceived += OnPageErrorReceived;
        uniWebView.OnShouldClose += OnShouldClose;
        return uniWebView;
    }

    /// <summary>
    /// 打开webview显示
    /// </summary>
    /// <param name="url"></param>
    /// <param name="btnEnable"></param>
    /// <param name="obj"></param>
    public void OpenUrl(string url, bool btnEnable = false, GameObject obj = null)
    {
        if (string.IsNullOrEmpty(url))
            return;

        // Each call goes through GetWebView, so the first OpenUrl creates the view.
        GetWebView().SetBackButtonEnabled(btnEnable);
        GetWebView().SetShowToolbar(false);
        if (obj != null)
            GetWebView().SetReferenceRectTransform(obj);

        GetWebView().Load(url);
        GetWebView().Show();
    }

    /// <summary>
    /// 关闭webview显示 但是不销毁
    /// </summary>
    /// <param name="url"></param>
    public void CloseUrl(string url = null)
    {
        // Hides only if the view is active, but the cache is cleared either way.
        if (GetWebView().isActiveAndEnabled)
            GetWebView().Hide();

        GetWebView().CleanCache();
    }

    /// <summary>
    /// 关闭webview显示 然后销毁
    /// </summary>
    public void DestroyUrl()
    {
        // If no view exists yet, GetWebView first creates one, which is then torn down.
        if (GetWebView().isActiveAndEnabled)
            GetWebView().Hide();

        uniWebView.OnPageFinished -= OnPageFinished;
        uniWebView.OnPageStarted -= OnPageStarted;
        uniWebView.OnMessageReceived -= OnMessageReceived;
        uniWebView.OnKeyCodeReceived -= OnKeyCodeReceived;
        uniWebView.OnPageErrorReceived -= OnPageErrorReceived;
        uniWebView.OnShouldClose -= OnShouldClose;
        GetWebView().CleanCache();
        // DestroyImmediate removes the object in the same frame, so a GetWebView call right after
        // creates a new view.
        GameObject.DestroyImmediate(GetWebView().gameObject);
    }


    void OnPageFinished(UniWebView webView, int statusCode, string url)
    {
        if (logEnable)
            Debug.Log(string.Format("OnPageFinished statusCode:{0},url:{1}", statusCode, url));
    }

    void OnPageErrorReceived(UniWebView webView, int errorCode, string errorMessage)
    {
        if (logEnable)
            Debug.Log(string.Format("OnPageErrorReceived  errorCode:{0},errorMessage:{1}", errorCode, errorMessage));
    }

    void OnKeyCodeReceived(UniWebView webView, int keyCode)
    {
        if (logEnable)
            Debug.Log(string.Format("OnKeyCodeReceived keyCode:{0}", keyCode));
    }

    void OnPageStarted(UniWebView webView, string url)
    {
        if (logEnable)
            Debug.Log(string.Format("OnPageStarted url:{0}", url));
    }

    void OnMessageReceived(UniWebView webView, UniWebViewMessage message)
    {
    }

    /// <summary>
    /// Runs the same teardown as DestroyUrl, and returning true lets the close go ahead.
    /// </summary>
    bool OnShouldClose(UniWebView webView)
    {
        if (GetWebView().isActiveAndEnabled)
            GetWebView().Hide();

        uniWebView.OnPageFinished -= OnPageFinished;
        uniWebView.OnPageStarted -= OnPageStarted;
        uniWebView.OnMessageReceived -= OnMessageReceived;
        uniWebView.OnKeyCodeReceived -= OnKeyCodeReceived;
        uniWebView.OnPageErrorReceived -= OnPageErrorReceived;
        uniWebView.OnShouldClose -= OnShouldClose;
        GetWebView().CleanCache();
        GameObject.DestroyImmediate(GetWebView().gameObject);
        return true;
    }
}
