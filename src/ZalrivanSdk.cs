/*
 * Wraps a static Android Java class behind a lazily created singleton: each method calls a static
 * Java method of that class by name. LoginToServer reads the login VO and token data back from
 * Java and forwards them to SDKManager.LoginCall, and falls back to Login when either is missing.
 * OnPay and Pay start a purchase and remember its price per product ID in a static dictionary.
 * OnPaySuccess later looks that price up by the purchase JSON's product_id to report the completed
 * purchase. The IGA_ methods send event names to the Java side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Pathfinding.Serialization.JsonFx;

public class ZalrivanSdk
{
    static readonly string CLASS_NAME = "com.game.zalrivan.ZalrivanActivity";

    static ZalrivanSdk _instance;
    AndroidJavaClass m_androidCls;

    /// <summary>
    /// Fixed channel ID sent with every LoginCall.
    /// </summary>
    static int m_iChannelID = 1502;

    /// <summary>
    /// Maps product ID to price string. Pay writes it and OnPaySuccess reads it, and a repeated ID
    /// keeps only the latest price.
    /// </summary>
    static Dictionary<string, string> m_dicPriceDic = new Dictionary<string, string>();

    System.DateTime m_lastLogin;

    public ZalrivanSdk()
    {
    }

    private void InitRechargeTable()
    {
    }

    /// <summary>
    /// The first access constructs the instance and runs Init, which creates the Java class handle;
    /// later accesses reuse it.
    /// </summary>
    public static ZalrivanSdk Instance
    {
        get
        {
            if (null == _instance)
            {
                _instance = new ZalrivanSdk();
                _instance.Init();                
            }
            return _instance;
        }
    }

    void Init()
    {
        m_androidCls = new AndroidJavaClass(CLASS_NAME);            
        InitRechargeTable();
    }

    public void InitSdk()
    {
         m_androidCls.CallStatic("InitSdk");
         IGA_AppStart();
    }

    public void Login()
    {
        Debug.LogError("Login -----");
        m_androidCls.CallStatic("Login");
    }

    public void OnLoginSuccess()
    {
        IGA_SDKLogin();
    }

    //登录，生成uid，返回token，用于客户端连接服务器
    public void LoginToServer()
    {
        // The VO is parsed as JSON, and its "id" entry, read with as string (null if it holds
        // another type), becomes the uid sent along with the token data.
        string data = GetLoginVO();
        if (string.IsNullOrEmpty(GetServerCheckTokenData()) || null == data)
        {
            Debug.LogError("LoginToServer -----");
            Login();
            return;
        }
        m_lastLogin = System.DateTime.Now;
        Debug.Log("ChannelID:"+m_iChannelID.ToString());
        Hashtable info = JsonReader.Deserialize<Hashtable>(data);
        string uid = info["id"] as string;
        Debug.LogError("uid = "+uid);
        RalraTo.Util.CallMethod("SDKManager", "LoginCall", uid, GetServerCheckTokenData(), m_iChannelID);
        Debug.Log("LoginToServer");
    }

    //用户注销
    public void Logout()
    {
        m_androidCls.CallStatic("Logout");
    }

    //获取登录vo
    public string GetLoginVO()
    {
        return m_androidCls.CallStatic<string>("GetLoginVO");
    }

    //返回用于checktoken验证的参数
    public string GetServerCheckTokenData()
    {
        return m_androidCls.CallStatic<string>("GetServerCheckTokenData");
    }

    public string GetPayServerAuthData(string purchaseData)
    {
        string data = m_androidCls.CallStatic<string>("GetPayServerAuthDataOneOrGoogle", purchaseData);
        return data;
    }

    //完成订单
    public void CompletePurchase(string json)
    {
        Debug.LogError("完成订单 --"+json);
        m_androidCls.CallStatic("CompletePurchase", json);
    }

    public void Pay(string gpPid, string onstorePid, string product_price, int product_count, string cur_game_server, string char_name, string ex_param)
    {
        Debug.LogError("测试充值--------1--数据gpPid = " + gpPid+";payload："+ex_param+";onstorePid："+onstorePid+";product_price："+product_price+";product_count："+product_count+";cur_game_server："+cur_game_server+";char_name："+char_name);
        m_androidCls.CallStatic("Pay", gpPid, onstorePid, ex_param, 2/*ios有这个参数，安卓没有*/, product_price, product_count, char_name, cur_game_server);
        Debug.LogError("测试充值-----2----");
        // Stored under gpPid, so OnPaySuccess finds it only when the purchase JSON's product_id
        // equals this ID.
        m_dicPriceDic[gpPid] = product_price;
    }

    public void OnPay(RalraTo.SDK.SDKPayInfo sdkPayInfo)
    {
        Debug.LogError("测试充值---------");
        // Both product IDs come from the same GetPID lookup, and the price is PayAmount by integer
        // division (990 gives "9"). IGA_Purchase runs right after the request, before any result.
        Pay(GetPID(sdkPayInfo.ProductId), GetPID(sdkPayInfo.ProductId), (sdkPayInfo.PayAmount / 100).ToString(), 1, sdkPayInfo.ServerName,
            sdkPayInfo.RoleName, RalraTo.SDK.SDKManager.Instance.CurExtensitionInfo);
        IGA_Purchase();
    }    

    /// <summary>
    /// 将平台内购ID转换为可用于SDK的用于PayInfo的决兑道ID
    /// </summary>
    /// <param name="productID">平台内购ID</param>
    /// <returns>决兑道ID</returns>
    public string GetPID(string productID)
    {
        // A non-numeric ID fails TryParse and leaves 0, so "abc" is looked up as GetPayID(0).
        int iProductID = 0;
        int.TryParse(productID,out iProductID);
        return RalraTo.SDK.SDKManager.Instance.GetPayID(iProductID);
    }

    /// <summary>
    /// product_id maps through SDKManager to a shop ID and then a stat tag, which is sent as both
    /// product name and category. The price is 0 when none was recorded or it does not parse as an
    /// int. The payload's fifth '|' field then goes to SDKManager.OnPaySuccess.
    /// </summary>
    public void OnPaySuccess(string json)
    {   
        Hashtable info = JsonReader.Deserialize<Hashtable>(json);
        string productID = info["product_id"] as string;
        int shopID = RalraTo.SDK.SDKManager.Instance.GetShopIDByIAPID(productID);
        string strtag = string.Empty;
        strtag = RalraTo.SDK.SDKManager.Instance.GetSTATID(shopID);
        Debug.LogError("------充值purchaseInfoJSON =");
        string orderid = info["orderId"] as string;        
        int price = 0;
        string strPrice;
        if (m_dicPriceDic.TryGetValue(productID, out strPrice))
            int.TryParse(strPrice,out price);
        Debug.LogError("充值 orderid is ="+orderid+";strtag = "+strtag+";price = "+price+";productID = "+productID);
        IGAPuchaseCompleteLog(orderid, productID, strtag, (int)price, strtag);

        string strpayload = info["payload"] as string;
        //设备id|玩家id(区服角色)|产品id|rmb金额|设备id|玩家id(区服角色)
        string[] sorderInfos = strpayload.Split(new char[] { '|' });
        if(sorderInfos.Length>4)
            RalraTo.SDK.SDKManager.Instance.OnPaySuccess(sorderInfos[4]);
    }   

    //日志上报
    public void IGA_Purchase()
    {
        string strMsg = "first_charge";//I.GA成功版
        IGA_FirstTimeExp(strMsg);
    }

    public void IGA_SDKLogin()
    {
        string strIgaMsg = "Login";
        IGA_FirstTimeExp(strIgaMsg);
        IGA_Retension(strIgaMsg); 
    }

    public void IGA_AppStart()
    {
        string strIgaMsg = "App_Start";
        IGA_FirstTimeExp(strIgaMsg);
        IGA_Retension(strIgaMsg); 
    }

    public void IGA_Level(int level)
    {
        //主角升级
        string strIgaMsg = "level_"+level.ToString();
        // Level 15 sends the event "level_15", then LevelUp with "15".
        IGA_FirstTimeExp(strIgaMsg);
        m_androidCls.CallStatic("LevelUp", level.ToString());  
    }

    public void IGA_VIPLevel(string vip)
    {   
        Debug.Log("IGA_VIP_Level "+vip);
        // VIP "3" becomes the event "VIP_3".
        string strIgaMsg = "VIP_"+vip;
        IGA_FirstTimeExp(strIgaMsg);
    }

    public void IGAPuchaseCompleteLog(string orderID, string produceID, string productName, double price, string categoryStr)
    {
        m_androidCls.CallStatic("IGAPuchaseCompleteLog", orderID, produceID, productName, price, categoryStr);
    }

   public void IGA_FirstTimeExp(string msg)
   {
        m_androidCls.CallStatic("IGAFirstTimeExp", msg);
   }

   public void IGA_Retension(string msg)
   {
        m_androidCls.CallStatic("IGARetension", msg);
   }

    //论坛
    public void ShowCafeWindow()
    {
        m_androidCls.CallStatic("OpenNaverCafeApp");
    }

    public void showNaverCafePlugWidget()
    {
        m_androidCls.CallStatic("showNaverCafePlugWidget"); 
    }

    /// <summary>
    /// 开启激励活动
    /// </summary>
    public void OpenCenterActivity()
    {
        m_androidCls.CallStatic("OpenCenterActivity");
    }

}
