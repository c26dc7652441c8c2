using System;
using System.Collections.Generic;
using System.Linq;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;

/// <summary>
/// Lua SDKManager and InterfaceManager tables as the game's scripts would have them, recording each
/// call C# makes into them ("LoginCall uid token 1502"), and the log lines written meanwhile.
/// Dispose puts back the tables there were.
/// </summary>
sealed class SdkLua : IDisposable
{
    public static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;
    public readonly List<string> Logs = new List<string>();

    public SdkLua()
    {
        Lua.DoString(@"SdkSaved, SdkCalls = { SDKManager, InterfaceManager }, {}
            local function rec(name) return function(...)
                local t = { name } for i = 1, select('#', ...) do t[#t + 1] = tostring((select(i, ...))) end
                SdkCalls[#SdkCalls + 1] = table.concat(t, ' ') end end
            SDKManager = { LoginCall = rec('LoginCall'), LogoutCall = rec('LogoutCall'), UseSDK = rec('UseSDK'),
                PlatformLoginFinishCall = rec('PlatformLoginFinishCall'), GetIAPID = function(id) return 'gem_' .. id end,
                GetChargeIDByIAPID = function(iap) return 30 end, GetKoreaStatCode = function(id) return 'stat' .. id end }
            InterfaceManager = { OnMessage = rec('OnMessage') }
            function SdkTake() local t = SdkCalls SdkCalls = {} return table.concat(t, '\n') end");
        Debug.LogWritten += Log;
    }

    void Log(string message, string stack, LogType type) => Logs.Add(message);

    /// <summary>The calls since the last Take.</summary>
    public string[] Take() => ((string)Lua.GetFunction("SdkTake").Call()[0]).Split('\n').Where(s => s.Length > 0).ToArray();

    public void Dispose()
    {
        Debug.LogWritten -= Log;
        Lua.DoString("SDKManager, InterfaceManager = SdkSaved[1], SdkSaved[2] SdkSaved, SdkCalls, SdkTake = nil");
    }
}
