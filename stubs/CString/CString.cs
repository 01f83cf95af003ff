// Stand-in for the CString package: a pooled, mutable string builder with using-blocks that recycle it.
using System;
using System.Collections.Generic;
using System.Text;

namespace CString
{
    public interface IStringBlock : IDisposable
    {
    }

    public class CString
    {
        static readonly Stack<CString> pool = new Stack<CString>();
        static readonly List<Block_> blocks = new List<Block_>();

        readonly StringBuilder sb = new StringBuilder();

        class Block_ : IStringBlock
        {
            internal readonly List<CString> owned = new List<CString>();

            // Strings allocated inside the block go back to the pool when it ends.
            public void Dispose()
            {
                blocks.Remove(this);
                foreach (CString s in owned)
                {
                    s.sb.Clear();
                    pool.Push(s);
                }
                owned.Clear();
            }
        }

        public static IStringBlock Block()
        {
            Block_ b = new Block_();
            blocks.Add(b);
            return b;
        }

        // Inside a block the string is owned by the innermost block; outside it is a plain builder.
        public static CString Alloc(int size)
        {
            CString s = pool.Count > 0 ? pool.Pop() : new CString();
            s.sb.EnsureCapacity(size);
            if (blocks.Count > 0)
                blocks[blocks.Count - 1].owned.Add(s);
            return s;
        }

        public CString Append(string value)
        {
            sb.Append(value);
            return this;
        }

        public CString Append(char value)
        {
            sb.Append(value);
            return this;
        }

        public CString Replace(string oldValue, string newValue)
        {
            sb.Replace(oldValue, newValue);
            return this;
        }

        public override string ToString()
        {
            return sb.ToString();
        }
    }
}
