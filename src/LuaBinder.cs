/*
 * Registers the wrap classes into nested Lua modules; each BeginModule opens a table inside the
 * current one and EndModule returns to its parent, so opens and closes must stay paired in reverse
 * order.
 */
using LuaInterface;

/// <summary>
/// Registers every Lua binding of the build with the Lua state, each in the module of its
/// class's namespace.
/// </summary>
public static class LuaBinder
{
    public static void Bind(LuaState L)
    {
        // null is the global module: the wraps before RalraTo opens land at top level.
        L.BeginModule(null);
        AccountTypeWrap.Register(L);
        CameraShakeDataWrap.Register(L);
        SkillInfoWrap.Register(L);
        ViewWrap.Register(L);
        ShakeColorWrap.Register(L);
        UI_JoyStickWrap.Register(L);
        L.BeginModule("RalraTo");
        RalraTo_AppConstWrap.Register(L);
        RalraTo_ByteBufferWrap.Register(L);
        RalraTo_LuaBehaviourWrap.Register(L);
        RalraTo_LuaHelperWrap.Register(L);
        L.BeginModule("Manager");
        RalraTo_Manager_AssetManagerWrap.Register(L);
        RalraTo_Manager_NetworkManagerWrap.Register(L);
        RalraTo_Manager_ResourceManagerWrap.Register(L);
        L.EndModule();
        L.BeginModule("Tool");
        RalraTo_Tool_VoiceWrap.Register(L);
        L.EndModule();
        // Closes RalraTo; System and LuaInterface then open beside it in the global module.
        L.EndModule();
        L.BeginModule("System");
        L.BeginModule("Collections");
        System_Collections_IEnumeratorWrap.Register(L);
        L.EndModule();
        L.EndModule();
        L.BeginModule("LuaInterface");
        LuaInterface_EventObjectWrap.Register(L);
        LuaInterface_LuaOutWrap.Register(L);
        L.EndModule();
        L.EndModule();
    }
}
