// Stand-in for the QuickSDK platform SDK (namespace quicksdk). The SDK starts with its listener
// (the game's QuickSDKListener component): it answers init, then signs in a local account of this
// machine with a fresh token. Billing answers every order as failed (unpaid) unless a test's own
// call approves the next one. There is no channel (channelType 0).
using System;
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

        void Start()
        {
            QuickSDK.getInstance().listener = this;
            onInitSuccess();
            onLoginSuccess(new UserInfo { uid = "local-" + Environment.UserName, userName = Environment.UserName, token = Guid.NewGuid().ToString("N") });
        }
    }

    public class QuickSDK
    {
        static readonly QuickSDK instance = new QuickSDK();
        internal QuickSDKListener listener;
        bool approveNext;
        int orders;

        public static QuickSDK getInstance() => instance;
        public int channelType() => 0;

        /// <summary>Lets the next pay be paid. Only a test calls this; nothing else makes an order pass.</summary>
        public void ApproveNextPay()
        {
            approveNext = true;
        }

        public void pay(OrderInfo order, GameRoleInfo role)
        {
            bool paid = approveNext;
            approveNext = false;
            if (listener == null)
            {
                return;
            }
            PayResult result = new PayResult { orderId = paid ? "QUICK." + (++orders) : string.Empty, cpOrderId = order.cpOrderID, extraParam = order.extrasParams };
            if (paid)
            {
                listener.onPaySuccess(result);
            }
            else
            {
                listener.onPayFailed(result);
            }
        }
    }
}
