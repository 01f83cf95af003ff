/*
 * Keeps a shared stack of 64 KB byte arrays so message buffers are reused instead of allocated
 * each time. The single instance is built eagerly and fills the pool with max arrays up front;
 * callers take the most recently returned array and give it back when done.
 */
using System;
using System.Collections.Generic;

namespace FenroLix.Network
{
    public class UMessagBufferPool
    {
        private static UMessagBufferPool _instance = new UMessagBufferPool();
        public static UMessagBufferPool Instance
        {
            get
            {
                return _instance;
            }
        }

        /// <summary>
        /// max caps both the initial fill and how many returned arrays are kept.
        /// </summary>
        public int max = 100;
        private List<byte[]> pool = new List<byte[]>();

        private UMessagBufferPool()
        {
            for (int i = 0; i < max; i++)
            {
                pool.Add(new byte[65536]);
            }
        }

        public byte[] GetBuffer()
        {
            lock (pool)
            {
                if (pool.Count <= 0)
                {
                    // An empty pool never blocks or fails; it allocates a fresh array that
                    // PutBuffer may later keep.
                    return new byte[65536];
                }
                var buffer = pool[pool.Count - 1];
                // Zeroing on take means a reused array never shows bytes from its previous
                // message.
                Array.Clear(buffer, 0, buffer.Length);
                pool.RemoveAt(pool.Count - 1);
                return buffer;
            }
        }

        public void PutBuffer(byte[] buf)
        {
            if (buf == null)
            {
                return;
            }
            lock (pool)
            {
                // Arrays returned while the pool already holds max entries are dropped and left to
                // the garbage collector.
                if (pool.Count >= max)
                {
                    return;
                }
                pool.Add(buf);
            }
        }

    }
}
