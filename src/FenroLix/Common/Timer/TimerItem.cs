/*
 * Holds one repeating callback with a key and an interval in seconds, and decides when it is due
 * using Time.realtimeSinceStartup, which keeps counting while timeScale is zero. A caller polls
 * IsCanExecute and then calls Execute, which runs the action and stamps the time. SetStop pauses
 * the item without resetting lastTime.
 */
using System;
using UnityEngine;

namespace FenroLix.Common.Timer
{
    [SerializeField]
    public class TimerItem
    {
        System.Action action;
        private string key = string.Empty;
        private float interval = 60;
        private float lastTime = -1f;

        private bool stop = false;

        public TimerItem(string _key, float _interval, Action _action)
        {
            this.key = _key;
            this.interval = _interval;
            this.action = _action;
        }

        public void SetStop(bool yn)
        {
            stop = yn;
        }

        public bool IsStop()
        {
            return stop;
        }

        /// <summary>
        /// 是否可以执行
        /// </summary>
        /// <returns></returns>
        public bool IsCanExecute()
        {
            if (stop)
                return false;

            // lastTime starts at -1, so an item that has never run is due at once. For example,
            // with interval 60 and a last run at 10 s, it is due again from 70 s.
            if (lastTime > 0)
            {
                return (Time.realtimeSinceStartup - lastTime) >= interval;
            }
            else
                return true;
        }

        public void Execute()
        {
            if (action != null)
                action();

            // The stamp is taken after the action returns, so the interval is counted from the end
            // of the callback.
            lastTime = Time.realtimeSinceStartup;
        }

        public string GetKey()
        {
            return this.key;
        }

        public float GetInterval()
        {
            return this.interval;
        }

        public float GetLastTime()
        {
            return this.lastTime;
        }

        public string GetMessage()
        {
            return string.Format("key:{0}\ninterval:{1}\nlastTime:{2}", key, interval, lastTime);
        }
    }
}
