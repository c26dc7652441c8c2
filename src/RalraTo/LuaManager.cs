using UnityEngine;
using LuaInterface;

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

        void OnDestroy()
        {
            lua.Dispose();
            lua = null;
        }
    }
}
