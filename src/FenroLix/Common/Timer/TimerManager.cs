/*
 * Keeps named timers in a dictionary and runs the due ones from Unity's Update each frame.
 * CreateTimer wraps a Lua function in a TimerItem. RemoveTimer only queues the item, and Update
 * drops the queued items after that frame's callbacks have run, so a removal requested inside a
 * callback does not disturb the walk. The pending list comes from ListPool and is swapped for
 * another pooled list once it has been processed. Clear drops every timer and every pending
 * removal at once.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine;
using FenroLix.Common.Pool;
using FenroLix.Common.Singleton;

namespace FenroLix.Common.Timer
{
    /// <summary>
    /// 定时器管理器
    /// </summary>
    public class TimerManager : TSingletonMono<TimerManager>
    {
        Dictionary<string, TimerItem> m_Timers = new Dictionary<string, TimerItem>();
        List<TimerItem> m_RemoveTimers = ListPool<TimerItem>.Get();
        private System.Object m_lock = new System.Object();

        public TimerManager()
        {
        }

        /// <summary>
        /// 创建定时器（lua接口）
        /// </summary>
        /// <param name="_key"></param>
        /// <param name="_interval"> 秒</param>
        /// <param name="func"></param>
        public void CreateTimer(string _key, float _interval, LuaFunction func)
        {
            // A duplicate key is ignored, so the first interval and function stay in place. To
            // replace a timer, remove it and let an Update pass before creating it again.
            if (m_Timers.ContainsKey(_key))
                return;

            lock (m_lock)
            {
                // The lambda captures func and calls it each time the timer fires.
                m_Timers.Add(_key, new TimerItem(_key, _interval, () =>
                {
                    func.Call();
                }));
            }
        }

        //清理定时器
        public void RemoveTimer(string _key)
        {
            if (!m_Timers.ContainsKey(_key))
                return;

            // Repeated removal requests for the same item are queued only once.
            if (m_Timers.ContainsKey(_key) && !m_RemoveTimers.Contains(m_Timers[_key]))
                m_RemoveTimers.Add(m_Timers[_key]);
        }

        //设置定时器暂停或者继续执行
        public void SetTimerStop(string key, bool yn)
        {
            if (m_Timers.ContainsKey(key))
            {
                m_Timers[key].SetStop(yn);
            }
        }

        //判断是否已经停止
        public bool IsStop(string key)
        {
            if (m_Timers.ContainsKey(key))
            {
                return m_Timers[key].IsStop();
            }
            // An unknown key reports as not stopped.
            return false;
        }

        void Update()
        {
            lock (m_lock)
            {
                // A callback may create timers or call Clear, so a copy is walked; a timer that
                // Clear dropped does not run.
                foreach (var timer in new List<KeyValuePair<string, TimerItem>>(m_Timers))
                {
                    if (m_Timers.ContainsKey(timer.Key) && timer.Value.IsCanExecute())
                    {
                        timer.Value.Execute();
                    }
                }
            }

            // Entries are removed only after the timers have run.
            for (int i = 0; i < m_RemoveTimers.Count; i++)
            {
                // The key check skips entries that are already gone from the dictionary.
                if (m_Timers.ContainsKey(m_RemoveTimers[i].GetKey()))
                    m_Timers.Remove(m_RemoveTimers[i].GetKey());
            }

            if (m_RemoveTimers.Count > 0)
            {
                // The processed list goes back to ListPool, and a new one is taken from the pool
                // for later removals.
                ListPool<TimerItem>.Release(m_RemoveTimers);
                m_RemoveTimers = ListPool<TimerItem>.Get();
            }
        }

        public void Clear()
        {
            m_Timers.Clear();

            if (m_RemoveTimers.Count > 0)
            {
                ListPool<TimerItem>.Release(m_RemoveTimers);
                m_RemoveTimers = ListPool<TimerItem>.Get();
            }
        }

        public Dictionary<string, TimerItem> GetAllTimers()
        {
            // Returns the live dictionary, not a copy. Changes made through it change the set of
            // timers that Update runs.
            return m_Timers;
        }
    }
}
