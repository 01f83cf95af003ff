/*
 * Recycles UMessage objects through a single eagerly built instance that starts with 20 ready
 * messages. GetMsg hands out the most recently returned one, cleared, and PutMsg takes one back;
 * IsInPool marks which side of the pool each message is on.
 */
using System;
using System.Collections.Generic;

namespace FenroLix.Network
{
    public class UMessagePool
    {
        private static UMessagePool _instance = new UMessagePool();
        public static UMessagePool Instance
        {
            get
            {
                return _instance;
            }
        }
        private int maxCache = 20;
        private List<UMessage> pool = new List<UMessage>();

        private UMessagePool()
        {
            for (int i = 0; i < maxCache; i++)
            {
                UMessage msg = new UMessage();
                msg.IsInPool = true;
                pool.Add(msg);
            }
        }
        public UMessage GetMsg()
        {
            lock (pool)
            {
                // An empty cache still succeeds: a new message is built, taking its own buffer
                // from UMessagBufferPool.
                if (pool.Count <= 0)
                {
                    //call when expand
                    return new UMessage() {IsInPool = false };
                }
                UMessage msg = pool[pool.Count - 1];
                pool.RemoveAt(pool.Count - 1);
                msg.Clear();
                msg.IsInPool = false;
                return msg;
            }
        }
        public void PutMsg(UMessage msg)
        {
            // The IsInPool check stops a message returned twice from being added twice.
            if (msg == null || msg.IsInPool)
            {
                return;
            }
            lock (pool)
            {
                msg.IsInPool = true;
                // When 20 are already cached the message is marked but not kept, leaving it to the
                // garbage collector and its finalizer.
                if (pool.Count < maxCache)
                {
                    pool.Add(msg);
                }
            }
        }

    }
}
