using System;
using LuaInterface;
using RalraTo.Manager;

/// <summary>
/// Exposes ResourceManager.LoadAsset(abname, assetname, func) to Lua, called with a colon on the
/// manager that LuaHelper.GetResManager hands out; func gets the loaded prefab.
/// </summary>
public class RalraTo_Manager_ResourceManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ResourceManager), typeof(View), null);
		L.RegFunction("LoadAsset", new LuaCSFunction(RalraTo_Manager_ResourceManagerWrap.LoadAsset));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int LoadAsset(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			ResourceManager obj = ToLua.CheckObject<ResourceManager>(L, 1);
			obj.LoadAsset(ToLua.CheckString(L, 2), ToLua.CheckString(L, 3), ToLua.CheckLuaFunction(L, 4));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
