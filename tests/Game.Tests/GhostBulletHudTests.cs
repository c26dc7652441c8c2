/*
 * Tests three timed effects by stepping frames. A monster gets a ghost part that spawns fading
 * copies, which are deactivated and kept for reuse. A pooled bullet flies to a target, calls back
 * once and returns to the AssetPool. A HUD number and a floating message animate and end after
 * their life time. Each test removes its objects and restores shared state at the end.
 */
using System.Collections.Generic;
using System.Globalization;
using RalraTo;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static EntityKit;

[Collection("Game")]
public class GhostBulletHudTests
{
    [Fact]
    public void CreatingAGhostSpawnsAFadingGhostThatReturnsToThePool()
    {
        var entity = new GameObject("ghostly").AddComponent<MonsterController>();
        // Turning 90 degrees about Y maps the entity's local z onto world x.
        entity.transform.rotation = Quaternion.Euler(0, 90, 0);
        var parts = new List<GameObject>();
        // Of the three children, only "body" gets GhostMotionBlur; "fakeShadow" is on the same
        // layer and "effect" is on Default.
        foreach (var (name, layer) in new[] { ("body", "Entity"), ("fakeShadow", "Entity"), ("effect", "Default") })
        {
            var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
            go.transform.SetParent(entity.transform);
            go.AddComponent<MeshFilter>();
            go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Legacy/Diffuse"));
            parts.Add(go);
        }
        entity.OnMessage(new Message("ENTITY_ADD_GHOST_PART"));
        GhostMotionBlur blur = parts[0].GetComponent<GhostMotionBlur>();
        Assert.Equal(new[] { true, false, false }, parts.ConvertAll(p => p.GetComponent<GhostMotionBlur>() != null));

        // All three fields are comma lists with dotted decimals: a local velocity, two times and
        // an RGBA colour with alpha 0.8.
        var action = new SkillActionData { m_strData = "0,0,3", m_strData1 = "0.3,0.1", m_strData2 = "1,0,0,0.8" };
        entity.OnMessage(new Message("ENTITY_CREATE_GHOST", action));
        MotionBlurGhost ghost = Assert.Single(blur.m_oActiveGhosts);
        // The ghost hangs under the shared static ghostContainer instead of the entity.
        Assert.Same(GhostMotionBlur.ghostContainer, ghost.transform.parent);
        GameFixture.Frames(6);
        // The entity-local velocity (0,0,3) turned 90 degrees runs along world x for its 0.1 s.
        Assert.InRange(ghost.transform.position.x, 0.29f, 0.41f);
        // The ghost's alpha has started from the colour's 0.8 and is fading.
        Assert.InRange(ghost.GetComponent<MeshRenderer>().sharedMaterial.color.a, 0.2f, 0.5f);
        GameFixture.Frames(5);
        Assert.False(ghost.gameObject.activeSelf);
        // After 11 frames the ghost is inactive and in the dead list, ready for reuse.
        Assert.Same(ghost, Assert.Single(blur.m_oDeadGhosts));

        // Under a comma-decimal culture the dotted times and colour read the same.
        CultureInfo culture = CultureInfo.CurrentCulture;
        // de-DE writes decimals with a comma, so this checks that the dotted values still parse
        // the same; the culture is restored in finally.
        CultureInfo.CurrentCulture = new CultureInfo("de-DE");
        try
        {
            entity.OnMessage(new Message("ENTITY_CREATE_GHOST", action));
        }
        finally
        {
            CultureInfo.CurrentCulture = culture;
        }
        // The dead ghost is taken back from the pool instead of making a new one.
        Assert.Same(ghost, Assert.Single(blur.m_oActiveGhosts));
        Assert.True(ghost.gameObject.activeSelf);
        GameFixture.Frames(6);
        Assert.InRange(ghost.GetComponent<MeshRenderer>().sharedMaterial.color.a, 0.2f, 0.5f);
        GameFixture.Frames(5);
        Assert.False(ghost.gameObject.activeSelf);
        // Passing the current main player leaves it unchanged.
        CleanUp(Entities.MainPlayer, entity.gameObject, ghost.gameObject);
    }

    [Fact]
    public void ABulletReachesATargetTenUnitsAwayCallsBackOnceAndDespawns()
    {
        var caster = new GameObject("caster").transform;
        var target = new GameObject("target").transform;
        // The target is about 10 units from the caster at the origin.
        target.position = new Vector3(0, -1, 10);
        var template = new GameObject("entityTestBullet");
        template.AddComponent<FollowTargetBullet>();
        // InitPool registers the template by its name, which Spawn and CanSpawn then use.
        AssetPool.Instance.InitPool(template);
        var hits = new List<(GameObject, GameObject, int)>();
        // Records the hit object, the source object and the skill value of each call.
        DelayCallFuncMgr.CallbackFunc onHit = (actions, hit, from, skill) => hits.Add((hit, from, skill));

        GameObject homing = AssetPool.Instance.Spawn("entityTestBullet");
        homing.GetComponent<FollowTargetBullet>().Init(caster, target, 20f, onHit, new SubActionData[0], 7, 5f, 0f);
        GameFixture.Frames(14);
        Assert.Empty(hits);
        GameFixture.Frames(4);
        // Exactly one call: the target, the caster and the 7 passed to Init.
        Assert.Equal(new[] { (target.gameObject, caster.gameObject, 7) }, hits);
        Assert.False(homing.activeSelf);
        // The bullet is inactive and the pool can spawn again, so it went back to the pool.
        Assert.True(AssetPool.Instance.CanSpawn("entityTestBullet"));
        CleanUp(Entities.MainPlayer, caster.gameObject, target.gameObject);
    }

    [Fact]
    public void AHudNumberAndAFloatingMessageFollowTheirCurvesAndEndAfterTheirLifeTime()
    {
        var root = new GameObject("HUDRoot").AddComponent<HUDRoot>();
        // A single define that scales from 2, fades to red and lives 1 s.
        root.animationDefineList = new List<HUDTextAnimationDefine> {
            new HUDTextAnimationDefine { scale = true, startScale = Vector3.one * 2, changeColor = true, endColor = Color.red, lifeTime = 1f } };
        var camera = new GameObject("camera").AddComponent<Camera>();
        var target = new GameObject("hurt").transform;
        target.position = new Vector3(0, 0, 10);
        Text number = new GameObject("number").AddComponent<Text>();
        Text tip = new GameObject("tip").AddComponent<Text>();
        Lua.DoString("tipsDone = 0 function TipDone() tipsDone = tipsDone + 1 end");
        Entities.MainCamera = camera;
        try
        {
            number.gameObject.AddComponent<HudTextEntity>().Init((int)HUDAnimationDefine.HUDType.HardInjury, number.transform, target, camera, null);
            var message = tip.gameObject.AddComponent<UIMessageAnimation>();
            message.SetData(0, "+25");
            message.SetFuncCallback(Lua.GetFunction("TipDone"));
            // The start scale applies at once on Init.
            Assert.Equal(Vector3.one * 2, number.transform.localScale);
            GameFixture.Frames(15);
            // Mid-life values: the scale has shrunk to 0.5 and green has fallen halfway toward
            // red.
            Assert.Equal(0.5f, number.transform.localScale.x, 2);
            Assert.Equal(0.5f, number.color.g, 2);
            Assert.Equal(0.5f, tip.transform.localScale.y, 2);
            Assert.Equal("+25", tip.text);
            GameFixture.Frames(20);
            // Unity's == reports a destroyed object as null, so the number was destroyed at the
            // end of its life.
            Assert.True(number == null);
            // Lua numbers arrive as doubles; the callback ran once.
            Assert.Equal(1.0, Lua["tipsDone"]);
        }
        finally
        {
            // Clears the static camera and HUDRoot so later tests don't use destroyed objects.
            Entities.MainCamera = null;
            HUDRoot.Instance = null;
            CleanUp(Entities.MainPlayer, root.gameObject, camera.gameObject, target.gameObject, tip.gameObject);
        }
    }
}
