/*
 * Exposes the AccountType enum to Lua as a table of read-only members plus an IntToEnum converter.
 * Register opens the enum table, adds one getter per member and the converter, then closes the
 * table. Each getter is a native callback that pushes its enum value onto the Lua stack and
 * returns how many results it left there.
 */
using System;
using LuaInterface;

public class AccountTypeWrap
{
	public static void Register(LuaState L)
	{
		// BeginEnum and EndEnum must bracket every RegVar and RegFunction call, because only
		// registrations made between them go into the enum's table.
		L.BeginEnum(typeof(AccountType));
		// Passing null as the setter leaves each member with a getter only, so Lua scripts can
		// read these values but not assign them.
		L.RegVar("ANONYMOUS", get_ANONYMOUS, null);
		L.RegVar("REGISTERED", get_REGISTERED, null);
		L.RegVar("SINA_WEIBO", get_SINA_WEIBO, null);
		L.RegVar("QQ", get_QQ, null);
		L.RegVar("QQ_WEIBO", get_QQ_WEIBO, null);
		L.RegVar("ND91", get_ND91, null);
        L.RegVar("WEIXIN", get_WEIXIN, null);
		L.RegVar("TYPE1", get_TYPE1, null);
		L.RegVar("TYPE2", get_TYPE2, null);
		L.RegVar("TYPE3", get_TYPE3, null);
		L.RegVar("TYPE4", get_TYPE4, null);
		L.RegVar("TYPE5", get_TYPE5, null);
		L.RegVar("TYPE6", get_TYPE6, null);
		L.RegVar("TYPE7", get_TYPE7, null);
		L.RegVar("TYPE8", get_TYPE8, null);
		L.RegVar("TYPE9", get_TYPE9, null);
		L.RegVar("TYPE10", get_TYPE10, null);
		L.RegFunction("IntToEnum", IntToEnum);
		L.EndEnum();
	}

	/// <summary>
	/// The attribute marks the static method so it can be handed to the Lua runtime as a native
	/// callback.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_ANONYMOUS(IntPtr L)
	{
		ToLua.Push(L, AccountType.ANONYMOUS);
		// Returning 1 tells Lua that exactly one value, the pushed enum, is the call's result.
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_REGISTERED(IntPtr L)
	{
		ToLua.Push(L, AccountType.REGISTERED);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_SINA_WEIBO(IntPtr L)
	{
		ToLua.Push(L, AccountType.SINA_WEIBO);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_QQ(IntPtr L)
	{
		ToLua.Push(L, AccountType.QQ);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_QQ_WEIBO(IntPtr L)
	{
		ToLua.Push(L, AccountType.QQ_WEIBO);
		return 1;
	}

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_ND91(IntPtr L)
    {
        ToLua.Push(L, AccountType.ND91);
        return 1;
    }

    [MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
    static int get_WEIXIN(IntPtr L)
    {
        ToLua.Push(L, AccountType.WEIXIN);
        return 1;
    }

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE1(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE1);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE2(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE2);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE3(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE3);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE4(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE4);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE5(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE5);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE6(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE6);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE7(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE7);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE8(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE8);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE9(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE9);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int get_TYPE10(IntPtr L)
	{
		ToLua.Push(L, AccountType.TYPE10);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int IntToEnum(IntPtr L)
	{
		// lua_tonumber yields a double, and the int cast truncates toward zero, so a Lua argument
		// of 2.9 becomes 2.
		int arg0 = (int)LuaDLL.lua_tonumber(L, 1);
		// A C# enum cast does not check membership, so any int produces a value even when no named
		// member has that number.
		AccountType o = (AccountType)arg0;
		ToLua.Push(L, o);
		return 1;
	}
}
