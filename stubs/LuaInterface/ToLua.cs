// Stand-in for tolua's runtime (namespace LuaInterface), written from its callers in src/ over
// KeraLua (native Lua 5.4). This file: ToLua, moving values between C# and the Lua stack.
// C# objects travel as userdata of their registered class; numbers come back as double,
// tables as LuaTable, functions as LuaFunction. Unity's types are in ToLua.Unity.cs.
using System;
using System.Text;
using KeraLua;

namespace LuaInterface
{
    public static partial class ToLua
    {
        public static void Push(IntPtr L, object o)
        {
            PushAny(Lua.FromIntPtr(L), o);
        }

        public static void Push(IntPtr L, string s)
        {
            PushString(Lua.FromIntPtr(L), s);
        }

        public static void Push(IntPtr L, bool b)
        {
            Lua.FromIntPtr(L).PushBoolean(b);
        }

        public static void Push(IntPtr L, double d)
        {
            PushNumber(Lua.FromIntPtr(L), d);
        }

        /// <summary>Pushes o as a userdata (nil for null), whatever its type.</summary>
        public static void PushObject(IntPtr L, object o)
        {
            Lua l = Lua.FromIntPtr(L);
            if (o == null)
            {
                l.PushNil();
            }
            else
            {
                LuaState.Get(L).PushUserData(l, o);
            }
        }

        public static object ToObject(IntPtr L, int index)
        {
            return ToAny(Lua.FromIntPtr(L), index);
        }

        /// <summary>The argument as a t: nil gives null for reference types, a wrong type raises.</summary>
        public static object CheckObject(IntPtr L, int index, Type t)
        {
            Lua l = Lua.FromIntPtr(L);
            object o;
            if (!TryTo(l, index, t, out o))
            {
                string name = t == typeof(string) ? "string" : t == typeof(LuaFunction) ? "function" : t.Name;
                throw ArgError(l, index, t == typeof(LuaTable) ? "table" : name);
            }
            return o;
        }

        public static T CheckObject<T>(IntPtr L, int index)
        {
            return (T)CheckObject(L, index, typeof(T));
        }

        public static T[] CheckObjectArray<T>(IntPtr L, int index)
        {
            return (T[])CheckObject(L, index, typeof(T[]));
        }

        /// <summary>Bytes from a Lua string (as LuaByteBuffer pushes them), else from a table of numbers or nil.</summary>
        public static byte[] CheckByteBuffer(IntPtr L, int index)
        {
            Lua l = Lua.FromIntPtr(L);
            return l.Type(index) == LuaType.String ? l.ToBuffer(index, false) : CheckObjectArray<byte>(L, index);
        }

        public static string CheckString(IntPtr L, int index)
        {
            return (string)CheckObject(L, index, typeof(string));
        }

        public static LuaFunction CheckLuaFunction(IntPtr L, int index)
        {
            return (LuaFunction)CheckObject(L, index, typeof(LuaFunction));
        }

        public static LuaTable CheckLuaTable(IntPtr L, int index)
        {
            return (LuaTable)CheckObject(L, index, typeof(LuaTable));
        }

        /// <summary>The function at index, or null when it is not a function.</summary>
        public static LuaFunction ToLuaFunction(IntPtr L, int index)
        {
            return ToAny(Lua.FromIntPtr(L), index) as LuaFunction;
        }

        public static void CheckArgsCount(IntPtr L, int count)
        {
            int n = Lua.FromIntPtr(L).GetTop();
            if (n != count)
            {
                throw new LuaException("wrong number of arguments: " + count + " expected, got " + n);
            }
        }

        internal static LuaException ArgError(Lua l, int index, string expected)
        {
            object o = LuaState.Get(l.Handle).ToUserData(l, index);
            string got = o != null ? o.GetType().Name : l.TypeName(l.Type(index));
            return new LuaException("bad argument #" + index + " (" + expected + " expected, got " + got + ")");
        }

        internal static void PushString(Lua l, string s)
        {
            if (s == null)
            {
                l.PushNil();
            }
            else
            {
                l.PushBuffer(Encoding.UTF8.GetBytes(s));
            }
        }

        internal static string ToStr(Lua l, int index)
        {
            byte[] b = l.ToBuffer(index, false);
            return b == null ? null : Encoding.UTF8.GetString(b);
        }

        // Whole numbers go to Lua as integers, so that Lua 5.4 prints 30 and not 30.0.
        internal static void PushNumber(Lua l, double d)
        {
            if (d == Math.Floor(d) && Math.Abs(d) < 9e15)
            {
                l.PushInteger((long)d);
            }
            else
            {
                l.PushNumber(d);
            }
        }

        internal static void PushAny(Lua l, object o)
        {
            switch (o)
            {
                case null:
                    l.PushNil();
                    return;
                case string s:
                    PushString(l, s);
                    return;
                case bool b:
                    l.PushBoolean(b);
                    return;
                case LuaBaseRef r:
                    r.Push(l);
                    return;
                case LuaByteBuffer bb:
                    l.PushBuffer(bb.buffer ?? new byte[0]);
                    return;
                // An array becomes a new 1-based Lua table holding a copy of each element, so
                // writes made in Lua never reach the C# array. tolua instead pushes an array as
                // userdata of its System.Array class.
                case Array a:
                    l.CreateTable(a.Length, 0);
                    int i = 0;
                    foreach (object e in a)
                    {
                        PushAny(l, e);
                        l.RawSetInteger(-2, ++i);
                    }
                    return;
            }
            TypeCode code = o is Enum ? TypeCode.Object : Type.GetTypeCode(o.GetType());
            if (code >= TypeCode.SByte && code <= TypeCode.UInt64)
            {
                l.PushInteger(Convert.ToInt64(o));
            }
            else if (code >= TypeCode.Single && code <= TypeCode.Decimal)
            {
                PushNumber(l, Convert.ToDouble(o));
            }
            else if (!PushUnity(l, o))
            {
                LuaState.Get(l.Handle).PushUserData(l, o);
            }
        }

        internal static object ToAny(Lua l, int index)
        {
            switch (l.Type(index))
            {
                case LuaType.Boolean:
                    return l.ToBoolean(index);
                case LuaType.Number:
                    return l.ToNumber(index);
                case LuaType.String:
                    return ToStr(l, index);
                case LuaType.Table:
                    return new LuaTable(LuaState.Get(l.Handle), l, index);
                case LuaType.Function:
                    return new LuaFunction(LuaState.Get(l.Handle), l, index);
                case LuaType.UserData:
                    return LuaState.Get(l.Handle).ToUserData(l, index);
                default:
                    return null;
            }
        }

        static bool TryTo(Lua l, int index, Type t, out object o)
        {
            LuaType lt = l.Type(index);
            o = null;
            if (t == typeof(object))
            {
                o = ToAny(l, index);
                return true;
            }
            switch (lt)
            {
                case LuaType.None:
                case LuaType.Nil:
                    return !t.IsValueType || Nullable.GetUnderlyingType(t) != null;
                case LuaType.Boolean:
                    o = l.ToBoolean(index);
                    return t == typeof(bool);
                case LuaType.String:
                    o = ToStr(l, index);
                    return t == typeof(string);
                case LuaType.Number:
                    Type n = Nullable.GetUnderlyingType(t) ?? t;
                    TypeCode code = Type.GetTypeCode(n);
                    if (n.IsEnum)
                    {
                        o = Enum.ToObject(n, (long)l.ToNumber(index));
                    }
                    else if (n == typeof(string))
                    {
                        o = ToStr(l, index);
                    }
                    else if (code >= TypeCode.SByte && code <= TypeCode.Decimal)
                    {
                        double d = l.ToNumber(index);
                        o = code <= TypeCode.UInt64 ? Convert.ChangeType((long)d, n) : Convert.ChangeType(d, n);
                    }
                    return o != null;
                case LuaType.Function:
                    o = ToAny(l, index);
                    return t.IsInstanceOfType(o);
                case LuaType.UserData:
                    o = LuaState.Get(l.Handle).ToUserData(l, index);
                    return t.IsInstanceOfType(o);
                case LuaType.Table:
                    if (t.IsArray)
                    {
                        return TryArray(l, index, t.GetElementType(), out o);
                    }
                    if (TryUnity(l, index, t, out o))
                    {
                        return true;
                    }
                    o = ToAny(l, index);
                    return t.IsInstanceOfType(o);
            }
            return false;
        }

        static bool TryArray(Lua l, int index, Type element, out object o)
        {
            int n = (int)l.RawLen(index);
            int table = l.AbsIndex(index);
            Array a = Array.CreateInstance(element, n);
            o = a;
            for (int i = 0; i < n; i++)
            {
                object e;
                l.RawGetInteger(table, i + 1);
                bool ok = TryTo(l, -1, element, out e);
                l.Pop(1);
                if (!ok)
                {
                    return false;
                }
                a.SetValue(e, i);
            }
            return true;
        }
    }
}
