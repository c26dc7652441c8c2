/// <summary>
/// Exposes RalraTo.Manager.AssetManager to Lua scripts through the ToLua binding layer. Register
/// builds the Lua class table and maps each Lua-visible name to one of the private static callbacks
/// below, so it must run before Lua code uses these names. Each callback reads its arguments from
/// the Lua stack, with the manager instance in slot 1. It then forwards the call to the manager or
/// reads or writes one of its members, pushes any result back, and returns how many values it
/// pushed. Every callback except __tostring catches exceptions and turns them into Lua errors, so
/// managed exceptions are not left to unwind through the native Lua call.
/// </summary>
public class RalraTo_Manager_AssetManagerWrap
{
	public RalraTo_Manager_AssetManagerWrap()
	{
	}

	/// <summary>
	/// Fills the class table; every RegFunction and RegVar call has to sit between BeginClass,
	/// which opens the table being filled, and EndClass, which closes it.
	/// </summary>
	public static void Register(LuaInterface.LuaState L)
	{
		// Passing View as the base type links this class to View's bindings, so base-type members
		// are reachable from an AssetManager in Lua even though they are not listed here.
		L.BeginClass(typeof(RalraTo.Manager.AssetManager), typeof(View), null);
		L.RegFunction("CreateUIRoot", new LuaInterface.LuaCSFunction(CreateUIRoot));
		L.RegFunction("GetHudParent", new LuaInterface.LuaCSFunction(GetHudParent));
		L.RegFunction("GetHudTalkParent", new LuaInterface.LuaCSFunction(GetHudTalkParent));
		L.RegFunction("SetLoadingSceneCallback", new LuaInterface.LuaCSFunction(SetLoadingSceneCallback));
		L.RegFunction("LoadUIRenderCameraObject", new LuaInterface.LuaCSFunction(LoadUIRenderCameraObject));
		L.RegFunction("LoadUIRenderCamera", new LuaInterface.LuaCSFunction(LoadUIRenderCamera));
		L.RegFunction("LoadAssetbundle", new LuaInterface.LuaCSFunction(LoadAssetbundle));
		L.RegFunction("IsLoadedBundle", new LuaInterface.LuaCSFunction(IsLoadedBundle));
		L.RegFunction("LoadQuickModel", new LuaInterface.LuaCSFunction(LoadQuickModel));
		L.RegFunction("Load", new LuaInterface.LuaCSFunction(Load));
		L.RegFunction("Load_v2", new LuaInterface.LuaCSFunction(Load_v2));
		L.RegFunction("RefreshShader", new LuaInterface.LuaCSFunction(RefreshShader));
		L.RegFunction("LoadModel2", new LuaInterface.LuaCSFunction(LoadModel2));
		L.RegFunction("AsyncLoadScene", new LuaInterface.LuaCSFunction(AsyncLoadScene));
		// __eq and __tostring are Lua metamethods, so == between two wrapped values and tostring()
		// are routed to op_Equality and Lua_ToString rather than being called by name.
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		// Each RegVar pairs a getter with a setter; curFrameCount, ratioScale, designRatio and
		// _trHud are the only members registered with both.
		L.RegVar("curFrameCount", new LuaInterface.LuaCSFunction(get_curFrameCount), new LuaInterface.LuaCSFunction(set_curFrameCount));
		L.RegVar("ratioScale", new LuaInterface.LuaCSFunction(get_ratioScale), new LuaInterface.LuaCSFunction(set_ratioScale));
		L.RegVar("designRatio", new LuaInterface.LuaCSFunction(get_designRatio), new LuaInterface.LuaCSFunction(set_designRatio));
		L.RegVar("_trHud", new LuaInterface.LuaCSFunction(get__trHud), new LuaInterface.LuaCSFunction(set__trHud));
		// No setter is registered here or for the root transforms below, so Lua gets read access
		// to these members but no assignment path through this binding.
		L.RegVar("mCanvas", new LuaInterface.LuaCSFunction(get_mCanvas), null);
		L.RegVar("UIParent", new LuaInterface.LuaCSFunction(get_UIParent), null);
		L.RegVar("UINormalRoot", new LuaInterface.LuaCSFunction(get_UINormalRoot), null);
		L.RegVar("UILowRoot", new LuaInterface.LuaCSFunction(get_UILowRoot), null);
		L.RegVar("SceneRoot", new LuaInterface.LuaCSFunction(get_SceneRoot), null);
		L.RegVar("UIPopupRoot", new LuaInterface.LuaCSFunction(get_UIPopupRoot), null);
		L.RegVar("UIMediumRoot", new LuaInterface.LuaCSFunction(get_UIMediumRoot), null);
		L.RegVar("UITopRoot", new LuaInterface.LuaCSFunction(get_UITopRoot), null);
		L.EndClass();
	}

	/// <summary>
	/// Called from Lua as manager:CreateUIRoot(); the colon syntax passes the manager itself as
	/// argument 1, which is why the expected count is 1 and not 0.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int CreateUIRoot(System.IntPtr L)
	{
		try
		{
			// CheckArgsCount raises an error for any other count, so a call with an extra or a
			// missing argument fails instead of silently ignoring it.
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// CheckObject verifies that slot 1 holds an AssetManager before the cast, so a wrong
			// self, such as calling with a dot instead of a colon, fails here and not inside the
			// manager.
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			assetManager.CreateUIRoot();
			// Returns 0 because nothing was pushed, so the Lua call yields no values.
			return 0;
		}
		catch (System.Exception ex)
		{
			// toluaL_exception turns the caught managed exception into a Lua error, and its return
			// value becomes the callback's result.
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Returns the manager's HUD parent Transform to Lua as a single value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetHudParent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			UnityEngine.Transform hudParent = assetManager.GetHudParent();
			LuaInterface.ToLua.Push(L, hudParent);
			// Returning 1 tells Lua that one value, the Transform just pushed, is the result of
			// the call.
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetHudTalkParent(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			UnityEngine.Transform hudTalkParent = assetManager.GetHudTalkParent();
			LuaInterface.ToLua.Push(L, hudTalkParent);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Takes the manager and a Lua function and hands the function reference to the manager, which
	/// decides when to invoke it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int SetLoadingSceneCallback(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			LuaInterface.LuaFunction callback = LuaInterface.ToLua.CheckLuaFunction(L, 2);
			assetManager.SetLoadingSceneCallback(callback);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Expects seven values in this order: manager, bundle name, camera name, panel GameObject,
	/// RenderTexture, numeric offset and completion function. All seven are checked before the
	/// manager is called, so a bad argument in any slot never reaches it.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadUIRenderCameraObject(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 7);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			string abName = LuaInterface.ToLua.CheckString(L, 2);
			string cameraName = LuaInterface.ToLua.CheckString(L, 3);
			UnityEngine.GameObject panelObj = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 4, typeof(UnityEngine.GameObject));
			UnityEngine.RenderTexture renderTexture = (UnityEngine.RenderTexture)LuaInterface.ToLua.CheckUnityObject(L, 5, typeof(UnityEngine.RenderTexture));
			// luaL_checknumber yields a double that is narrowed to float here, so an offset with
			// more precision than a float holds is rounded before the manager sees it.
			float offset = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 6);
			LuaInterface.LuaFunction endCallBack = LuaInterface.ToLua.CheckLuaFunction(L, 7);
			assetManager.LoadUIRenderCameraObject(abName, cameraName, panelObj, renderTexture, offset, endCallBack);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Unlike LoadUIRenderCameraObject, this takes no names or callback and hands the GameObject
	/// returned by the manager straight back to Lua as one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadUIRenderCamera(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			UnityEngine.GameObject panelObj = (UnityEngine.GameObject)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.GameObject));
			UnityEngine.RenderTexture renderTexture = (UnityEngine.RenderTexture)LuaInterface.ToLua.CheckUnityObject(L, 3, typeof(UnityEngine.RenderTexture));
			UnityEngine.GameObject obj = assetManager.LoadUIRenderCamera(panelObj, renderTexture);
			LuaInterface.ToLua.Push(L, obj);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Takes a bundle name and a Lua function; nothing is returned to Lua directly, so any outcome
	/// reaches the script only through what the manager does with the callback.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadAssetbundle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			string abName = LuaInterface.ToLua.CheckString(L, 2);
			LuaInterface.LuaFunction callback = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			assetManager.LoadAssetbundle(abName, callback);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Returns a Lua boolean from the manager's check for the given load type, bundle name and
	/// asset name.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int IsLoadedBundle(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 4);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			// The cast truncates toward zero, so a Lua value of 2.9 arrives as load type 2 and
			// -1.5 as -1.
			int loadType = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			string abName = LuaInterface.ToLua.CheckString(L, 3);
			string assetName = LuaInterface.ToLua.CheckString(L, 4);
			bool v = assetManager.IsLoadedBundle(loadType, abName, assetName);
			LuaInterface.LuaDLL.lua_pushboolean(L, v);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// LoadQuickModel, Load and Load_v2 share the same five-argument shape of manager, load type,
	/// bundle name, asset name and callback, and differ only in which manager method they forward
	/// to.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadQuickModel(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			int loadType = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			string abName = LuaInterface.ToLua.CheckString(L, 3);
			string assetName = LuaInterface.ToLua.CheckString(L, 4);
			LuaInterface.LuaFunction callback = LuaInterface.ToLua.CheckLuaFunction(L, 5);
			assetManager.LoadQuickModel(loadType, abName, assetName, callback);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Same argument checks as LoadQuickModel; returns nothing to Lua directly, so a script gets
	/// its result only by way of the callback it passes.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Load(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			int loadType = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			string abName = LuaInterface.ToLua.CheckString(L, 3);
			string assetName = LuaInterface.ToLua.CheckString(L, 4);
			LuaInterface.LuaFunction callback = LuaInterface.ToLua.CheckLuaFunction(L, 5);
			assetManager.Load(loadType, abName, assetName, callback);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Identical stack layout to Load, forwarding to the manager's Load_v2 instead.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Load_v2(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 5);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			int loadType = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			string abName = LuaInterface.ToLua.CheckString(L, 3);
			string assetName = LuaInterface.ToLua.CheckString(L, 4);
			LuaInterface.LuaFunction callback = LuaInterface.ToLua.CheckLuaFunction(L, 5);
			assetManager.Load_v2(loadType, abName, assetName, callback);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Takes only the manager and returns nothing to Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int RefreshShader(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			assetManager.RefreshShader();
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Takes two strings and, unlike the other load calls here, no callback; nothing is returned to
	/// Lua.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int LoadModel2(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			string abName = LuaInterface.ToLua.CheckString(L, 2);
			string name = LuaInterface.ToLua.CheckString(L, 3);
			assetManager.LoadModel2(abName, name);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Takes a scene name and a Lua function; the call itself pushes no result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int AsyncLoadScene(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 3);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)LuaInterface.ToLua.CheckObject(L, 1, typeof(RalraTo.Manager.AssetManager));
			string sceneName = LuaInterface.ToLua.CheckString(L, 2);
			LuaInterface.LuaFunction callback = LuaInterface.ToLua.CheckLuaFunction(L, 3);
			assetManager.AsyncLoadScene(sceneName, callback);
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Uses ToObject rather than CheckObject, so either operand may be any wrapped value; one that
	/// is not a UnityEngine.Object makes the cast throw, which surfaces as a Lua error.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object obj = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object obj2 = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			// This is UnityEngine.Object's overloaded ==, which treats a destroyed object as null,
			// so two destroyed objects compare equal here even if they were different instances.
			bool v = obj == obj2;
			LuaInterface.LuaDLL.lua_pushboolean(L, v);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	/// <summary>
	/// Has no try block; pushes the object's ToString text, or nil when ToObject yields null, and
	/// always returns one value.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L)
	{
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		if (obj != null)
		{
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}

	/// <summary>
	/// The getters use ToObject without a type check. A nil self casts to null, and reading the
	/// member then throws NullReferenceException, which the catch reports.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_curFrameCount(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			int curFrameCount = assetManager.curFrameCount;
			// lua_pushinteger hands the value to Lua as an integer, not a float number.
			LuaInterface.LuaDLL.lua_pushinteger(L, curFrameCount);
			return 1;
		}
		catch (System.Exception ex)
		{
			// When self was nil, the Lua-style index message replaces the exception text.
			// Otherwise the exception's own message is kept, for example the InvalidCastException
			// raised by a self of the wrong type.
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index curFrameCount on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_ratioScale(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			float ratioScale = assetManager.ratioScale;
			// The float is widened to a double on push, so Lua sees the float's rounding, for
			// example 0.1f arriving as slightly more than 0.1.
			LuaInterface.LuaDLL.lua_pushnumber(L, ratioScale);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index ratioScale on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_designRatio(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Vector2 designRatio = assetManager.designRatio;
			// Vector2 is a struct, so Lua receives a copy; changing its fields in Lua leaves the
			// manager untouched until the value is assigned back through set_designRatio.
			LuaInterface.ToLua.Push(L, designRatio);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index designRatio on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__trHud(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Transform _trHud = assetManager._trHud;
			// Pushes the same Transform reference the manager holds, so Lua code that moves or
			// reparents it affects the manager's HUD transform directly.
			LuaInterface.ToLua.Push(L, _trHud);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index _trHud on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_mCanvas(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Canvas mCanvas = assetManager.mCanvas;
			// Read-only from Lua; the Canvas reference is pushed as-is, so its own properties can
			// still be changed from a script.
			LuaInterface.ToLua.Push(L, mCanvas);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index mCanvas on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UIParent(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// The UIParent reference cannot be reassigned from Lua, but the Transform object
			// itself is pushed as-is and can still be modified by scripts.
			UnityEngine.Transform uIParent = assetManager.UIParent;
			LuaInterface.ToLua.Push(L, uIParent);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index UIParent on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UINormalRoot(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// Same read path as UIParent: ToObject, cast, read, push one Transform.
			UnityEngine.Transform uINormalRoot = assetManager.UINormalRoot;
			LuaInterface.ToLua.Push(L, uINormalRoot);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index UINormalRoot on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UILowRoot(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Transform uILowRoot = assetManager.UILowRoot;
			LuaInterface.ToLua.Push(L, uILowRoot);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index UILowRoot on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_SceneRoot(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// Same pattern as the UI root getters, exposing the manager's SceneRoot Transform.
			UnityEngine.Transform sceneRoot = assetManager.SceneRoot;
			LuaInterface.ToLua.Push(L, sceneRoot);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index SceneRoot on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UIPopupRoot(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Transform uIPopupRoot = assetManager.UIPopupRoot;
			LuaInterface.ToLua.Push(L, uIPopupRoot);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index UIPopupRoot on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UIMediumRoot(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Transform uIMediumRoot = assetManager.UIMediumRoot;
			LuaInterface.ToLua.Push(L, uIMediumRoot);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index UIMediumRoot on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get_UITopRoot(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			UnityEngine.Transform uITopRoot = assetManager.UITopRoot;
			// Read-only from Lua, like the other root transforms; the null-self error message
			// names UITopRoot.
			LuaInterface.ToLua.Push(L, uITopRoot);
			return 1;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index UITopRoot on a nil value");
		}
	}

	/// <summary>
	/// Each setter reads the new value from slot 2 and assigns it to the manager. It returns 0
	/// because a Lua field assignment expects no result.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_curFrameCount(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// luaL_checknumber raises a Lua error for a non-numeric value; a fractional value is
			// truncated toward zero, so 59.8 stores 59.
			int curFrameCount = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			assetManager.curFrameCount = curFrameCount;
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index curFrameCount on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_ratioScale(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// The Lua number is a double narrowed to float, so a value like 1.23456789 is stored
			// with float precision.
			float ratioScale = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			assetManager.ratioScale = ratioScale;
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index ratioScale on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set_designRatio(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// Reads slot 2 with ToVector2, where the other setters use luaL_checknumber or
			// CheckUnityObject for their value.
			UnityEngine.Vector2 designRatio = LuaInterface.ToLua.ToVector2(L, 2);
			assetManager.designRatio = designRatio;
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index designRatio on a nil value");
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__trHud(System.IntPtr L)
	{
		object obj = null;
		try
		{
			obj = LuaInterface.ToLua.ToObject(L, 1);
			RalraTo.Manager.AssetManager assetManager = (RalraTo.Manager.AssetManager)obj;
			// CheckUnityObject requires a Transform in slot 2, so a script holding a GameObject
			// has to pass its transform rather than the GameObject itself.
			UnityEngine.Transform _trHud = (UnityEngine.Transform)LuaInterface.ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.Transform));
			assetManager._trHud = _trHud;
			return 0;
		}
		catch (System.Exception ex)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, (obj != null) ? ex.Message : "attempt to index _trHud on a nil value");
		}
	}
}
