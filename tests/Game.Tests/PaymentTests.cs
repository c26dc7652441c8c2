/*
 * Runs SDKManager's purchase, receipt and role-report flows and checks what reaches the SdkLua
 * recorder, the ZalrivanActivity and TDGAVirtualCurrency event lists, and PlayerPrefs. SignedIn
 * logs in and lets a frame pass; afterwards it restores the pay extension and clears any saved
 * receipt, so a failed test leaves no receipt behind. The event lists carry over between tests, so
 * checks count from a saved length or look only at the last entry.
 */
using System;
using System.Linq;
using Android;
using quicksdk;
using RalraTo.SDK;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PaymentTests
{
    /// <summary>
    /// PayAmount 1299 is reported as 12 in the events, and ProductId 3 as gem_3.
    /// </summary>
    static SDKPayInfo Gems() => new SDKPayInfo { ProductId = "3", PayAmount = 1299, TotalAmount = 1299, ProductQuantity = 1, ServerName = "s1", RoleName = "hero" };

    /// <summary>Runs the test signed in to the platform; then puts back the pay extension and clears any receipt.</summary>
    static void SignedIn(Action<SdkLua, SDKManager> test)
    {
        // The SdkLua recorder is disposed when the test body returns.
        using var lua = new SdkLua();
        SDKManager sdk = SDKManager.Instance;
        string extension = sdk.CurExtensitionInfo;
        try
        {
            sdk.LoginPlatform();
            GameFixture.Frames(1);
            test(lua, sdk);
        }
        finally
        {
            sdk.CurExtensitionInfo = extension;
            sdk.ClearIOSIPA();
        }
    }

    [Fact]
    public void APurchaseReachesTheGameAsUnpaid() => SignedIn((lua, sdk) =>
    {
        int analytics = ZalrivanActivity.Events.Count;
        sdk.Pay(Gems());
        GameFixture.Frames(1);
        // Without an approved purchase the pay ends unpaid. The first-charge event is still
        // logged, but nothing reaches Lua and no receipt is saved.
        Assert.Contains("支付失败:unpaid: gem_3", lua.Logs);
        Assert.Equal(new[] { "Pay gem_3 12 x1 unpaid", "IGAFirstTimeExp first_charge" }, ZalrivanActivity.Events.Skip(analytics));
        Assert.Equal("OnChargeRequest " + sdk.TalkingDataOrder + " 3 12 Korea 1 UNKNOWN", TDGAVirtualCurrency.Events.Last());
        Assert.Empty(lua.Take());
        Assert.Equal(string.Empty, PlayerPrefs.GetString("TIANYA2IOSIPA_STAR"));
    });

    [Fact]
    public void QuickSdkOrdersAnswerFailedUnlessTheTestApprovesOne() => SignedIn((lua, sdk) =>
    {
        var go = new GameObject("QuickSDK");
        try
        {
            QuickEventHandle handle = go.AddComponent<QuickEventHandle>();
            GameFixture.Frames(1);
            handle.onPay(Gems());
            // An unapproved QuickEventHandle pay logs onPayFailed with an empty orderId and a
            // 24-digit cpOrderId.
            Assert.Matches(@"^title: onPayFailed, message: orderId: , cpOrderId: \d{24} ,extraParam", lua.Logs.Last());

            // The extension is set before GeneratorTalkingDataOrderID runs, and ApproveNextPay
            // makes the following pay succeed with that order.
            sdk.CurExtensitionInfo = "dev|1_2_3|3|12|dev|1_2_3";
            sdk.GeneratorTalkingDataOrderID();
            QuickSDK.getInstance().ApproveNextPay();
            handle.onPay(Gems());
            Assert.Equal("OnChargeSuccess " + sdk.TalkingDataOrder, TDGAVirtualCurrency.Events.Last());
        }
        finally
        {
            UnityEngine.Object.DestroyImmediate(go);
        }
    });

    [Fact]
    public void APaidReceiptIsResentEvery150FramesUntilCleared() => SignedIn((lua, sdk) =>
    {
        sdk.CurExtensitionInfo = "dev|1_2_3|3|12|dev|1_2_3";
        // ApproveNextPurchase makes this pay succeed, which saves a receipt under
        // TIANYA2IOSIPA_STAR.
        ZalrivanActivity.ApproveNextPurchase();
        sdk.Pay(Gems());
        GameFixture.Frames(1);
        string receipt = PlayerPrefs.GetString("TIANYA2IOSIPA_STAR");
        Assert.NotEqual(string.Empty, receipt);
        // Distinct().Single() allows the success message to arrive more than once, as long as
        // every copy carries the saved receipt.
        Assert.Equal("OnMessage IOS_RECHARGE_SUCCESS " + receipt, lua.Take().Distinct().Single());
        Assert.Matches(@"^IGAPuchaseCompleteLog LOCAL\.\d+ gem_3 stat30 12 stat30$", ZalrivanActivity.Events.Last());
        Assert.Equal("OnChargeSuccess " + sdk.TalkingDataOrder, TDGAVirtualCurrency.Events.Last());

        // The saved receipt is sent again exactly once within 150 frames.
        GameFixture.Frames(150);
        Assert.Equal(new[] { "OnMessage IOS_RECHARGE_SUCCESS " + receipt }, lua.Take());
        sdk.ClearIOSIPA();
        // After ClearIOSIPA, 150 frames bring no resend and the stored JSON is empty.
        GameFixture.Frames(150);
        Assert.Empty(lua.Take());
        Assert.Contains(lua.Logs, l => l.StartsWith("消耗完成:"));
        Assert.Equal(string.Empty, PlayerPrefs.GetString("TIANYA2IOSIPAJSON_STAR"));
    });

    [Fact]
    public void AReceiptSavedByAnEarlierRunIsHandledWhenEnteringTheGame() => SignedIn((lua, sdk) =>
    {
        sdk.SetRechargeInfo(string.Empty, string.Empty);
        // Prefs are written as an earlier run would leave them, and _enterGameSuccess is reset so
        // entering the game runs again.
        PlayerPrefs.SetString("TIANYA2IOSIPA_STAR", "earlier");
        PlayerPrefs.SetString("TIANYA2IOSIPAJSON_STAR", "{\"orderId\":\"OLD.1\",\"product_id\":\"gem_5\",\"payload\":\"x\"}");
        sdk._enterGameSuccess = false;
        int analytics = ZalrivanActivity.Events.Count;
        sdk.EnterGameSuccess();
        sdk.EnterGameSuccess();
        // Each EnterGameSuccess sends the stored receipt, but the analytics event counted below is
        // logged only once.
        Assert.Equal(new[] { "OnMessage IOS_RECHARGE_SUCCESS earlier", "OnMessage IOS_RECHARGE_SUCCESS earlier" }, lua.Take());
        Assert.Equal(1, ZalrivanActivity.Events.Skip(analytics).Count(e => e == "OpenNaverCafeApp"));

        sdk.SetRechargeInfo(string.Empty, "{}");
        // With an empty receipt and "{}" as the JSON, HandleNotComplete sends nothing.
        sdk.HandleNotComplete();
        Assert.Empty(lua.Take());
    });

    [Fact]
    public void RoleReportsReachAnalytics()
    {
        SDKManager sdk = SDKManager.Instance;
        int analytics = ZalrivanActivity.Events.Count;
        sdk.SDKRoleLevelUp(new SDKRoleInfo { RoleLevel = "12" });
        sdk.SDKRoleVipUp("3");
        // A level-up logs a first-time event and then LevelUp, and a VIP rise logs a first-time
        // event.
        Assert.Equal(new[] { "IGAFirstTimeExp level_12", "LevelUp 12", "IGAFirstTimeExp VIP_3" }, ZalrivanActivity.Events.Skip(analytics));
        // A role info without RoleLevel throws FormatException.
        Assert.Throws<FormatException>(() => sdk.SDKRoleLevelUp(new SDKRoleInfo()));
    }
}
