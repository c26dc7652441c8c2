/*
 * Drives UI_JoyStick and the touch-outside closing through scripted input, then checks what
 * reaches Lua and the main player entity. WithLuaListening swaps the global InterfaceManager and
 * UIManager Lua tables for recorders and puts them back afterwards. WithJoystick builds on it: it
 * places the stick under a root at (150, 150) and makes a recording Entity the main player. Touch
 * replaces the whole touch list with one touch on the row y = 100 and then lets frames run, so
 * each call sets the input for those frames only. Each test puts the platform flag, touches and
 * main player back as it found them.
 */
using System;
using System.Collections.Generic;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static GameFixture;

/// <summary>Job 26: the joystick and the touch-outside closing of tips and the medicine picker.</summary>
[Collection("Game")]
public class JoystickTests
{
    /// <summary>
    /// Records every message the player entity receives as "Name Body". Last reads the newest entry
    /// and throws if nothing has arrived yet.
    /// </summary>
    class Entity : MonoEntity
    {
        public readonly List<string> Got = new List<string>();
        public override void OnMessageExt(Message message) => Got.Add(message.Name + " " + message.Body);
        public string Last => Got[Got.Count - 1];
    }

    /// <summary>Runs the body while Lua's InterfaceManager.OnMessage and UIManager.CloseAllTips
    /// record what they hear; the body's function returns that and forgets it.</summary>
    internal static void WithLuaListening(Action<Func<string>> body)
    {
        LuaState lua = AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;
        // A message with a nil body is heard by its name alone and any other as "name:body", so
        // the recorded strings can be compared with plain comma-joined strings.
        lua.DoString(@"heard, saved = {}, {InterfaceManager, UIManager}
            local function hear(s) heard[#heard + 1] = s end
            InterfaceManager = { OnMessage = function(name, body) hear(body == nil and name or name .. ':' .. body) end }
            UIManager = { CloseAllTips = function() hear('CloseAllTips') end }");
        try
        {
            // The function handed to the body joins what was heard with commas, giving "" when
            // nothing was. It then empties the list, so each call reports only messages since the
            // previous call.
            body(() => { string s = string.Join(",", lua.GetTable("heard").ToArray()); lua.DoString("heard = {}"); return s; });
        }
        finally
        {
            // Two values for four targets also sets heard and saved to nil, so no recorder state
            // outlives the test.
            lua.DoString("InterfaceManager, UIManager, heard, saved = saved[1], saved[2]");
        }
    }

    static void WithJoystick(Action<UI_JoyStick, Entity, Func<string>> body) => WithLuaListening(heard =>
    {
        EntityManager entities = AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
        MonoEntity savedPlayer = entities.MainPlayer;
        var root = new GameObject("JoyRoot");
        root.AddComponent<RectTransform>().anchoredPosition = new Vector2(150, 150);
        var knob = new GameObject("Knob");
        knob.AddComponent<RectTransform>().SetParent(root.transform, false);
        var player = new GameObject("StickPlayer").AddComponent<Entity>();
        // The recording entity becomes MainPlayer before the stick is added, so every message the
        // stick sends to the main player lands in its Got list.
        entities.MainPlayer = player;
        try
        {
            UI_JoyStick stick = knob.AddComponent<UI_JoyStick>();
            Frames(1);
            body(stick, player, heard);
        }
        finally
        {
            // The tests switch the mobile flag on and leave touches behind; resetting both here
            // keeps a failed assertion from feeding input into later tests.
            Input.Touches.Clear();
            Application.isMobilePlatform = false;
            GameObject.Destroy(root);
            GameObject.Destroy(player.gameObject);
            // Object.Destroy takes effect at the end of the frame, so a frame passes before the
            // earlier main player is put back.
            Frames(1);
            entities.MainPlayer = savedPlayer;
        }
    });

    static void Touch(TouchPhase phase, float x, int frames)
    {
        Input.Touches.Clear();
        // Only x varies and every touch sits on y = 100, so the direction sent depends on
        // horizontal movement alone.
        Input.Touches.Add(new Touch { position = new Vector2(x, 100), phase = phase });
        Frames(frames);
    }

    [Fact]
    public void ATouchDragMovesTheStickAndTellsTheEntitiesAndLua() => WithJoystick((stick, player, heard) =>
    {
        Application.isMobilePlatform = true;
        Touch(TouchPhase.Began, 100, 1);
        // This is a 60 px drag to the right, spread over two frames.
        Touch(TouchPhase.Moved, 160, 2);
        Assert.Equal("VIRTURAL_STICK_CONTROL", heard());
        Assert.Contains("ENTITY_CANCEL_AUTO_MOVETO ", player.Got);
        // Horizontal screen movement maps to Vector3.right.
        Assert.Equal("VIRTURAL_STICK_CONTROL " + Vector3.right, player.Last);
        player.Got.Clear();
        Touch(TouchPhase.Stationary, 160, 2);
        // Holding the touch still for two frames sends the direction once per frame, so two
        // messages.
        Assert.Equal(2, player.Got.FindAll(m => m.StartsWith("VIRTURAL_STICK_CONTROL")).Count);
        Touch(TouchPhase.Ended, 160, 1);
        Assert.Equal("VIRTURAL_STICK_CONTROL_STOP", heard());
        // Once the touch ends, the stick's parent is back at the anchored position WithJoystick
        // gave it.
        Assert.Equal(new Vector3(150, 150, 0), ((RectTransform)stick.transform.parent).anchoredPosition3D);
    });

    [Fact]
    public void TheStickWaitsForTheDeadZoneClampsToItsRingAndTakesMouseAndKeys() => WithJoystick((stick, player, heard) =>
    {
        Application.isMobilePlatform = true;
        // A touch that starts at x 900 and drags 100 further sends nothing to Lua, as checked
        // below.
        Touch(TouchPhase.Began, 900, 1);
        Touch(TouchPhase.Moved, 1000, 2);
        Input.Touches.Clear();
        // With the mobile flag off, the rest of the test steers by mouse and keys.
        Application.isMobilePlatform = false;
        Assert.Equal("", heard());
        Input.mousePosition = new Vector3(100, 100);
        Input.SetMouseButton(0, true);
        Frames(1);
        // A 5 px move stays inside the dead zone and sends nothing.
        Input.mousePosition = new Vector3(105, 100);
        Frames(2);
        Assert.Equal("", heard());
        // Moving 90 px up leaves the knob clamped at 60 px, and screen up maps to Vector3.forward.
        Input.mousePosition = new Vector3(100, 190);
        Frames(2);
        Assert.Equal(new Vector3(0, 60, 0), stick.transform.localPosition);
        Assert.Equal("VIRTURAL_STICK_CONTROL " + Vector3.forward, player.Last);
        Input.SetMouseButton(0, false);
        Frames(1);
        // heard was last read after the 5 px move, so it now holds the drag's control message and
        // the stop sent on release.
        Assert.Equal("VIRTURAL_STICK_CONTROL,VIRTURAL_STICK_CONTROL_STOP", heard());
        // Holding D steers right like a rightward drag, and releasing it stops the stick the same
        // way the mouse does.
        Input.SetKey(KeyCode.D, true);
        Frames(2);
        Assert.Equal("VIRTURAL_STICK_CONTROL " + Vector3.right, player.Last);
        Input.SetKey(KeyCode.D, false);
        Frames(1);
        Assert.Equal("VIRTURAL_STICK_CONTROL,VIRTURAL_STICK_CONTROL_STOP", heard());
    });

    [Fact]
    public void ATouchOutsideClosesTheTipsAndTheMedicinePicker() => WithLuaListening(heard =>
    {
        EventSystem saved = EventSystem.current;
        var system = new GameObject("TouchEventSystem");
        EventSystem.current = system.AddComponent<EventSystem>();
        var module = system.AddComponent<CustomStandaloneInputModule>();
        // The pop tip item and the medicine picker each get a child; pressing a child counts as a
        // touch inside that parent.
        GameObject tips = new GameObject("Tips", typeof(TipsPanel)), pop = new GameObject("Pop", typeof(PopTipsItem)),
            medicine = new GameObject("Medicine", typeof(UISelectMedicine)), inPop = new GameObject("InPop"), inMedicine = new GameObject("InMedicine");
        inPop.transform.SetParent(pop.transform);
        inMedicine.transform.SetParent(medicine.transform);
        string Press(GameObject over, TouchPhase phase = TouchPhase.Began)
        {
            // Puts pointer 0 over the given object, or over nothing for null, before the touch, so
            // the module can judge where the press landed.
            module.SetPointer(0, Vector2.zero, over);
            Touch(phase, 10, 1);
            Input.Touches.Clear();
            return heard();
        }
        try
        {
            // A press inside a pop tip closes only the medicine picker, and one inside the picker
            // closes only the tips. A press over nothing closes both, tips first.
            Assert.Equal("CLOSE_SELECT_MEDICINE", Press(inPop));
            Assert.Equal("CloseAllTips", Press(inMedicine));
            Assert.Equal("CloseAllTips,CLOSE_SELECT_MEDICINE", Press(null));
            // Only a Began touch closes anything; a Moved touch over nothing stays silent.
            Assert.Equal("", Press(null, TouchPhase.Moved));
        }
        finally
        {
            EventSystem.current = saved;
            // The two inner objects are destroyed with their parents.
            foreach (GameObject go in new[] { system, tips, pop, medicine }) GameObject.Destroy(go);
            Frames(1);
        }
    });
}
