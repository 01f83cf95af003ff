using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using FenroLix.Common;
using FenroLix.Common.Singleton;

/// <summary>
/// Static helpers shared by the game: hierarchy lookups, UI hit checks, time stamps and file or
/// CDN reads.
/// </summary>
public static class GeneralUtil
{
    static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Depth-first search below root (root itself excluded) for the first transform with this
    /// name. Inactive objects are skipped unless includeInactive is true.
    /// </summary>
    public static Transform FindChild(Transform root, string name, bool includeInactive = false)
    {
        if (root == null)
        {
            return null;
        }
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (!includeInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            if (child.name == name)
            {
                return child;
            }
            Transform found = FindChild(child, name, includeInactive);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    /// <summary>
    /// Every descendant of root at any depth, in depth-first order, without root itself.
    /// </summary>
    public static Transform[] FindChilds(Transform root, bool includeInactive)
    {
        List<Transform> list = new List<Transform>();
        if (root != null)
        {
            CollectChilds(root, includeInactive, list);
        }
        return list.ToArray();
    }

    static void CollectChilds(Transform root, bool includeInactive, List<Transform> list)
    {
        for (int i = 0; i < root.childCount; i++)
        {
            Transform child = root.GetChild(i);
            if (!includeInactive && !child.gameObject.activeSelf)
            {
                continue;
            }
            list.Add(child);
            CollectChilds(child, includeInactive, list);
        }
    }

    /// <summary>
    /// Looks up a slash separated path below pObject ("MainUIRoot/TopLayer"); null when any part
    /// is missing.
    /// </summary>
    public static GameObject FindChildByPath(GameObject pObject, string path)
    {
        if (pObject == null || string.IsNullOrEmpty(path))
        {
            return null;
        }
        Transform t = pObject.transform.Find(path);
        return t != null ? t.gameObject : null;
    }

    /// <summary>
    /// True when a UI element of the current EventSystem lies under the screen position.
    /// </summary>
    public static bool CheckUIOp(Vector3 position)
    {
        if (EventSystem.current == null)
        {
            return false;
        }
        PointerEventData eventData = new PointerEventData(EventSystem.current);
        eventData.position = new Vector2(position.x, position.y);
        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventData, results);
        return results.Count > 0;
    }

    /// <summary>
    /// Unix time stamp in milliseconds to a UTC DateTime.
    /// </summary>
    public static DateTime TimeStampsToDateTime(long timeStamp)
    {
        return UnixEpoch.AddMilliseconds(timeStamp);
    }

    /// <summary>
    /// Downloads url on the shared coroutine object; the bytes go to onSuccess, or onFailed is
    /// called on a network or HTTP error.
    /// </summary>
    public static void DownLoadTextFromCDN(string url, Action<byte[]> onSuccess, Action onFailed)
    {
        TSingletonMono<CoroutineBehaviour>.Instance.StartCoroutine(DownLoad(url, onSuccess, onFailed));
    }

    static IEnumerator DownLoad(string url, Action<byte[]> onSuccess, Action onFailed)
    {
        UnityWebRequest request = UnityWebRequest.Get(url);
        yield return request.SendWebRequest();
        if (request.error != null)
        {
            Debug.LogError(string.Format("download {0} failed: {1}", url, request.error));
            if (onFailed != null)
            {
                onFailed();
            }
        }
        else if (onSuccess != null)
        {
            onSuccess(request.downloadHandler.data);
        }
        request.Dispose();
    }

    public static byte[] ReadBinaryFile(string path)
    {
        return File.ReadAllBytes(path);
    }
}
