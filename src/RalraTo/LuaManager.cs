using UnityEngine;
using LuaInterface;
using RalraTo.Manager;
using RalraTo.UI;

namespace RalraTo
{
    /// <summary>
    /// Owns the Lua state with every binding registered.
    /// </summary>
    public class LuaManager : MonoBehaviour
    {
        public LuaState lua;

        void Awake()
        {
            lua = new LuaState();
            lua.Start();
            LuaBinder.Bind(lua);
            lua.Loader = LoadCode;
        }

        /// <summary>
        /// Lua files come from ResourceManager's code cache, keyed by the lower-case entry path in
        /// the luadata/luacode bundles: "Main.lua" is main.lua, require "Common.define" is
        /// common/define.lua.
        /// </summary>
        byte[] LoadCode(string name)
        {
            return AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource).getLuaCode(name.ToLower());
        }

        /// <summary>
        /// Runs the entry script Main.lua and its Main(), when the code cache holds it; then the
        /// interface messages kept for Lua reach it, and the update panel closes.
        /// </summary>
        public void StartMain()
        {
            LuaBehaviour.initialize = true;
            if (LoadCode("Main.lua") == null)
            {
                Debug.Log("No Main.lua in the Lua code bundles.");
                return;
            }
            lua.DoFile("Main.lua");
            CallFunction("Main");
            AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface).OnLuaStarted();
            UIManager.Close<UIUpdating>();
        }

        /// <summary>
        /// Calls a Lua function by its dotted name; null when it does not exist.
        /// </summary>
        public object[] CallFunction(string funcName, params object[] args)
        {
            LuaFunction func = lua.GetFunction(funcName);
            if (func == null)
            {
                return null;
            }
            return func.Call(args);
        }

        public void LuaGC()
        {
            lua.LuaGC(LuaGCOptions.LUA_GCCOLLECT);
        }

        /// <summary>
        /// Once a second the Lua memory in KB goes to ShowLuaInfo, with the last reading kept as
        /// its previous one.
        /// </summary>
        void Update()
        {
            if (Time.frameCount % AppConst.GameFrameRate == 0)
            {
                ShowLuaInfo.PreMemroysCount = ShowLuaInfo.LuaMemroysCount;
                ShowLuaInfo.LuaMemroysCount = lua.LuaGC(LuaGCOptions.LUA_GCCOUNT) + lua.LuaGC(LuaGCOptions.LUA_GCCOUNTB) / 1024.0;
            }
        }

        void OnDestroy()
        {
            lua.Dispose();
            lua = null;
        }
    }
}
