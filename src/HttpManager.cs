using System;
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.Networking;
using FenroLix.Common.Singleton;

/// <summary>
/// Posts forms over HTTP. Replies are only collected in ProcessMsg, which the owner calls every
/// frame, so callbacks always run on the main thread.
/// </summary>
public class HttpManager : TSingleton<HttpManager>
{
    private class PendingRequest
    {
        public string url;
        public UnityWebRequest request;
        public Action<JSONNode> onResult;
        public Action<string> onError;
    }

    private List<PendingRequest> pending = new List<PendingRequest>();

    private HttpManager() { }

    /// <summary>
    /// Posts the fields as a form to url. onResult gets the parsed JSON reply; onError (may be
    /// null) gets the error text of a failed request or an unreadable reply.
    /// </summary>
    public void PostMessageWithUrl(string url, Dictionary<string, string> fields, Action<JSONNode> onResult, Action<string> onError)
    {
        WWWForm form = new WWWForm();
        if (fields != null)
        {
            foreach (KeyValuePair<string, string> kv in fields)
            {
                form.AddField(kv.Key, kv.Value ?? string.Empty);
            }
        }
        PendingRequest item = new PendingRequest();
        item.url = url;
        item.request = UnityWebRequest.Post(url, form);
        item.onResult = onResult;
        item.onError = onError;
        item.request.SendWebRequest();
        pending.Add(item);
    }

    /// <summary>
    /// Hands every finished request to its callback and forgets it.
    /// </summary>
    public void ProcessMsg()
    {
        for (int i = 0; i < pending.Count; )
        {
            PendingRequest item = pending[i];
            if (!item.request.isDone)
            {
                i++;
                continue;
            }
            pending.RemoveAt(i);
            string error = item.request.error;
            JSONNode node = null;
            if (error == null)
            {
                try
                {
                    node = JSON.Parse(item.request.downloadHandler.text);
                }
                catch (Exception e)
                {
                    error = e.Message;
                }
                if (node == null && error == null)
                {
                    error = "reply is not JSON";
                }
            }
            item.request.Dispose();
            if (error != null)
            {
                Debug.LogError(string.Format("http {0} failed: {1}", item.url, error));
                if (item.onError != null)
                {
                    item.onError(error);
                }
            }
            else if (item.onResult != null)
            {
                item.onResult(node);
            }
        }
    }
}
