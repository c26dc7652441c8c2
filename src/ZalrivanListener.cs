/*
 * Receives string callbacks from the native side on one persistent GameObject and routes them.
 * Login, logout and purchase events go to ZalrivanSdk and SDKManager, and most other events are
 * only logged. Purchase messages arrive as "auth||json". A completed purchase is uploaded through
 * SDKManager.RechargeSuccess and then reported by ZalrivanSdk.OnPaySuccess. A pending one that
 * arrives before the game is entered is parked in SDKManager instead.
 */
using System.Collections;
using UnityEngine;

public class ZalrivanListener : MonoBehaviour
{
    /// <summary>
    /// The handlers are methods taking one string, the shape UnitySendMessage delivers to by
    /// GameObject name. The fixed name and DontDestroyOnLoad keep this receiver reachable across
    /// scene loads.
    /// </summary>
    void Awake()
    {
        name = "ZalrivanSdk";
        DontDestroyOnLoad(gameObject);
    }

    private void OnInitSuc(string str)
    {
        Debug.LogError("sdk初始化成功!!!");
    }

    private void OnInitFail(string str)
    {
        Debug.LogError("sdk初始化失败!!!");
    }

    /// <summary>
    /// Only sends ZalrivanSdk's login report events; the server connection is made through
    /// LoginToServer.
    /// </summary>
    private void OnLoginListener(string json)
    {
        Debug.LogError("登录:" + json);
        ZalrivanSdk.Instance.OnLoginSuccess();
    }

    public void InitZALRIVANLintener()
    {
    }

    /// <summary>
    /// After SDKManager logs out, waits three seconds and calls ZalrivanSdk.LoginToServer, which
    /// reopens the SDK login if no login data remains.
    /// </summary>
    private void OnLogoutListener(string json)
    {
        RalraTo.Util.CallMethod("SDKManager", "LogoutCall");
        StartCoroutine(OnDelayLogin());
    }

    IEnumerator OnDelayLogin()
    {
        yield return new WaitForSeconds(3.0f);
        ZalrivanSdk.Instance.LoginToServer();
    }

    private void OnNoLoginCloseListener(string json)
    {
        Debug.LogError("用户没有登录");
        RalraTo.Util.CallMethod("SDKManager", "LogoutCall");
    }

    private void OnNoAgreeNoLoginCloseListener(string json)
    {
        Debug.LogError("不同意登录？");
    }

    private void OnAllFirstAgreeNoLoginCloseListener(string json)
    {
        Debug.LogError("第一次登录，同意协议");
        RalraTo.SDK.SDKManager.Instance.LoginToServer();
    }

    private void OnCheckActivityCloseListener(string json)
    {
        Debug.LogError("OnCheckActivityCloseListener???");
    }

    private void OnMAppPermissionActivityCloseListener(string json)
    {
        Debug.LogError("权限不通过，应用将退出");
    }

    private void OnMAppPermissionAllGrantsClientGameListener(string json)
    {
        Debug.LogError("所有权限通过");
    }

    private void OnMAppPermissionAllGrantsGameStartListener(string json)
    {
        Debug.LogError("所有权限启动");
    }

    private void NotCompleteConsumeListener(string strInfo)
    {   
        // Empty pieces are dropped, so a missing part reads as empty. "A||{...}" gives auth "A"
        // and the JSON. "||{...}" leaves one piece, which becomes the auth value, so the JSON is
        // empty and the method returns.
        string[] items = strInfo.Split(new string[]{ "||" }, System.StringSplitOptions.RemoveEmptyEntries);
        string strAuthData = items.Length > 0 ? items[0] : string.Empty;
        string strJson = items.Length > 1 ? items[1] : string.Empty;
        Debug.LogError("支付未完成:" + strJson);
        if (string.IsNullOrEmpty(strJson))
        {
            return;
        }
        // Before _enterGameSuccess is set, the pair is stored with SetRechargeInfo instead of
        // being handled.
        if (RalraTo.SDK.SDKManager.Instance._enterGameSuccess)
        {
            HandleNotCompleteJson(strAuthData, strJson);
        }
        else
        {
            RalraTo.SDK.SDKManager.Instance.SetRechargeInfo(strAuthData,strJson);
        }
    }

    public void HandleNotCompleteJson(string strAuthData, string strJson)
    {   
        if (string.IsNullOrEmpty(strJson))
        {
            return;
        }
        Debug.LogError("处理支付未完成:" + strJson);    

        Debug.Log("上传Receipt  " + strAuthData);
        // Without auth data nothing is uploaded or reported.
        if (!string.IsNullOrEmpty(strAuthData))            
        {
            RalraTo.SDK.SDKManager.Instance.RechargeSuccess(strAuthData, strJson);
            ZalrivanSdk.Instance.OnPaySuccess(strJson);
        }
    }

    /// <summary>
    /// Expects the same "auth||json" form with both parts present, since they are indexed directly.
    /// Unlike NotCompleteConsumeListener, it handles the purchase at once whether or not the game
    /// has been entered.
    /// </summary>
    private void PurchaseSuccessListener(string strInfo)
    {
        string[] items = strInfo.Split(new string[] { "||" }, System.StringSplitOptions.RemoveEmptyEntries);
        string strAuthData = items[0];
        string strJson = items[1];
        Debug.LogError("支付成功:" + strJson);

        Debug.Log("上传Receipt  " + strAuthData);
        RalraTo.SDK.SDKManager.Instance.RechargeSuccess(strAuthData, strJson);
        ZalrivanSdk.Instance.OnPaySuccess(strJson);
    }

    private void PurchaseFailListener(string resultStr)
    {
        Debug.LogError("支付失败:" + resultStr);
    }

    private void CompleteConsumeListener(string resultStr)
    {
        Debug.LogError("消耗完成:" + resultStr);
    }

    private void OnJoinedListener(string json)
    {
        Debug.LogError("OnJoinedListener:guid = " + json);
    }

    private void OnPostedArticleListener(string json)
    {
        Debug.LogError("OnPostedArticleListener:guid = " + json);
    }

    private void OnPostedCommentListener(string json)
    {
        Debug.LogError("OnPostedArticleListener:guid = " + json);
    }

    private void OnVotedListener(string json)
    {
        Debug.LogError("OnPostedArticleListener:guid = " + json);
    }

    private void setOnWidgetScreenshotClickListener(string json)
    {
        Debug.LogError("OnPostedArticleListener:guid = " + json);
    }

    private void setOnRecordFinishListener(string json)
    {
        Debug.LogError("OnPostedArticleListener:guid = " + json);
    }

    private void onExitGame()
    {
        Application.Quit();
    }
}
