/*
 * Exposes the ShakeColor MonoBehaviour to Lua through ToLua: Register binds Lua names to the
 * static callbacks below, which run when Lua scripts call these names. StartShake forwards four
 * checked stack arguments to the static ShakeColor.StartShake. The getter and setter pairs read or
 * write one public field on the ShakeColor instance at stack index 1. Every callback returns the
 * number of values it pushed on the Lua stack. Every callback except Lua_ToString turns a managed
 * exception into a Lua error rather than letting it escape into native code.
 */
using System;
using LuaInterface;
using UnityEngine;

public class ShakeColorWrap
{
	/// <summary>
	/// Builds the Lua class table for ShakeColor, with MonoBehaviour as its base type. Each
	/// RegFunction and RegVar call must sit between BeginClass and EndClass, so they land on this
	/// class table.
	/// </summary>
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(ShakeColor), typeof(MonoBehaviour), null);
		L.RegFunction("StartShake", (LuaCSFunction) StartShake);
		// Maps Lua's __eq metamethod, so Lua's == on two of these objects runs op_Equality rather
		// than comparing references in Lua.
		L.RegFunction("__eq", (LuaCSFunction) op_Equality);
		L.RegFunction("__tostring", (LuaCSFunction) Lua_ToString);
		// Each RegVar pairs a getter and a setter under one field name, so Lua reads and writes of
		// that name go to the matching callbacks below.
		L.RegVar("_damageImage", (LuaCSFunction) get__damageImage, (LuaCSFunction) set__damageImage);
		L.RegVar("damaged", (LuaCSFunction) get_damaged, (LuaCSFunction) set_damaged);
		L.RegVar("_flashSpeed", (LuaCSFunction) get__flashSpeed, (LuaCSFunction) set__flashSpeed);
		L.RegVar("_startColor", (LuaCSFunction) get__startColor, (LuaCSFunction) set__startColor);
		L.RegVar("_endColor", (LuaCSFunction) get__endColor, (LuaCSFunction) set__endColor);
		L.RegVar("_canUpdate", (LuaCSFunction) get__canUpdate, (LuaCSFunction) set__canUpdate);
		L.RegVar("_shakeTimes", (LuaCSFunction) get__shakeTimes, (LuaCSFunction) set__shakeTimes);
		L.RegVar("_onceTime", (LuaCSFunction) get__onceTime, (LuaCSFunction) set__onceTime);
		L.RegVar("_culTime", (LuaCSFunction) get__culTime, (LuaCSFunction) set__culTime);
		L.RegVar("_startIndex", (LuaCSFunction) get__startIndex, (LuaCSFunction) set__startIndex);
		// Closes the class table; registering after this point would not attach to ShakeColor.
		L.EndClass();
	}

	/// <summary>
	/// Needs exactly four arguments: a GameObject, a number, a Color and a number, in that order.
	/// It pushes nothing, so the Lua call returns no values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartShake(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 4);
			// CheckUnityObject checks that argument 1 is a GameObject before the cast is applied.
			GameObject arg0 = (GameObject) ToLua.CheckUnityObject(L, 1, typeof(GameObject));
			float arg1 = (float) LuaDLL.luaL_checknumber(L, 2);
			Color arg2 = ToLua.ToColor(L, 3);
			// The C# cast drops the fraction toward zero, so a Lua value of 2.7 arrives as 2 and
			// -2.7 arrives as -2.
			int arg3 = (int) LuaDLL.luaL_checknumber(L, 4);
			ShakeColor.StartShake(arg0, arg1, arg2, arg3);
			return 0;
		}
		catch (Exception e)
		{
			// Turns any exception thrown above into a Lua error, so a bad argument fails the Lua
			// call instead of crashing the host.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	/// <summary>
	/// Gives Lua-side equality for two values that must both be Unity objects; a value of another
	/// type makes the cast throw, which is reported through the catch.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			UnityEngine.Object arg0 = (UnityEngine.Object) ToLua.ToObject(L, 1);
			UnityEngine.Object arg1 = (UnityEngine.Object) ToLua.ToObject(L, 2);
			// This uses UnityEngine.Object's overloaded ==, so a destroyed object compares equal
			// to null, unlike plain reference equality.
			bool o = arg0 == arg1;
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	/// <summary>
	/// Handles __tostring. It has no try block, so it relies on ToObject and the object's ToString
	/// not throwing.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		object obj = ToLua.ToObject(L, 1);

		if (obj != null)
		{
			LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else
		{
			// A nil or unresolved receiver gives nil rather than a string.
			LuaDLL.lua_pushnil(L);
		}

		return 1;
	}

	/// <summary>
	/// All the getters share one pattern: resolve the receiver at index 1, cast it to ShakeColor,
	/// read one field, push it, and return 1.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__damageImage(IntPtr L)
	{
		// obj is declared outside the try so the catch can tell a nil receiver apart from other
		// failures.
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			UnityEngine.UI.Image ret = arg0._damageImage;
			// The cast to UnityEngine.Object picks the Push overload for Unity objects rather than
			// the generic one.
			ToLua.Push(L, (UnityEngine.Object) ret);
			return 1;
		}
		catch (Exception e)
		{
			// When obj is null, reading the field throws NullReferenceException, and Lua gets a
			// readable nil-index message instead. Otherwise the exception's own message is passed
			// on, for example from a failed cast when index 1 is not a ShakeColor.
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _damageImage on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_damaged(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			bool ret = arg0.damaged;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index damaged on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__flashSpeed(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			float ret = arg0._flashSpeed;
			// The float widens to a Lua number with no loss of precision.
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _flashSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__startColor(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			Color ret = arg0._startColor;
			// The Color struct is pushed as a Lua-side color value, so Lua gets a copy, and
			// changing it in Lua does not change this field.
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _startColor on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__endColor(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			Color ret = arg0._endColor;
			ToLua.Push(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _endColor on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__canUpdate(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			bool ret = arg0._canUpdate;
			LuaDLL.lua_pushboolean(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _canUpdate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__shakeTimes(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			int ret = arg0._shakeTimes;
			// The field is an int, so it is pushed as a Lua integer.
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _shakeTimes on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__onceTime(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			float ret = arg0._onceTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _onceTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__culTime(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			float ret = arg0._culTime;
			LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _culTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get__startIndex(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			int ret = arg0._startIndex;
			LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _startIndex on a nil value" : e.Message);
		}
	}

	/// <summary>
	/// All the setters share one pattern: resolve the receiver, check the new value at index 2,
	/// assign it, and return 0. The receiver is read first, so a nil target is reported as a nil
	/// index even if the value is also bad.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__damageImage(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			// Checks the value at index 2 against the Image type before the cast is applied.
			UnityEngine.UI.Image arg1 = (UnityEngine.UI.Image) ToLua.CheckUnityObject(L, 2, typeof(UnityEngine.UI.Image));
			arg0._damageImage = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _damageImage on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_damaged(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			// luaL_checkboolean requires a real Lua boolean at index 2.
			bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
			arg0.damaged = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index damaged on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__flashSpeed(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			// The Lua number is narrowed from double to float, so very precise values are rounded.
			float arg1 = (float) LuaDLL.luaL_checknumber(L, 2);
			arg0._flashSpeed = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _flashSpeed on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__startColor(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			// The value at index 2 is converted into a Color struct and stored by value.
			Color arg1 = ToLua.ToColor(L, 2);
			arg0._startColor = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _startColor on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__endColor(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			Color arg1 = ToLua.ToColor(L, 2);
			arg0._endColor = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _endColor on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__canUpdate(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			bool arg1 = LuaDLL.luaL_checkboolean(L, 2);
			arg0._canUpdate = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _canUpdate on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__shakeTimes(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			// As in StartShake, the fraction is truncated toward zero: 3.9 becomes 3 and -1.5
			// becomes -1.
			int arg1 = (int) LuaDLL.luaL_checknumber(L, 2);
			arg0._shakeTimes = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _shakeTimes on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__onceTime(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			float arg1 = (float) LuaDLL.luaL_checknumber(L, 2);
			arg0._onceTime = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _onceTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__culTime(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			float arg1 = (float) LuaDLL.luaL_checknumber(L, 2);
			arg0._culTime = arg1;
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _culTime on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set__startIndex(IntPtr L)
	{
		object obj = null;

		try
		{
			obj = ToLua.ToObject(L, 1);
			ShakeColor arg0 = (ShakeColor) obj;
			// Truncated the same way, so an index given as 1.99 from Lua is stored as 1.
			int arg1 = (int) LuaDLL.luaL_checknumber(L, 2);
			arg0._startIndex = arg1;
			return 0;
		}
		catch (Exception e)
		{
			// Same error mapping as the other setters: a nil receiver gives the fixed message, and
			// any other failure passes on the exception text.
			return LuaDLL.toluaL_exception(L, e, obj == null ? "attempt to index _startIndex on a nil value" : e.Message);
		}
	}
}
