using System.Collections.Generic;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using Xunit;

/// <summary>A part that keeps the names and bodies of the messages it gets.</summary>
public class RecordingPart : Part
{
    public readonly List<string> Names = new List<string>();
    public readonly List<object> Bodies = new List<object>();

    public override void OnMessage(Message message)
    {
        Names.Add(message.Name);
        Bodies.Add(message.Body);
    }
}

[Collection("Game")]
public class EntityTests
{
    static EntityManager Entities => AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
    static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    static T Create<T>(out RecordingPart move, out RecordingPart skill, out RecordingPart render) where T : MonoEntity
    {
        T entity = new GameObject(typeof(T).Name).AddComponent<T>();
        entity.AddPart(PartName.Move, move = new RecordingPart());
        entity.AddPart(PartName.Skill, skill = new RecordingPart());
        entity.AddPart(PartName.SkinRender, render = new RecordingPart());
        return entity;
    }

    [Fact]
    public void AMainPlayerLockedByLostControlDropsAMoveAndPassesItAfterGetControl()
    {
        MonoEntity before = Entities.MainPlayer;
        var player = Create<MainPlayerController>(out RecordingPart move, out RecordingPart skill, out _);
        try
        {
            Assert.Same(player, Entities.MainPlayer);
            Entities.OnMessage(new Message("MAIN_PLAYER_LOST_CONTROL"));
            Entities.OnMessage(new Message("ENTITY_MOVE_TO", "1"));
            Entities.OnMessage(new Message("ENTITY_JUMP_TO", "2"));
            Assert.False(player.CanControl());
            Entities.OnMessage(new Message("MAIN_PLAYER_GET_CONTROL"));
            Entities.OnMessage(new Message("VIRTURAL_STICK_CONTROL", "3"));
            Assert.Equal(new object[] { "2", "3" }, move.Bodies);

            Entities.OnMessage(new Message("PLAY_ANIMATION_FINISH"));
            player.gameObject.AddComponent<EntityAnimationHelper>().myEntity = player;
            player.SendMessage("callSkillEventTrigger", "hit|1");
            Assert.Equal(new[] { "CHECK_CONTINUE_SKILL", "ENTITY_SKILL_EVENT" }, skill.Names);
            Assert.Equal("hit|1", skill.Bodies[1]);
        }
        finally
        {
            Object.Destroy(player.gameObject);
            GameFixture.Frames(1);
            Entities.MainPlayer = before;
        }
    }

    [Fact]
    public void TheTriggerPartCallsItsLuaFunctionWithTheOtherObject()
    {
        Lua.DoString("entityTriggerCount = 0 function EntityTriggerEnter(go) entityTriggerHit = go entityTriggerCount = entityTriggerCount + 1 end");
        var monster = new GameObject("monster").AddComponent<MonsterController>();
        var other = new GameObject("arrow").AddComponent<Collider>();
        monster.OnMessage(new Message("ENTITY_ADD_TRIGGER_PART", Lua.GetFunction("EntityTriggerEnter")));
        monster.SendMessage("OnTriggerEnter", other);
        Assert.Same(other.gameObject, Lua["entityTriggerHit"]);

        monster.RemovePart(PartName.Trigger);
        monster.SendMessage("OnTriggerEnter", other);
        Assert.Equal(1.0, Lua["entityTriggerCount"]);
        Object.Destroy(monster.gameObject);
        Object.Destroy(other.gameObject);
    }

    [Fact]
    public void TheMoveLockOfEachControllerFollowsItsOwnMessages()
    {
        var role = Create<RoleModelController>(out RecordingPart roleMove, out RecordingPart roleSkill, out _);
        var other = Create<OtherPlayerController>(out RecordingPart otherMove, out _, out _);
        foreach (MonoEntity e in new MonoEntity[] { role, other })
        {
            e.OnMessage(new Message("MAIN_PLAYER_LOST_CONTROL"));
            e.OnMessage(new Message("ENTITY_MOVE_TO", "dropped?"));
            e.OnMessage(new Message("ENTITY_RUN_DIR_SET", "dir"));
        }
        // The role model keeps the run direction under the lock; the other player has no lock.
        Assert.Equal(new object[] { "dir" }, roleMove.Bodies);
        Assert.Equal(new object[] { "dropped?" }, otherMove.Bodies);

        role.OnMessage(new Message("STOP_CASTING_SKILL"));
        role.OnMessage(new Message("ENTITY_MOVE_TO", "after stop"));
        role.OnMessage(new Message("MAIN_PLAYER_LOST_CONTROL"));
        role.OnMessage(new Message("ENTITY_REALIVE"));
        role.OnMessage(new Message("ENTITY_MOVE_TO", "after revival"));
        Assert.Equal(new object[] { "dir", "after stop", "after revival" }, roleMove.Bodies);
        Assert.Equal(new[] { "STOP_CASTING_SKILL" }, roleSkill.Names);
        Object.Destroy(role.gameObject);
        Object.Destroy(other.gameObject);
    }

    [Fact]
    public void RenderQualityPicksTheShadowModeForEveryController()
    {
        int quality = AppConst.RenderQuality;
        MonoEntity before = Entities.MainPlayer;
        RecordingPart[] parts = new RecordingPart[4];
        MonoEntity[] entities = {
            Create<MainPlayerController>(out _, out _, out parts[0]),
            Create<OtherPlayerController>(out _, out _, out parts[1]),
            Create<RoleModelController>(out _, out _, out parts[2]),
            Create<MonsterController>(out _, out _, out parts[3]) };
        try
        {
            foreach (int q in new[] { 0, 1, 2, 3 })
            {
                AppConst.RenderQuality = q;
                foreach (MonoEntity e in entities)
                {
                    e.OnMessage(new Message("ENTITY_SET_RENDER_QUALITY"));
                }
            }
        }
        finally
        {
            AppConst.RenderQuality = quality;
            foreach (MonoEntity e in entities)
            {
                Object.Destroy(e.gameObject);
            }
            GameFixture.Frames(1);
            Entities.MainPlayer = before;
        }
        foreach (RecordingPart part in parts)
        {
            Assert.Equal(new[] { "ENTITY_RENDERPART_FAKE_SHADOW_MODE", "ENTITY_RENDERPART_FAKE_SHADOW_MODE", "ENTITY_RENDERPART_REAL_SHADOW_MODE" }, part.Names);
        }
    }

    [Fact]
    public void TheAudioListenerMessageMovesTheListenerAndSetsTheSceneSoundsDistance()
    {
        MusicManager music = AppFacade.Instance.GetManager<MusicManager>(ManagerName.Music);
        var scene = new GameObject("SceneAudio");
        AudioSource source = new GameObject("river").AddComponent<AudioSource>();
        source.transform.SetParent(scene.transform);
        scene.AddComponent<SceneAudioManager>();
        MonoEntity before = Entities.MainPlayer;
        var main = new GameObject("player").AddComponent<MainPlayerController>();
        music.SetAudioListener(true);
        try
        {
            foreach (var (body, distance) in new (object, int)[] { (null, 5), ("8", 8), ("far", 10) })
            {
                main.OnMessage(new Message("MAIN_PLAYER_ADD_AUDIO_LISTENER", body));
                Assert.Equal(distance, source.maxDistance);
            }
            Assert.Single(main.GetComponents<AudioListener>());
            Assert.Equal(1f, source.spatialBlend);
            Assert.True(source.loop);
            Assert.False(music.GetComponent<AudioListener>().enabled);
        }
        finally
        {
            Object.Destroy(scene);
            Object.Destroy(main.gameObject);
            Object.Destroy(music.GetComponent<AudioListener>());
            SceneAudioManager.Instance = null;
            GameFixture.Frames(1);
            Entities.MainPlayer = before;
        }
    }
}
