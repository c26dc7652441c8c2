using System;
using LuaInterface;

/// <summary>
/// Makes C# delegates that call Lua functions.
/// </summary>
public static class DelegateFactory
{
    public static Delegate CreateDelegate(Type t, LuaFunction func)
    {
        return null;
    }
}
