/// <summary>
/// Exposes the View class to Lua: Register declares View as a Lua class under MonoBehaviour and
/// binds three static callbacks, each reading its arguments from the Lua stack by index and
/// returning how many results it pushed. OnMessage and equality turn C# exceptions into Lua errors
/// through toluaL_exception.
/// </summary>
public class ViewWrap {
	public ViewWrap() {
	}

	public static void Register(LuaInterface.LuaState L) {
		L.BeginClass(typeof(View), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("OnMessage", new LuaInterface.LuaCSFunction(OnMessage));
		L.RegFunction("__eq", new LuaInterface.LuaCSFunction(op_Equality));
		L.RegFunction("__tostring", new LuaInterface.LuaCSFunction(Lua_ToString));
		L.EndClass();
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int OnMessage(System.IntPtr L) {
		try {
			// Expects the view at stack index 1 and the message at index 2; returns 0 because
			// nothing is pushed.
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			View view = (View)LuaInterface.ToLua.CheckObject(L, 1, typeof(View));
			Message message = (Message)LuaInterface.ToLua.CheckObject(L, 2, typeof(Message));
			view.OnMessage(message);
			return 0;
		} catch (System.Exception ex) {
			return LuaInterface.LuaDLL.toluaL_exception(L, ex, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int op_Equality(System.IntPtr L) {
		try {
			LuaInterface.ToLua.CheckArgsCount(L, 2);
			// The casts throw for non-Object values, which the catch reports to Lua; == uses
			// UnityEngine.Object's operator.
			UnityEngine.Object left = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 1);
			UnityEngine.Object right = (UnityEngine.Object)LuaInterface.ToLua.ToObject(L, 2);
			bool equal = (left == right);
			LuaInterface.LuaDLL.lua_pushboolean(L, equal);
			return 1;
		} catch (System.Exception exception) {
			return LuaInterface.LuaDLL.toluaL_exception(L, exception, null);
		}
	}

	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	private static int Lua_ToString(System.IntPtr L) {
		// No try block here; a null object yields nil, so one result is always pushed.
		object obj = LuaInterface.ToLua.ToObject(L, 1);

		if (obj != null) {
			LuaInterface.LuaDLL.lua_pushstring(L, obj.ToString());
		} else {
			LuaInterface.LuaDLL.lua_pushnil(L);
		}

		return 1;
	}
}
