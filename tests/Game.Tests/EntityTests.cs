/*
 * Tests how controllers pass messages to their parts. EntityKit reaches the Lua state and
 * EntityManager through AppFacade, and it attaches a RecordingPart under a PartName to capture
 * each message name and body the entity forwards there. CleanUp destroys the created objects, runs
 * a frame and restores the main player that existed before. The tests check move locks from lost
 * and regained control, skill and trigger events, audio listener setup, and shadow mode chosen by
 * render quality.
 */
using System.Collections.Generic;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;
using static EntityKit;

public static class EntityKit
{
    public static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;
    public static EntityManager Entities => AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);

    public class RecordingPart : Part
    {
        public readonly List<string> Names = new List<string>();
        public readonly List<object> Bodies = new List<object>();
        /// <summary>
        /// Names and Bodies grow together, so the same index in both belongs to one message.
        /// </summary>
        public override void OnMessage(Message message) { Names.Add(message.Name); Bodies.Add(message.Body); }
    }

    public static RecordingPart Record(MonoEntity entity, PartName name)
    {
        var part = new RecordingPart();
        entity.AddPart(name, part);
        return part;
    }

    /// <summary>
    /// Object is UnityEngine.Object; Destroy takes effect at the end of the frame, so one frame is
    /// run before the main player is reset.
    /// </summary>
    public static void CleanUp(MonoEntity mainPlayer, params Object[] objects)
    {
        foreach (Object o in objects) Object.Destroy(o);
        GameFixture.Frames(1);
        // Both EntityManager and SceneMgr hold the main player, and a new MainPlayerController
        // takes that place (checked just below), so both are put back.
        Entities.MainPlayer = SceneMgr.Instance.MainPlayer = mainPlayer;
    }
}

[Collection("Game")]
public class EntityTests
{
    [Fact]
    public void AMainPlayerLockedByLostControlDropsAMoveAndPassesItAfterGetControl()
    {
        MonoEntity before = Entities.MainPlayer;
        var player = new GameObject("player").AddComponent<MainPlayerController>();
        RecordingPart move = Record(player, PartName.Move), skill = Record(player, PartName.Skill);
        var arrow = new GameObject("arrow").AddComponent<Collider>();
        AudioSource sound = new GameObject("river").AddComponent<AudioSource>();
        sound.gameObject.AddComponent<SceneAudioManager>();
        Lua.DoString("function EntityTriggerEnter(go) entityTriggerHit = go end");
        try
        {
            Assert.Same(player, Entities.MainPlayer);
            // Each body equals its message name. While control is lost, ENTITY_MOVE_TO is dropped
            // but ENTITY_JUMP_TO passes; after MAIN_PLAYER_GET_CONTROL the stick message passes.
            // The control messages themselves never reach the move part.
            foreach (string name in new[] { "MAIN_PLAYER_LOST_CONTROL", "ENTITY_MOVE_TO", "ENTITY_JUMP_TO", "MAIN_PLAYER_GET_CONTROL", "VIRTURAL_STICK_CONTROL" })
                Entities.OnMessage(new Message(name, name));
            Assert.Equal(new object[] { "ENTITY_JUMP_TO", "VIRTURAL_STICK_CONTROL" }, move.Bodies);

            // A finished animation sends CHECK_CONTINUE_SKILL to the skill part. The helper's
            // callSkillEventTrigger then sends ENTITY_SKILL_EVENT with the raw "hit|1" as its
            // body.
            Entities.OnMessage(new Message("PLAY_ANIMATION_FINISH"));
            player.gameObject.AddComponent<EntityAnimationHelper>().myEntity = player;
            player.SendMessage("callSkillEventTrigger", "hit|1");
            Assert.Equal(new[] { "CHECK_CONTINUE_SKILL", "ENTITY_SKILL_EVENT" }, skill.Names);
            Assert.Equal("hit|1", skill.Bodies[1]);

            // The body is a Lua function; the trigger part then calls it with the GameObject of
            // whatever enters the trigger.
            player.OnMessage(new Message("ENTITY_ADD_TRIGGER_PART", Lua.GetFunction("EntityTriggerEnter")));
            player.SendMessage("OnTriggerEnter", arrow);
            Assert.Same(arrow.gameObject, Lua["entityTriggerHit"]);

            // A body that is not a number gives the scene sounds a distance of 10.
            Entities.OnMessage(new Message("MAIN_PLAYER_ADD_AUDIO_LISTENER", "far"));
            // The listener goes on the player, and each sound with a SceneAudioManager becomes
            // looping and fully 3D.
            Assert.NotNull(player.GetComponent<AudioListener>());
            Assert.True(sound.loop && sound.spatialBlend == 1f && sound.maxDistance == 10f);
        }
        finally
        {
            // Clears the static instance so later tests don't see the destroyed manager.
            SceneAudioManager.Instance = null;
            CleanUp(before, player.gameObject, arrow.gameObject, sound.gameObject);
        }
    }

    [Fact]
    public void EachControllerKeepsItsOwnMoveLockAndPicksTheShadowModeByQuality()
    {
        // Render quality is global, so it is saved here and restored in finally.
        int quality = AppConst.RenderQuality;
        MonoEntity before = Entities.MainPlayer;
        MonoEntity[] all = {
            new GameObject().AddComponent<RoleModelController>(), new GameObject().AddComponent<OtherPlayerController>(),
            new GameObject().AddComponent<MainPlayerController>(), new GameObject().AddComponent<MonsterController>() };
        RecordingPart roleMove = Record(all[0], PartName.Move);
        RecordingPart[] renders = System.Array.ConvertAll(all, e => Record(e, PartName.SkinRender));
        try
        {
            // The role model's lock keeps the run direction; a stopped skill or a revival releases it.
            foreach (string name in new[] { "MAIN_PLAYER_LOST_CONTROL", "ENTITY_MOVE_TO", "ENTITY_RUN_DIR_SET", "STOP_CASTING_SKILL",
                "ENTITY_MOVE_TO", "MAIN_PLAYER_LOST_CONTROL", "ENTITY_REALIVE", "VIRTURAL_STICK_CONTROL" })
                all[0].OnMessage(new Message(name));
            // Trace: lost control locks, so the first move is dropped while RUN_DIR_SET passes;
            // STOP_CASTING_SKILL releases, so the next move passes. The second lock is released by
            // ENTITY_REALIVE, so the stick message passes.
            Assert.Equal(new[] { "ENTITY_RUN_DIR_SET", "ENTITY_MOVE_TO", "VIRTURAL_STICK_CONTROL" }, roleMove.Names);

            // Each controller gets the quality message at levels 0 to 3.
            foreach (int q in new[] { 0, 1, 2, 3 })
            {
                AppConst.RenderQuality = q;
                foreach (MonoEntity e in all) e.OnMessage(new Message("ENTITY_SET_RENDER_QUALITY"));
            }
            // Every controller type sends three shadow messages for four levels: one level sends
            // none, the first two sent are fake shadow mode and the last is real shadow mode.
            Assert.All(renders, r => Assert.Equal(new[] { "ENTITY_RENDERPART_FAKE_SHADOW_MODE", "ENTITY_RENDERPART_FAKE_SHADOW_MODE", "ENTITY_RENDERPART_REAL_SHADOW_MODE" }, r.Names));
        }
        finally
        {
            AppConst.RenderQuality = quality;
            CleanUp(before, System.Array.ConvertAll(all, e => (Object)e.gameObject));
        }
    }
}
