// Stand-in for ToLua's LuaInterface.ToLua and TypeChecker (tolua runtime not available here): value conversion between C# and the Lua stack.
using System;
using KeraLua;
using UnityEngine;

namespace LuaInterface
{
    // Vector2/3/4 are tables {x,y[,z[,w]]}, Color is {r,g,b,a}, enums are integers, C# integers are Lua
    // integers, other objects are userdata. Check* throw LuaException on a wrong argument (the wraps
    // turn it into a Lua error through toluaL_exception); nil passes as null for reference types.
    public static class ToLua
    {
        internal static LuaException ArgError(IntPtr L, int idx, string expected)
        {
            return new LuaException(string.Format("bad argument #{0} ({1} expected, got {2})", idx, expected, LuaDLL.luaL_typename(L, idx)));
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = LuaDLL.lua_gettop(L);
            if (n != count)
            {
                throw new LuaException(string.Format("no overload for method takes '{0}' arguments (expected {1})", n, count));
            }
        }

        // ---- push ----

        public static void Push(IntPtr L, object o)
        {
            Lua l = LuaDLL.Get(L);
            if (o == null || (o is UnityEngine.Object && (UnityEngine.Object)o == null))
            {
                l.PushNil();
            }
            else if (o is string)
            {
                LuaDLL.lua_pushstring(L, (string)o);
            }
            else if (o is bool)
            {
                l.PushBoolean((bool)o);
            }
            else if (o is Enum)
            {
                // Enum values reach Lua as plain integers here. In ToLua they are userdata, and
                // Lua code reads their number with ToInt().
                l.PushInteger(System.Convert.ToInt64(o));
            }
            else if (o is int || o is long || o is short || o is byte || o is sbyte || o is ushort || o is uint || o is char)
            {
                l.PushInteger(System.Convert.ToInt64(o));
            }
            else if (o is ulong)
            {
                l.PushInteger((long)(ulong)o);
            }
            else if (o is float || o is double || o is decimal)
            {
                l.PushNumber(System.Convert.ToDouble(o));
            }
            else if (o is LuaBaseRef)
            {
                ((LuaBaseRef)o).Push(L);
            }
            else if (o is LuaByteBuffer)
            {
                l.PushBuffer(((LuaByteBuffer)o).buffer ?? new byte[0]);
            }
            else if (o is Vector2)
            {
                Vector2 v = (Vector2)o;
                // Vector2, Vector3, Vector4 and Color reach Lua as plain tables with no metatable
                // here. Lua code therefore gets none of the methods or arithmetic operators that
                // ToLua's Lua-side Vector and Color classes attach to these values.
                PushFields(L, "x", v.x, "y", v.y);
            }
            else if (o is Vector3)
            {
                Vector3 v = (Vector3)o;
                PushFields(L, "x", v.x, "y", v.y, "z", v.z);
            }
            else if (o is Vector4)
            {
                Vector4 v = (Vector4)o;
                PushFields(L, "x", v.x, "y", v.y, "z", v.z, "w", v.w);
            }
            else if (o is Color)
            {
                Color c = (Color)o;
                PushFields(L, "r", c.r, "g", c.g, "b", c.b, "a", c.a);
            }
            else if (o is LuaCSFunction)
            {
                LuaState.Get(L).PushCSFunction(L, (LuaCSFunction)o);
            }
            else
            {
                LuaState.Get(L).PushObject(L, o);
            }
        }

        static void PushFields(IntPtr L, params object[] kv)
        {
            Lua l = LuaDLL.Get(L);
            l.CreateTable(0, kv.Length / 2);
            for (int i = 0; i < kv.Length; i += 2)
            {
                l.PushNumber((float)kv[i + 1]);
                l.SetField(-2, (string)kv[i]);
            }
        }

        public static void Push(IntPtr L, Vector2 v) { Push(L, (object)v); }
        public static void Push(IntPtr L, Vector3 v) { Push(L, (object)v); }
        public static void Push(IntPtr L, Vector4 v) { Push(L, (object)v); }
        public static void PushObject(IntPtr L, object o) { Push(L, o); }
        public static void PushSealed<T>(IntPtr L, T o) { Push(L, (object)o); }

        // ---- read ----

        public static object ToObject(IntPtr L, int idx)
        {
            return LuaDLL.Get(L).Type(idx) == LuaType.UserData ? LuaState.Get(L).ToObject(L, idx) : null;
        }

        public static string ToString(IntPtr L, int idx)
        {
            return LuaDLL.lua_tostring(L, idx);
        }

        public static object ToVarObject(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            switch (l.Type(idx))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(idx);
                case LuaType.Number:
                    return l.ToNumber(idx);
                case LuaType.String:
                    return LuaDLL.lua_tostring(L, idx);
                case LuaType.Table:
                    return ToLuaTable(L, idx);
                case LuaType.Function:
                    return ToLuaFunction(L, idx);
                case LuaType.UserData:
                    return LuaState.Get(L).ToObject(L, idx);
                case LuaType.LightUserData:
                    return l.ToUserData(idx);
                default:
                    return null;
            }
        }

        public static LuaFunction ToLuaFunction(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            if (l.Type(idx) != LuaType.Function)
            {
                return null;
            }
            LuaState s = LuaState.Get(L);
            l.PushCopy(idx);
            return new LuaFunction(s, s.MakeRef(L), null);
        }

        public static LuaTable ToLuaTable(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            if (l.Type(idx) != LuaType.Table)
            {
                return null;
            }
            LuaState s = LuaState.Get(L);
            l.PushCopy(idx);
            return new LuaTable(s, s.MakeRef(L));
        }

        static float Field(Lua l, int idx, string key, float def)
        {
            l.PushString(key);
            LuaType t = l.RawGet(idx);
            float v = t == LuaType.Number ? (float)l.ToNumber(-1) : def;
            l.Pop(1);
            return v;
        }

        public static Vector2 ToVector2(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            idx = l.AbsIndex(idx);
            return l.Type(idx) != LuaType.Table ? Vector2.zero : new Vector2(Field(l, idx, "x", 0), Field(l, idx, "y", 0));
        }

        public static Vector3 ToVector3(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            idx = l.AbsIndex(idx);
            return l.Type(idx) != LuaType.Table ? Vector3.zero : new Vector3(Field(l, idx, "x", 0), Field(l, idx, "y", 0), Field(l, idx, "z", 0));
        }

        public static Vector4 ToVector4(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            idx = l.AbsIndex(idx);
            return l.Type(idx) != LuaType.Table ? Vector4.zero : new Vector4(Field(l, idx, "x", 0), Field(l, idx, "y", 0), Field(l, idx, "z", 0), Field(l, idx, "w", 0));
        }

        // A missing alpha reads as 1 (opaque).
        public static Color ToColor(IntPtr L, int idx)
        {
            Lua l = LuaDLL.Get(L);
            idx = l.AbsIndex(idx);
            return l.Type(idx) != LuaType.Table ? new Color(0, 0, 0, 0) : new Color(Field(l, idx, "r", 0), Field(l, idx, "g", 0), Field(l, idx, "b", 0), Field(l, idx, "a", 1));
        }

        // ---- check ----

        public static string CheckString(IntPtr L, int idx)
        {
            object v;
            if (!TryGet(L, idx, typeof(string), true, out v))
            {
                throw ArgError(L, idx, "string");
            }
            return (string)v;
        }

        public static string[] CheckStringArray(IntPtr L, int idx)
        {
            object v;
            if (!TryGet(L, idx, typeof(string[]), true, out v))
            {
                throw ArgError(L, idx, "string[]");
            }
            return (string[])v;
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int idx)
        {
            object v;
            if (!TryGet(L, idx, typeof(LuaFunction), true, out v))
            {
                throw ArgError(L, idx, "function");
            }
            return (LuaFunction)v;
        }

        public static LuaTable CheckLuaTable(IntPtr L, int idx)
        {
            object v;
            if (!TryGet(L, idx, typeof(LuaTable), true, out v))
            {
                throw ArgError(L, idx, "table");
            }
            return (LuaTable)v;
        }

        public static object CheckObject(IntPtr L, int idx, Type type)
        {
            object v;
            if (!TryGet(L, idx, type, true, out v))
            {
                throw ArgError(L, idx, type.FullName);
            }
            return v;
        }

        public static object CheckObject<T>(IntPtr L, int idx)
        {
            return CheckObject(L, idx, typeof(T));
        }

        // Reads the value at idx as type t; create=false only tests (no references are made).
        internal static bool TryGet(IntPtr L, int idx, Type t, bool create, out object v)
        {
            Lua l = LuaDLL.Get(L);
            LuaType lt = l.Type(idx);
            v = null;
            if (t == typeof(object))
            {
                v = create ? ToVarObject(L, idx) : null;
                return true;
            }
            if (lt == LuaType.Nil || lt == LuaType.None)
            {
                return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (lt == LuaType.UserData)
            {
                v = LuaState.Get(L).ToObject(L, idx);
                return v != null && t.IsInstanceOfType(v);
            }
            if (t == typeof(string))
            {
                v = LuaDLL.lua_tostring(L, idx);
                return v != null;
            }
            if (t == typeof(bool))
            {
                v = l.ToBoolean(idx);
                return lt == LuaType.Boolean;
            }
            if (lt == LuaType.Number && t.IsEnum)
            {
                v = Enum.ToObject(t, (long)l.ToNumber(idx));
                return true;
            }
            if (lt == LuaType.Number && t.IsPrimitive && t != typeof(IntPtr) && t != typeof(UIntPtr))
            {
                bool real = t == typeof(float) || t == typeof(double);
                v = System.Convert.ChangeType(real ? (object)l.ToNumber(idx) : (object)(long)l.ToNumber(idx), t);
                return true;
            }
            if (t == typeof(LuaFunction))
            {
                v = create ? ToLuaFunction(L, idx) : null;
                return lt == LuaType.Function;
            }
            if (t == typeof(LuaByteBuffer) || t == typeof(byte[]))
            {
                if (lt != LuaType.String)
                {
                    return false;
                }
                byte[] b = l.ToBuffer(idx, false);
                v = t == typeof(byte[]) ? (object)b : new LuaByteBuffer(b);
                return true;
            }
            if (lt != LuaType.Table)
            {
                return false;
            }
            if (t == typeof(LuaTable))
            {
                v = create ? ToLuaTable(L, idx) : null;
                return true;
            }
            if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Vector4) || t == typeof(Color))
            {
                v = t == typeof(Vector2) ? ToVector2(L, idx) : t == typeof(Vector3) ? ToVector3(L, idx) : t == typeof(Vector4) ? (object)ToVector4(L, idx) : ToColor(L, idx);
                return true;
            }
            if (t == typeof(string[]))
            {
                int a = l.AbsIndex(idx);
                int n = (int)l.RawLen(a);
                string[] arr = new string[n];
                for (int i = 0; i < n; i++)
                {
                    l.RawGetInteger(a, i + 1);
                    arr[i] = LuaDLL.lua_tostring(L, -1);
                    l.Pop(1);
                    if (arr[i] == null)
                    {
                        return false;
                    }
                }
                v = arr;
                return true;
            }
            return false;
        }

        // __tostring for userdata: the C# object's ToString.
        public static int op_ToString(IntPtr L)
        {
            object o = ToObject(L, 1);
            LuaDLL.lua_pushstring(L, o != null ? o.ToString() : "null");
            return 1;
        }

        internal static T ConvertTo<T>(object o)
        {
            if (o == null)
            {
                return default(T);
            }
            if (o is T)
            {
                return (T)o;
            }
            Type t = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);
            if (t.IsEnum)
            {
                return (T)Enum.ToObject(t, System.Convert.ToInt64(o));
            }
            if (o is IConvertible && typeof(IConvertible).IsAssignableFrom(t))
            {
                return (T)System.Convert.ChangeType(o, t, System.Globalization.CultureInfo.InvariantCulture);
            }
            return (T)o;
        }
    }

    public static class TypeChecker
    {
        public static bool CheckType(IntPtr L, Type t, int pos)
        {
            object v;
            return ToLua.TryGet(L, pos, t, false, out v);
        }

        public static bool CheckTypes(IntPtr L, int pos, params Type[] types)
        {
            for (int i = 0; i < types.Length; i++)
            {
                if (!CheckType(L, types[i], pos + i))
                {
                    return false;
                }
            }
            return true;
        }

        public static bool CheckTypes<T1, T2>(IntPtr L, int pos)
        {
            return CheckTypes(L, pos, typeof(T1), typeof(T2));
        }

        public static bool CheckTypes<T1, T2, T3>(IntPtr L, int pos)
        {
            return CheckTypes(L, pos, typeof(T1), typeof(T2), typeof(T3));
        }
    }
}
