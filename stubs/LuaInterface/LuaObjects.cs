// Stand-in for ToLua's LuaInterface reference types (tolua runtime not available here): LuaFunction, LuaTable, LuaDictTable, LuaByteBuffer, LuaException, LuaFileUtils.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using KeraLua;

namespace LuaInterface
{
    public class LuaException : Exception
    {
        public LuaException(string msg, Exception e = null) : base(msg, e)
        {
        }
    }

    // A Lua value held in the registry until Dispose.
    public abstract class LuaBaseRef : IDisposable
    {
        protected LuaState luaState;
        protected int reference;

        protected LuaBaseRef(LuaState state, int reference)
        {
            luaState = state;
            this.reference = reference;
        }

        public bool IsAlive
        {
            get { return reference > 0 && luaState != null && luaState.IsOpen; }
        }

        internal void Push(IntPtr L)
        {
            if (!IsAlive)
            {
                throw new LuaException(GetType().Name + " is disposed");
            }
            LuaDLL.Get(L).RawGetInteger(LuaRegistry.Index, reference);
        }

        public virtual void Dispose()
        {
            if (luaState != null && reference > 0)
            {
                luaState.Unref(reference);
            }
            reference = -1;
        }
    }

    public class LuaFunction : LuaBaseRef
    {
        public string name;

        internal LuaFunction(LuaState state, int reference, string name) : base(state, reference)
        {
            this.name = name ?? string.Empty;
        }

        // Calls the function with args; returns the first result when one is wanted.
        object Run(object[] args, bool wantResult, Type resultType)
        {
            if (!IsAlive)
            {
                throw new LuaException("LuaFunction " + name + " is disposed");
            }
            IntPtr L = luaState.L;
            Lua l = LuaDLL.Get(L);
            int top = l.GetTop();
            int n = args == null ? 0 : args.Length;
            l.CheckStack(n + 4);
            try
            {
                Push(L);
                for (int i = 0; i < n; i++)
                {
                    ToLua.Push(L, args[i]);
                }
                luaState.CallTop(n, wantResult ? 1 : 0);
                if (!wantResult)
                {
                    return null;
                }
                object v;
                return ToLua.TryGet(L, -1, resultType, true, out v) ? v : ToLua.ToVarObject(L, -1);
            }
            finally
            {
                LuaDLL.Get(L).SetTop(top);
            }
        }

        public void Call()
        {
            Run(null, false, null);
        }

        public void Call(params object[] args)
        {
            Run(args, false, null);
        }

        public void Call<T1>(T1 arg1)
        {
            Run(new object[] { arg1 }, false, null);
        }

        public void Call<T1, T2>(T1 arg1, T2 arg2)
        {
            Run(new object[] { arg1, arg2 }, false, null);
        }

        public R Invoke<R>()
        {
            return ToLua.ConvertTo<R>(Run(null, true, typeof(R)));
        }
    }

    public class LuaTable : LuaBaseRef
    {
        internal LuaTable(LuaState state, int reference) : base(state, reference)
        {
        }

        int Ref
        {
            get
            {
                if (!IsAlive)
                {
                    throw new LuaException("LuaTable is disposed");
                }
                return reference;
            }
        }

        public object this[string key]
        {
            get { return luaState.GetField(Ref, key); }
            set { luaState.SetField(Ref, key, value); }
        }

        // A snapshot of the table's pairs (raw traversal); numbers come as double, tables as LuaTable.
        public LuaDictTable ToDictTable()
        {
            IntPtr L = luaState.L;
            Lua l = LuaDLL.Get(L);
            int top = l.GetTop();
            List<DictionaryEntry> list = new List<DictionaryEntry>();
            try
            {
                Push(L);
                l.PushNil();
                while (l.Next(-2))
                {
                    list.Add(new DictionaryEntry(ToLua.ToVarObject(L, -2), ToLua.ToVarObject(L, -1)));
                    l.Pop(1);
                }
            }
            finally
            {
                l.SetTop(top);
            }
            return new LuaDictTable(list);
        }
    }

    public class LuaDictTable : IEnumerable<DictionaryEntry>, IDisposable
    {
        List<DictionaryEntry> entries;

        internal LuaDictTable(List<DictionaryEntry> entries)
        {
            this.entries = entries;
        }

        public IEnumerator<DictionaryEntry> GetEnumerator()
        {
            return entries.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void Dispose()
        {
            entries = new List<DictionaryEntry>();
        }
    }

    // Bytes that go to Lua as a Lua string.
    public class LuaByteBuffer
    {
        public byte[] buffer;

        public LuaByteBuffer(byte[] buf)
        {
            buffer = buf;
        }
    }

    // Finds Lua files: "A.B" (or "A/B.lua") is looked up as A/B.lua under each search path; a search
    // path holding '?' is a pattern ("dir/?.lua").
    public class LuaFileUtils
    {
        static LuaFileUtils instance;
        protected List<string> searchPaths = new List<string>();

        public static LuaFileUtils Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LuaFileUtils();
                }
                return instance;
            }
            set { instance = value; }
        }

        public virtual string FindFile(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return null;
            }
            if (Path.IsPathRooted(fileName) && File.Exists(fileName))
            {
                return fileName;
            }
            string name = fileName.EndsWith(".lua") ? fileName.Substring(0, fileName.Length - 4) : fileName;
            name = name.Replace('.', '/');
            foreach (string p in searchPaths)
            {
                string full = p.Contains("?") ? p.Replace("?", name) : Path.Combine(p, name + ".lua");
                if (File.Exists(full))
                {
                    return full;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads only a file found on disk by FindFile; ToLua's LuaFileUtils can instead read
        /// zipped bundles when its beZip flag is set, which this stub lacks.
        /// </summary>
        public virtual byte[] ReadFile(string fileName)
        {
            string path = FindFile(fileName);
            return path == null ? null : File.ReadAllBytes(path);
        }
    }
}
