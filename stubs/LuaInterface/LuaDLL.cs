// Stand-in for ToLua's LuaInterface.LuaDLL (native tolua library not available here): the lua_*/luaL_* calls over KeraLua.
using System;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public delegate int LuaCSFunction(IntPtr luaState);

    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    [AttributeUsage(AttributeTargets.All)]
    public class NoToLuaAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.ReturnValue)]
    public class LuaByteBufferAttribute : Attribute
    {
    }

    // Errors never long-jump out of C#: luaL_throw/toluaL_exception record the message and return
    // ErrorReturn; the trampoline in LuaState turns that into (false, message) and the Lua-side
    // wrapper raises the error from Lua. The luaL_check* functions throw LuaException instead.
    public static class LuaDLL
    {
        internal const int ErrorReturn = -1;
        [ThreadStatic] internal static string pendingError;
        [ThreadStatic] static IntPtr lastL;
        [ThreadStatic] static Lua lastLua;

        internal static Lua Get(IntPtr L)
        {
            if (L == lastL && lastLua != null)
            {
                return lastLua;
            }
            lastLua = Lua.FromIntPtr(L);
            lastL = L;
            return lastLua;
        }

        internal static void Forget()
        {
            lastL = IntPtr.Zero;
            lastLua = null;
        }

        public static int luaL_throw(IntPtr L, string message)
        {
            pendingError = message ?? "error";
            return ErrorReturn;
        }

        /// <summary>
        /// ToLua's own toluaL_exception raises the Lua error on the spot; here it only records the
        /// message and returns -1 to the wrapper.
        /// </summary>
        public static int toluaL_exception(IntPtr L, Exception e, object o = null, string msg = null)
        {
            Exception inner = e;
            while (inner is System.Reflection.TargetInvocationException && inner.InnerException != null)
            {
                inner = inner.InnerException;
            }
            string text = inner == null ? "C# exception" : (inner is LuaException ? inner.Message : inner.GetType().Name + ": " + inner.Message);
            return luaL_throw(L, string.IsNullOrEmpty(msg) ? text : msg + ": " + text);
        }

        public static int lua_gettop(IntPtr L) { return Get(L).GetTop(); }
        public static void lua_pushnil(IntPtr L) { Get(L).PushNil(); }
        public static void lua_pushboolean(IntPtr L, bool b) { Get(L).PushBoolean(b); }
        public static void lua_pushinteger(IntPtr L, long n) { Get(L).PushInteger(n); }
        public static double lua_tonumber(IntPtr L, int idx) { return Get(L).ToNumber(idx); }

        public static void lua_pushstring(IntPtr L, string s)
        {
            if (s == null)
            {
                Get(L).PushNil();
            }
            else
            {
                Get(L).PushBuffer(Encoding.UTF8.GetBytes(s));
            }
        }

        // Strings and numbers as text (the number is converted on a copy, never in place); else null.
        public static string lua_tostring(IntPtr L, int idx)
        {
            // Unlike Lua's lua_tolstring, which rewrites a number slot as a string, this leaves
            // the original slot holding its number.
            Lua lua = Get(L);
            LuaType t = lua.Type(idx);
            if (t == LuaType.String)
            {
                return Encoding.UTF8.GetString(lua.ToBuffer(idx, false));
            }
            if (t == LuaType.Number)
            {
                lua.PushCopy(idx);
                string s = Encoding.UTF8.GetString(lua.ToBuffer(-1, false));
                lua.Pop(1);
                return s;
            }
            return null;
        }

        public static double luaL_checknumber(IntPtr L, int idx)
        {
            if (!Get(L).IsNumber(idx))
            {
                throw ToLua.ArgError(L, idx, "number");
            }
            return Get(L).ToNumber(idx);
        }

        public static long tolua_checkint64(IntPtr L, int idx)
        {
            if (!Get(L).IsNumber(idx))
            {
                throw ToLua.ArgError(L, idx, "int64");
            }
            return Get(L).IsInteger(idx) ? Get(L).ToInteger(idx) : (long)Get(L).ToNumber(idx);
        }

        public static bool luaL_checkboolean(IntPtr L, int idx)
        {
            if (Get(L).Type(idx) != LuaType.Boolean)
            {
                throw ToLua.ArgError(L, idx, "boolean");
            }
            return Get(L).ToBoolean(idx);
        }

        public static string luaL_typename(IntPtr L, int idx)
        {
            Lua lua = Get(L);
            return lua.TypeName(lua.Type(idx));
        }
    }
}
