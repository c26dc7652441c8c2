/*
 * Holds one pending prefab request. For model requests it spawns the instance from AssetPool by
 * asset name, resets its transform, physics and layer, and hands it to a Lua callback.
 */
using UnityEngine;
using RalraTo.Manager;
using LuaInterface;

namespace RalraTo.Manager
{
    public class PrefabInfo
    {
        public AssetBundle m_assetBundle;
        public string m_assetName;
        public string m_assetKey;
        public LuaFunction m_callback;
        public assetType type;
        public PrefabInfo(AssetBundle ab, string assets, string assetKey, LuaFunction callback, assetType type)
        {
            this.m_assetBundle = ab;
            this.m_assetName = assets;
            this.m_assetKey = assetKey;
            this.m_callback = callback;
            this.type = type;
        }
        /// <summary>
        /// Does nothing for types other than assetType.model. When the spawn fails, the error is
        /// logged and the callback is never invoked.
        /// </summary>
        public void Load()
        {
            if (type == assetType.model)
            {
                GameObject model = AssetPool.Instance.Spawn(m_assetName);
                if (null == model)
                {

                    Debug.LogError("加载资源失败 m_assetName=" + m_assetName);
                    return;
                }
                model.name = m_assetName;
                // Resets scale and local position so the instance starts at its parent's origin at
                // unit size; gravity is then turned on for any Rigidbody.
                model.transform.localScale = Vector3.one;
                model.transform.localPosition = Vector3.zero;
                if (model.GetComponent<Rigidbody>())
                {
                    model.GetComponent<Rigidbody>().useGravity = true;
                }
                // Applies the "Entity" layer to the object and all its children.
                Util.SetLayerRecursively(model, LayerMask.NameToLayer("Entity"));
                if (m_callback != null)
                {
                    m_callback.Call(model);
                    // The callback is disposed and cleared after its single call, so a repeated
                    // Load spawns another instance but notifies Lua only once.
                    m_callback.Dispose();
                    m_callback = null;
                }

            }
        }
    }
}
