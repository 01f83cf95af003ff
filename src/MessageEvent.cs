using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Named game-wide messages: listeners register per message name and argument type, and
/// Broadcast calls each of them.
/// </summary>
public static class MessageEvent
{
    static Dictionary<string, Delegate> listeners = new Dictionary<string, Delegate>();

    public static void AddListener<T>(string eventType, Action<T> handler)
    {
        Delegate d;
        listeners.TryGetValue(eventType, out d);
        listeners[eventType] = Delegate.Combine(d, handler);
    }

    /// <summary>
    /// Nobody listening is fine; listeners registered with another argument type are logged.
    /// </summary>
    public static void Broadcast<T>(string eventType, T arg)
    {
        Delegate d;
        if (!listeners.TryGetValue(eventType, out d))
        {
            return;
        }
        Action<T> action = d as Action<T>;
        if (action == null)
        {
            Debug.LogError(string.Format("MessageEvent {0}: listeners do not take {1}", eventType, typeof(T).Name));
            return;
        }
        action(arg);
    }
}
