/*
 * Connects the QuickSDK listener callbacks to the game's SDKManager. SDK events such as init,
 * login and logout are forwarded through Util.CallMethod, and the methods the game calls,
 * LoginToServer and onPay, read the cached m_userInfo or build QuickSDK order and role objects.
 * Login state lives in m_userInfo: SetUserInfo fills it with a channel-prefixed uid, and the
 * logout paths empty its token, which sends the next LoginToServer back to onLogin. An account
 * switch logs the game out, caches the new user at once and connects again three seconds later.
 */
using UnityEngine;
using quicksdk;
using RalraTo;
using RalraTo.SDK;

public class QuickEventHandle : QuickSDKListener
{
    /// <summary>
    /// Panel that onOk hides; as a public field Unity serializes it, so it can be assigned in the
    /// Inspector.
    /// </summary>
    public GameObject messageBox;
    public GameObject mExitDialogCanvas;

    /// <summary>
    /// Cached by SetUserInfo. LoginToServer needs a non-empty token and a non-zero channelID from
    /// it, and the logout paths empty the token.
    /// </summary>
    UserInfo m_userInfo = new UserInfo();
    /// <summary>
    /// Starts at construction time, so a LoginToServer call in the first three seconds after
    /// creation is dropped too.
    /// </summary>
    private System.DateTime m_lastLogin = System.DateTime.Now;

    void showLog(string title, string message)
    {
        Debug.Log("title: " + title + ", message: " + message);
    }

    #region 函数调用示例
    public void Init()
    {
    }

    public void onLogin()
    {
    }

    public void onLogout()
    {
        m_userInfo.token = string.Empty;
    }

    /// <summary>
    /// A missing token or channel sends the player back to onLogin and returns before the throttle,
    /// so those calls never move m_lastLogin. Any other call within 3 seconds of the last accepted
    /// one is ignored: calls at 10.0 s and 12.5 s send only once. An accepted call forwards uid,
    /// token and channel to SDKManager.LoginCall and passes the same uid and channel to InitBugly.
    /// </summary>
    public void LoginToServer()
    {
        if (string.IsNullOrEmpty(m_userInfo.token))
        {
            onLogin();
            return;
        }

        if (m_userInfo.channelID == 0)
        {
            onLogin();
            return;
        }
        //防止短时间内重复发送，导致断线连接服务器顶号
        if ((System.DateTime.Now - m_lastLogin).TotalSeconds < 3)
        {
            return;
        }
        // The timestamp is taken only after every check passes, so rejected calls do not extend
        // the window.
        m_lastLogin = System.DateTime.Now;

        Debug.Log("ChannelID:" + m_userInfo.channelID.ToString());
        Util.CallMethod("SDKManager", "LoginCall", m_userInfo.uid, m_userInfo.token, m_userInfo.channelID);
        SDKManager.Instance.InitBugly(m_userInfo.uid, m_userInfo.channelID.ToString());
        Debug.Log("LoginToServer");
    }

    public void ClearToken()
    {
        m_userInfo.token = string.Empty;
    }

    /// <summary>
    /// Copies the game's pay request into QuickSDK's order and role objects and starts the payment.
    /// </summary>
    public void onPay(SDKPayInfo payInfo)
    {
        OrderInfo cpOrderInfo = new OrderInfo();
        cpOrderInfo.goodsID = payInfo.ProductId; //物品ID, 道具计费点编码
        cpOrderInfo.goodsName = payInfo.ProductName; // 物品名, 道具名称
        cpOrderInfo.goodsDesc = payInfo.ProductDesc; // 物品描述 
        cpOrderInfo.quantifier = payInfo.ProductUnit; // 计费单位
        cpOrderInfo.extrasParams = SDKManager.Instance.CurExtensitionInfo;//支付透传信息

        cpOrderInfo.count = payInfo.ProductQuantity;//支付数量
        // A quantity of 0 is sent as 1.
        if (cpOrderInfo.count == 0)
            cpOrderInfo.count = 1;

        // TotalAmount and PayAmount are ints in hundredths, so integer division drops the
        // remainder: TotalAmount 650 gives amount 6.
        cpOrderInfo.amount = payInfo.TotalAmount / 100;//金额价格总计
        cpOrderInfo.price = payInfo.PayAmount / 100;//支付价格
        cpOrderInfo.cpOrderID = SDKManager.Instance.CreateOrderID();
        GameRoleInfo gameRole = new GameRoleInfo();
        gameRole.gameRoleBalance = payInfo.VirtualCurrencyBalance;
        gameRole.gameRoleID = payInfo.RoleId;
        gameRole.gameRoleLevel = payInfo.RoleLevel;
        gameRole.gameRoleName = payInfo.RoleName;
        gameRole.partyName = payInfo.RoleGuildName;
        gameRole.serverID = payInfo.ServerId;
        gameRole.serverName = payInfo.ServerName;
        gameRole.vipLevel = payInfo.RoleVipLevel;
        gameRole.roleCreateTime = payInfo.RoleCreateTime;
        QuickSDK.getInstance().pay(cpOrderInfo, gameRole);
    }
    #endregion

    #region SDK接入完成后, 游戏中实现的通知后调
    public void onCreatRole(SDKRoleInfo roleData)
    {
    }

    public void onEnterGame(SDKRoleInfo roleData)
    {
    }

    public void onUpdateRoleInfo(SDKRoleInfo roleData)
    {
    }

    public bool IsSupportExit()
    {
        return false;
    }

    public void onExit()
    {
        Debug.Log("OnExit");
    }

    //退出界面取消
    public void onExitCancel()
    {
    }

    //退出界面确定
    public void onExitConfirm()
    {
    }

    public void onShowToolbar()
    {
    }

    public void onHideToolbar()
    {
    }

    public void onEnterUserCenter()
    {
    }

    public void onEnterBBS()
    {
    }

    public void onEnterCustomer()
    {
    }

    public void onUserId()
    {
    }

    public int onChannelType()
    {
        return 0;
    }

    public void onFuctionSupport(int type)
    {
    }

    public void onGetConfigValue(string key)
    {
    }

    //弹出消息框
    public void onOk()
    {
        messageBox.SetActive(false);
    }

    #endregion

    #region QuickSDK游戏暂停回调
    /** 游戏暂停时调用此方法,游戏暂停后，再次打开悬浮球调用此回调 **/
    public void onPauseGame()
    {
    }

    /** 游戏恢复时继续显示悬浮球 **/
    public void onResumeGame()
    {
        // Unity's WaitForSeconds, which OnDelayLogin uses, counts scaled time, so it stalls while
        // timeScale is 0.
        Time.timeScale = 1;
    }
    #endregion

    #region QuickSDK回调
    public override void onInitSuccess()
    {
        showLog("onInitSuccess", string.Empty);
        Debug.Log("onInitSuccess");
        Util.CallMethod("SDKManager", "UseSDK", true);        
    }

    public override void onInitFailed(ErrorMsg errMsg)
    {
        showLog("onInitFailed", "msg: " + errMsg.errMsg);
    }

    /// <summary>
    /// channelID comes from channelType(), and 0 is replaced by 9999 so that LoginToServer's zero
    /// check passes. The uid is then prefixed with the channel padded to at least four digits:
    /// channel 12 and uid "abc" give "0012abc".
    /// </summary>
    void SetUserInfo(UserInfo userInfo)
    {
        m_userInfo = userInfo;
        m_userInfo.channelID = QuickSDK.getInstance().channelType();
        if (m_userInfo.channelID == 0)
            m_userInfo.channelID = 9999;
        m_userInfo.uid = m_userInfo.channelID.ToString("0000") + m_userInfo.uid;            
        showLog("onLoginSuccess", "uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);
        Debug.Log("ChannelType " + m_userInfo.channelID.ToString());
    }
        

    public override void onLoginSuccess(UserInfo userInfo)
    {
        SetUserInfo(userInfo);
        Util.CallMethod("SDKManager", "PlatformLoginFinishCall", userInfo.uid, userInfo.token);
    }

    /// <summary>
    /// The game logs out of the old account first, and OnDelayLogin then takes over the new one.
    /// </summary>
    public override void onSwitchAccountSuccess(UserInfo userInfo)
    {
        Util.CallMethod("SDKManager", "LogoutCall");
        showLog("onLoginSuccess", "uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);
        Debug.Log("onLoginSuccess uid: " + userInfo.uid + " ,username: " + userInfo.userName + ", msg: " + userInfo.errMsg);
        StartCoroutine(OnDelayLogin(userInfo));        
    }

    /// <summary>
    /// SetUserInfo runs before the wait, so the new user is cached at once. LoginToServer follows
    /// after 3 seconds of scaled time and is still subject to its own throttle.
    /// </summary>
    System.Collections.IEnumerator OnDelayLogin(UserInfo userInfo)
    {        
        SetUserInfo(userInfo);
        yield return new WaitForSeconds(3.0f);
        LoginToServer();
    }

    public override void onLoginFailed(ErrorMsg errMsg)
    {
        showLog("onLoginFailed", "msg: " + errMsg.errMsg);
    }

    public override void onLogoutSuccess()
    {
        showLog("onLogoutSuccess", string.Empty);
        Util.CallMethod("SDKManager", "LogoutCall");
        // With an empty token, the next LoginToServer falls back to onLogin.
        m_userInfo.token = string.Empty;
    }

    public override void onPaySuccess(PayResult payResult)
    {
        showLog("onPaySuccess", "orderId: " + payResult.orderId + ", cpOrderId: " + payResult.cpOrderId + " ,extraParam" + payResult.extraParam);
        //从额外信息解析设备号和用户名
        string strpayload = payResult.extraParam;
        //设备id|玩家id(区服角色)|产品id|rmb金额|设备id|玩家id(区服角色)
        string[] sorderInfos = strpayload.Split(new char[] { '|' });
        // More than four '|' parts are needed, and the fifth (index 4) goes to
        // SDKManager.OnPaySuccess: "a|b|c|d|e|f" passes "e". A payload with fewer parts reports
        // nothing.
        if(sorderInfos.Length>4)
            SDKManager.Instance.OnPaySuccess(sorderInfos[4]);
    }

    public override void onPayCancel(PayResult payResult)
    {
        showLog("onPayCancel", "orderId: " + payResult.orderId + ", cpOrderId: " + payResult.cpOrderId + " ,extraParam" + payResult.extraParam);
    }

    public override void onPayFailed(PayResult payResult)
    {
        showLog("onPayFailed", "orderId: " + payResult.orderId + ", cpOrderId: " + payResult.cpOrderId + " ,extraParam" + payResult.extraParam);
    }
    
    public override void onExitSuccess()
    {
        showLog("onExitSuccess", string.Empty);
    }
    #endregion
}
