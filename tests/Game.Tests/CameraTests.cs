/*
 * Drives a CG camera controller through its messages and direct shake calls, checking where it
 * places itself around a target. xUnit builds a new instance per test, so the fields create a
 * fresh target and camera. The constructor binds the camera and registers a Lua counter as the
 * shake-finished callback, and Dispose clears the shared shake table and destroys the objects.
 * Height is distance times the sine of the vertical angle, and the horizontal radius splits into x
 * by the cosine and z by the sine of the horizontal angle.
 */
using System;
using RalraTo;
using RalraTo.Utility;
using UnityEngine;
using Xunit;
using static EntityKit;
using Object = UnityEngine.Object;

[Collection("Game")]
public class CameraTests : IDisposable
{
    readonly Transform target = new GameObject("cgTarget").transform;
    readonly CgCameraController cg = new GameObject("cgCamera").AddComponent<CgCameraController>();

    public CameraTests()
    {
        // The shake table is static, so it is emptied both before and after each test.
        CameraShakeData.m_lstShakeData.Clear();
        Lua.DoString("cgShakeOver = 0 function CgShakeOver() cgShakeOver = cgShakeOver + 1 end");
        // Distance 10, 30 degrees down, 90 degrees round: the camera sits at (0, 5, 8.66) from the target.
        cg.OnMessage(new Message("CG_CAMERA_BIND", target.gameObject, "10|30|90|1"));
        cg.OnMessage(new Message("ADD_SHAKE_CAMERA_LUA_CALLBACK", Lua.GetFunction("CgShakeOver")));
    }

    public void Dispose()
    {
        CameraShakeData.m_lstShakeData.Clear();
        CleanUp(Entities.MainPlayer, target.gameObject, cg.gameObject);
    }

    Vector3 Place => target.position + new Vector3(0, 5, 8.660254f);
    /// <summary>
    /// Reads the controller's distance, horizontal angle and vertical angle, in that order.
    /// </summary>
    static float[] Values(ICameraConfig c) => new[] { c.CurrentCameraDistance, c.CurrentHorizontalAngle, c.CurrentVerticalAngle };

    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.001f) =>
        Assert.True((expected - actual).magnitude < tolerance, "expected " + expected + " got " + actual);

    /// <summary>
    /// Builds a Lua table from the given rows and sends it as the shake-data init message to the
    /// entity manager.
    /// </summary>
    void ShakeTable(string rows)
    {
        Lua.DoString("cgShakeTable = { " + rows + " }");
        Entities.OnMessage(new Message("CAMERA_SHAKE_DATA_INIT", Lua.GetTable("cgShakeTable")));
    }

    [Fact]
    public void ACgCameraFollowsItsTargetShakesByTableIndexAndComesBack()
    {
        // The single row sits at index 0 of the table, which is the index CG_CAMERA_SHAKE_BY_ID
        // uses to pick it.
        ShakeTable("CameraShakeData.New(4, '0.5', 0.4, 21)");
        target.position = new Vector3(3, 0, 0);
        GameFixture.Frames(1);
        Near(Place, cg.transform.position);

        cg.OnMessage(new Message("CG_CAMERA_SHAKE_BY_ID", 0));
        // Three frames in, the camera is off its place. Twelve frames in, it is back and the
        // finish callback has run once.
        GameFixture.Frames(3);
        Assert.True((cg.transform.position - Place).magnitude > 0.1f);
        GameFixture.Frames(9);
        Near(Place, cg.transform.position);
        Assert.Equal(1.0, Lua["cgShakeOver"]);

        // Distance 6 at vertical 45 gives a height of 6 × sin 45 = 4.2426 and a radius of 4.2426.
        // Horizontal 180 points that radius along -x, since cos 180 = -1. This move also reports
        // through the shake-finished callback.
        cg.OnMessage(new Message("CG_CAMERA_VALUE_TO", "6|180|45|0|2|0|0.3"));
        GameFixture.Frames(11);
        Assert.Equal(new[] { 6f, 180f, 45f }, Values(cg));
        Vector3 offset = new Vector3(-4.2426f, 4.2426f, 0);
        Near(target.position + offset, cg.transform.position);
        Assert.Equal(2.0, Lua["cgShakeOver"]);

        // With delay the camera chases a moved target instead of jumping to it.
        cg.OnMessage(new Message("CAMERA_SET_USE_DELAY", "1|0.3"));
        target.position += new Vector3(10, 0, 0);
        GameFixture.Frames(1);
        // After one frame the camera still lags 8.8 to 9 units on x behind the 10-unit jump, and
        // eighty frames close the gap.
        Assert.InRange((target.position + offset - cg.transform.position).x, 8.8f, 9f);
        GameFixture.Frames(80);
        Near(target.position + offset, cg.transform.position, 0.01f);
        // Any other flag turns the delay off again: the camera keeps up at once.
        cg.OnMessage(new Message("CAMERA_SET_USE_DELAY", "0|0.3"));
        target.position += new Vector3(10, 0, 0);
        GameFixture.Frames(1);
        Near(target.position + offset, cg.transform.position);

        Lua.DoString("cgTicks = 0 function CgTick() cgTicks = cgTicks + 1 end");
        var mgr = new GameObject("CgCtrollerMgr").AddComponent<CgCtrollerMgr>();
        mgr.Init(Lua.GetFunction("CgTick"));
        // The tick count stops at four, because destroying the manager ends the calls and the
        // three frames after it add none.
        GameFixture.Frames(3);
        Object.Destroy(mgr.gameObject);
        GameFixture.Frames(3);
        Assert.Equal(4.0, Lua["cgTicks"]);
    }

    [Fact]
    public void EachShakeKindMovesTheCameraAndPutsItBackOrReachesItsValues()
    {
        // One frame puts the camera at its bound place before the shakes start.
        GameFixture.Frames(1);
        foreach (ShakeType type in new[] { ShakeType.Random, ShakeType.ZoomInOut, ShakeType.Forward, ShakeType.ZoomOutIn, ShakeType.Horizontal, ShakeType.Vertical })
        {
            cg.StartShake("0.5", 0.3f, type, EasingCurves.EaseType.easeInOutSine);
            GameFixture.Frames(2);
            Assert.True((cg.transform.position - Place).magnitude > 0.001f, type.ToString());
            // The shake swings round its start within its magnitude and never drifts off.
            for (int i = 0; i < 9; i++)
            {
                GameFixture.Frames(1);
                Assert.True((cg.transform.position - Place).magnitude <= 0.5001f, type + " frame " + i);
            }
            Near(Place, cg.transform.position);
        }
        Assert.Equal(6.0, Lua["cgShakeOver"]);

        // Value-changing kinds keep their result. ZoomIn 2 takes distance 10 to 8 and ZoomOut 4
        // takes 8 to 12. The angle kinds set horizontal 120 and vertical 40, and ChangeValue adds
        // -2, 10 and 5 to give 10, 130 and 45.
        foreach (var (type, magnitude, values) in new[] {
            (ShakeType.ZoomIn, "2", new[] { 8f, 90f, 30f }), (ShakeType.ZoomOut, "4", new[] { 12f, 90f, 30f }),
            (ShakeType.HorizontalAngle, "120", new[] { 12f, 120f, 30f }), (ShakeType.VerticalAngle, "40", new[] { 12f, 120f, 40f }),
            (ShakeType.ChangeValue, "-2|10|5", new[] { 10f, 130f, 45f }) })
        {
            cg.StartShake(magnitude, 0.2f, type, EasingCurves.EaseType.linear);
            GameFixture.Frames(8);
            Assert.Equal(values, Values(cg));
        }
        // Distance 10 at vertical 45 gives a height and a radius of 7.0711 each. Then x = 7.0711 ×
        // cos 130 = -4.5452 and z = 7.0711 × sin 130 = 5.4168.
        Near(target.position + new Vector3(-4.5452f, 7.0711f, 5.4168f), cg.transform.position);

        // The table fills once; its method 0 is easeInQuad, a quarter of the way at half time.
        ShakeTable("CameraShakeData.New(7, '4', 0.4, 0), 'not a row'");
        ShakeTable("CameraShakeData.New(6, '3', 0.1, 21)");
        // The second table is ignored and the non-row entry is skipped, leaving only the first
        // row.
        Assert.Single(CameraShakeData.m_lstShakeData);
        foreach (object index in new object[] { 1, -1, "x", "0" }) cg.OnMessage(new Message("CG_CAMERA_SHAKE_BY_ID", index));
        GameFixture.Frames(6);
        // The distance starts at 10, and 11 is that plus a quarter of the row's magnitude 4.
        Assert.Equal(11f, cg.CurrentCameraDistance, 2);
    }
}
