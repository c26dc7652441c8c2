/// <summary>
/// Exposes CameraShakeData to Lua by registering a class table with a constructor, a tostring
/// metamethod and four read/write fields, type, magintude, duration and method. Register must run
/// against a LuaState before scripts can use the class, and its BeginClass and EndClass calls
/// bracket every registration. Each callback reads its arguments from the Lua stack, with the
/// target object at slot 1 for field access. It returns how many values it pushed: 1 for the
/// constructor, tostring and getters, and 0 for setters. Any managed exception becomes a Lua error
/// through toluaL_exception instead of crossing back into native code.
/// </summary>
public class CameraShakeDataWrap {
    public CameraShakeDataWrap() {
    }
	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(CameraShakeData), typeof(System.Object), null);
		L.RegFunction("New", _CreateCameraShakeData);
		L.RegFunction("__tostring", Lua_ToString);
		L.RegVar("type", get_type, set_type);
		L.RegVar("magintude", get_magintude, set_magintude);
		L.RegVar("duration", get_duration, set_duration);
		L.RegVar("method", get_method, set_method);
		L.EndClass();
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int _CreateCameraShakeData(System.IntPtr L) {
		try {
			int count = LuaInterface.LuaDLL.lua_gettop(L);
			// Only the four-argument form is accepted, so any other count, including zero, raises
			// the invalid-arguments error.
			if (count == 4) {
				// The cast to int truncates toward zero, so a Lua value of 2.7 becomes 2 and -1.5
				// becomes -1. The fourth argument is converted the same way.
				int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 1);
				System.String arg1 = LuaInterface.ToLua.CheckString(L, 2);
				float arg2 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 3);
				int arg3 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 4);
				CameraShakeData obj = new CameraShakeData(arg0, arg1, arg2, arg3);
				LuaInterface.ToLua.PushObject(L, obj);
				return 1;
			}
			return LuaInterface.LuaDLL.luaL_throw(L, "invalid arguments to ctor method: CameraShakeData.New");
		}
		catch (System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, null);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int Lua_ToString(System.IntPtr L) {
		// If slot 1 resolves to no object, the result is nil rather than an error.
		object obj = LuaInterface.ToLua.ToObject(L, 1);
		if (obj != null) {
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		}
		else {
			LuaInterface.LuaDLL.lua_pushnil(L);
		}
		return 1;
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_type(System.IntPtr L) {
		object o = null;
		try {
			// If ToObject yields null, o stays null and the cast passes null through. Reading
			// obj.type then throws, and the catch reports the nil-index message. Any other
			// failure, such as a wrong type at slot 1, reports the exception's own message.
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			int ret = obj.type;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index type on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_magintude(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			string ret = obj.magintude;
			LuaInterface.LuaDLL.lua_pushstring(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index magintude on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_duration(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			float ret = obj.duration;
			// The float is pushed as a Lua number, so a script reads it back as a double.
			LuaInterface.LuaDLL.lua_pushnumber(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index duration on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int get_method(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			int ret = obj.method;
			LuaInterface.LuaDLL.lua_pushinteger(L, ret);
			return 1;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index method on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_type(System.IntPtr L) {
		object o = null;
		try {
			// The object is fetched first so that the catch can tell a nil target from a bad value
			// at slot 2.
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			// The value is read and converted before the assignment, so a rejected argument leaves
			// the field unchanged. Conversion truncates, as in the constructor.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.type = arg0;
			// Setters push nothing, so zero results go back to Lua.
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index type on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_magintude(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			// Slot 2 is checked as a string before the field is overwritten.
			string arg0 = LuaInterface.ToLua.CheckString(L, 2);
			obj.magintude = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index magintude on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_duration(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			// The Lua double is narrowed to float, so precision beyond float range is lost.
			float arg0 = (float)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.duration = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index duration on a nil value" : e.Message);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	static int set_method(System.IntPtr L) {
		object o = null;
		try {
			o = LuaInterface.ToLua.ToObject(L, 1);
			CameraShakeData obj = (CameraShakeData)o;
			// A fractional value is truncated, so 3.9 is stored as 3.
			int arg0 = (int)LuaInterface.LuaDLL.luaL_checknumber(L, 2);
			obj.method = arg0;
			return 0;
		}
		catch(System.Exception e) {
			return LuaInterface.LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index method on a nil value" : e.Message);
		}
	}
}
