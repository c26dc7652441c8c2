using System;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using RalraTo.Utility;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class CameraTests : IDisposable
{
    static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;
    readonly Transform target = new GameObject("cgTarget").transform;
    readonly CgCameraController cg = new GameObject("cgCamera").AddComponent<CgCameraController>();

    public CameraTests()
    {
        CameraShakeData.m_lstShakeData.Clear();
        Lua.DoString("cgShakeOver = 0 function CgShakeOver() cgShakeOver = cgShakeOver + 1 end");
        // Distance 10, 30 degrees down, 90 degrees round: the camera sits at (0, 5, 8.66) from the target.
        cg.OnMessage(new Message("CG_CAMERA_BIND", target.gameObject, "10|30|90|1"));
        cg.OnMessage(new Message("ADD_SHAKE_CAMERA_LUA_CALLBACK", Lua.GetFunction("CgShakeOver")));
    }

    public void Dispose()
    {
        CameraShakeData.m_lstShakeData.Clear();
        Object.Destroy(target.gameObject);
        Object.Destroy(cg.gameObject);
        GameFixture.Frames(1);
    }

    Vector3 Place => target.position + new Vector3(0, 5, 8.660254f);
    static double ShakesOver => (double)Lua["cgShakeOver"];

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f)
    {
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);
    }

    [Fact]
    public void ACgCameraFollowsItsTargetShakesByTableIndexAndComesBack()
    {
        Lua.DoString("cgShakeTable = { CameraShakeData.New(4, '0.5', 0.4, 21), CameraShakeData.New(0, '0.3', 0.2, 21) }");
        AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity).OnMessage(new Message("CAMERA_SHAKE_DATA_INIT", Lua.GetTable("cgShakeTable")));
        target.position = new Vector3(3, 0, 0);
        GameFixture.Frames(1);
        Near(Place, cg.transform.position);
        Near(Vector3.Normalize(target.position + Vector3.up - Place), cg.transform.forward);

        cg.OnMessage(new Message("CG_CAMERA_SHAKE_BY_ID", 0));
        GameFixture.Frames(3);
        Assert.True((cg.transform.position - Place).magnitude > 0.1f);
        GameFixture.Frames(9);
        Near(Place, cg.transform.position);
        Assert.Equal(1.0, ShakesOver);

        target.position = new Vector3(-2, 1, 4);
        GameFixture.Frames(1);
        Near(Place, cg.transform.position);

        cg.OnMessage(new Message("CG_CAMERA_VALUE_TO", "6|180|45|0|2|0|0.3"));
        GameFixture.Frames(11);
        Assert.Equal(new[] { 6f, 180f, 45f }, new[] { cg.CurrentCameraDistance, cg.CurrentHorizontalAngle, cg.CurrentVerticalAngle });
        Near(target.position + new Vector3(-4.2426f, 4.2426f, 0), cg.transform.position);
        Assert.Equal(2.0, ShakesOver);
    }

    [Fact]
    public void EachMovingShakeMovesTheCameraAndPutsItBackWithinItsTime()
    {
        GameFixture.Frames(1);
        foreach (ShakeType type in new[] { ShakeType.Random, ShakeType.ZoomInOut, ShakeType.Forward, ShakeType.ZoomOutIn, ShakeType.Horizontal, ShakeType.Vertical })
        {
            cg.StartShake("0.5", 0.3f, type, EasingCurves.EaseType.easeInOutSine);
            GameFixture.Frames(2);
            Assert.True((cg.transform.position - Place).magnitude > 0.001f, type.ToString());
            GameFixture.Frames(9);
            Near(Place, cg.transform.position);
        }
        Assert.Equal(6.0, ShakesOver);
    }

    [Fact]
    public void ValueShakesBringTheDistanceAndAnglesToTheirValues()
    {
        var steps = new (ShakeType type, string magnitude, float[] values)[] {
            (ShakeType.ZoomIn, "2", new[] { 8f, 90f, 30f }),
            (ShakeType.ZoomOut, "4", new[] { 12f, 90f, 30f }),
            (ShakeType.HorizontalAngle, "120", new[] { 12f, 120f, 30f }),
            (ShakeType.VerticalAngle, "40", new[] { 12f, 120f, 40f }),
            (ShakeType.ChangeValue, "-2|10|5", new[] { 10f, 130f, 45f }) };
        foreach (var step in steps)
        {
            cg.StartShake(step.magnitude, 0.2f, step.type, EasingCurves.EaseType.linear);
            GameFixture.Frames(8);
            Assert.Equal(step.values, new[] { cg.CurrentCameraDistance, cg.CurrentHorizontalAngle, cg.CurrentVerticalAngle });
        }
        Near(target.position + new Vector3(-4.5452f, 7.0711f, 5.4168f), cg.transform.position);

        // The row's Lua method number picks the curve: easeInQuad is a quarter of the way at half time.
        Lua.DoString("cgShakeTable = { CameraShakeData.New(7, '4', 0.4, 0) }");
        CameraShakeData.initShakeData(Lua.GetTable("cgShakeTable"));
        cg.OnMessage(new Message("CG_CAMERA_SHAKE_BY_ID", 0));
        GameFixture.Frames(6);
        Assert.Equal(11f, cg.CurrentCameraDistance, 2);
    }

    [Fact]
    public void TurnBackReturnsTheGameCameraToItsBackupAndValueShakesSaveANewBackup()
    {
        var camera = new GameObject("gameCamera").AddComponent<CameraController>();
        camera.target = target;
        camera.CurrentCameraDistance = 10;
        camera.CurrentHorizontalAngle = 90;
        camera.CurrentVerticalAngle = 30;
        camera.resetBackupCameraConfig();
        camera.CurrentCameraDistance = 4;
        camera.CurrentVerticalAngle = 70;

        ShakeBaseData shake = ShakeBaseData.createShakeData("0", 0.2f, ShakeType.TurnBack, EasingCurves.EaseType.linear);
        shake.onInit(target, camera.transform);
        shake.initWithOtherData(camera);
        int frames = 0;
        for (; !shake.onUpdate(camera.transform) && frames < 30; frames++)
        {
            GameFixture.Frames(1);
        }
        Assert.InRange(frames, 6, 8);
        Assert.Equal(new[] { 10f, 90f, 30f }, new[] { camera.CurrentCameraDistance, camera.CurrentHorizontalAngle, camera.CurrentVerticalAngle });
        Near(Place, camera.transform.position);

        shake = ShakeBaseData.createShakeData("1|0|-10", 0.2f, ShakeType.ChangeValue, EasingCurves.EaseType.linear);
        shake.onInit(target, camera.transform);
        shake.initWithOtherData(camera);
        shake.resetPosition(camera.transform);
        Assert.Equal(new[] { 11f, 90f, 20f }, new[] { camera.backupDistance, camera.backupHorizontalAngle, camera.backupVerticalAngle });
        Object.Destroy(camera.gameObject);
    }

    [Fact]
    public void WithDelayTheCameraChasesAMovedTargetInsteadOfJumping()
    {
        GameFixture.Frames(1);
        cg.OnMessage(new Message("CAMERA_SET_USE_DELAY", "1|0.3"));
        Vector3 from = cg.transform.position;
        target.position += new Vector3(10, 0, 0);
        GameFixture.Frames(1);
        Assert.InRange(cg.transform.position.x - from.x, 1f, 1.2f);
        GameFixture.Frames(80);
        Near(Place, cg.transform.position, 0.01f);
    }

    [Fact]
    public void TheShakeTableFillsOnceAndUnknownIndicesAreIgnored()
    {
        Lua.DoString("cgShakeTable = { CameraShakeData.New(6, '3', 0.1, 21), 'not a row' }");
        var entities = AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
        entities.OnMessage(new Message("CAMERA_SHAKE_DATA_INIT", Lua.GetTable("cgShakeTable")));
        Lua.DoString("cgShakeTable = { CameraShakeData.New(7, '3', 0.1, 21) }");
        entities.OnMessage(new Message("CAMERA_SHAKE_DATA_INIT", Lua.GetTable("cgShakeTable")));
        Assert.Single(CameraShakeData.m_lstShakeData);

        foreach (object body in new object[] { 1, -1, "x" })
        {
            cg.OnMessage(new Message("CG_CAMERA_SHAKE_BY_ID", body));
            GameFixture.Frames(5);
        }
        Assert.Equal(10f, cg.CurrentCameraDistance);
        cg.OnMessage(new Message("CG_CAMERA_SHAKE_BY_ID", "0"));
        GameFixture.Frames(5);
        Assert.Equal(7f, cg.CurrentCameraDistance);
    }

    [Fact]
    public void TheCgControllerManagerCallsItsLuaFunctionEachFrameUntilDestroyed()
    {
        Lua.DoString("cgTicks = 0 function CgTick() cgTicks = cgTicks + 1 end");
        var mgr = new GameObject("CgCtrollerMgr").AddComponent<CgCtrollerMgr>();
        mgr.Init(Lua.GetFunction("CgTick"));
        GameFixture.Frames(3);
        Assert.Equal(3.0, Lua["cgTicks"]);
        Object.Destroy(mgr.gameObject);
        GameFixture.Frames(3);
        Assert.Equal(4.0, Lua["cgTicks"]);
    }
}
