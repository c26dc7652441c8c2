/*
 * Binds five static Voice functions into Lua, with System.Object as the base type. Because they
 * are called with a dot, no instance sits in slot 1, so arguments start there, and
 * CancelVoiceRecord and StopPlaying accept none at all. Each callback checks the exact count,
 * passes strings and Lua functions straight to Voice, pushes nothing and returns 0; an exception
 * becomes a Lua error raised after the callback returns.
 */
using System;
using LuaInterface;
using RalraTo.Tool;

/// <summary>
/// Exposes RalraTo.Tool.Voice's voice chat functions to Lua as RalraTo.Tool.Voice, called with a
/// dot. Results reach Lua later through the function passed in.
/// </summary>
public class RalraTo_Tool_VoiceWrap
{
	public static void Register(LuaState L)
	{
		L.BeginClass(typeof(Voice), typeof(System.Object), null);
		L.RegFunction("StartVoiceRecord", new LuaCSFunction(RalraTo_Tool_VoiceWrap.StartVoiceRecord));
		L.RegFunction("CancelVoiceRecord", new LuaCSFunction(RalraTo_Tool_VoiceWrap.CancelVoiceRecord));
		L.RegFunction("FinishVoiceRecord", new LuaCSFunction(RalraTo_Tool_VoiceWrap.FinishVoiceRecord));
		L.RegFunction("StopPlaying", new LuaCSFunction(RalraTo_Tool_VoiceWrap.StopPlaying));
		L.RegFunction("PlayVoiceRecord", new LuaCSFunction(RalraTo_Tool_VoiceWrap.PlayVoiceRecord));
		L.EndClass();
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StartVoiceRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			Voice.StartVoiceRecord(ToLua.CheckString(L, 1));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int CancelVoiceRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Voice.CancelVoiceRecord();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int FinishVoiceRecord(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			// The Lua function arrives as a LuaFunction handle kept in the registry until
			// disposed, so Voice can call it after this callback returns.
			Voice.FinishVoiceRecord(ToLua.CheckLuaFunction(L, 1));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int StopPlaying(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 0);
			Voice.StopPlaying();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int PlayVoiceRecord(IntPtr L)
	{
		try
		{
			// Takes two arguments, a string first and then the function; a value of the wrong type
			// throws from the Check calls.
			ToLua.CheckArgsCount(L, 2);
			Voice.PlayVoiceRecord(ToLua.CheckString(L, 1), ToLua.CheckLuaFunction(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}
}
