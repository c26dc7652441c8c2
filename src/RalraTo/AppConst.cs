/*
 * Holds the game's global settings: compile-time switches and names, mutable static state such as
 * user, role, server and URL values, and the local storage paths. InitPath must run before the
 * path properties are read, because their backing fields stay null until then; GameEntrance calls
 * it first during start-up. Other static fields hold display and play options that GameEntrance
 * loads from saved settings or overwrites with the device resolution. GetAppInfoByKey turns a key
 * string into a device or app detail, returning an empty string for keys it does not know.
 */
using UnityEngine;
using RalraTo.Manager;
using RalraTo.SDK;

namespace RalraTo
{
    public class AppConst
    {
        public const bool AutoWrapMode = true;

        /// <summary>
        /// 网络检查间隔（以秒为单位）
        /// </summary>
        public const int TimerInterval = 1;
        public const int GameFrameRate = 30;                    //游戏帧频
        public const bool UsePbc = true;                        //是否使用PBC编码
        public const bool UseLpeg = true;                       //是否使用lpeg
        public const bool UsePbLua = true;                      //是否使用lpeg
        public const bool UseCJson = true;                      //是否使用CJson
        public const string AppName = "sidamingbu";             //应用程序名称
        public const string ExtName = ".ab";                    //素材扩展名
        public const string AssetDirname = "ab";                //素材目录
        public const string LuaDirName = "lua";                 //Lua文件目录

        public const string VERSION_FILE_NAME="game_version.txt";       //更新下来的版本更新记录文件
        public const string GAME_VERSION="GAME_VERSION";                //本地解析需要

        /// <summary>
        /// Filled in by InitPath with a yayavoice folder under persistentDataPath; empty until
        /// then.
        /// </summary>
        public static string YAYA_RESOURCE_PATH = string.Empty;

        /// <summary>
        /// IDs start as the string "0" and names as empty; this class never assigns them later, so
        /// other code has to set them.
        /// </summary>
        public static string UserId = "0";                              //用户ID
        public static string RoleId = "0";                              //玩家ID
        public static string RoleName = string.Empty;                   //角色名称
        public static string ServerId = "0";                            //服务器ID
        public static string ServerName = string.Empty;                 //服务器名字
        public static string ZoneId = "0";                              //区域ID
        public static string ZoneName = string.Empty;                   //区名字
        public static int SocketPort = 0;                               //Socket服务器端口
        public static string SocketAddress = string.Empty;              //Socket服务器地址
        public static string ServerListUrl = string.Empty;              //服务器列表地址
        public static string NoticeUrl = string.Empty;                  //获取公告的URL
        /// <summary>
        /// The ?? fallback applies only when ORDER_URL is unset; a variable set to an empty string
        /// is used as it is.
        /// </summary>
        public static string OrderUrl = System.Environment.GetEnvironmentVariable("ORDER_URL") ?? "http://203.0.113.10/cgi-bin/sdk_xg_trade_make";    //Order server (SDKManager.RequestOrder); ORDER_URL overrides it
        public static string ResourcesVersion = string.Empty;           //资源版本
        public static string CodeVersion = string.Empty;                //资源描述文件的版本
        public static string AssetVersion = string.Empty;               //Lua版本

        /// <summary>
        /// These five path fields are null until InitPath runs, so the matching properties below
        /// return null if read earlier.
        /// </summary>
        private static string _ResourceDataPath = null;
        private static string _ResourceRootPath = null;
        private static string _BundlePath = null;
        private static string _StreamingAssetsPath = null;
        private static string _StreamingLoadFromFilePath = null;

        /// <summary>
        /// Computed on every read from Application.dataPath, so these two do not depend on
        /// InitPath.
        /// </summary>
        public static string ULUA_SOURCE_PATH { get { return Application.dataPath + "/uLua/Source/"; } }
        public static string ULUA_SOURCE_WRAP_PATH { get { return Application.dataPath + "/uLua/Source/LuaWrap/"; } }




        /// <summary>
        /// Returns false on every platform, including inside the editor.
        /// </summary>
        public static bool IS_UNITY_EDITOR
        {
            get
            {
                return false;
            }
        }

        public static void InitPath()
        {
            //-----设置目录-------------------
            // 地址
            YAYA_RESOURCE_PATH = Application.persistentDataPath + "/yayavoice/";
            // Every path built here ends with a slash, so callers can append file names directly.
            _StreamingAssetsPath = Application.streamingAssetsPath + "/ANDROID/";
            // Joins the package path with !assets, the form Unity uses to read files stored inside
            // the Android package.
            _StreamingLoadFromFilePath =  Application.dataPath + "!assets/ANDROID/";
            // Data and root paths get the same value; the bundle path adds AssetDirname, e.g. a
            // persistentDataPath of /data/app gives /data/app/sidamingbu/ab/.
            _ResourceDataPath = Application.persistentDataPath + "/" + AppName + "/";
            _ResourceRootPath = Application.persistentDataPath + "/" + AppName + "/";
            _BundlePath = Application.persistentDataPath + "/" + AppName + "/" + AssetDirname + "/";
        }

        /// <summary>
        /// 本地资源存放的路径
        /// </summary>
        public static string RESOURCES_DATA_PATH { get { return _ResourceDataPath; } }

        /// <summary>
        /// 资源描述文件的根目录
        /// </summary>
        public static string RESOURCES_DATA_ROOT_PATH { get { return _ResourceRootPath; } }

        /// <summary>
        /// 资源下载目录
        /// </summary>
        public static string RESOURCES_DATA_BUNDLE_PATH { get { return _BundlePath; } }

        public static string STREAMING_ASSETS_PATH { get { return _StreamingAssetsPath; } }

        public static string STREAMING_LOADFROMfILE_PATH { get { return _StreamingLoadFromFilePath; } }

        public static bool NetAvailable
        {
            get
            {
                // True for both Wi-Fi/LAN and carrier data; false only when Unity reports no
                // reachability at all.
                return Application.internetReachability != NetworkReachability.NotReachable;
            }
        }

        public static bool IsWifi
        {
            get
            {
                // Carrier data counts as not Wi-Fi, and so does having no connection.
                return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork;
            }
        }

        /// <summary>
        /// 外部网页打开器
        /// </summary>
        /// <param name="url"></param>
        public static void OpenOutURL(string url)
        {
            Application.OpenURL(url);
        }


		/// <summary>
		/// 获取渲染质量等级
		/// </summary>
		public static int RenderQuality=2;

        //MakeAB材质球权重
        public static bool OptimizationStatus = true;
        /// <summary>
        /// Loaded from the SETTING_BLOOM preference by GameEntrance at start-up; a value of 1 is
        /// passed on as SET_BLOOM true.
        /// </summary>
        public static int Bloom = 0;

        //是否屏蔽其他玩家
        public static bool HideOtherPlayer = false;

        /// 后门
        public static bool CanDebug = false;

        //协议测试
        public static bool CanTestProtocol = false;

        /// <summary>
        /// 是否屏蔽其他玩家技能
        /// </summary>
        public static bool IsBlockOtherPlayerEffect = false;

        //控制主界面挂VFLog
        public static bool ShowGM =false;

        //控制主界面挂VFLog和Lua压力测试
        public static bool CanAddPlayer= false;
        //原始屏幕高宽
        public static int OriginScreenHeight = 852;
        public static int OriginScreenWidth = 1136;

        public static bool IsSDKSupportUserCenter = false;
        public static bool IsSDKSupportExit = false;
        public static bool IsSDKSupportLogout = true;
        public static string RemoteDiffResourceURL = string.Empty;

        //SDK初始化信息.
        public static bool UseYYSDK = false;

        /// <summary>
        /// Keys are matched exactly and case-sensitively, so "screen_hight" must be spelled as
        /// written; an unknown key falls to default and returns an empty string.
        /// </summary>
        public static string GetAppInfoByKey(string key)
        {
            string strResult = string.Empty;
            switch (key)
            {
                case "system_software":
                    strResult = UnityEngine.SystemInfo.operatingSystem;
                    break;
                case "system_hardware":
                    strResult = UnityEngine.SystemInfo.deviceName;
                    break;
                case "telecom_oper":
                    strResult = "none!";
                    break;
                case "network":
                    // Anything other than LAN reachability, including no connection, is reported
                    // as "mobile".
                    if (IsWifi)
                    {
                        strResult = "wifi";
                    }
                    else
                    {
                        strResult = "mobile";
                    }
                        
                    break;
                case "screen_width":
                    int iScreenWidth = UnityEngine.Screen.width;
                    strResult = iScreenWidth.ToString();
                    break;
                case "screen_hight":
                    strResult = UnityEngine.Screen.height.ToString();

                    break;
                case "density":
                    strResult = "1";
                    break;
                case "cpu_hardware":
                    strResult = UnityEngine.SystemInfo.processorType;
                    break;
                case "device_id":
                    strResult = UnityEngine.SystemInfo.deviceUniqueIdentifier;
                    break;
                case "memory":
                    strResult = UnityEngine.SystemInfo.systemMemorySize.ToString();
                    break;
                case "IDFA":
                    strResult = "none!";
                    break;
                case "screen_orientation":
                    // Gives bool.ToString(), so "True" only for LandscapeLeft and "False" for
                    // every other orientation, LandscapeRight included.
                    strResult = (UnityEngine.Screen.orientation == ScreenOrientation.LandscapeLeft).ToString();

                    break;
                case "ratio_scale":
                    // Reads ratioScale from the Asset manager registered with AppFacade at
                    // start-up; float.ToString uses the current culture, so the decimal separator
                    // can differ by device locale.
                    RalraTo.Manager.AssetManager assetManager = AppFacade.Instance.GetManager<RalraTo.Manager.AssetManager>(ManagerName.Asset);
                    float fRatioScale = assetManager.ratioScale;
                    strResult = fRatioScale.ToString();
                    break;
                case "SystemInfo_deviceModel":
                    Debug.LogError("设备名---------" + UnityEngine.SystemInfo.deviceModel);
                    strResult = UnityEngine.SystemInfo.deviceModel;
                    break;
                case "Super_Login":
					//强制可以用厂商账号注册绑定,0为强制接入SDK,1为强制使用SDK,2为sdk登录游戏
					strResult = "0";
					break;
                case "ChannelID":
                    strResult = SDKManager.Instance.GetCurrentSDKChannelID().ToString();
                    break;
                case "Test":		//测试选项.	
                    strResult = SDKManager.Instance.GetPayID(2);
                    strResult = SDKManager.Instance.GetSTATID(2);
                    int ishopID = SDKManager.Instance.GetShopIDByIAPID("vx902w_peltenix_google_006");
                    break;
                default:
                    break;
            }

            return strResult;
        }

    }
}
