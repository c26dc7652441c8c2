using UnityEngine;
using RalraTo.UI;

namespace RalraTo.Manager
{
    /// <summary>
    /// Starts the game once the managers are up: the UI roots, the bundle manifest with the update
    /// panel and the Lua code cache, then Lua's Main. Owns the frame animations and pumps the
    /// per-frame work that nothing else starts (frame animations, pools, UI touch state, bundles
    /// no longer referenced).
    /// </summary>
    public class GameManager : MonoBehaviour
    {
        private FrameAnimation m_FrameAnimation = new FrameAnimation();

        public void FramesActionByData(GameObject imageObj, string abname, string[] sprites)
        {
            FrameAnimation.ActionByData(imageObj, abname, sprites, m_FrameAnimation);
        }

        public void RemoveFrameAction(GameObject imageObj)
        {
            m_FrameAnimation.removeFrame(imageObj);
        }

        void Start()
        {
            AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset).CreateUIRoot();
            AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource).InitABManifestData(OnResourceInited);
        }

        void OnResourceInited()
        {
            AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).StartMain();
        }

        void Update()
        {
            m_FrameAnimation.updateFrameData();
            AssetPool.Instance.OnUpdate();
            UIManager.OnUpdate();
            CountManager.Instance.ClearRemovingAsset();
        }
    }
}
