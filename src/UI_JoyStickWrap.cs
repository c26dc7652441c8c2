/*
 * Exposes UI_JoyStick components to Lua through ToLua. Register declares the class as a
 * MonoBehaviour subtype and binds equality, string conversion and three properties to static
 * callbacks. Each callback reads its arguments from the Lua stack by index and returns how many
 * values it pushed. Exceptions in the equality and property callbacks become Lua errors.
 */
using System;
using LuaInterface;

public class UI_JoyStickWrap
{
	public UI_JoyStickWrap()
	{
	}

	public static void Register(LuaState L)
	{
		// Each RegFunction and RegVar call must sit between BeginClass and EndClass so that it
		// attaches to the UI_JoyStick class being built.
		L.BeginClass(typeof(UI_JoyStick), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("__eq", new LuaCSFunction(UI_JoyStickWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(UI_JoyStickWrap.Lua_ToString));
		L.RegVar("_movePosNorm", new LuaCSFunction(UI_JoyStickWrap.get__movePosNorm), new LuaCSFunction(UI_JoyStickWrap.set__movePosNorm));
		// movePosNorm and entityManager pass null as setter, so Lua can read but not assign them,
		// unlike _movePosNorm.
		L.RegVar("movePosNorm", new LuaCSFunction(UI_JoyStickWrap.get_movePosNorm), null);
		L.RegVar("entityManager", new LuaCSFunction(UI_JoyStickWrap.get_entityManager), null);
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object left = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object right = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Both sides are typed as UnityEngine.Object, so Unity's overloaded == applies and a
			// destroyed component compares equal to null.
			bool b = left == right;
			LuaDLL.lua_pushboolean(L, b);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, null);
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		// Pushes nil instead of a string when argument 1 converts to null; either way exactly one
		// value is returned.
		object obj = ToLua.ToObject(L, 1);
		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			LuaDLL.lua_pushnil(L);
		}
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__movePosNorm(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UI_JoyStick joyStick = (UI_JoyStick)obj;
			UnityEngine.Vector3 _movePosNorm = joyStick._movePosNorm;
			ToLua.Push(L, _movePosNorm);
			result = 1;
		}
		catch (Exception e)
		{
			// If argument 1 is nil, the member access throws while obj is still null, so the error
			// names the property rather than repeating the exception text.
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index _movePosNorm on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_movePosNorm(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UI_JoyStick joyStick = (UI_JoyStick)obj;
			UnityEngine.Vector3 movePosNorm = joyStick.movePosNorm;
			ToLua.Push(L, movePosNorm);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index movePosNorm on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_entityManager(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UI_JoyStick joyStick = (UI_JoyStick)obj;
			RalraTo.Manager.EntityManager entityManager = joyStick.entityManager;
			ToLua.Push(L, entityManager);
			result = 1;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index entityManager on a nil value");
		}
		return result;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__movePosNorm(IntPtr L)
	{
		object obj = null;
		int result;
		try
		{
			obj = ToLua.ToObject(L, 1);
			UI_JoyStick joyStick = (UI_JoyStick)obj;
			UnityEngine.Vector3 value = ToLua.ToVector3(L, 2);
			joyStick._movePosNorm = value;
			// A setter pushes nothing, so zero values are returned to Lua.
			result = 0;
		}
		catch (Exception e)
		{
			result = LuaDLL.toluaL_exception(L, e, (obj != null) ? e.Message : "attempt to index _movePosNorm on a nil value");
		}
		return result;
	}
}
