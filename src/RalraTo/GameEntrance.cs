/*
 * Boots the game once per app run: the first GameEntrance survives scene loads, applies mobile
 * display settings, builds paths, registers the managers with AppFacade and applies saved
 * settings, while any later copy destroys itself.
 */
using UnityEngine;
using RalraTo.Manager;

namespace RalraTo
{
    public class GameEntrance : MonoBehaviour
    {
        void Start()
        {
            // _instance is set only after start-up finishes, so a second GameEntrance whose Start
            // runs later finds it set and is destroyed.
            if (_instance == null)
            {
                DontDestroyOnLoad(gameObject);       //防止销毁自己
                if (Application.isMobilePlatform)
                {
                    MobileResulutionSetting();
                }
                // Runs after MobileResulutionSetting, so the final target is GameFrameRate (30),
                // not the 60 set there.
                Application.targetFrameRate = AppConst.GameFrameRate;
                GameStartBegin();
                _instance = this;
            }
            else
            {
                Destroy(gameObject);
            }
        }
        
        private static GameEntrance _instance=null;

        void GameStartBegin()
        {
            // Paths are built before any manager is added, since the path properties return null
            // until InitPath runs.
            AppConst.InitPath();
            AppFacade.Instance.AddManager<LuaManager>(ManagerName.Lua);
            AppFacade.Instance.AddManager<HttpManager>(ManagerName.Http);
            AppFacade.Instance.AddManager<MusicManager>(ManagerName.Music);
            AppFacade.Instance.AddManager<TimerManager>(ManagerName.Timer);
            AppFacade.Instance.AddManager<NetworkManager>(ManagerName.Network);
            AppFacade.Instance.AddManager<ResourceManager>(ManagerName.Resource);
            AppFacade.Instance.AddManager<ThreadManager>(ManagerName.Thread);
            AppFacade.Instance.AddManager<AssetManager>(ManagerName.Asset);
            AppFacade.Instance.AddManager<EntityManager>(ManagerName.Entity);
            AppFacade.Instance.AddManager<InterfaceManager>(ManagerName.Interface);
            AppFacade.Instance.AddManager<GameManager>(ManagerName.Game);

            //加载设置
            FrameManager.Instance.AutoRender = Util.GetInt("SETTING_AUTO_RENDER", 1) == 1;
            AppConst.Bloom = Util.GetInt("SETTING_BLOOM", 0);//0为默认渲染，1为关闭
            AppConst.IsBlockOtherPlayerEffect = Util.GetInt("SettingInterfereOtherSkillEffect", 0) == 1;
            // The InterfaceManager receives true only when the stored Bloom value is 1.
            AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface).OnMessage(new Message(InterfaceMessageName.SET_BLOOM, AppConst.Bloom == 1));
        }
        void MobileResulutionSetting()
        {
            Debug.Log("Resolution: width"+Screen.currentResolution.width+" height"+Screen.currentResolution.height);
            // Stores the device's native resolution, replacing the 1136x852 defaults in AppConst.
            AppConst.OriginScreenHeight = Screen.currentResolution.height;
            AppConst.OriginScreenWidth = Screen.currentResolution.width;

            // Keeps the screen from dimming or sleeping while the game runs.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            Application.targetFrameRate = 60;
        }
    }
}
