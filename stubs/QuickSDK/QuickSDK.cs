// Stand-in for the QuickSDK platform SDK (namespace quicksdk): declarations the game calls.
using UnityEngine;

namespace quicksdk
{
    public class UserInfo { public string uid, userName, token, errMsg; public int channelID; }
    public class ErrorMsg { public string errMsg; }
    public class PayResult { public string orderId, cpOrderId, extraParam; }
    public class OrderInfo { public string goodsID, goodsName, goodsDesc, quantifier, extrasParams, cpOrderID, callbackUrl; public int count; public double amount, price; }
    public class GameRoleInfo { public string gameRoleBalance, gameRoleID, gameRoleLevel, gameRoleName, partyName, serverID, serverName, vipLevel, roleCreateTime, gameRoleGender, gameRolePower, partyId, professionId, profession, partyRoleId, partyRoleName, friendlist; }

    public abstract class QuickSDKListener : MonoBehaviour
    {
        public abstract void onInitSuccess();
        public abstract void onInitFailed(ErrorMsg errMsg);
        public abstract void onLoginSuccess(UserInfo userInfo);
        public abstract void onSwitchAccountSuccess(UserInfo userInfo);
        public abstract void onLoginFailed(ErrorMsg errMsg);
        public abstract void onLogoutSuccess();
        public abstract void onPaySuccess(PayResult payResult);
        public abstract void onPayCancel(PayResult payResult);
        public abstract void onPayFailed(PayResult payResult);
        public abstract void onExitSuccess();
    }

    public class QuickSDK
    {
        static readonly QuickSDK instance = new QuickSDK();
        public static QuickSDK getInstance() => instance;
        public int channelType() => 0;
        public void pay(OrderInfo order, GameRoleInfo role) { }
    }
}
