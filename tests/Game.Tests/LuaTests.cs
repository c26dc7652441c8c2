/*
 * Checks the bindings between C# and the Lua state owned by LuaManager. They cover static members
 * and functions reached from Lua, objects built in Lua, C# calling Lua functions, and messages
 * sent to the Lua InterfaceManager. Run defines each snippet as the body of a global function and
 * calls it, so snippets can use return and hand back several values. Lua numbers arrive in C# as
 * double, which is why the expected values are 30.0, 7002.0, 6.0 and 5.0. Tests that change a
 * static field or Lua global reset or clear it in finally.
 */
using System.Collections;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class LuaTests
{
    static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    /// <summary>Runs the code as a Lua function body and returns its results.</summary>
    static object[] Run(string code)
    {
        // The newline before end keeps a trailing Lua line comment from swallowing it.
        // LuaTestChunk is overwritten on each call.
        Lua.DoString("LuaTestChunk = function() " + code + "\nend");
        return Lua.GetFunction("LuaTestChunk").Call();
    }

    [Fact]
    public void LuaReadsAndWritesAppConstAndCallsItsFunctions()
    {
        string old = AppConst.ServerName;
        try
        {
            object[] r = Run(@"RalraTo.AppConst.ServerName = 'north'
                RalraTo.AppConst.OpenOutURL('http://localhost/notice')
                return RalraTo.AppConst.GameFrameRate, RalraTo.AppConst.GetAppInfoByKey('screen_width'), RalraTo.AppConst.GetAppInfoByKey('nothing'),
                    RalraTo.AppConst.NetAvailable, RalraTo.AppConst.IsWifi");
            Assert.Equal("north", AppConst.ServerName);
            Assert.Equal(30.0, r[0]);
            Assert.Equal(Screen.width.ToString(), r[1]);
            // An unknown key gives an empty string, not nil.
            Assert.Equal("", r[2]);
            // No fixed values are expected for the network flags; Lua only has to return what C#
            // reads.
            Assert.Equal(new object[] { AppConst.NetAvailable, AppConst.IsWifi }, new[] { r[3], r[4] });
            Assert.Equal("http://localhost/notice", Application.openedURL);
        }
        finally
        {
            // Restores the name changed from Lua.
            AppConst.ServerName = old;
        }
    }

    [Fact]
    public void LuaGetsTheManagersThroughLuaHelper()
    {
        object[] r = Run("return RalraTo.LuaHelper.GetResManager(), RalraTo.LuaHelper.GetAssetManager(), RalraTo.LuaHelper.GetType('RalraTo.AppConst')");
        Assert.Same(AppFacade.Instance.GetManager<ResourceManager>(ManagerName.Resource), r[0]);
        Assert.Same(AppFacade.Instance.GetManager<AssetManager>(ManagerName.Asset), r[1]);
        Assert.Equal(typeof(AppConst), r[2]);
    }

    [Fact]
    public void LuaBuildsShakeDataAndSkillsAndIteratesAnEnumerator()
    {
        object[] r = Run(@"local shake = CameraShakeData.New(2, '0.5', 1.5, 3)
            local skill = SkillInfo.New({ _id = 7001, _strSkillname = 'slash', _iNextSkillID = 7002 })
            return shake, skill, SkillInfo.GetSkillInfoCache(7001)._strSkillname, skill._iNextSkillID");
        var shake = (CameraShakeData)r[0];
        Assert.Equal(2, shake.type);
        Assert.Equal("0.5", shake.magintude);
        Assert.Equal(1.5f, shake.duration);
        // SkillInfo.New caches by _id, and the cached object is the same one New returned.
        Assert.Same(r[1], SkillInfo.GetSkillInfoCache(7001));
        Assert.Equal("slash", r[2]);
        Assert.Equal(7002.0, r[3]);

        LuaFunction sum = (LuaFunction)Run(@"return function(e)
            local n = 0
            while e:MoveNext() do n = n + e.Current end
            return n end")[0];
        // Lua drives the IEnumerator through MoveNext and Current, so 1 + 2 + 3 gives 6.
        Assert.Equal(6.0, sum.Call(((IEnumerable)new[] { 1, 2, 3 }).GetEnumerator())[0]);
    }

    [Fact]
    public void CSharpCallsLuaFunctionsAndGetsTheirResults()
    {
        Run("LuaTestModule = { Add = function(a, b) return a + b, 'sum' end, Nothing = function() end }");
        object[] r = Util.CallMethod("LuaTestModule", "Add", 2, 3);
        // CallMethod returns all the Lua results in order.
        Assert.Equal(new object[] { 5.0, "sum" }, r);
        Assert.Empty(Util.CallMethodV2("LuaTestModule.Nothing"));
        // CallMethodV2 takes a dotted path. A function returning nothing and a missing function
        // both give an empty array rather than an error.
        Assert.Empty(Util.CallMethodV2("LuaTestModule.Missing"));
    }

    [Fact]
    public void InterfaceMessagesReachTheLuaHandler()
    {
        Run("InterfaceManager = { got = {} } function InterfaceManager.OnMessage(name, body) InterfaceManager.got[#InterfaceManager.got + 1] = name .. '=' .. tostring(body) end");
        try
        {
            InterfaceManager im = LuaHelper.GetInterfaceManager();
            im.OnMessage(new Message("SET_BLOOM", true));
            im.SendMessageToLua("VIRTURAL_STICK_CONTROL_STOP");
            im.SendMessageToLua2("SDK_REQUEST_ORDER_RETURN", "g1");
            // A bool body reaches Lua as true and a missing body as nil, which tostring turns into
            // "nil".
            Assert.Equal(new object[] { "SET_BLOOM=true", "VIRTURAL_STICK_CONTROL_STOP=nil", "SDK_REQUEST_ORDER_RETURN=g1" },
                ((LuaTable)Run("return InterfaceManager.got")[0]).ToArray());
        }
        finally
        {
            // Removes the InterfaceManager table this test defined.
            Run("InterfaceManager = nil");
        }
    }

    [Fact]
    public void WrongArgumentsRaiseLuaErrorsThatCSharpSees()
    {
        // A missing argument, or one of the wrong type, raises a LuaException in C#.
        Assert.Throws<LuaException>(() => Run("RalraTo.AppConst.GetAppInfoByKey()"));
        Assert.Throws<LuaException>(() => Run("RalraTo.AppConst.GetAppInfoByKey({})"));
        Assert.Throws<LuaException>(() => Run("SkillInfo.New()"));
        // Assigning GameFrameRate from Lua fails, so pcall returns false and the C# value stays
        // 30.
        object[] r = Run("return pcall(function() RalraTo.AppConst.GameFrameRate = 5 end)");
        Assert.Equal(false, r[0]);
        Assert.Equal(30, AppConst.GameFrameRate);
    }

    [Fact]
    public void BaseClassesEnumsAndEqualityFollowTheRegistrations()
    {
        var go = new GameObject("LuaTestsView");
        try
        {
            LuaBehaviour behaviour = go.AddComponent<LuaBehaviour>();
            // OnMessage must be reachable on the behaviour, IntToEnum(3) must equal QQ, tostring
            // of an enum must give its name, and an object must equal itself.
            object[] r = Run(@"return function(b)
                return b.OnMessage ~= nil, AccountType.QQ == AccountType.IntToEnum(3), tostring(AccountType.WEIXIN), b == b
                end")[0] is LuaFunction f ? f.Call(behaviour) : null;
            Assert.Equal(new object[] { true, true, "WEIXIN", true }, r);
        }
        finally
        {
            Object.DestroyImmediate(go);
        }
    }

    [Fact]
    public void EditorDelegatesSetFromLuaCallTheLuaFunction()
    {
        try
        {
            Run("LuaTestClicked = nil RalraTo.LuaBehaviour.editorListener = function(go) LuaTestClicked = go end");
            var go = new GameObject("clicked");
            // Invoking the delegate from C# calls the Lua function, which stores the object it
            // receives.
            LuaBehaviour.editorListener(go);
            Assert.Same(go, Run("return LuaTestClicked")[0]);
            Object.DestroyImmediate(go);
        }
        finally
        {
            // Clearing the static delegate keeps later code from calling into this test's Lua
            // function.
            LuaBehaviour.editorListener = null;
        }
    }

    [Fact]
    public void LuaGarbageCollectionReleasesObjectsLuaNoLongerHolds()
    {
        LuaManager mgr = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua);
        Run("LuaTestHeld = {} for i = 1, 50 do LuaTestHeld[i] = CameraShakeData.New(i, '1', 1, 1) end");
        // The count is read before and after the 50 objects held only by LuaTestHeld are dropped
        // and Lua memory is cleared. It must fall by at least 50.
        int held = mgr.lua.translator.getTestCount();
        Run("LuaTestHeld = nil");
        Util.ClearLuaMemory();
        Assert.True(mgr.lua.translator.getTestCount() <= held - 50);
    }
}
