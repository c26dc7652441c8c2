/*
 * Connects the game to a native platform SDK, a voice-chat SDK and purchase analytics, from one
 * MonoBehaviour whose Awake publishes Instance and then clears the voice resource folder, sets up
 * the listener and starts voice init followed by voice login. Login calls go to ZalrivanSdk, and
 * EnterGameSuccess then reloads any unfinished iOS purchase from PlayerPrefs and hands it to the
 * listener. Pay tags each charge with a fresh analytics order id, and server order requests go
 * through HttpManager with the reply passed on via SendMessageToLua2. Native JSON messages come in
 * through OnMessage and go to callbacks registered by their type, while Update keeps resending a
 * pending purchase identifier until ClearIOSIPA empties it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using RalraTo.Manager;
using Pathfinding.Serialization.JsonFx;
using RalraTo.Logging.GUI;
using System;
using RalraTo.Popup;
using System.Runtime.InteropServices;
using YunVaIMClientUnity;
using YunvaIM;
using RalraTo.Localization;
using System.IO;
namespace RalraTo.SDK
{
    public class SDKManager : MonoBehaviour
    {
        public delegate void CommonCallBack(Hashtable data);
        public static SDKManager Instance;  //单例
      
        private ZalrivanListener _zalrivanListener;
        /// <summary>
        /// Created on first read: a new GameObject gets the listener component and is kept across
        /// scene loads, so every later read returns that same component.
        /// </summary>
        public ZalrivanListener m_ZalrivanListener
        {
            get
            {
                if (_zalrivanListener == null)
                {
                    _zalrivanListener = new GameObject().AddComponent<ZalrivanListener>();
                    DontDestroyOnLoad(_zalrivanListener);
                    
                }
                return _zalrivanListener;
            }
        }

        void Awake()
        {
            // Instance is assigned before Init so that any code reached during Init through
            // SDKManager.Instance finds this object.
            Instance = this;
            Init();  //执行各个sdk的初始化，详见各个方法内部
        }
        void Init()
        {   
            // The folder is emptied by deleting and recreating it, and this happens only if it
            // already exists; an absent folder is not created here.
            if (Directory.Exists(AppConst.YAYA_RESOURCE_PATH))
            {
                Directory.Delete(AppConst.YAYA_RESOURCE_PATH, true);
                Directory.CreateDirectory(AppConst.YAYA_RESOURCE_PATH);
            }
            AppConst.RemoteDiffResourceURL = GetSDKParam("RemoteDiffURL");
            Debug.LogError("AppConst.RemoteDiffResourceURL:" + AppConst.RemoteDiffResourceURL);
            // Voice init runs last, after the listener exists; YYInit then goes straight on to
            // YYLogin when init returns 0.
            m_ZalrivanListener.InitZALRIVANLintener();
            YYInit();
        }
        private AndroidJavaClass javaInterface = null;
        /// <summary>
        /// 初始崩溃统计系统Bugly
        /// </summary>
        /// <param name="user"></param>
        /// <param name="channel"></param>
        public void InitBugly(string user, string channel)
        {

        }
        /// <summary>
        /// 游戏中心登录sdk
        /// </summary>
        public void InitGameCenter()
        {

        }

        /// <summary>
        /// 游戏平台登录sdk接口,获取基本参数的接口
        /// </summary>
        public void InitPlatform()
        {

        }


        public void InitZALRIVAN()
        {
            ZalrivanSdk.Instance.InitSdk();
        }
        /// <summary>
        /// 游戏平台用户中心接口获取渠道ID
        /// </summary>
        public void LoginPlatform()
        {
            ZalrivanSdk.Instance.Login();
        }

        #region
        /// <summary>
        /// Cleared by LoginToServer and set by the first EnterGameSuccess after it, so the cafe
        /// window and the PlayerPrefs reload run once per server login.
        /// </summary>
        public bool _enterGameSuccess;

        /// <summary>
        /// 进入游戏二次确认时调用//内部执行，失败会弹出提示框
        /// </summary>
        public void LoginToServer()
        {
            ZalrivanSdk.Instance.LoginToServer();
            _enterGameSuccess = false;
        }

        public void EnterGameSuccess()
        {
            // Only the first call after a login shows the cafe and reloads stored purchase data;
            // later calls skip straight to handing pending purchases to the listener.
            if (!_enterGameSuccess)
            {
                Instance.ShowCafe();
                Instance.InitIPA();
                _enterGameSuccess = true;
            }
            // Runs on every call, so the listener is offered the current identifier and JSON each
            // time the game is entered, even when both are empty.
            Instance.HandleNotComplete();
        }
        #endregion
        public bool IsSupportLogout()
        {
            return false;
        }
        /// <summary>
        /// 切换账号
        /// </summary>
        public void LogoutPlatform()
        {
            ZalrivanSdk.Instance.Logout();
        }

        public bool IsSupportExit()
        {

            return false;
        }

        /// <summary>
        /// 获取json 数据
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public string GetSDKParam(string key)
        {
            return String.Empty;

        }

        /// <summary>
        /// 退出
        /// </summary>
        public void ExitPlatform()
        {
            Debug.LogError("暂时未发现退出按钮");
        }
        public void CancelExit()
        {
            
        }
       /// <summary>
       /// 玩吧支持用户中心接口,GD 暂时无此功能
       /// </summary>
       /// <returns></returns>
        public bool IsSupportUserCenter()
        {

            return false;
        }
        public void SetIP(string ip)
        {
            if (ip.Length < 7)
            {
                return;
            }
        }

        /// <summary>
        /// 玩吧 调用用户中心接口
        /// </summary>
        public void ShowUserCenterPlatfrom()
        {
        }
        /// <summary>
        /// 玩吧清楚Token.在logout中频繁调用用户中心接口，会导致卡顿。
        /// </summary>
        public void ClearToken()
        {
        }

        #region SDK付款
        /// <summary>
        /// 生成订单ID
        /// </summary>
        /// <returns></returns>
        public string CreateOrderID()
        {
            // Builds 14 digits of local time plus two random numbers from Random.Next(10000,
            // 99999), whose upper bound is exclusive, so each is five digits from 10000 to 99998
            // and the id is 24 characters; at 15:05:09 the time part ends in 150509.
            DateTime date = DateTime.Now;
            System.Random rand = new System.Random();
            int num = rand.Next(10000, 99999);
            int num2 = rand.Next(10000, 99999);
            return string.Format("{0}{1}{2}", date.ToString("yyyyMMddHHmmss"), num, num2);
        }

        public void GeneratorTalkingDataOrderID()
        {
            System.Random rand = new System.Random();
            int num = rand.Next(10000, 99999);
            DateTime date = DateTime.Now;
            // Each {n:format} picks one part of the same date, which gives the same 14 digits as
            // yyyyMMddHHmmss followed by one five-digit random number, a 19-character id.
            string orderid = string.Format("{0:yyyy}{1:MM}{2:dd}{3:HH}{4:mm}{5:ss}{6}", date, date, date, date, date, date, num.ToString());
            curTalkingDataOrder = orderid;
        }
        /// <summary>
        /// Holds the id from the latest GeneratorTalkingDataOrderID call; Pay sets it and
        /// OnPaySuccess reports it, so a success is credited to whichever Pay ran last.
        /// </summary>
        private string curTalkingDataOrder = string.Empty;
        public string TalkingDataOrder
        {
            get { return curTalkingDataOrder; }
            set { curTalkingDataOrder = value; }
        }
        /// <summary>
        /// Write-only from outside; RequestOrderCallBack fills it with the msg field of the order
        /// reply.
        /// </summary>
        private string curOrderId = string.Empty;
        public string CurOrderId
        {
            set { curOrderId = value; }
        }
        private string curGoodId = string.Empty;
        private string curExtensitionInfo = string.Empty;
        public string CurExtensitionInfo
        {
            get { return curExtensitionInfo; }
            set { curExtensitionInfo = value; }
        }

        /// <summary>
        /// 请求订单
        /// </summary>
        /// <param name="good_id"></param>
        public void RequestOrder(string good_id)
        {
            Debug.Log("RequestOrder good_id:" + good_id + "  AppConst.UserId：" + AppConst.UserId + "  AppConst.ServerId:" + AppConst.ServerId + "   AppConst.ZoneId:" + AppConst.ZoneId);
            // Only the most recent good id is kept, so the callback reports whichever RequestOrder
            // ran last.
            curGoodId = good_id;
            Dictionary<string, string> dict = new Dictionary<string, string>();
            dict.Add("Id", good_id);
            dict.Add("uid", AppConst.UserId);
            dict.Add("serverId", AppConst.ServerId);
            dict.Add("zoneId", AppConst.ZoneId);
            HttpManager httpMgr = AppFacade.Instance.GetManager<HttpManager>(ManagerName.Http);
            httpMgr.HttpPost(AppConst.OrderUrl, dict, RequestOrderCallBack);
        }

        public  void RequestU8SDKOrder(SDKPayInfo sdkPayInfo)
        {

        }
        /// <summary>
        /// Http请求订单返回
        /// </summary>
        /// <param name="result"></param>
        public  void RequestOrderCallBack(string result)
        {
            // The order id is taken from the msg field of the deserialized reply, and the good id
            // passed on is the one saved by RequestOrder.
            RequestOrderResult orderResult = JsonReader.Deserialize<RequestOrderResult>(result);
            curOrderId = orderResult.msg;
            InterfaceManager interMgr = AppFacade.Instance.GetManager<InterfaceManager>(ManagerName.Interface);
            interMgr.SendMessageToLua2("SDK_REQUEST_ORDER_RETURN", curGoodId);
        }

        /// <summary>
        /// 获取当前SDK渠道号
        /// </summary>
        /// <returns></returns>
        public int GetCurrentSDKChannelID()
        {
            return 1502;
        }
        /// <summary>
        /// 创建角色
        /// </summary>
        /// <param name="roleData"></param>
        public void SDKCreateRole(SDKRoleInfo roleData)
        {

        }
        /// <summary>
        /// 设置进入角色游戏
        /// </summary>
        /// <param name="roleData"></param>
        public void SDKRoleEnterGame(SDKRoleInfo roleData)
        {
           
        }

        /// <summary>
        /// 设置角色升级
        /// </summary>
        /// <param name="roleData"></param>
        public void SDKRoleLevelUp(SDKRoleInfo roleData)
        {
            // RoleLevel is a string, and int.Parse throws FormatException when it is not a whole
            // number.
            ZalrivanSdk.Instance.IGA_Level(int.Parse(roleData.RoleLevel));

        }

        /// <summary>
        /// 游支付
        /// </summary>
        /// <param name="sdkPayInfo"></param>
        public void Pay(SDKPayInfo sdkPayInfo)
        {
            // A new analytics id is made for every Pay, and it is appended after a '|' both to the
            // pay info sent to the SDK and to the stored extension string, which gains another
            // segment on each call.
            GeneratorTalkingDataOrderID();
            sdkPayInfo.CustomInfo = sdkPayInfo.CustomInfo + "|" + TalkingDataOrder;
            CurExtensitionInfo = CurExtensitionInfo + "|" + TalkingDataOrder;
            ZalrivanSdk.Instance.OnPay(sdkPayInfo);

            // The amount is divided by 100 before it is reported, so a PayAmount of 9900 is
            // recorded as 99.
            TDGAVirtualCurrency.OnChargeRequest(TalkingDataOrder, sdkPayInfo.ProductId, sdkPayInfo.PayAmount/100, "Korea", sdkPayInfo.ProductQuantity, "UNKNOWN");
        }

        public void OnPaySuccess(string OrderID)
        {
            Debug.LogError("TalkingData 完成订单");
            // The OrderID argument is not used; the id comes from the latest Pay.
            TDGAVirtualCurrency.OnChargeSuccess(TalkingDataOrder);
        }

        public void SDKReleaseResource()
        {
            Util.Log("SDK Release Resource ");
        }
        #endregion SDK付款

        #region 没见到方法内部实现
        public string GetPayID(int id)
        {
            // Each of these three lookups calls the named function through Util.CallMethod and
            // falls back to an empty string or 0 when no result comes back.
            object[] results = Util.CallMethod("SDKManager", "GetIAPID", id);
            if (results.Length == 0)
            {

                Debug.LogError("GetPayID Not Exsist!!!! " + id.ToString());
                return string.Empty;
            }
            // The as cast gives null when the first result is not a string.
            string iapid = results[0] as string;
            Debug.LogError("GetPayID:" + iapid);
            return iapid;
        }

        public string GetSTATID(int id)
        {
            object[] results = Util.CallMethod("SDKManager", "GetKoreaStatCode", id);
            if (results.Length == 0)
            {

                Debug.LogError("GetSTATID Not Exsist!!!! " + id.ToString());
                return string.Empty;
            }
            string iapid = results[0] as string;
            Debug.LogError("GetSTATID: " + iapid);
            return iapid;
        }
        public int GetShopIDByIAPID(string iap)
        {

            object[] results = Util.CallMethod("SDKManager", "GetChargeIDByIAPID", iap);
            if (results.Length == 0)
            {

                Debug.LogError("GetShopIDByIAPID Not Exsist!!!! " + iap);
                return 0;
            }
            // Convert.ToInt32 throws if the returned value cannot be turned into an integer.
            int shopID = Convert.ToInt32(results[0]);
            Debug.LogError("GetShopIDByIAPID: " + shopID.ToString());
            return shopID;
        }
        #endregion
        #region 消息桥
        public Dictionary<string, CommonCallBack> m_dicCallBack = new Dictionary<string, CommonCallBack>();
        public void Register(string type, CommonCallBack callBack)
        {
            // Dictionary.Add throws ArgumentException when a callback is already registered for
            // the same type, so each type can have only one handler.
            m_dicCallBack.Add(type, callBack);
        }
        #region 消息桥 interface
        public void SendMessage(Hashtable hashKeyValues)
        {
            string jsonStr = JsonWriter.Serialize(hashKeyValues);
        }

        public void OnMessage(string keyValues)
        {
            Debug.Log("Unity OnMessage:" + keyValues);
            // Messages without a "type" key, or whose type has no registered callback, are
            // dropped; the handler receives the whole decoded table, type included.
            Hashtable keyValue = JsonReader.Deserialize<Hashtable>(keyValues);
            if (keyValue.Contains("type"))
            {
                string type = keyValue["type"] as string;
                if (m_dicCallBack.ContainsKey(type))
                {
                    m_dicCallBack[type](keyValue);
                }
            }
        }

        /// <summary>
        /// 原生日志打印
        /// </summary>
        /// <param name="message"></param>
        public void OnLog(string message)
        {
            Debug.LogError("NSLog:" + message);
        }

        void OnDestroy()
        {
            Hashtable hash = new Hashtable();
            hash.Add("type", "ReleaseSDK");
            // Tells the native side to release before the voice SDK is shut down and the Java
            // handle is disposed.
            SendMessage(hash);

            MonoSingleton<YunVaImInterface>.instance.ReleaseSDK();
            if (javaInterface != null)
            {
                Debug.Log("Dispose javaInterface");
                javaInterface.Dispose();
            }
        }
        #endregion
        #endregion

        #region 语音
        private const uint YunvaAppId = 0u; // placeholder

        public void YYInit()
        {
            // Only a return code of 0 counts as success, and only that path goes on to log in.
            int ret = MonoSingleton<YunVaImSDK>.instance.YunVa_Init(0u, YunvaAppId, Application.persistentDataPath, false, false);
            if (ret == 0)
            {
                Debug.Log("初始化成功..." + ret);
                YYLogin();
            }
            else
            {
                Util.LogError("YY 初始化失败：" + ret.ToString());
            }
        }

        public void YYLogin()
        {
            string nickName = SystemInfo.deviceUniqueIdentifier;
            string uid = SystemInfo.deviceUniqueIdentifier;
            // The device's unique identifier is used as both nickname and uid; the doubled braces
            // in the format string give literal JSON braces.
            string tt = string.Format("{{\"nickname\":\"{0}\", \"uid\":\"{1}\"}}", nickName, uid);
            string[] wildcard = new string[2];
            wildcard[0] = "0x001";
            wildcard[1] = "0x002";
            Debug.LogError("YYLogin :" + tt);
            MonoSingleton<YunVaImSDK>.instance.YunVaOnLogin(tt, "1", wildcard, 0, (ImThirdLoginResp data) =>
            {
                if (data.result == 0)
                {
                    Debug.Log(string.Format("登录成功，昵称:{0},用户ID:{1}", data.nickName, data.userId));
                    // Speech recognition language is set only after a successful login.
                    MonoSingleton<YunVaImSDK>.instance.SpeechSetLanguage(Yvimspeech_language.im_speech_zn, yvimspeech_outlanguage.im_speechout_simplified);
                }
                else
                {
                    Debug.Log(data.result + string.Format("登录失败，错误消息：{0}", data.msg));
                }
            });
        }

        /// <summary>
        /// 开始录音
        /// </summary>
        /// <param name="ext"></param>
        public void StartVoiceRecord(string ext)
        {
            // Every recording is written to the same test.amr file in persistentDataPath, so a new
            // recording replaces the last one.
            string filePath = string.Format("{0}/{1}.amr", Application.persistentDataPath, "test");
            MonoSingleton<YunVaImSDK>.instance.RecordStartRequest(filePath, 0, ext);
        }

        public void CancelVoiceRecord()
        {
            Util.Log("取消录音");
            // No callback is passed, so a cancelled recording is not sent for recognition.
            MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(null, null, null);
        }

        public void FinishVoiceRecord()
        {
            // The stop result goes to StopRecordResponse, which starts speech recognition whenever
            // a file path comes back.
            MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(StopRecordResponse, null, null);
        }

        public void FinishVoiceRecord(Action<ImRecordStopResp> callback)
        {
            MonoSingleton<YunVaImSDK>.instance.RecordStopRequest(callback, null, null);
        }

        private void StopRecordResponse(ImRecordStopResp data)
        {
            // An empty path means nothing was recorded, so recognition is skipped.
            if (!string.IsNullOrEmpty(data.strfilepath))
            {
                Debug.Log("停止录音返回:" + data.strfilepath + "  ext:" + data.ext + "  result :" + data.result + "  data.msg:" + data.msg);
                TranslatingVoiceToText(data.strfilepath);
            }
        }

        public void UploadVoiceRecord(string path, Action<ImUploadFileResp> callback)
        {
            MonoSingleton<YunVaImSDK>.instance.UploadFileRequest(path, string.Empty, callback);
        }

        /// <summary>
        /// 语音识别
        /// </summary>
        /// <param name="recordPath"></param>
        public void TranslatingVoiceToText(string recordPath)
        {
            Debug.Log("开始识别语音文字");
            // An empty path falls back to the same fixed file that StartVoiceRecord writes.
            if (string.IsNullOrEmpty(recordPath)) recordPath = string.Format("{0}/{1}.amr", Application.persistentDataPath, "test");
            MonoSingleton<YunVaImSDK>.instance.SpeechStartRequest(recordPath, string.Empty, (ImSpeechStopResp data) =>
            {
                if (data.result == 0)
                {
                    Debug.Log("识别成功，识别内容:" + data.text);
                }
                else
                {
                    Debug.Log("识别失败，原因:" + data.msg);
                }
            }, 0, string.Empty);
        }

        public void TranslatingVoiceToText(string recordPath, string ext, Action<ImSpeechStopResp> callback)
        {
            Debug.Log("开始识别语音文字");
            // Same fallback as the other overload; the caller's ext and callback are passed on
            // unchanged.
            if (string.IsNullOrEmpty(recordPath)) recordPath = string.Format("{0}/{1}.amr", Application.persistentDataPath, "test");
            MonoSingleton<YunVaImSDK>.instance.SpeechStartRequest(recordPath, ext, callback, 0, string.Empty);
        }

        /// <summary>
        /// 播放录音
        /// </summary>
        /// <param name="recordPath"></param>
        public void PlayVoiceRecord(string recordPath)
        {
            MonoSingleton<YunVaImSDK>.instance.RecordStartPlayRequest(string.Empty, recordPath, string.Empty, (ImRecordFinishPlayResp data) =>
            {
                // Compared with the unsigned literal 0u; any other result counts as a failed
                // playback.
                if (data.result == 0u)
                {
                    Debug.Log("播放成功");
                }
                else
                {
                    Debug.Log("播放失败");
                }
            });
        }

        public void PlayVoiceRecord(string recordPath, Action<ImRecordFinishPlayResp> callback)
        {
            MonoSingleton<YunVaImSDK>.instance.RecordStartPlayRequest(string.Empty, recordPath, string.Empty, callback);
        }
        #endregion

        #region A Game
        public const int Platform_AGame_Channel = 201;
        public string AGameToken = String.Empty;
        public string AGameUID = String.Empty;
        private DateTime agame_lastLogin = DateTime.Now;

        public void AGameInitSuccess()
        {
            Util.CallMethod("SDKManager", "UseSDK", true);
        }
        public void AGameLoginSuccess(string userInfo)
        {
            // The login string must have at least three '|'-separated fields; field 1 is the token
            // and field 2 the user id, so "a|tok|42" gives token "tok" and UID "201_42".
            string[] results = userInfo.Split("|".ToCharArray());
            AGameToken = results[1];
            AGameUID = Platform_AGame_Channel + "_" + results[2];
            Util.CallMethod("SDKManager", "PlatformLoginFinishCall", AGameUID, AGameToken);
        }
        public void AGameClearToken()
        {
        }
        public void AGameLoginToServer()
        {
        }

        /// <summary>
        /// Naver Cafe
        /// </summary>
        public void ShowCafe()
        {

            ZalrivanSdk.Instance.ShowCafeWindow();
            ZalrivanSdk.Instance.showNaverCafePlugWidget();
        }
        #endregion

        #region VIP IGA
        /// <summary>
        /// 玩家Vip升级
        /// </summary>
        public void SDKRoleVipUp(string lv)
        {
            ZalrivanSdk.Instance.IGA_VIPLevel(lv);
        }

        /// <summary>
        /// 韩国
        /// </summary>
        public void ShowGameGMCenter()
        {
            ZalrivanSdk.Instance.OpenCenterActivity();
        }
        #endregion




        #region 内购商品
        /// <summary>
        /// Ios插件充值成功
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="json"></param>
        #region IOS SDK充值
        string iosIdentifier = string.Empty;
        string pupjson = string.Empty;
        public void RechargeSuccess(string identifier, string json)
        {
            // The pair is also saved to PlayerPrefs so that InitIPA can restore it after a
            // restart, and it is sent on at once rather than waiting for the next Update tick.
            iosIdentifier = identifier;
            pupjson = json;

            PlayerPrefs.SetString("TIANYA2IOSIPA_STAR", iosIdentifier);
            PlayerPrefs.SetString("TIANYA2IOSIPAJSON_STAR", pupjson);
            Debug.LogError("RechargeSuccess :" + identifier);
            UpdateIOSIPA();
        }

        /// <summary>
        /// 设置IOS支付信息
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="json"></param>
        public void SetRechargeInfo(string identifier,string json)
        {
            iosIdentifier = identifier;
            pupjson = json;
        }
        public void ClearIOSIPA()
        {
            //这里调用插件完成支付
            if (!string.IsNullOrEmpty(pupjson))
            {
                ZalrivanSdk.Instance.CompletePurchase(pupjson);
            }
            this.iosIdentifier = string.Empty;
            this.pupjson = string.Empty;
            PlayerPrefs.SetString("TIANYA2IOSIPA_STAR", string.Empty);
            PlayerPrefs.SetString("TIANYA2IOSIPAJSON_STAR", string.Empty);
        }

        public void InitIPA()
        {
            // Stored values are loaded only when no identifier is in memory; the JSON is reset
            // first so that a missing key leaves it empty rather than stale.
            if (iosIdentifier == string.Empty)
            {
                pupjson = string.Empty;
                if (PlayerPrefs.HasKey("TIANYA2IOSIPA_STAR"))
                {
                    iosIdentifier = PlayerPrefs.GetString("TIANYA2IOSIPA_STAR");
                }
                if (PlayerPrefs.HasKey("TIANYA2IOSIPAJSON_STAR"))
                {
                    pupjson = PlayerPrefs.GetString("TIANYA2IOSIPAJSON_STAR");
                }
            }

        }

        public void HandleNotComplete() 
        {
            Debug.LogError("处理未完成订单");
            m_ZalrivanListener.HandleNotCompleteJson(iosIdentifier, pupjson);
        }

        void Update()
        {
            // Every 150th frame the pending identifier is sent again, and this repeats until
            // ClearIOSIPA clears it.
            if (Time.frameCount % 150 == 0)
            {
                UpdateIOSIPA();
            }
        }

        public void UpdateIOSIPA()
        {
            // Nothing is sent while no purchase is pending.
            if (!string.IsNullOrEmpty(iosIdentifier))
            {
                LuaHelper.GetInterfaceManager().SendMessageToLua2("IOS_RECHARGE_SUCCESS", iosIdentifier);
            }
        }
        #endregion
        #endregion
        public void ShowCirclePanel(string isShow)
        {
            if (!string.IsNullOrEmpty(isShow))
            {
            }
        }

        /// <summary>
        /// Calls the callback with the url and "1", waits five seconds, then calls it again with
        /// "2"; the callback is checked for null before each call.
        /// </summary>
        private IEnumerator testPlay(string url, LuaInterface.LuaFunction callback)
        {
            if (callback != null)
            {
                callback.Call(url, "1");
            }
            yield return new WaitForSeconds(5f);
            if (callback != null)
            {
                callback.Call(url, "2");
            }
        }
    }
}
