// Stand-in for the Zalrivan platform SDK's Java class com.game.zalrivan.ZalrivanActivity, reached
// through the Android bridge. Sign-in is a local account of this machine with a fresh token;
// billing answers every purchase as failed (unpaid) unless a test's own call approves the next
// one; paid purchases stay unconsumed until CompletePurchase and are handed back at each sign-in;
// analytics and the community windows are recorded in Events. It answers the game as the native
// SDK does, by UnitySendMessage to the listener's GameObject, named "ZalrivanSdk".
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.Json;
using UnityEngine;

namespace Android
{
    [JavaClass("com.game.zalrivan.ZalrivanActivity")]
    public class ZalrivanActivity
    {
        const string Listener = "ZalrivanSdk";

        static string loginVO;
        static string token;
        static bool approveNext;
        static int orders;
        static readonly List<string> unconsumed = new List<string>();

        /// <summary>Analytics events and windows opened, oldest first, e.g. "IGAFirstTimeExp Login".</summary>
        public static readonly List<string> Events = new List<string>();

        /// <summary>Lets the next Pay be paid. Only a test calls this; nothing else makes a purchase pass.</summary>
        public static void ApproveNextPurchase()
        {
            approveNext = true;
        }

        static void Answer(string method, string message)
        {
            UnityPlayer.UnitySendMessage(Listener, method, message);
        }

        static void Record(string e)
        {
            Events.Add(e);
            Debug.Log("ZalrivanActivity: " + e);
        }

        public static void InitSdk()
        {
            Answer("OnInitSuc", string.Empty);
        }

        public static void Login()
        {
            loginVO = JsonSerializer.Serialize(new Dictionary<string, string> { { "id", "local-" + Environment.UserName }, { "name", Environment.UserName } });
            token = Guid.NewGuid().ToString("N");
            Answer("OnLoginListener", loginVO);
            foreach (string json in unconsumed.ToArray())
            {
                Answer("NotCompleteConsumeListener", GetPayServerAuthDataOneOrGoogle(json) + "||" + json);
            }
        }

        public static void Logout()
        {
            loginVO = null;
            token = null;
            Answer("OnLogoutListener", string.Empty);
        }

        public static string GetLoginVO()
        {
            return loginVO;
        }

        public static string GetServerCheckTokenData()
        {
            return token;
        }

        /// <summary>The receipt the game server checks: the purchase data, signed by nobody, in base64.</summary>
        public static string GetPayServerAuthDataOneOrGoogle(string purchaseData)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(purchaseData));
        }

        public static void Pay(string gpPid, string onstorePid, string payload, int platform, string price, int count, string charName, string server)
        {
            bool paid = approveNext && token != null;
            approveNext = false;
            Record("Pay " + gpPid + " " + price + " x" + count + " " + (paid ? "paid" : "unpaid"));
            if (!paid)
            {
                Answer("PurchaseFailListener", token == null ? "not signed in" : "unpaid: " + gpPid);
                return;
            }
            string json = JsonSerializer.Serialize(new Dictionary<string, string>
            {
                { "orderId", "LOCAL." + (++orders) }, { "product_id", gpPid }, { "payload", payload }, { "price", price }
            });
            unconsumed.Add(json);
            Answer("PurchaseSuccessListener", GetPayServerAuthDataOneOrGoogle(json) + "||" + json);
        }

        public static void CompletePurchase(string json)
        {
            if (unconsumed.Remove(json))
            {
                Answer("CompleteConsumeListener", json);
            }
        }

        public static void LevelUp(string level)
        {
            Record("LevelUp " + level);
        }

        public static void IGAPuchaseCompleteLog(string orderID, string productID, string productName, double price, string category)
        {
            Record("IGAPuchaseCompleteLog " + orderID + " " + productID + " " + productName + " " + price + " " + category);
        }

        public static void IGAFirstTimeExp(string msg)
        {
            Record("IGAFirstTimeExp " + msg);
        }

        public static void IGARetension(string msg)
        {
            Record("IGARetension " + msg);
        }

        public static void OpenNaverCafeApp()
        {
            Record("OpenNaverCafeApp");
        }

        public static void showNaverCafePlugWidget()
        {
            Record("showNaverCafePlugWidget");
        }

        public static void OpenCenterActivity()
        {
            Record("OpenCenterActivity");
        }
    }
}
