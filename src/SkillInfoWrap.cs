/// <summary>
/// Exposes the SkillInfo type to Lua through the LuaInterface binding. Register opens a class entry
/// for SkillInfo with object as its base, then attaches a constructor, a static cache lookup, a
/// string conversion and a getter/setter pair for each of seven fields before closing the entry.
/// Each callback receives the raw Lua state pointer, reads its arguments by stack position (the
/// instance at 1, a new value at 2) and returns how many results it pushed. Getters push one value
/// and return 1, while setters write the field and return 0. Every callback except Lua_ToString
/// turns a .NET exception into a Lua error through toluaL_exception.
/// </summary>
public class SkillInfoWrap
{
	public SkillInfoWrap()
	{
	}

	public static void Register(LuaInterface.LuaState L)
	{
		// BeginClass has to come first so the registrations that follow attach to SkillInfo, until
		// EndClass closes the entry.
		L.BeginClass(typeof(SkillInfo), typeof(object), null);
		L.RegFunction("GetSkillInfoCache", GetSkillInfoCache);
		// Lua code calls the constructor as SkillInfo.New, not under the C# method name.
		L.RegFunction("New", _CreateSkillInfo);
		L.RegFunction("__tostring", Lua_ToString);
		// Each RegVar pairs a Lua-visible field name with its getter and setter, so reading or
		// assigning that key on a SkillInfo instance in Lua runs the matching callback below.
		L.RegVar("_id", get__id, set__id);
		L.RegVar("_iSkillCommandIndex", get__iSkillCommandIndex, set__iSkillCommandIndex);
		L.RegVar("_iSkillCommandSeperateIndex", get__iSkillCommandSeperateIndex, set__iSkillCommandSeperateIndex);
		L.RegVar("_iNextSkillID", get__iNextSkillID, set__iNextSkillID);
		L.RegVar("_strSkillname", get__strSkillname, set__strSkillname);
		L.RegVar("_strAnimationName", get__strAnimationName, set__strAnimationName);
		L.RegVar("_actionSkillData", get__actionSkillData, set__actionSkillData);
		L.EndClass();
	}

	/// <summary>
	/// The attribute marks the method as a native callback, so it can be handed to the Lua runtime
	/// as a LuaCSFunction.
	/// </summary>
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int _CreateSkillInfo(System.IntPtr L)
	{
		try
		{
			// lua_gettop gives the number of arguments on the stack, and only exactly one is
			// accepted, so both New() and New(t, x) fall to the error branch.
			int count = LuaInterface.LuaDLL.lua_gettop(L);

			if (count == 1)
			{
				// CheckLuaTable rejects a first argument that is not a table, and the table is
				// passed whole to the SkillInfo constructor.
				LuaInterface.LuaTable arg0 = LuaInterface.ToLua.CheckLuaTable(L, 1);
				SkillInfo obj = new SkillInfo(arg0);
				LuaInterface.ToLua.PushObject(L, obj);
				// Returning 1 tells Lua that one result, the new instance, is on the stack.
				return 1;
			}
			else
			{
				// The error branch reports the wrong argument count under the Lua name
				// SkillInfo.New.
				return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: SkillInfo.New");
			}
		}
		catch (System.Exception e)
		{
			// Exceptions from the constructor or from the argument checks become a Lua error
			// instead of escaping into native code.
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int GetSkillInfoCache(System.IntPtr L)
	{
		try
		{
			LuaInterface.ToLua.CheckArgsCount(L, 1);
			// The Lua number is cast to int, which truncates toward zero, so an argument of 4.9
			// looks up entry 4.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
			SkillInfo obj = SkillInfo.GetSkillInfoCache(arg0);
			LuaInterface.ToLua.PushObject(L, obj);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L)
	{
		// This callback has no try block, and when ToObject gives null it pushes nil instead of a
		// string.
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

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__id(System.IntPtr L)
	{
		// o is declared outside the try so the catch can tell a missing instance from other
		// failures.
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			// A null o casts to a null SkillInfo, so the failure comes on the field read, and the
			// catch then reports it as indexing a nil value. An object of another type throws here
			// instead, and its own exception message is passed on.
			SkillInfo obj = (SkillInfo)o;
			int ret = obj._id;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _id on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__iSkillCommandIndex(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			int ret = obj._iSkillCommandIndex;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _iSkillCommandIndex on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__iSkillCommandSeperateIndex(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			int ret = obj._iSkillCommandSeperateIndex;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _iSkillCommandSeperateIndex on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__iNextSkillID(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			int ret = obj._iNextSkillID;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _iNextSkillID on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__strSkillname(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			string ret = obj._strSkillname;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _strSkillname on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__strAnimationName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			string ret = obj._strAnimationName;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _strAnimationName on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int get__actionSkillData(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			SkillActionData[] ret = obj._actionSkillData;
			// The array goes through the general Push overload, while the integer and string
			// getters use direct LuaDLL push calls.
			LuaInterface.ToLua.Push(L, ret);
			return 1;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _actionSkillData on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__id(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			// The new value sits at stack position 2, after the instance. luaL_checknumber rejects
			// non-numbers and the cast truncates, so assigning 2.5 stores 2.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj._id = arg0;
			// Returning 0 pushes nothing back to Lua, since an assignment has no result.
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _id on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__iSkillCommandIndex(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj._iSkillCommandIndex = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _iSkillCommandIndex on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__iSkillCommandSeperateIndex(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj._iSkillCommandSeperateIndex = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _iSkillCommandSeperateIndex on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__iNextSkillID(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj._iNextSkillID = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _iNextSkillID on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__strSkillname(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			// CheckString reads the value at position 2 as a string before it is stored in the
			// field.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj._strSkillname = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _strSkillname on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__strAnimationName(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj._strAnimationName = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _strAnimationName on a nil value" : e.Message);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int set__actionSkillData(System.IntPtr L)
	{
		object o = null;

		try
		{
			o = LuaInterface.ToLua.ToObject(L, 1);
			SkillInfo obj = (SkillInfo)o;
			// CheckObjectArray converts the Lua value at position 2 into a SkillActionData array,
			// which then replaces the field's current array reference.
			SkillActionData[] arg0 = LuaInterface.ToLua.CheckObjectArray<SkillActionData>(L, 2);
			obj._actionSkillData = arg0;
			return 0;
		}
		catch (System.Exception e)
		{
			// As in the other setters, a missing instance is reported as indexing a nil value, and
			// any other failure keeps its exception message.
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index _actionSkillData on a nil value" : e.Message);
		}
	}
}
