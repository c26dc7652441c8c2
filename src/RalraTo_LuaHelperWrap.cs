/*
 * Registers a static Lua library named LuaHelper whose functions forward to static methods on
 * RalraTo.LuaHelper. Most take no arguments and push back one manager object, which is how Lua
 * scripts reach these C# managers. GetType turns a string into a Type, and OnJsonCallFunc passes a
 * string and a Lua function through. Argument counts must match exactly, and exceptions are handed
 * to LuaDLL.toluaL_exception.
 */
using System;
using LuaInterface;
using RalraTo.Manager;

/// <summary>
/// Exposes RalraTo.LuaHelper to Lua as the static library LuaHelper. Its functions are called
/// with a dot, so no receiver sits at index 1.
/// </summary>
public class RalraTo_LuaHelperWrap
{
	public RalraTo_LuaHelperWrap()
	{
	}

	public static void Register(LuaState L)
	{
		// Only functions are registered between BeginStaticLibs and EndStaticLibs; the library has
		// no variables or metamethods.
		L.BeginStaticLibs("LuaHelper");
		L.RegFunction("GetType", new LuaCSFunction(RalraTo_LuaHelperWrap.GetType));
		L.RegFunction("GetResManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetResManager));
		L.RegFunction("GetNetManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetNetManager));
		L.RegFunction("GetMusicManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetMusicManager));
		L.RegFunction("GetHttpManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetHttpManager));
		L.RegFunction("GetAssetManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetAssetManager));
		L.RegFunction("GetEntityManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetEntityManager));
		L.RegFunction("GetInterfaceManager", new LuaCSFunction(RalraTo_LuaHelperWrap.GetInterfaceManager));
		L.RegFunction("OnJsonCallFunc", new LuaCSFunction(RalraTo_LuaHelperWrap.OnJsonCallFunc));
		L.EndStaticLibs();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetType(IntPtr L)
	{
		int result2;
		try
		{
			// Exactly one argument is expected, the type name, which is read with CheckString.
			ToLua.CheckArgsCount(L, 1);
			string str = ToLua.CheckString(L, 1);
			Type o = RalraTo.LuaHelper.GetType(str);
			ToLua.Push(L, o);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetResManager(IntPtr L)
	{
		int result2;
		try
		{
			// The manager getters require zero arguments. A colon call such as
			// LuaHelper:GetResManager() passes the LuaHelper table as an argument, so it fails
			// this count.
			ToLua.CheckArgsCount(L, 0);
			ResourceManager resManager = RalraTo.LuaHelper.GetResManager();
			ToLua.Push(L, resManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetNetManager(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			NetworkManager netManager = RalraTo.LuaHelper.GetNetManager();
			ToLua.Push(L, netManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetMusicManager(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			MusicManager musicManager = RalraTo.LuaHelper.GetMusicManager();
			ToLua.Push(L, musicManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetHttpManager(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			HttpManager httpManager = RalraTo.LuaHelper.GetHttpManager();
			ToLua.Push(L, httpManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetAssetManager(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			AssetManager assetManager = RalraTo.LuaHelper.GetAssetManager();
			ToLua.Push(L, assetManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetEntityManager(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			EntityManager entityManager = RalraTo.LuaHelper.GetEntityManager();
			ToLua.Push(L, entityManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int GetInterfaceManager(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 0);
			InterfaceManager interfaceManager = RalraTo.LuaHelper.GetInterfaceManager();
			ToLua.Push(L, interfaceManager);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int OnJsonCallFunc(IntPtr L)
	{
		int result2;
		try
		{
			// The two arguments come in order, the string first and then the Lua function;
			// swapping them fails the check at index 1.
			ToLua.CheckArgsCount(L, 2);
			string json = ToLua.CheckString(L, 1);
			LuaFunction func = ToLua.CheckLuaFunction(L, 2);
			RalraTo.LuaHelper.OnJsonCallFunc(json, func);
			// Zero results are returned to the Lua caller.
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}
}
