/*
 * Drives the Lua voice API through SdkLua's state and checks what reaches the Lua callbacks after
 * a given number of frames. Run wraps each snippet in a Lua function and returns its results, and
 * SignIn re-initialises the voice SDK after a test has released it. The tests expect 30 frames per
 * second of recording or playback.
 */
using RalraTo.SDK;
using YunvaIM;
using Xunit;

[Collection("Game")]
public class VoiceChatTests
{
    static object[] Run(string code)
    {
        // end goes on its own line so a trailing Lua line comment in code cannot swallow it.
        SdkLua.Lua.DoString("VoiceTestChunk = function() " + code + "\nend");
        return SdkLua.Lua.GetFunction("VoiceTestChunk").Call();
    }

    static void SignIn()
    {
        SDKManager.Instance.YYInit();
        GameFixture.Frames(1);
    }

    [Fact]
    public void LuaRecordsAVoiceMessageAndPlaysItBack()
    {
        Run("VoiceGot, VoicePlay = nil, {} RalraTo.Tool.Voice.StartVoiceRecord('chat')");
        // 60 frames are expected to record 2 seconds.
        GameFixture.Frames(60);
        Run("RalraTo.Tool.Voice.FinishVoiceRecord(function(...) VoiceGot = { ... } end)");
        GameFixture.Frames(2);
        object[] got = Run("return table.unpack(VoiceGot)");
        // Lua numbers come back as doubles; the second value is the file URL checked separately
        // below.
        Assert.Equal(new object[] { 0.0, 2.0, "(voice, 2 s)", "chat" }, new[] { got[0], got[2], got[3], got[4] });
        string url = (string)got[1];
        Assert.StartsWith("file://", url);

        // The URL replaces the three dots, so the Lua call gets it as a quoted string.
        Run("RalraTo.Tool.Voice.PlayVoiceRecord(..., function(u, state) VoicePlay[#VoicePlay + 1] = state end)".Replace("...", "'" + url + "'"));
        GameFixture.Frames(1);
        Assert.Equal(new object[] { "1" }, ((LuaInterface.LuaTable)Run("return VoicePlay")[0]).ToArray());
        // The playback state is expected to go from '1' to '2' once the 2-second clip has played.
        GameFixture.Frames(61);
        Assert.Equal(new object[] { "1", "2" }, ((LuaInterface.LuaTable)Run("return VoicePlay")[0]).ToArray());
    }

    [Fact]
    public void FailedStopsCancelsStoppedPlaysAndSignedOutSpeechReachLua()
    {
        // Finishing with nothing recorded, and finishing after a cancel, are each expected to
        // report -2 with an empty URL and 0.
        Run(@"VoiceGot = {} function VoiceTestDone(...) VoiceGot[#VoiceGot + 1] = table.concat({ ... }, ',') end
            RalraTo.Tool.Voice.FinishVoiceRecord(VoiceTestDone)
            RalraTo.Tool.Voice.StartVoiceRecord('x') RalraTo.Tool.Voice.CancelVoiceRecord()
            RalraTo.Tool.Voice.FinishVoiceRecord(VoiceTestDone)");
        GameFixture.Frames(2);
        Assert.Equal(new object[] { "-2,,0", "-2,,0" }, ((LuaInterface.LuaTable)Run("return VoiceGot")[0]).ToArray());

        // With the SDK released, finishing a 30-frame recording is expected to report -1 along
        // with the record's 'y'.
        YunVaImInterface.instance.ReleaseSDK();
        Run("VoiceGot = {} RalraTo.Tool.Voice.StartVoiceRecord('y')");
        GameFixture.Frames(30);
        Run("RalraTo.Tool.Voice.FinishVoiceRecord(VoiceTestDone)");
        GameFixture.Frames(2);
        Assert.Equal(new object[] { "-1,,1,,y" }, ((LuaInterface.LuaTable)Run("return VoiceGot")[0]).ToArray());

        SignIn();
        string url = new System.Uri(UnityEngine.Application.persistentDataPath + "/test.amr").AbsoluteUri;
        // A play stopped early is expected to report once with state '1' and nothing more, even
        // after 60 frames.
        Run("VoiceGot = {} RalraTo.Tool.Voice.PlayVoiceRecord('" + url + "', VoiceTestDone)");
        GameFixture.Frames(1);
        Run("RalraTo.Tool.Voice.StopPlaying()");
        GameFixture.Frames(60);
        Assert.Equal(new object[] { url + ",1" }, ((LuaInterface.LuaTable)Run("return VoiceGot")[0]).ToArray());
    }
}
