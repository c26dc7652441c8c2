/*
 * Binds RalraTo.LuaBehaviour to a tolua LuaState, and its names exist in Lua only after Register
 * has run. Register declares the class with View as its base and maps Lua names to the static
 * entry points below. Instance methods read the behaviour at stack index 1, check the GameObject
 * and Lua function arguments, and forward to the C# method of the same name. Static fields are
 * exposed as get/set variables. Three delegate constructors turn a Lua function into a C# delegate
 * that the matching listener setter can take. Most entry points pass exceptions to
 * LuaDLL.toluaL_exception so they do not escape the callback.
 */
using System;
using LuaInterface;
using UnityEngine;

/// <summary>
/// Exposes RalraTo.LuaBehaviour to Lua. Each entry point reads its arguments from the Lua stack,
/// and the int it returns is the number of values it pushed back.
/// </summary>
public class RalraTo_LuaBehaviourWrap
{
	public RalraTo_LuaBehaviourWrap()
	{
	}

	/// <summary>
	/// Everything between BeginClass and EndClass becomes a member of the Lua-side class.
	/// RegFunction entries are callable functions. RegVar entries are fields whose reads and writes
	/// go through the paired getter and setter.
	/// </summary>
	public static void Register(LuaState L)
	{
		// With typeof(View) as the base, lookups of names not registered here fall through to the
		// View class, so inherited members need not be repeated in this list.
		L.BeginClass(typeof(RalraTo.LuaBehaviour), typeof(View), null);
		L.RegFunction("SetScrollValueChangeEvent", new LuaCSFunction(RalraTo_LuaBehaviourWrap.SetScrollValueChangeEvent));
		L.RegFunction("SetInputTextChangeEvent", new LuaCSFunction(RalraTo_LuaBehaviourWrap.SetInputTextChangeEvent));
		L.RegFunction("AddClick", new LuaCSFunction(RalraTo_LuaBehaviourWrap.AddClick));
		L.RegFunction("AddDragListener", new LuaCSFunction(RalraTo_LuaBehaviourWrap.AddDragListener));
		L.RegFunction("AddValueChangeCallBack", new LuaCSFunction(RalraTo_LuaBehaviourWrap.AddValueChangeCallBack));
		L.RegFunction("AddButtonPressed", new LuaCSFunction(RalraTo_LuaBehaviourWrap.AddButtonPressed));
		L.RegFunction("AddSubClick", new LuaCSFunction(RalraTo_LuaBehaviourWrap.AddSubClick));
		L.RegFunction("ClearSubClick", new LuaCSFunction(RalraTo_LuaBehaviourWrap.ClearSubClick));
		L.RegFunction("ClearAllSubClick", new LuaCSFunction(RalraTo_LuaBehaviourWrap.ClearAllSubClick));
		L.RegFunction("ClearClick", new LuaCSFunction(RalraTo_LuaBehaviourWrap.ClearClick));
		// __eq and __tostring are Lua metamethods; they make == and tostring() work on wrapped
		// behaviours from Lua.
		L.RegFunction("__eq", new LuaCSFunction(RalraTo_LuaBehaviourWrap.op_Equality));
		L.RegFunction("__tostring", new LuaCSFunction(RalraTo_LuaBehaviourWrap.Lua_ToString));
		// These six variables are static fields of RalraTo.LuaBehaviour, so a write from Lua
		// changes the one value shared by every behaviour instance.
		L.RegVar("editorListener", new LuaCSFunction(RalraTo_LuaBehaviourWrap.get_editorListener), new LuaCSFunction(RalraTo_LuaBehaviourWrap.set_editorListener));
		L.RegVar("editorValueChangeListener", new LuaCSFunction(RalraTo_LuaBehaviourWrap.get_editorValueChangeListener), new LuaCSFunction(RalraTo_LuaBehaviourWrap.set_editorValueChangeListener));
		L.RegVar("editorDragListener", new LuaCSFunction(RalraTo_LuaBehaviourWrap.get_editorDragListener), new LuaCSFunction(RalraTo_LuaBehaviourWrap.set_editorDragListener));
		L.RegVar("clickTriggerCallBack", new LuaCSFunction(RalraTo_LuaBehaviourWrap.get_clickTriggerCallBack), new LuaCSFunction(RalraTo_LuaBehaviourWrap.set_clickTriggerCallBack));
		L.RegVar("dragTriggerCallBack", new LuaCSFunction(RalraTo_LuaBehaviourWrap.get_dragTriggerCallBack), new LuaCSFunction(RalraTo_LuaBehaviourWrap.set_dragTriggerCallBack));
		L.RegVar("toggleValueChangeCallBack", new LuaCSFunction(RalraTo_LuaBehaviourWrap.get_toggleValueChangeCallBack), new LuaCSFunction(RalraTo_LuaBehaviourWrap.set_toggleValueChangeCallBack));
		// Registered under the delegate type names, these functions take a Lua function and return
		// a C# delegate of that type. For example, the value built by dragCallBack(f) is accepted
		// as is by the editorDragListener setter.
		L.RegFunction("dragCallBack", new LuaCSFunction(RalraTo_LuaBehaviourWrap.RalraTo_LuaBehaviour_dragCallBack));
		L.RegFunction("valueChangeCallBack", new LuaCSFunction(RalraTo_LuaBehaviourWrap.RalraTo_LuaBehaviour_valueChangeCallBack));
		L.RegFunction("funcCall", new LuaCSFunction(RalraTo_LuaBehaviourWrap.RalraTo_LuaBehaviour_funcCall));
		L.EndClass();
	}

	/// <summary>
	/// MonoPInvokeCallback marks the method so that ahead-of-time compiled builds can hand it to
	/// the native Lua runtime as a callback; every entry point below carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetScrollValueChangeEvent(IntPtr L)
	{
		int result2;
		try
		{
			// The count must be exactly three: the behaviour (supplied by a colon call), the
			// GameObject and the Lua function. A call with any other count is rejected before
			// anything is read.
			ToLua.CheckArgsCount(L, 3);
			// Index 1 is the receiver. CheckObject rejects any value that is not a
			// RalraTo.LuaBehaviour.
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			// A missing or wrong-typed GameObject is rejected here, before the behaviour method
			// runs.
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.SetScrollValueChangeEvent(go, luaFunc);
			// Zero tells Lua that nothing was pushed, so the Lua call evaluates to no values.
			result2 = 0;
		}
		catch (Exception e)
		{
			// The exception is passed to toluaL_exception and its return value becomes the result,
			// so the C# exception does not leave this callback.
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	/// <summary>
	/// This binder and the five Add binders after it share the three-argument pattern above and
	/// differ only in the behaviour method they forward to.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetInputTextChangeEvent(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.SetInputTextChangeEvent(go, luaFunc);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddClick(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.AddClick(go, luaFunc);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddDragListener(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.AddDragListener(go, luaFunc);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddValueChangeCallBack(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.AddValueChangeCallBack(go, luaFunc);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddButtonPressed(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.AddButtonPressed(go, luaFunc);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int AddSubClick(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 3);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			LuaFunction luaFunc = ToLua.CheckLuaFunction(L, 3);
			t.AddSubClick(go, luaFunc);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearSubClick(IntPtr L)
	{
		int result2;
		try
		{
			// Only the receiver and the GameObject are expected, and the GameObject is forwarded
			// to ClearSubClick; a third argument makes the count check fail.
			ToLua.CheckArgsCount(L, 2);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			GameObject go = (GameObject)ToLua.CheckUnityObject(L, 2, typeof(GameObject));
			t.ClearSubClick(go);
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearAllSubClick(IntPtr L)
	{
		int result2;
		try
		{
			// Only the receiver is expected here, and the same holds for ClearClick below.
			ToLua.CheckArgsCount(L, 1);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			t.ClearAllSubClick();
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ClearClick(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 1);
			RalraTo.LuaBehaviour t = (RalraTo.LuaBehaviour)ToLua.CheckObject(L, 1, typeof(RalraTo.LuaBehaviour));
			t.ClearClick();
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int op_Equality(IntPtr L)
	{
		int result2;
		try
		{
			ToLua.CheckArgsCount(L, 2);
			// ToObject performs no type check, so any argument is read. A value that is not a
			// UnityEngine.Object makes the cast throw, which the catch reports through
			// toluaL_exception.
			UnityEngine.Object lhs = (UnityEngine.Object)ToLua.ToObject(L, 1);
			UnityEngine.Object rhs = (UnityEngine.Object)ToLua.ToObject(L, 2);
			// Both sides are typed as UnityEngine.Object, so Unity's overloaded == decides. The
			// same object compares equal, and a destroyed object compares equal to nil.
			bool o = lhs == rhs;
			LuaDLL.lua_pushboolean(L, o);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Lua_ToString(IntPtr L)
	{
		// Unlike most entry points this one has no try block. A nil or non-object argument yields
		// nil instead of a string, and one result is always reported.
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

	/// <summary>
	/// The getters check no arguments and have no try block; each pushes the current static field
	/// value and reports one result.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_editorListener(IntPtr L)
	{
		ToLua.Push(L, RalraTo.LuaBehaviour.editorListener);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_editorValueChangeListener(IntPtr L)
	{
		ToLua.Push(L, RalraTo.LuaBehaviour.editorValueChangeListener);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_editorDragListener(IntPtr L)
	{
		ToLua.Push(L, RalraTo.LuaBehaviour.editorDragListener);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_clickTriggerCallBack(IntPtr L)
	{
		ToLua.Push(L, RalraTo.LuaBehaviour.clickTriggerCallBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_dragTriggerCallBack(IntPtr L)
	{
		ToLua.Push(L, RalraTo.LuaBehaviour.dragTriggerCallBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_toggleValueChangeCallBack(IntPtr L)
	{
		ToLua.Push(L, RalraTo.LuaBehaviour.toggleValueChangeCallBack);
		return 1;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_editorListener(IntPtr L)
	{
		int result2;
		try
		{
			RalraTo.LuaBehaviour.funcCall editorListener = null;
			// The assigned value sits at index 2. A Lua function is wrapped into a funcCall
			// delegate through DelegateFactory; any other value must already be a funcCall object,
			// such as one built by the funcCall constructor registered above.
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaTypes.LUA_TFUNCTION)
			{
				editorListener = (RalraTo.LuaBehaviour.funcCall)ToLua.CheckObject(L, 2, typeof(RalraTo.LuaBehaviour.funcCall));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				// The as cast yields null if the factory returns a delegate of another type, and
				// that null is then stored.
				editorListener = (DelegateFactory.CreateDelegate(typeof(RalraTo.LuaBehaviour.funcCall), func) as RalraTo.LuaBehaviour.funcCall);
			}
			// Plain assignment replaces the previous listener rather than combining with it.
			RalraTo.LuaBehaviour.editorListener = editorListener;
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	/// <summary>
	/// Uses the same two-branch conversion as set_editorListener, producing a valueChangeCallBack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_editorValueChangeListener(IntPtr L)
	{
		int result2;
		try
		{
			RalraTo.LuaBehaviour.valueChangeCallBack editorValueChangeListener = null;
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaTypes.LUA_TFUNCTION)
			{
				editorValueChangeListener = (RalraTo.LuaBehaviour.valueChangeCallBack)ToLua.CheckObject(L, 2, typeof(RalraTo.LuaBehaviour.valueChangeCallBack));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				editorValueChangeListener = (DelegateFactory.CreateDelegate(typeof(RalraTo.LuaBehaviour.valueChangeCallBack), func) as RalraTo.LuaBehaviour.valueChangeCallBack);
			}
			RalraTo.LuaBehaviour.editorValueChangeListener = editorValueChangeListener;
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	/// <summary>
	/// Uses the same two-branch conversion as set_editorListener, producing a dragCallBack.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_editorDragListener(IntPtr L)
	{
		int result2;
		try
		{
			RalraTo.LuaBehaviour.dragCallBack editorDragListener = null;
			LuaTypes luaTypes = LuaDLL.lua_type(L, 2);
			if (luaTypes != LuaTypes.LUA_TFUNCTION)
			{
				editorDragListener = (RalraTo.LuaBehaviour.dragCallBack)ToLua.CheckObject(L, 2, typeof(RalraTo.LuaBehaviour.dragCallBack));
			}
			else
			{
				LuaFunction func = ToLua.ToLuaFunction(L, 2);
				editorDragListener = (DelegateFactory.CreateDelegate(typeof(RalraTo.LuaBehaviour.dragCallBack), func) as RalraTo.LuaBehaviour.dragCallBack);
			}
			RalraTo.LuaBehaviour.editorDragListener = editorDragListener;
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_clickTriggerCallBack(IntPtr L)
	{
		int result2;
		try
		{
			// Unlike the editor listener setters, these three store the LuaFunction itself with no
			// delegate wrapping, so they expect a Lua function value rather than a delegate
			// object.
			LuaFunction clickTriggerCallBack = ToLua.CheckLuaFunction(L, 2);
			RalraTo.LuaBehaviour.clickTriggerCallBack = clickTriggerCallBack;
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_dragTriggerCallBack(IntPtr L)
	{
		int result2;
		try
		{
			LuaFunction dragTriggerCallBack = ToLua.CheckLuaFunction(L, 2);
			RalraTo.LuaBehaviour.dragTriggerCallBack = dragTriggerCallBack;
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_toggleValueChangeCallBack(IntPtr L)
	{
		int result2;
		try
		{
			LuaFunction toggleValueChangeCallBack = ToLua.CheckLuaFunction(L, 2);
			RalraTo.LuaBehaviour.toggleValueChangeCallBack = toggleValueChangeCallBack;
			result2 = 0;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int RalraTo_LuaBehaviour_dragCallBack(IntPtr L)
	{
		int result2;
		try
		{
			// The function sits at index 1 because these are called as plain functions, for
			// example LuaBehaviour.dragCallBack(f), with no receiver.
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			Delegate o = DelegateFactory.CreateDelegate(typeof(RalraTo.LuaBehaviour.dragCallBack), func);
			// The delegate is pushed back as the single result, ready to be assigned through the
			// matching setter's non-function branch.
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
	private static int RalraTo_LuaBehaviour_valueChangeCallBack(IntPtr L)
	{
		int result2;
		try
		{
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			// Same as dragCallBack, but the delegate built is a valueChangeCallBack.
			Delegate o = DelegateFactory.CreateDelegate(typeof(RalraTo.LuaBehaviour.valueChangeCallBack), func);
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
	private static int RalraTo_LuaBehaviour_funcCall(IntPtr L)
	{
		int result2;
		try
		{
			LuaFunction func = ToLua.CheckLuaFunction(L, 1);
			// Same as dragCallBack, but the delegate built is a funcCall.
			Delegate o = DelegateFactory.CreateDelegate(typeof(RalraTo.LuaBehaviour.funcCall), func);
			ToLua.Push(L, o);
			result2 = 1;
		}
		catch (Exception e)
		{
			result2 = LuaDLL.toluaL_exception(L, e, null);
		}
		return result2;
	}
}
