// Stand-in for the TalkingData game analytics SDK: the account-type enum, and the charge events,
// which are recorded (in Events, oldest first) and written to the log instead of being sent.
using System.Collections.Generic;
using System.Globalization;
public enum AccountType
{
    ANONYMOUS,
    REGISTERED,
    SINA_WEIBO,
    QQ,
    QQ_WEIBO,
    ND91,
    WEIXIN,
    TYPE1,
    TYPE2,
    TYPE3,
    TYPE4,
    TYPE5,
    TYPE6,
    TYPE7,
    TYPE8,
    TYPE9,
    TYPE10,
}

public static class TDGAVirtualCurrency
{
    public static readonly List<string> Events = new List<string>();

    public static void OnChargeRequest(string orderId, string iapId, double currencyAmount, string currencyType, double virtualCurrencyAmount, string paymentType)
    {
        Record(string.Format(CultureInfo.InvariantCulture, "OnChargeRequest {0} {1} {2} {3} {4} {5}", orderId, iapId, currencyAmount, currencyType, virtualCurrencyAmount, paymentType));
    }

    public static void OnChargeSuccess(string orderId)
    {
        Record("OnChargeSuccess " + orderId);
    }

    static void Record(string e)
    {
        Events.Add(e);
        UnityEngine.Debug.Log("TalkingData: " + e);
    }
}
