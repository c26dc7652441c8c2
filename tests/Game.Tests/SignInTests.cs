/*
 * Checks two sign-in SDK paths against the Lua SDKManager table that SdkLua records, reading each
 * C# call into it back as a space-joined line. The Zalrivan test initialises, logs in, and sends
 * uid, token and 1502 to LoginCall. It then logs out and expects a new token after 91 frames. The
 * QuickSDK test expects sign-in to start when the handler component is added. A switched account
 * must log out and then, after 91 frames, log in with the new uid and token.
 */
using System.Threading;
using Android;
using quicksdk;
using RalraTo.SDK;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class SignInTests
{
    [Fact]
    public void ZalrivanSignInReachesLuaLoginCallAndALogoutSignsInAgain()
    {
        using var lua = new SdkLua();
        SDKManager sdk = SDKManager.Instance;
        sdk.InitZALRIVAN();
        GameFixture.Frames(1);
        Assert.Contains("sdk初始化成功!!!", lua.Logs);
        sdk.LoginPlatform();
        GameFixture.Frames(1);
        Assert.Contains("IGARetension Login", ZalrivanActivity.Events);
        sdk.LoginToServer();
        string user = "local-" + System.Environment.UserName, token = ZalrivanSdk.Instance.GetServerCheckTokenData();
        Assert.Equal(new[] { "LoginCall " + user + " " + token + " 1502" }, lua.Take());

        sdk.LogoutPlatform();
        GameFixture.Frames(1);
        Assert.Equal(new[] { "LogoutCall" }, lua.Take());
        Assert.Null(ZalrivanSdk.Instance.GetLoginVO());
        GameFixture.Frames(91);
        string again = ZalrivanSdk.Instance.GetServerCheckTokenData();
        Assert.NotNull(again);
        Assert.NotEqual(token, again);
        sdk.LoginToServer();
        Assert.Equal(new[] { "LoginCall " + user + " " + again + " 1502" }, lua.Take());
    }

    [Fact]
    public void QuickSdkSignsInAtStartAndSwitchingAccountLogsInTheNewOne()
    {
        using var lua = new SdkLua();
        var go = new GameObject("QuickSDK");
        try
        {
            QuickEventHandle handle = go.AddComponent<QuickEventHandle>();
            GameFixture.Frames(1);
            string[] calls = lua.Take();
            Assert.Equal("UseSDK true", calls[0]);
            Assert.StartsWith("PlatformLoginFinishCall 9999local-" + System.Environment.UserName + " ", calls[1]);
            handle.LoginToServer();
            Assert.Empty(lua.Take());

            // This waits real, wall-clock time rather than frames before the account switch is
            // reported.
            Thread.Sleep(3100);
            handle.onSwitchAccountSuccess(new UserInfo { uid = "other", token = "t2" });
            Assert.Equal(new[] { "LogoutCall" }, lua.Take());
            GameFixture.Frames(91);
            Assert.Equal(new[] { "LoginCall 9999other t2 9999" }, lua.Take());

            // After a logout, LoginToServer is expected to reach Lua only as LogoutCall, with no
            // new LoginCall.
            handle.onLogoutSuccess();
            handle.LoginToServer();
            Assert.Equal(new[] { "LogoutCall" }, lua.Take());
        }
        finally
        {
            Object.DestroyImmediate(go);
        }
    }
}
