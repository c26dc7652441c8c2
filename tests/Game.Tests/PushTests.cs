/*
 * Drives the push-message SDK wrapper through tag, alias, local-notification and delivery calls
 * while SdkLua records the log lines written. Delivery is expected to succeed for a tag that is
 * still set or for a null tag, and to fail for a deleted one. A message missing its text field
 * must end in a logged KeyNotFoundException rather than a thrown one. The finally block removes
 * the tag and alias and destroys the callback object so later tests start clean.
 */
using System;
using System.Collections.Generic;
using Android;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class PushTests
{
    [Fact]
    public void PushTagsAliasesNotificationsAndACustomMessageAreHandled()
    {
        using var lua = new SdkLua();
        MessageCallback.CreateSDKManager();
        try
        {
            MessageSDK.instance.setCallback();
            MessageSDK.instance.startXGMsgPush("local-1");
            MessageSDK.instance.addTag("guild_7, vip");
            MessageSDK.instance.deleteTag("vip");
            const string message = "{\"title\":\"Raid\",\"text\":\"starts soon\",\"custom\":\"raid_1\",\"extra\":{\"k\":\"v\"}}";
            Assert.True(MessageUnity3DWrapper.Deliver("guild_7", message));
            Assert.False(MessageUnity3DWrapper.Deliver("vip", message));
            Assert.True(MessageSDK.instance.addAlias("hero", "role"));
            Assert.False(MessageSDK.instance.removeAlias("nobody", "role"));
            Assert.True(MessageSDK.instance.addLocalNotification(DateTime.Now.Year + 1, 1, 1, 8, 0, 0, 0, 0, 0));
            // February 30 does not exist, so this notification is expected to be refused.
            Assert.False(MessageSDK.instance.addLocalNotification(2030, 2, 30, 8, 0, 0, 0, 0, 0));
            GameFixture.Frames(1);
            Assert.Contains(lua.Logs, l => l.StartsWith("title : Raid, text : starts soon, custom : raid_1, extra : "));

            Assert.True(MessageUnity3DWrapper.Deliver(null, "{\"title\":\"no text\"}"));
            GameFixture.Frames(1);
            Assert.Contains(lua.Logs, l => l.StartsWith(typeof(KeyNotFoundException).FullName));
        }
        finally
        {
            MessageSDK.instance.deleteTag("guild_7");
            MessageSDK.instance.removeAlias("hero", "role");
            UnityEngine.Object.DestroyImmediate(MessageCallback.obj);
        }
    }
}
