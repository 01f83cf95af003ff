// Stand-in for ToLua's LuaInterface.LuaState (native tolua runtime not available here): a Lua 5.4 state over KeraLua with ToLua-style class tables.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public class LuaState : IDisposable
    {
        // Lua half of the runtime. wrap() puts every C# function behind a Lua closure: the C# side
        // returns true plus its results, or false plus a message that the closure raises with error().
        // A class table is also the metatable of its instances; ".get"/".set" hold RegVar accessors and
        // ".base" the base class table.
        const string Runtime = @"
local rawget, rawset, setmetatable, error, tostring, type = rawget, rawset, setmetatable, error, tostring, type
local function chk(ok, ...)
  if ok then return ... end
  error((...), 2)
end
local function wrap(f) return function(...) return chk(f(...)) end end
local function lookup(cls, which, k)
  while cls do
    local m = rawget(cls, which)
    if m then local v = rawget(m, k) if v ~= nil then return v end end
    cls = rawget(cls, '.base')
  end
end
local function findfn(cls, k)
  while cls do
    local v = rawget(cls, k)
    if v ~= nil then return v end
    cls = rawget(cls, '.base')
  end
end
local function newclass(gc, tostr, fallback)
  local cls = { ['.get'] = {}, ['.set'] = {}, __gc = gc, __tostring = tostr }
  cls.__index = function(obj, k)
    local g = lookup(cls, '.get', k)
    if g then return g(obj) end
    local v = findfn(cls, k)
    if v == nil and fallback then return fallback(obj, k) end
    return v
  end
  cls.__newindex = function(obj, k, v)
    local s = lookup(cls, '.set', k)
    if s then return s(obj, v) end
    error('field or property ' .. tostring(k) .. ' does not exist or is read-only', 2)
  end
  return setmetatable(cls, {
    __index = function(t, k)
      local g = lookup(cls, '.get', k)
      if g then return g() end
      return findfn(rawget(cls, '.base'), k)
    end,
    __newindex = function(t, k, v)
      local s = lookup(cls, '.set', k)
      if s then return s(v) end
      rawset(t, k, v)
    end })
end
local function getpath(path)
  local v = _G
  for part in string.gmatch(path, '[^%.]+') do
    if type(v) ~= 'table' and type(v) ~= 'userdata' then return nil end
    v = v[part]
  end
  return v
end
local function setpath(path, value)
  local parent, key = path:match('^(.*)%.([^%.]+)$')
  if parent then
    local t = getpath(parent)
    if t == nil then error('no table ' .. parent) end
    t[key] = value
  else
    _G[path] = value
  end
end
local function traceback(e) return debug.traceback(tostring(e), 2) end
local function install(loader, write)
  table.insert(package.searchers, 2, loader)
  print = function(...)
    local t = {}
    for i = 1, select('#', ...) do t[i] = tostring((select(i, ...))) end
    write(table.concat(t, '\t'))
  end
end
return { wrap = wrap, newclass = newclass, getpath = getpath, setpath = setpath, traceback = traceback,
  get = function(t, k) return t[k] end, set = function(t, k, v) t[k] = v end,
  install = install, ubox = setmetatable({}, { __mode = 'v' }) }
";

        static readonly KeraLua.LuaFunction trampoline = Trampoline;
        static readonly List<LuaCSFunction> funcs = new List<LuaCSFunction>();
        static readonly Dictionary<LuaCSFunction, int> funcIds = new Dictionary<LuaCSFunction, int>();
        static readonly Dictionary<long, LuaState> states = new Dictionary<long, LuaState>();
        static long nextStateId = 1;
        static LuaState lastState;

        Lua lua;
        long id;
        int rtRef, wrapRef, newclassRef, tracebackRef, uboxRef, genericRef, getpathRef, setpathRef, getRef, setRef;
        readonly Stack<int> modules = new Stack<int>();
        readonly Stack<Type> classes = new Stack<Type>();
        readonly Dictionary<Type, int> classRefs = new Dictionary<Type, int>();
        readonly Dictionary<Type, Type> declaredBase = new Dictionary<Type, Type>();
        readonly List<object> objects = new List<object>();
        readonly Stack<int> freeHandles = new Stack<int>();
        readonly Dictionary<object, int> handles = new Dictionary<object, int>(ReferenceEqualityComparer.Instance);

        public IntPtr L { get; private set; }

        public LuaState()
        {
            // This is a Lua 5.4 state from KeraLua. C# integers therefore stay Lua integers
            // (math.type gives "integer") and the 5.4 library is present. ToLua's LuaJIT runtime
            // has Lua 5.1 semantics, where every number is a double.
            lua = new Lua(false);
            L = lua.Handle;
            id = nextStateId++;
            states[id] = this;
            lua.PushInteger(id);
            lua.SetField((int)LuaRegistry.Index, "tolua.state");
            lua.OpenLibs();
            lua.LoadBuffer(Encoding.UTF8.GetBytes(Runtime), "=LuaState.Runtime");
            lua.Call(0, 1);
            rtRef = lua.Ref(LuaRegistry.Index);
            wrapRef = RtRef("wrap");
            newclassRef = RtRef("newclass");
            tracebackRef = RtRef("traceback");
            uboxRef = RtRef("ubox");
            getpathRef = RtRef("getpath");
            setpathRef = RtRef("setpath");
            getRef = RtRef("get");
            setRef = RtRef("set");
            genericRef = NewClassRef(ListItem);
            lua.RawGetInteger(LuaRegistry.Index, rtRef);
            lua.GetField(-1, "install");
            PushCSFunction(L, Searcher);
            PushCSFunction(L, Print);
            CallTop(2, 0);
            lua.Pop(1);
        }

        int RtRef(string name)
        {
            lua.RawGetInteger(LuaRegistry.Index, rtRef);
            lua.GetField(-1, name);
            int r = lua.Ref(LuaRegistry.Index);
            lua.Pop(1);
            return r;
        }

        // Opens what the constructor has not already opened; kept for ToLua's call order.
        public void Start()
        {
            CheckTop();
        }

        internal static LuaState Get(IntPtr L)
        {
            LuaState s = lastState;
            if (s != null && s.L == L)
            {
                return s;
            }
            Lua l = LuaDLL.Get(L);
            l.GetField(LuaRegistry.Index, "tolua.state");
            long sid = l.ToInteger(-1);
            l.Pop(1);
            states.TryGetValue(sid, out s);
            if (s == null)
            {
                throw new LuaException("no LuaState for this lua_State");
            }
            lastState = s;
            return s;
        }

        internal Lua Lua
        {
            get
            {
                if (lua == null)
                {
                    throw new LuaException("LuaState is disposed");
                }
                return lua;
            }
        }

        public void Dispose()
        {
            if (lua == null)
            {
                return;
            }
            states.Remove(id);
            lastState = null;
            LuaDLL.Forget();
            lua.Close();
            lua = null;
            LuaDLL.Forget();
            objects.Clear();
            handles.Clear();
            freeHandles.Clear();
        }

        // ---- calling C# from Lua ----

        static int Trampoline(IntPtr L)
        {
            Lua l = LuaDLL.Get(L);
            LuaCSFunction f = funcs[(int)l.ToInteger(Lua.UpValueIndex(1))];
            LuaDLL.pendingError = null;
            int n;
            try
            {
                n = f(L);
            }
            catch (Exception e)
            {
                n = LuaDLL.toluaL_exception(L, e);
            }
            l = LuaDLL.Get(L);
            if (n < 0 || LuaDLL.pendingError != null)
            {
                string msg = LuaDLL.pendingError ?? "error in C# function";
                LuaDLL.pendingError = null;
                l.PushBoolean(false);
                l.PushBuffer(Encoding.UTF8.GetBytes(msg));
                return 2;
            }
            int top = l.GetTop();
            if (n > top)
            {
                n = top;
            }
            l.PushBoolean(true);
            l.Rotate(-(n + 1), 1);
            return n + 1;
        }

        // Pushes a Lua function that calls f through the trampoline and raises its errors from Lua.
        internal void PushCSFunction(IntPtr L, LuaCSFunction f)
        {
            int fid;
            lock (funcs)
            {
                if (!funcIds.TryGetValue(f, out fid))
                {
                    fid = funcs.Count;
                    funcs.Add(f);
                    funcIds[f] = fid;
                }
            }
            Lua l = LuaDLL.Get(L);
            l.RawGetInteger(LuaRegistry.Index, wrapRef);
            l.PushInteger(fid);
            l.PushCClosure(trampoline, 1);
            l.Call(1, 1);
        }

        int Searcher(IntPtr L)
        {
            string name = LuaDLL.lua_tostring(L, 1);
            byte[] code = name == null ? null : LuaFileUtils.Instance.ReadFile(name);
            if (code == null)
            {
                LuaDLL.lua_pushstring(L, "\n\tno file '" + name + "' found by LuaFileUtils");
                return 1;
            }
            Lua l = LuaDLL.Get(L);
            if (l.LoadBuffer(code, "@" + name + ".lua") != LuaStatus.OK)
            {
                string err = LuaDLL.lua_tostring(L, -1);
                return LuaDLL.luaL_throw(L, "error loading module '" + name + "':\n\t" + err);
            }
            LuaDLL.lua_pushstring(L, name);
            return 2;
        }

        // ---- calling Lua from C# ----

        // Calls the function below the nargs arguments on top with a traceback handler; a Lua error
        // becomes a LuaException. Leaves nresults values (or all of them for LUA_MULTRET).
        internal void CallTop(int nargs, int nresults)
        {
            Lua l = Lua;
            int fidx = l.GetTop() - nargs;
            l.RawGetInteger(LuaRegistry.Index, tracebackRef);
            l.Insert(fidx);
            LuaStatus st = l.PCall(nargs, nresults, fidx);
            l.Remove(fidx);
            if (st != LuaStatus.OK)
            {
                string msg = LuaDLL.lua_tostring(L, -1) ?? ("Lua error " + st);
                l.Pop(1);
                throw new LuaException(msg);
            }
        }

        internal void PushRef(int r)
        {
            Lua.RawGetInteger(LuaRegistry.Index, r);
        }

        internal int MakeRef()
        {
            return Lua.Ref(LuaRegistry.Index);
        }

        internal int MakeRef(IntPtr L)
        {
            return LuaDLL.Get(L).Ref(LuaRegistry.Index);
        }

        internal bool IsOpen
        {
            get { return lua != null; }
        }

        internal void Unref(int r)
        {
            if (lua != null && r > 0)
            {
                lua.Unref(LuaRegistry.Index, r);
            }
        }

        void Execute(byte[] chunk, string chunkName)
        {
            int top = Lua.GetTop();
            if (lua.LoadBuffer(chunk, chunkName) != LuaStatus.OK)
            {
                string err = LuaDLL.lua_tostring(L, -1);
                lua.SetTop(top);
                throw new LuaException(err);
            }
            try
            {
                CallTop(0, 0);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        public void DoString(string chunk, string chunkName = "LuaState.cs")
        {
            Execute(Encoding.UTF8.GetBytes(chunk), "=" + chunkName);
        }

        public void DoFile(string fileName)
        {
            byte[] code = LuaFileUtils.Instance.ReadFile(fileName);
            if (code == null)
            {
                throw new LuaException("cannot open " + fileName);
            }
            Execute(code, "@" + fileName);
        }

        void PushPath(string fullPath)
        {
            PushRef(getpathRef);
            LuaDLL.lua_pushstring(L, fullPath);
            CallTop(1, 1);
        }

        public object this[string fullPath]
        {
            get
            {
                int top = Lua.GetTop();
                try
                {
                    PushPath(fullPath);
                    return ToLua.ToVarObject(L, -1);
                }
                finally
                {
                    lua.SetTop(top);
                }
            }
            set
            {
                int top = Lua.GetTop();
                try
                {
                    PushRef(setpathRef);
                    LuaDLL.lua_pushstring(L, fullPath);
                    ToLua.Push(L, value);
                    CallTop(2, 0);
                }
                finally
                {
                    lua.SetTop(top);
                }
            }
        }

        public LuaFunction GetFunction(string funcName, bool beLogMiss = true)
        {
            int top = Lua.GetTop();
            try
            {
                PushPath(funcName);
                if (lua.Type(-1) == LuaType.Function)
                {
                    // Each call here makes a new registry reference and a new LuaFunction. ToLua's
                    // LuaState instead caches functions by name and returns the same object while
                    // it is still alive.
                    return new LuaFunction(this, MakeRef(), funcName);
                }
            }
            finally
            {
                lua.SetTop(top);
            }
            if (beLogMiss)
            {
                UnityEngine.Debug.LogWarning("Lua function " + funcName + " not exists");
            }
            return null;
        }

        public LuaTable NewTable(int narr = 0, int nrec = 0)
        {
            Lua.CreateTable(narr, nrec);
            return new LuaTable(this, MakeRef());
        }

        // Protected t[k] / t[k] = v on the table held by tableRef (metamethods may run and may fail).
        internal object GetField(int tableRef, object key)
        {
            int top = Lua.GetTop();
            try
            {
                PushRef(getRef);
                PushRef(tableRef);
                ToLua.Push(L, key);
                CallTop(2, 1);
                return ToLua.ToVarObject(L, -1);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        internal void SetField(int tableRef, object key, object value)
        {
            int top = Lua.GetTop();
            try
            {
                PushRef(setRef);
                PushRef(tableRef);
                ToLua.Push(L, key);
                ToLua.Push(L, value);
                CallTop(3, 0);
            }
            finally
            {
                lua.SetTop(top);
            }
        }

        public void CheckTop()
        {
            int top = Lua.GetTop();
            if (top != 0)
            {
                UnityEngine.Debug.LogWarning("Lua stack top is " + top);
                lua.SetTop(0);
            }
        }

        // ---- modules and classes ----

        public void BeginModule(string name)
        {
            Lua l = Lua;
            if (modules.Count == 0 || name == null)
            {
                l.PushGlobalTable();
            }
            else
            {
                PushRef(modules.Peek());
            }
            if (name != null)
            {
                l.GetField(-1, name);
                if (l.Type(-1) != LuaType.Table)
                {
                    l.Pop(1);
                    l.NewTable();
                    l.PushCopy(-1);
                    l.SetField(-3, name);
                }
                l.Remove(-2);
            }
            modules.Push(MakeRef());
        }

        public void EndModule()
        {
            if (modules.Count > 0)
            {
                Unref(modules.Pop());
            }
        }

        int NewClassRef(LuaCSFunction fallback = null)
        {
            PushRef(newclassRef);
            PushCSFunction(L, Collected);
            PushCSFunction(L, ToLua.op_ToString);
            if (fallback != null)
            {
                PushCSFunction(L, fallback);
            }
            CallTop(fallback != null ? 3 : 2, 1);
            return MakeRef();
        }

        // Objects of unregistered types: a list or array reads list[i] (0-based), Count and Length.
        static int ListItem(IntPtr L)
        {
            IList list = ToLua.ToObject(L, 1) as IList;
            LuaType kt = LuaDLL.Get(L).Type(2);
            if (list != null && kt == LuaType.Number)
            {
                int i = (int)LuaDLL.lua_tonumber(L, 2);
                ToLua.Push(L, i >= 0 && i < list.Count ? list[i] : null);
            }
            else if (list != null && kt == LuaType.String && (LuaDLL.lua_tostring(L, 2) == "Count" || LuaDLL.lua_tostring(L, 2) == "Length"))
            {
                LuaDLL.lua_pushinteger(L, list.Count);
            }
            else
            {
                LuaDLL.lua_pushnil(L);
            }
            return 1;
        }

        static int Print(IntPtr L)
        {
            UnityEngine.Debug.Log(LuaDLL.lua_tostring(L, 1));
            return 0;
        }

        public int BeginClass(Type t, Type baseType, string name = null)
        {
            int r;
            if (!classRefs.TryGetValue(t, out r))
            {
                r = NewClassRef();
                classRefs[t] = r;
            }
            declaredBase[t] = baseType;
            if (name == null)
            {
                name = t.Name;
                int tick = name.IndexOf('`');
                if (tick >= 0)
                {
                    name = name.Substring(0, tick);
                }
            }
            if (modules.Count == 0)
            {
                Lua.PushGlobalTable();
            }
            else
            {
                PushRef(modules.Peek());
            }
            LuaDLL.lua_pushstring(L, name);
            PushRef(r);
            lua.RawSet(-3);
            lua.Pop(1);
            classes.Push(t);
            LinkBases();
            return r;
        }

        public void EndClass()
        {
            if (classes.Count > 0)
            {
                classes.Pop();
            }
            LinkBases();
        }

        // Each class table's '.base' is the table of the nearest registered type up its base chain.
        void LinkBases()
        {
            foreach (KeyValuePair<Type, int> kv in classRefs)
            {
                Type b;
                declaredBase.TryGetValue(kv.Key, out b);
                int br = 0;
                for (; b != null; b = b.BaseType)
                {
                    if (classRefs.TryGetValue(b, out br))
                    {
                        break;
                    }
                }
                PushRef(kv.Value);
                LuaDLL.lua_pushstring(L, ".base");
                if (b != null)
                {
                    PushRef(br);
                }
                else
                {
                    lua.PushNil();
                }
                lua.RawSet(-3);
                lua.Pop(1);
            }
        }

        void PushCurrentTable()
        {
            if (classes.Count > 0)
            {
                PushRef(classRefs[classes.Peek()]);
            }
            else if (modules.Count > 0)
            {
                PushRef(modules.Peek());
            }
            else
            {
                Lua.PushGlobalTable();
            }
        }

        public void RegFunction(string name, LuaCSFunction func)
        {
            PushCurrentTable();
            LuaDLL.lua_pushstring(L, name);
            PushCSFunction(L, func);
            lua.RawSet(-3);
            lua.Pop(1);
        }

        public void RegVar(string name, LuaCSFunction get, LuaCSFunction set)
        {
            if (classes.Count == 0)
            {
                throw new LuaException("RegVar outside BeginClass: " + name);
            }
            PushRef(classRefs[classes.Peek()]);
            RegAccessor(".get", name, get);
            RegAccessor(".set", name, set);
            lua.Pop(1);
        }

        void RegAccessor(string which, string name, LuaCSFunction f)
        {
            lua.GetField(-1, which);
            LuaDLL.lua_pushstring(L, name);
            if (f == null)
            {
                lua.PushNil();
            }
            else
            {
                PushCSFunction(L, f);
            }
            lua.RawSet(-3);
            lua.Pop(1);
        }

        // ---- C# objects as userdata (a 4-byte handle into the object list) ----

        internal void PushObject(IntPtr L, object o)
        {
            Lua l = LuaDLL.Get(L);
            int h;
            if (handles.TryGetValue(o, out h))
            {
                l.RawGetInteger(LuaRegistry.Index, uboxRef);
                if (l.RawGetInteger(-1, h) == LuaType.UserData)
                {
                    l.Remove(-2);
                    return;
                }
                l.Pop(2);
            }
            if (freeHandles.Count > 0)
            {
                h = freeHandles.Pop();
                objects[h] = o;
            }
            else
            {
                h = objects.Count;
                objects.Add(o);
            }
            handles[o] = h;
            IntPtr p = l.NewUserData(4);
            System.Runtime.InteropServices.Marshal.WriteInt32(p, h);
            l.RawGetInteger(LuaRegistry.Index, ClassRefFor(o.GetType()));
            l.SetMetaTable(-2);
            l.RawGetInteger(LuaRegistry.Index, uboxRef);
            l.PushCopy(-2);
            l.RawSetInteger(-2, h);
            l.Pop(1);
        }

        int ClassRefFor(Type t)
        {
            for (Type b = t; b != null; b = b.BaseType)
            {
                int r;
                if (classRefs.TryGetValue(b, out r))
                {
                    return r;
                }
            }
            return genericRef;
        }

        internal static bool TryGetHandle(IntPtr L, int idx, out int h)
        {
            Lua l = LuaDLL.Get(L);
            idx = l.AbsIndex(idx);
            h = -1;
            if (l.Type(idx) != LuaType.UserData || !l.GetMetaTable(idx))
            {
                return false;
            }
            l.PushString(".get");
            bool ours = l.RawGet(-2) == LuaType.Table && l.RawLen(idx) == 4;
            l.Pop(2);
            if (ours)
            {
                h = System.Runtime.InteropServices.Marshal.ReadInt32(l.ToUserData(idx));
            }
            return ours;
        }

        internal object ToObject(IntPtr L, int idx)
        {
            int h;
            if (TryGetHandle(L, idx, out h) && h >= 0 && h < objects.Count)
            {
                return objects[h];
            }
            return null;
        }

        int Collected(IntPtr L)
        {
            int h;
            if (lua != null && TryGetHandle(L, 1, out h) && h >= 0 && h < objects.Count && objects[h] != null)
            {
                object o = objects[h];
                int cur;
                if (handles.TryGetValue(o, out cur) && cur == h)
                {
                    handles.Remove(o);
                }
                objects[h] = null;
                freeHandles.Push(h);
            }
            return 0;
        }
    }
}
