using UnityEngine;
using RalraTo.Manager;

namespace RalraTo
{
    /// <summary>
    /// Logging, saved settings, Lua calls and object helpers shared by the game.
    /// </summary>
    public class Util
    {
        public static void Log(string str)
        {
            Debug.Log(str);
        }

        public static void LogWarning(string str)
        {
            Debug.LogWarning(str);
        }

        public static void LogError(string str)
        {
            Debug.LogError(str);
        }

        public static int GetInt(string key)
        {
            return PlayerPrefs.GetInt(key);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool HasKey(string key)
        {
            return PlayerPrefs.HasKey(key);
        }

        /// <summary>
        /// Calls the Lua function module.func and returns its results; empty when Lua is not up,
        /// the function does not exist or it returns nothing.
        /// </summary>
        public static object[] CallMethod(string module, string func, params object[] args)
        {
            return CallMethodV2(module + "." + func, args);
        }

        /// <summary>
        /// Calls the Lua function by its dotted name, e.g. "UIManager.CloseAllTips".
        /// </summary>
        public static object[] CallMethodV2(string funcName, params object[] args)
        {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
            object[] results = luaMgr == null ? null : luaMgr.CallFunction(funcName, args);
            return results ?? new object[0];
        }

        public static void ClearLuaMemory()
        {
            LuaManager luaMgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
            if (luaMgr != null)
            {
                luaMgr.LuaGC();
            }
        }

        public static void SetLayerRecursively(GameObject go, int layer)
        {
            go.layer = layer;
            foreach (Transform child in go.transform)
            {
                SetLayerRecursively(child.gameObject, layer);
            }
        }

        /// <summary>
        /// Hides the children of go whose names start with the prefix, for GetGameObject to reuse.
        /// </summary>
        public static void CleanChildObject(GameObject go, string prefix)
        {
            foreach (Transform child in go.transform)
            {
                if (child.name.StartsWith(prefix))
                {
                    child.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// A hidden child of parent named with the prefix, shown again, or else a new copy of the
        /// prefab under parent; either way named the prefix.
        /// </summary>
        public static GameObject GetGameObject(GameObject parent, GameObject prefab, string prefix)
        {
            GameObject go = null;
            foreach (Transform child in parent.transform)
            {
                if (!child.gameObject.activeSelf && child.name.StartsWith(prefix))
                {
                    go = child.gameObject;
                    go.SetActive(true);
                    break;
                }
            }
            if (go == null)
            {
                go = Object.Instantiate(prefab, parent.transform, false);
            }
            go.name = prefix;
            return go;
        }

        /// <summary>
        /// Stops the frame animation on go.
        /// </summary>
        public static void RemoveFrameAction(GameObject go)
        {
            GameManager gameMgr = AppFacade.Instance.GetManager<GameManager>(ManagerName.Game);
            if (gameMgr != null)
            {
                gameMgr.RemoveFrameAction(go);
            }
        }
    }
}
