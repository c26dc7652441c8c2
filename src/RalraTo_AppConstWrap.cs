/*
 * Exposes the static members of RalraTo.AppConst to Lua scripts as a single class table. Register
 * must run on a LuaState before any script touches that table; BeginClass and EndClass bracket
 * every function, field and constant bound here. Each callback follows the LuaCSFunction contract:
 * it reads its arguments from the Lua stack, pushes any results, and returns how many it pushed.
 * Field getters and setters read and write the static members directly with no copy in between, so
 * a value set from Lua is what C# code sees next, and the reverse.
 */
using System;
using LuaInterface;

/// <summary>
/// Holds no state of its own. Every member is static, and all data lives in RalraTo.AppConst, so
/// one instance of this wrapper can serve any number of LuaStates.
/// </summary>
public class RalraTo_AppConstWrap
{
	/// <summary>
	/// Builds the Lua side of AppConst in one pass. Lua names map to C# callbacks in three ways:
	/// RegFunction binds a callable, RegVar binds a getter and an optional setter that run on field
	/// reads and writes, and RegConstant stores a fixed number. Calling Register twice on the same
	/// state repeats the whole binding.
	/// </summary>
	public static void Register(LuaState L)
	{
		// The third argument is null, so no extra type-checking hook is attached. System.Object as
		// the base means the Lua class chains to the plain object class for anything not found
		// here.
		L.BeginClass(typeof(RalraTo.AppConst), typeof(System.Object), null);
		// Lua calls AppConst.InitPath(), AppConst.OpenOutURL(s) and AppConst.GetAppInfoByKey(s)
		// with the dot form. Each handler checks an exact argument count, so the colon form passes
		// the class table as an extra argument and fails the check.
		L.RegFunction("InitPath", new LuaCSFunction(RalraTo_AppConstWrap.InitPath));
		L.RegFunction("OpenOutURL", new LuaCSFunction(RalraTo_AppConstWrap.OpenOutURL));
		L.RegFunction("GetAppInfoByKey", new LuaCSFunction(RalraTo_AppConstWrap.GetAppInfoByKey));
		// Exposed as New rather than as a Lua constructor call, so scripts create instances with
		// AppConst.New().
		L.RegFunction("New", new LuaCSFunction(RalraTo_AppConstWrap._CreateRalraTo_AppConst));
		// Binding __tostring means Lua's tostring() on an AppConst value runs the C# ToString of
		// the wrapped object instead of printing a table address.
		L.RegFunction("__tostring", new LuaCSFunction(RalraTo_AppConstWrap.Lua_ToString));
		// This is the only path field that has a setter. The other path names further down pass
		// null for the setter.
		L.RegVar("YAYA_RESOURCE_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_YAYA_RESOURCE_PATH_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_YAYA_RESOURCE_PATH_s));
		// These seven constants are literal numbers fixed here when Register runs. They are never
		// read from AppConst, so if the matching C# values change, Lua still sees the numbers
		// written on these lines until the binding itself changes. For example, GameFrameRate
		// stays 30 in Lua whatever the C# side holds.
		L.RegConstant("AutoWrapMode", 1.0);
		L.RegConstant("TimerInterval", 1.0);
		L.RegConstant("GameFrameRate", 30.0);
		L.RegConstant("UsePbc", 1.0);
		L.RegConstant("UseLpeg", 1.0);
		L.RegConstant("UsePbLua", 1.0);
		L.RegConstant("UseCJson", 1.0);
		// From here to VERSION_FILE_NAME and GAME_VERSION, the setter slot is null, so Lua can
		// read these names but has no write path for them through this class.
		L.RegVar("AppName", new LuaCSFunction(RalraTo_AppConstWrap._g_get_AppName_s), null);
		L.RegVar("ExtName", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ExtName_s), null);
		L.RegVar("AssetDirname", new LuaCSFunction(RalraTo_AppConstWrap._g_get_AssetDirname_s), null);
		L.RegVar("LuaDirName", new LuaCSFunction(RalraTo_AppConstWrap._g_get_LuaDirName_s), null);
		L.RegVar("VERSION_FILE_NAME", new LuaCSFunction(RalraTo_AppConstWrap._g_get_VERSION_FILE_NAME_s), null);
		L.RegVar("GAME_VERSION", new LuaCSFunction(RalraTo_AppConstWrap._g_get_GAME_VERSION_s), null);
		// Each field from UserId to RemoteDiffResourceURL is registered with both a getter and a
		// setter. An assignment in Lua therefore overwrites the static member in C# at once, and
		// every other Lua state or C# reader that reads the field sees the new value.
		L.RegVar("UserId", new LuaCSFunction(RalraTo_AppConstWrap._g_get_UserId_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_UserId_s));
		L.RegVar("RoleId", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RoleId_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_RoleId_s));
		L.RegVar("RoleName", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RoleName_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_RoleName_s));
		L.RegVar("ServerId", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ServerId_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ServerId_s));
		L.RegVar("ServerName", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ServerName_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ServerName_s));
		L.RegVar("ZoneId", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ZoneId_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ZoneId_s));
		L.RegVar("ZoneName", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ZoneName_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ZoneName_s));
		L.RegVar("SocketPort", new LuaCSFunction(RalraTo_AppConstWrap._g_get_SocketPort_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_SocketPort_s));
		L.RegVar("SocketAddress", new LuaCSFunction(RalraTo_AppConstWrap._g_get_SocketAddress_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_SocketAddress_s));
		L.RegVar("ServerListUrl", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ServerListUrl_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ServerListUrl_s));
		L.RegVar("NoticeUrl", new LuaCSFunction(RalraTo_AppConstWrap._g_get_NoticeUrl_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_NoticeUrl_s));
		L.RegVar("ResourcesVersion", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ResourcesVersion_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ResourcesVersion_s));
		L.RegVar("CodeVersion", new LuaCSFunction(RalraTo_AppConstWrap._g_get_CodeVersion_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_CodeVersion_s));
		L.RegVar("AssetVersion", new LuaCSFunction(RalraTo_AppConstWrap._g_get_AssetVersion_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_AssetVersion_s));
		L.RegVar("RenderQuality", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RenderQuality_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_RenderQuality_s));
		L.RegVar("Bloom", new LuaCSFunction(RalraTo_AppConstWrap._g_get_Bloom_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_Bloom_s));
		L.RegVar("HideOtherPlayer", new LuaCSFunction(RalraTo_AppConstWrap._g_get_HideOtherPlayer_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_HideOtherPlayer_s));
		L.RegVar("CanDebug", new LuaCSFunction(RalraTo_AppConstWrap._g_get_CanDebug_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_CanDebug_s));
		L.RegVar("CanTestProtocol", new LuaCSFunction(RalraTo_AppConstWrap._g_get_CanTestProtocol_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_CanTestProtocol_s));
		L.RegVar("OptimizationStatus", new LuaCSFunction(RalraTo_AppConstWrap._g_get_OptimizationStatus_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_OptimizationStatus_s));
		L.RegVar("IsBlockOtherPlayerEffect", new LuaCSFunction(RalraTo_AppConstWrap._g_get_IsBlockOtherPlayerEffect_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_IsBlockOtherPlayerEffect_s));
		L.RegVar("ShowGM", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ShowGM_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_ShowGM_s));
		L.RegVar("CanAddPlayer", new LuaCSFunction(RalraTo_AppConstWrap._g_get_CanAddPlayer_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_CanAddPlayer_s));
		L.RegVar("OriginScreenHeight", new LuaCSFunction(RalraTo_AppConstWrap._g_get_OriginScreenHeight_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_OriginScreenHeight_s));
		L.RegVar("OriginScreenWidth", new LuaCSFunction(RalraTo_AppConstWrap._g_get_OriginScreenWidth_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_OriginScreenWidth_s));
		L.RegVar("IsSDKSupportUserCenter", new LuaCSFunction(RalraTo_AppConstWrap._g_get_IsSDKSupportUserCenter_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_IsSDKSupportUserCenter_s));
		L.RegVar("IsSDKSupportExit", new LuaCSFunction(RalraTo_AppConstWrap._g_get_IsSDKSupportExit_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_IsSDKSupportExit_s));
		L.RegVar("IsSDKSupportLogout", new LuaCSFunction(RalraTo_AppConstWrap._g_get_IsSDKSupportLogout_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_IsSDKSupportLogout_s));
		L.RegVar("UseYYSDK", new LuaCSFunction(RalraTo_AppConstWrap._g_get_UseYYSDK_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_UseYYSDK_s));
		L.RegVar("RemoteDiffResourceURL", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RemoteDiffResourceURL_s), new LuaCSFunction(RalraTo_AppConstWrap._s_set_RemoteDiffResourceURL_s));
		// These source paths, the editor flag and the data and streaming paths below are read-only
		// from Lua. Their getters run on every access rather than being captured once at
		// registration.
		L.RegVar("ULUA_SOURCE_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ULUA_SOURCE_PATH_s), null);
		L.RegVar("ULUA_SOURCE_WRAP_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_ULUA_SOURCE_WRAP_PATH_s), null);
		L.RegVar("IS_UNITY_EDITOR", new LuaCSFunction(RalraTo_AppConstWrap._g_get_IS_UNITY_EDITOR_s), null);
		L.RegVar("RESOURCES_DATA_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RESOURCES_DATA_PATH_s), null);
		L.RegVar("RESOURCES_DATA_ROOT_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RESOURCES_DATA_ROOT_PATH_s), null);
		L.RegVar("RESOURCES_DATA_BUNDLE_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_RESOURCES_DATA_BUNDLE_PATH_s), null);
		L.RegVar("STREAMING_ASSETS_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_STREAMING_ASSETS_PATH_s), null);
		L.RegVar("STREAMING_LOADFROMfILE_PATH", new LuaCSFunction(RalraTo_AppConstWrap._g_get_STREAMING_LOADFROMfILE_PATH_s), null);
		// The value is read each time a script reads the field, so Lua gets the state current at
		// that moment, not a snapshot taken when Register ran.
		L.RegVar("NetAvailable", new LuaCSFunction(RalraTo_AppConstWrap._g_get_NetAvailable_s), null);
		L.RegVar("IsWifi", new LuaCSFunction(RalraTo_AppConstWrap._g_get_IsWifi_s), null);
		// Must pair with the BeginClass above. Registrations made after this line would not belong
		// to the AppConst table.
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets native Lua code call this static method when the build has no JIT, for
	/// example under ahead-of-time compilation. Every callback in this class carries it for the
	/// same reason.
	/// </summary>
	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int _CreateRalraTo_AppConst(IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of values on the stack, and at entry that number equals
			// the argument count.
			int count = LuaDLL.lua_gettop(L);

			// With AppConst.New() the count is 0 and an instance is made. AppConst:New() passes
			// the class table as argument 1, so the count is 1 and the call goes to the error
			// branch.
			if (count == 0)
			{
				RalraTo.AppConst obj = new RalraTo.AppConst();
				// PushObject leaves the new object on the stack as userdata that Lua can reach,
				// and the return value of 1 tells Lua to take that one value as the result.
				ToLua.PushObject(L, obj);
				return 1;
			}
			else
			{
				// luaL_throw raises the Lua error. Its int result is returned only to satisfy the
				// callback signature.
				return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: RalraTo.AppConst.New");
			}
		}
		catch(Exception e)
		{
			// C# exceptions must not unwind through native Lua frames. Every callback that can
			// throw catches here, and toluaL_exception turns the exception into a Lua error that
			// the script can handle, for example with pcall.
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int InitPath(IntPtr L)
	{
		try
		{
			// Any argument, including the class table passed by the colon form, makes the count
			// nonzero and raises an argument error before InitPath runs.
			ToLua.CheckArgsCount(L, 0);
			RalraTo.AppConst.InitPath();
			// Returning 0 means the Lua call yields no values, so a script that assigns the result
			// gets nil.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int OpenOutURL(IntPtr L)
	{
		try
		{
			// Exactly one argument is required. The URL must be the first and only stack slot.
			ToLua.CheckArgsCount(L, 1);
			// CheckString converts slot 1 or raises a Lua type error, so OpenOutURL is never
			// reached with a value of the wrong type.
			string arg0 = ToLua.CheckString(L, 1);
			RalraTo.AppConst.OpenOutURL(arg0);
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	private static int GetAppInfoByKey(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			string arg0 = ToLua.CheckString(L, 1);
			// GetAppInfoByKey takes the key string from Lua and returns the matching text, which
			// is pushed back as a Lua string.
			string o = RalraTo.AppConst.GetAppInfoByKey(arg0);
			LuaDLL.lua_pushstring(L, o);
			// This returns one result even though the lookup itself does nothing with the Lua
			// stack.
			return 1;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int Lua_ToString(IntPtr L)
	{
		// ToObject gives back the C# object behind slot 1, or null when there is none.
		object obj = ToLua.ToObject(L, 1);

		if (obj != null)
		{
			// The text shown in Lua is whatever AppConst.ToString returns.
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			// With no object behind the value, nil is pushed so the metamethod still returns
			// exactly one value.
			LuaDLL.lua_pushnil(L);
		}
		
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_YAYA_RESOURCE_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.YAYA_RESOURCE_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_AppName_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.AppName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ExtName_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ExtName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_AssetDirname_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.AssetDirname);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_LuaDirName_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.LuaDirName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_VERSION_FILE_NAME_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.VERSION_FILE_NAME);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_GAME_VERSION_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.GAME_VERSION);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_UserId_s(IntPtr L)
	{
		// UserId and the other identity fields are writable from Lua as well. This getter returns
		// whatever the most recent writer, Lua or C#, stored.
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.UserId);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RoleId_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.RoleId);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RoleName_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.RoleName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ServerId_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ServerId);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ServerName_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ServerName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ZoneId_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ZoneId);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ZoneName_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ZoneName);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_SocketPort_s(IntPtr L)
	{
		// SocketPort is pushed with lua_pushinteger because it is an int on the C# side. Its
		// setter below converts back from a Lua number.
		LuaDLL.lua_pushinteger(L, RalraTo.AppConst.SocketPort);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_SocketAddress_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.SocketAddress);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ServerListUrl_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ServerListUrl);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_NoticeUrl_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.NoticeUrl);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ResourcesVersion_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ResourcesVersion);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_CodeVersion_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.CodeVersion);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_AssetVersion_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.AssetVersion);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RenderQuality_s(IntPtr L)
	{
		// RenderQuality and Bloom are ints in C#. A script that reads them gets integers, and
		// writing a fractional number later truncates it.
		LuaDLL.lua_pushinteger(L, RalraTo.AppConst.RenderQuality);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_Bloom_s(IntPtr L)
	{
		LuaDLL.lua_pushinteger(L, RalraTo.AppConst.Bloom);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_HideOtherPlayer_s(IntPtr L)
	{
		// Boolean fields are pushed as Lua booleans, so scripts can test them directly in an if
		// statement without comparing against numbers.
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.HideOtherPlayer);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_CanDebug_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.CanDebug);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_CanTestProtocol_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.CanTestProtocol);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_OptimizationStatus_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.OptimizationStatus);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_IsBlockOtherPlayerEffect_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.IsBlockOtherPlayerEffect);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ShowGM_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.ShowGM);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_CanAddPlayer_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.CanAddPlayer);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_OriginScreenHeight_s(IntPtr L)
	{
		// The screen dimensions travel as ints in both directions. Reading one returns the last
		// value written, with no scaling or conversion.
		LuaDLL.lua_pushinteger(L, RalraTo.AppConst.OriginScreenHeight);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_OriginScreenWidth_s(IntPtr L)
	{
		LuaDLL.lua_pushinteger(L, RalraTo.AppConst.OriginScreenWidth);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_IsSDKSupportUserCenter_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.IsSDKSupportUserCenter);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_IsSDKSupportExit_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.IsSDKSupportExit);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_IsSDKSupportLogout_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.IsSDKSupportLogout);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_UseYYSDK_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.UseYYSDK);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RemoteDiffResourceURL_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.RemoteDiffResourceURL);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ULUA_SOURCE_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ULUA_SOURCE_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_ULUA_SOURCE_WRAP_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.ULUA_SOURCE_WRAP_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_IS_UNITY_EDITOR_s(IntPtr L)
	{
		// This getter has no setter, so a script can only read the editor flag and cannot change
		// it.
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.IS_UNITY_EDITOR);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RESOURCES_DATA_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.RESOURCES_DATA_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RESOURCES_DATA_ROOT_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.RESOURCES_DATA_ROOT_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_RESOURCES_DATA_BUNDLE_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.RESOURCES_DATA_BUNDLE_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_STREAMING_ASSETS_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.STREAMING_ASSETS_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_STREAMING_LOADFROMfILE_PATH_s(IntPtr L)
	{
		LuaDLL.lua_pushstring(L, RalraTo.AppConst.STREAMING_LOADFROMfILE_PATH);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_NetAvailable_s(IntPtr L)
	{
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.NetAvailable);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _g_get_IsWifi_s(IntPtr L)
	{
		// This is the last getter. IsWifi, like NetAvailable, is read fresh on every access from
		// Lua.
		LuaDLL.lua_pushboolean(L, RalraTo.AppConst.IsWifi);
		return 1;
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_YAYA_RESOURCE_PATH_s(IntPtr L)
	{
		try
		{
			// CheckString raises a Lua error if slot 2 cannot be read as a string, and the catch
			// below turns it into a Lua error, so the C# field keeps its old value in that case.
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.YAYA_RESOURCE_PATH = arg0;
			// Returning 0 means the assignment pushes nothing back to Lua.
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_UserId_s(IntPtr L)
	{
		try
		{
			// Identity strings such as UserId, RoleId and ServerId are stored exactly as given.
			// There is no trimming or format check before the field changes.
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.UserId = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_RoleId_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.RoleId = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_RoleName_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.RoleName = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ServerId_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.ServerId = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ServerName_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.ServerName = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ZoneId_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.ZoneId = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ZoneName_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.ZoneName = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_SocketPort_s(IntPtr L)
	{
		try
		{
			// luaL_checknumber yields a double, and the cast truncates toward zero. Assigning
			// 8080.9 stores 8080, and assigning -1.5 stores -1.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			RalraTo.AppConst.SocketPort = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_SocketAddress_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.SocketAddress = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ServerListUrl_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.ServerListUrl = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_NoticeUrl_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.NoticeUrl = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ResourcesVersion_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.ResourcesVersion = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_CodeVersion_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.CodeVersion = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_AssetVersion_s(IntPtr L)
	{
		try
		{
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.AssetVersion = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_RenderQuality_s(IntPtr L)
	{
		try
		{
			// The same truncating cast applies here, so RenderQuality = 2.7 stores 2. Scripts
			// should pass whole numbers if they want the exact value stored.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			RalraTo.AppConst.RenderQuality = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_Bloom_s(IntPtr L)
	{
		try
		{
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			RalraTo.AppConst.Bloom = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_HideOtherPlayer_s(IntPtr L)
	{
		try
		{
			// The value in slot 2 is read through the boolean check before it is stored. The flag
			// then changes for every reader of AppConst at once.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.HideOtherPlayer = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_CanDebug_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.CanDebug = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_CanTestProtocol_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.CanTestProtocol = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_OptimizationStatus_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.OptimizationStatus = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_IsBlockOtherPlayerEffect_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.IsBlockOtherPlayerEffect = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_ShowGM_s(IntPtr L)
	{
		try
		{
			// ShowGM follows the same boolean setter pattern. Nothing in this wrapper limits which
			// script may change it.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.ShowGM = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_CanAddPlayer_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.CanAddPlayer = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_OriginScreenHeight_s(IntPtr L)
	{
		try
		{
			// The height is truncated like the other int setters. Assigning 1334.0 stores 1334,
			// and assigning 1334.99 also stores 1334.
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			RalraTo.AppConst.OriginScreenHeight = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_OriginScreenWidth_s(IntPtr L)
	{
		try
		{
			int arg0 = (int)LuaDLL.luaL_checknumber(L, 2);
			RalraTo.AppConst.OriginScreenWidth = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_IsSDKSupportUserCenter_s(IntPtr L)
	{
		try
		{
			// The SDK support flags from here to UseYYSDK can be overwritten from Lua even though
			// they mirror static members on the C# side.
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.IsSDKSupportUserCenter = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_IsSDKSupportExit_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.IsSDKSupportExit = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_IsSDKSupportLogout_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.IsSDKSupportLogout = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_UseYYSDK_s(IntPtr L)
	{
		try
		{
			bool arg0 = LuaDLL.luaL_checkboolean(L, 2);
			RalraTo.AppConst.UseYYSDK = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}

	[MonoPInvokeCallbackAttribute(typeof(LuaCSFunction))]
	static int _s_set_RemoteDiffResourceURL_s(IntPtr L)
	{
		try
		{
			// This is the last setter. It follows the string pattern: it checks slot 2 and then
			// overwrites the static URL that the matching getter returns.
			string arg0 = ToLua.CheckString(L, 2);
			RalraTo.AppConst.RemoteDiffResourceURL = arg0;
			return 0;
		}
		catch(Exception e)
		{
			return LuaDLL.toluaL_exception(L, e);
		}
	}
}
