/*
 * Binds ByteBuffer's constructor, its methods and its iServerDataLength field into a tolua class
 * table that Register fills. Most wrappers follow one pattern: check the argument count, take the
 * buffer from stack slot 1 (a colon call puts the receiver there), and convert further arguments
 * by cast. They then call the method, push any result, and return how many values were pushed.
 * Every wrapper catches exceptions and turns them into Lua errors, so none crosses into native
 * Lua. The field accessors skip the count check and report a nil receiver with their own message.
 */
using System;
using LuaInterface;
using RalraTo;

/// <summary>
/// Exposes RalraTo.ByteBuffer to Lua: ByteBuffer.New() for a message to write, ByteBuffer.New(bytes)
/// to read one, and its methods called with a colon. Bytes travel as Lua strings (a table of
/// numbers is taken too); ReadBuffer gives the body as a string, ToBytes and ReadBytes as tables.
/// </summary>
public class RalraTo_ByteBufferWrap
{
	/// <summary>
	/// Lua sees exactly the names registered here. Every RegFunction and RegVar has to sit between
	/// BeginClass and EndClass to land in the ByteBuffer table.
	/// </summary>
	public static void Register(LuaState L)
	{
		// ByteBuffer is registered with System.Object as its base type.
		L.BeginClass(typeof(ByteBuffer), typeof(System.Object), null);
		L.RegFunction("New", new LuaCSFunction(RalraTo_ByteBufferWrap._CreateByteBuffer));
		L.RegFunction("ReInit", new LuaCSFunction(RalraTo_ByteBufferWrap.ReInit));
		L.RegFunction("Close", new LuaCSFunction(RalraTo_ByteBufferWrap.Close));
		L.RegFunction("WriteByte", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteByte));
		L.RegFunction("WriteInt", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteInt));
		L.RegFunction("WriteShort", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteShort));
		L.RegFunction("WriteLong", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteLong));
		L.RegFunction("WriteFloat", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteFloat));
		L.RegFunction("WriteDouble", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteDouble));
		L.RegFunction("WriteString", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteString));
		L.RegFunction("WriteBytes", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteBytes));
		L.RegFunction("WriteBuffer", new LuaCSFunction(RalraTo_ByteBufferWrap.WriteBuffer));
		L.RegFunction("ReadByte", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadByte));
		L.RegFunction("ReadInt", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadInt));
		L.RegFunction("ReadShort", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadShort));
		L.RegFunction("ReadLong", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadLong));
		L.RegFunction("ReadFloat", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadFloat));
		L.RegFunction("ReadDouble", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadDouble));
		L.RegFunction("ReadString", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadString));
		L.RegFunction("ReadBytes", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadBytes));
		L.RegFunction("ReadBuffer", new LuaCSFunction(RalraTo_ByteBufferWrap.ReadBuffer));
		L.RegFunction("ToBytes", new LuaCSFunction(RalraTo_ByteBufferWrap.ToBytes));
		L.RegFunction("Flush", new LuaCSFunction(RalraTo_ByteBufferWrap.Flush));
		// Reading iServerDataLength in Lua calls the getter, and assigning to it calls the setter.
		L.RegVar("iServerDataLength", new LuaCSFunction(RalraTo_ByteBufferWrap.get_iServerDataLength), new LuaCSFunction(RalraTo_ByteBufferWrap.set_iServerDataLength));
		L.EndClass();
	}

	/// <summary>
	/// The attribute lets native Lua call this static method on ahead-of-time platforms such as
	/// IL2CPP; every wrapper here carries it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int _CreateByteBuffer(IntPtr L)
	{
		try
		{
			int count = LuaDLL.lua_gettop(L);
			// The argument count picks the constructor: none gives an empty buffer for writing,
			// and one gives a buffer over the passed bytes.
			if (count == 0)
			{
				ToLua.PushObject(L, new ByteBuffer());
				return 1;
			}
			if (count == 1)
			{
				ToLua.PushObject(L, new ByteBuffer(ToLua.CheckByteBuffer(L, 1)));
				return 1;
			}
			// Two or more arguments raise a Lua error with this message.
			return LuaDLL.luaL_throw(L, "invalid arguments to ctor method: RalraTo.ByteBuffer.New");
		}
		catch (Exception e)
		{
			// A C# exception thrown below becomes a Lua error here instead of unwinding into
			// native code.
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReInit(IntPtr L)
	{
		try
		{
			// Called as buffer:ReInit(), so the buffer is the only argument and no other count
			// passes.
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			obj.ReInit();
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
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			obj.Close();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteByte(IntPtr L)
	{
		try
		{
			// Two arguments: the buffer in slot 1 and the value in slot 2.
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The Lua number is cast, so any fraction is cut off: 3.9 is written as 3.
			obj.WriteByte((byte)LuaDLL.luaL_checknumber(L, 2));
			// Returning 0 tells Lua this call gives back no values.
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The cast truncates toward zero: -2.7 is written as -2.
			obj.WriteInt((int)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The value is cast to an unsigned 16-bit number before writing.
			obj.WriteShort((ushort)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteLong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// This is the only write that reads its argument with tolua_checkint64 rather than
			// casting luaL_checknumber.
			obj.WriteLong(LuaDLL.tolua_checkint64(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteFloat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The double is narrowed to float, so 0.1 is written as the nearest float to it.
			obj.WriteFloat((float)LuaDLL.luaL_checknumber(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteDouble(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// No cast is needed here; the Lua number goes in as a double.
			obj.WriteDouble(LuaDLL.luaL_checknumber(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			obj.WriteString(ToLua.CheckString(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteBytes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The bytes taken from slot 2 are written to the buffer.
			obj.WriteBytes(ToLua.CheckByteBuffer(L, 2));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int WriteBuffer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 2);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The same Lua argument as WriteBytes, but ByteBuffer.WriteBuffer takes a
			// LuaByteBuffer, so the bytes are wrapped first.
			obj.WriteBuffer(new LuaByteBuffer(ToLua.CheckByteBuffer(L, 2)));
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadByte(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushinteger(L, obj.ReadByte());
			// Returning 1 tells Lua that one value, the one just pushed, is the result.
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadInt(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushinteger(L, obj.ReadInt());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadShort(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushinteger(L, obj.ReadShort());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadLong(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushinteger(L, obj.ReadLong());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadFloat(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The float read widens to a Lua number.
			LuaDLL.lua_pushnumber(L, obj.ReadFloat());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadDouble(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushnumber(L, obj.ReadDouble());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadString(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			LuaDLL.lua_pushstring(L, obj.ReadString());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadBytes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// ToLua.Push picks the Lua form from the array's type.
			ToLua.Push(L, obj.ReadBytes());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ReadBuffer(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// The body goes back through ToLua.Push in whatever form its return type gets.
			ToLua.Push(L, obj.ReadBuffer());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int ToBytes(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			ToLua.Push(L, obj.ToBytes());
			return 1;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int Flush(IntPtr L)
	{
		try
		{
			ToLua.CheckArgsCount(L, 1);
			ByteBuffer obj = ToLua.CheckObject<ByteBuffer>(L, 1);
			// Takes no value besides the buffer and returns nothing to Lua.
			obj.Flush();
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, null);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int get_iServerDataLength(IntPtr L)
	{
		// Declared before the try so the catch can tell a nil receiver from any other failure.
		object o = null;
		try
		{
			o = ToLua.ToObject(L, 1);
			// A receiver that is not a ByteBuffer fails this cast, and the catch then reports the
			// exception's own message.
			LuaDLL.lua_pushinteger(L, ((ByteBuffer)o).iServerDataLength);
			return 1;
		}
		catch (Exception e)
		{
			// Mirrors Lua's wording for indexing nil when slot 1 held no object.
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index iServerDataLength on a nil value" : e.Message);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	private static int set_iServerDataLength(IntPtr L)
	{
		object o = null;
		try
		{
			// Slot 2 is the assigned value; the cast to int truncates it, so 5.8 stores 5.
			o = ToLua.ToObject(L, 1);
			((ByteBuffer)o).iServerDataLength = (int)LuaDLL.luaL_checknumber(L, 2);
			return 0;
		}
		catch (Exception e)
		{
			return LuaDLL.toluaL_exception(L, e, o == null ? "attempt to index iServerDataLength on a nil value" : e.Message);
		}
	}
}
