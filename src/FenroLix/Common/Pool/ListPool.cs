using System.Collections.Generic;

namespace FenroLix.Common.Pool
{
    /// <summary>
    /// Reuses List instances. Released lists are cleared; releasing a list that is already in the
    /// pool does nothing.
    /// </summary>
    public static class ListPool<T>
    {
        static readonly Stack<List<T>> pool = new Stack<List<T>>();

        public static List<T> Get()
        {
            return pool.Count > 0 ? pool.Pop() : new List<T>();
        }

        public static void Release(List<T> list)
        {
            if (list == null)
            {
                return;
            }
            list.Clear();
            if (!pool.Contains(list))
            {
                pool.Push(list);
            }
        }
    }
}
