// Stand-in for tolua's runtime (namespace LuaInterface), written from its callers in src/ over
// KeraLua (native Lua 5.4). This file: the callback delegate, the attributes, Lua type codes and
// the LuaDLL calls that the *Wrap classes make on the raw Lua stack.
using System;
using KeraLua;

namespace LuaInterface
{
    /// <summary>A C# function that Lua calls; it returns the number of values it pushed.</summary>
    public delegate int LuaCSFunction(IntPtr L);

    /// <summary>Marks a callback handed to native Lua (needed by AOT builds; plain marker here).</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public sealed class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type)
        {
        }
    }

    /// <summary>Marks a member that the wrap generator leaves out of Lua.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class NoToLuaAttribute : Attribute
    {
    }

    public enum LuaTypes
    {
        LUA_TNONE = -1,
        LUA_TNIL = 0,
        LUA_TBOOLEAN = 1,
        LUA_TLIGHTUSERDATA = 2,
        LUA_TNUMBER = 3,
        LUA_TSTRING = 4,
        LUA_TTABLE = 5,
        LUA_TFUNCTION = 6,
        LUA_TUSERDATA = 7,
        LUA_TTHREAD = 8,
    }

    /// <summary>A Lua error seen from C#: a bad argument, or an error raised inside a Lua call.</summary>
    public class LuaException : Exception
    {
        public LuaException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Raw stack calls. None of them raises a Lua error (a longjmp through managed frames would
    /// crash .NET): the checks throw LuaException, and luaL_throw/toluaL_exception only push the
    /// message; the Lua-side trampoline of the calling function raises it with error().
    /// </summary>
    public static class LuaDLL
    {
        public static int lua_gettop(IntPtr L)
        {
            return Lua.FromIntPtr(L).GetTop();
        }

        public static LuaTypes lua_type(IntPtr L, int index)
        {
            return (LuaTypes)(int)Lua.FromIntPtr(L).Type(index);
        }

        public static void lua_pushnil(IntPtr L)
        {
            Lua.FromIntPtr(L).PushNil();
        }

        public static void lua_pushboolean(IntPtr L, bool value)
        {
            Lua.FromIntPtr(L).PushBoolean(value);
        }

        public static void lua_pushinteger(IntPtr L, long value)
        {
            Lua.FromIntPtr(L).PushInteger(value);
        }

        public static void lua_pushnumber(IntPtr L, double value)
        {
            ToLua.PushNumber(Lua.FromIntPtr(L), value);
        }

        public static void lua_pushstring(IntPtr L, string value)
        {
            ToLua.PushString(Lua.FromIntPtr(L), value);
        }

        /// <summary>The number at index, or 0 when it is neither a number nor a numeric string.</summary>
        public static double lua_tonumber(IntPtr L, int index)
        {
            return Lua.FromIntPtr(L).ToNumber(index);
        }

        public static double luaL_checknumber(IntPtr L, int index)
        {
            Lua l = Lua.FromIntPtr(L);
            LuaType t = l.Type(index);
            if (t == LuaType.Number || (t == LuaType.String && l.IsNumber(index)))
            {
                return l.ToNumber(index);
            }
            throw ToLua.ArgError(l, index, "number");
        }

        /// <summary>A whole number taken exactly from a Lua integer, else from the number's value.</summary>
        public static long tolua_checkint64(IntPtr L, int index)
        {
            Lua l = Lua.FromIntPtr(L);
            return l.IsInteger(index) ? l.ToInteger(index) : (long)luaL_checknumber(L, index);
        }

        public static bool luaL_checkboolean(IntPtr L, int index)
        {
            Lua l = Lua.FromIntPtr(L);
            if (l.Type(index) != LuaType.Boolean)
            {
                throw ToLua.ArgError(l, index, "boolean");
            }
            return l.ToBoolean(index);
        }

        /// <summary>Returned by a callback: Lua raises message as an error once the callback is back.</summary>
        public static int luaL_throw(IntPtr L, string message)
        {
            return LuaState.Get(L).PushError(Lua.FromIntPtr(L), message);
        }

        /// <summary>Returned by a callback's catch: raises message (or the exception's) in Lua.</summary>
        public static int toluaL_exception(IntPtr L, Exception e, string message = null)
        {
            return luaL_throw(L, message ?? e.Message);
        }
    }
}
