/*
 * Binds five NetworkManager methods into Lua: Register declares the class with MonoBehaviour as
 * its base and maps each Lua name to a static callback. Each callback checks the exact argument
 * count, takes the manager from slot 1, calls the method and returns how many values it pushed:
 * one boolean for SendMessage and Close, none otherwise.
 */
using System;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;

/// <summary>
/// Exposes the game socket of RalraTo.Manager.NetworkManager to Lua, called with a colon on the
/// manager that LuaHelper.GetNetManager hands out. Socket events come back through
/// Network.OnSocket.
/// </summary>
public class RalraTo_Manager_NetworkManagerWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(NetworkManager), typeof(UnityEngine.MonoBehaviour), null);
		L.RegFunction("SendConnect", new LuaCSFunction(RalraTo_Manager_NetworkManagerWrap.SendConnect));
		L.RegFunction("SendConnectPlayerServer", new LuaCSFunction(RalraTo_Manager_NetworkManagerWrap.SendConnectPlayerServer));
		L.RegFunction("SendMessage", new LuaCSFunction(RalraTo_Manager_NetworkManagerWrap.SendMessage));
		L.RegFunction("SetAESKey", new LuaCSFunction(RalraTo_Manager_NetworkManagerWrap.SetAESKey));
		L.RegFunction("Close", new LuaCSFunction(RalraTo_Manager_NetworkManagerWrap.Close));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendConnect(IntPtr L)
	{
		try
		{
			// The one argument is the manager itself, which the colon call passes first; any extra
			// argument throws.
			ToLua.CheckArgsCount(L, 1);
			ToLua.CheckObject<NetworkManager>(L, 1).SendConnect();
			return 0;
		}
		catch (Exception e)
		{
			// Returns what toluaL_exception gives after pushing the message, so the error is
			// raised in Lua only once this callback is back.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendConnectPlayerServer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ToLua.CheckObject<NetworkManager>(L, 1).SendConnectPlayerServer();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SendMessage(IntPtr L)
	{
		try
		{
			// Slot 2 must hold a ByteBuffer object; the boolean pushed next is the call's result
			// in Lua.
			ToLua.CheckArgsCount(L, 2);
			NetworkManager obj = ToLua.CheckObject<NetworkManager>(L, 1);
			bool o = obj.SendMessage(ToLua.CheckObject<ByteBuffer>(L, 2));
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int SetAESKey(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ToLua.CheckObject<NetworkManager>(L, 1).SetAESKey(ToLua.CheckByteBuffer(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Close(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			bool o = ToLua.CheckObject<NetworkManager>(L, 1).Close();
			LuaDLL.lua_pushboolean(L, o);
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
