/*
 * Registers EventObject with the Lua state so Lua's `+`, `-` and tostring work on it. The `+` and
 * `-` handlers take the EventObject in stack slot 1 and a Lua function in slot 2. They store that
 * function and an Add or Sub tag on the same object and push it back, so the expression only
 * builds a tagged request and runs nothing. Exceptions are turned into Lua errors by
 * toluaL_exception.
 */
using System;
using LuaInterface;

public class LuaInterface_EventObjectWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass (typeof(LuaInterface.EventObject), typeof(System.Object));
        #region 成员变量
        #endregion

        #region 属性
        #endregion
        L.RegFunction("__add", new LuaCSFunction(op_Addition));
        L.RegFunction("__sub", new LuaCSFunction(op_Subtraction));
        L.RegFunction("__tostring", new LuaCSFunction(Lua_ToString));
        L.EndClass ();
    }

    #region 成员函数
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int op_Subtraction(IntPtr L)
    {
        try 
        {
            LuaInterface.EventObject arg0 = (LuaInterface.EventObject)ToLua.CheckObject(L, 1, typeof(LuaInterface.EventObject));
            // The object is changed in place, so the value pushed back is the same instance as
            // slot 1, now carrying func and Sub.
            arg0.func = ToLua.CheckLuaFunction(L, 2);
            arg0.op = LuaInterface.EventOp.Sub;
            ToLua.Push(L, arg0);
            return 1;
        }
        catch(Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int op_Addition(IntPtr L)
    {
        try 
        {
            LuaInterface.EventObject arg0 = (LuaInterface.EventObject)ToLua.CheckObject(L, 1, typeof(LuaInterface.EventObject));
            arg0.func = ToLua.CheckLuaFunction(L, 2);
            arg0.op = LuaInterface.EventOp.Add;
            ToLua.Push(L, arg0);
            return 1;
        }
        catch(Exception e)
        {
            return LuaDLL.toluaL_exception(L, e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static int Lua_ToString(IntPtr L)
    {
        // This handler has no try/catch; a value that is not an object pushes nil instead of
        // raising an error.
        object obj = ToLua.ToObject(L, 1);
        if (obj != null) LuaDLL.lua_pushstring(L, obj.ToString());
        else LuaDLL.lua_pushnil(L);
        return 1;
    }
    #endregion
}
