/*
 * Exposes IEnumerator to Lua as MoveNext and Reset methods and a read-only Current property, since
 * no setter is registered. Each callback reads the enumerator from stack slot 1 and converts C#
 * exceptions into Lua errors. MoveNext and Reset require exactly one argument, the enumerator
 * itself.
 */
using System;
using System.Collections.Generic;
using LuaInterface;

public class System_Collections_IEnumeratorWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(System.Collections.IEnumerator), null);
        L.RegFunction("MoveNext", new LuaCSFunction(MoveNext));
        L.RegFunction("Reset", new LuaCSFunction(Reset));
        L.RegVar("Current", new LuaCSFunction(get_Current), null);
        L.EndClass ();
    }

    #region 成员函数
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int MoveNext(IntPtr L)
    {
        try 
        {
            ToLua.CheckArgsCount(L, 1);
            System.Collections.IEnumerator arg0 = (System.Collections.IEnumerator)ToLua.CheckObject(L, 1, typeof(System.Collections.IEnumerator));
            bool o = arg0.MoveNext();
            // MoveNext's result goes back to Lua as a boolean; false ends a Lua-side loop.
            LuaDLL.lua_pushboolean(L, o);
            return 1;
        }
        catch(Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Reset(IntPtr L)
    {
        try 
        {
            ToLua.CheckArgsCount(L, 1);
            System.Collections.IEnumerator arg0 = (System.Collections.IEnumerator)ToLua.CheckObject(L, 1, typeof(System.Collections.IEnumerator));
            arg0.Reset();
            // Zero results are returned, so the Lua call evaluates to nothing.
            return 0;
        }
        catch(Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
    #endregion

    #region 属性
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int get_Current(IntPtr L)
    {
        // o is declared outside the try block so the catch can pick the message. A nil self gives
        // the "attempt to index Current" text, and any other failure, such as a cast of a
        // non-enumerator, gives the exception's own message.
        object o = null;
        try
        {
            o = ToLua.ToObject(L, 1);
            System.Collections.IEnumerator obj = (System.Collections.IEnumerator)o;
            object ret = obj.Current;
            ToLua.Push(L, ret);
            return 1;
        }
        catch(Exception e)
        {
            return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index Current on a nil value" : e.Message);
        }
    }
    #endregion
}
