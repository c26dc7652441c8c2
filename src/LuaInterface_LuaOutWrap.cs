/*
 * Registers LuaOutMetatable with Lua as a class with no base and no members.
 */
using LuaInterface;

public class LuaInterface_LuaOutWrap
{
    public static void Register(LuaState L)
    {
        L.BeginClass(typeof(LuaInterface.LuaOutMetatable), null);
        L.EndClass ();
    }

}
