using System.Collections.Generic;
using LuaInterface;
using RalraTo;
using RalraTo.Manager;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[Collection("Game")]
public class GhostBulletHudTests
{
    static LuaState Lua => AppFacade.Instance.GetManager<LuaManager>(ManagerName.Lua).lua;

    static GameObject Mesh(GameObject parent, string name, string layer)
    {
        var go = new GameObject(name) { layer = LayerMask.NameToLayer(layer) };
        go.transform.SetParent(parent.transform);
        go.AddComponent<MeshFilter>().mesh.vertices = new[] { Vector3.zero, Vector3.up, Vector3.right };
        go.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Legacy/Diffuse"));
        return go;
    }

    [Fact]
    public void CreatingAGhostSpawnsAFadingGhostThatReturnsToThePool()
    {
        var entity = new GameObject("ghostly").AddComponent<MonsterController>();
        entity.transform.rotation = Quaternion.Euler(0, 90, 0);
        GameObject body = Mesh(entity.gameObject, "body", "Entity");
        GameObject shadow = Mesh(entity.gameObject, "fakeShadow", "Entity");
        GameObject effect = Mesh(entity.gameObject, "effect", "Default");
        entity.OnMessage(new Message("ENTITY_ADD_GHOST_PART"));
        GhostMotionBlur blur = body.GetComponent<GhostMotionBlur>();
        Assert.NotNull(blur);
        Assert.Null(shadow.GetComponent<GhostMotionBlur>());
        Assert.Null(effect.GetComponent<GhostMotionBlur>());

        var action = new SkillActionData { m_strData = "0,0,3", m_strData1 = "0.3,0.1", m_strData2 = "1,0,0,0.8" };
        entity.OnMessage(new Message("ENTITY_CREATE_GHOST", action));
        MotionBlurGhost ghost = Assert.Single(blur.m_oActiveGhosts);
        Assert.Same(GhostMotionBlur.ghostContainer, ghost.transform.parent);
        Material look = ghost.GetComponent<MeshRenderer>().sharedMaterial;
        GameFixture.Frames(6);
        // The entity-local velocity (0,0,3) turned 90 degrees runs along world x for its 0.1 s.
        Vector3 stopped = ghost.transform.position;
        Assert.InRange(stopped.x, 0.29f, 0.41f);
        Assert.InRange(look.color.a, 0.2f, 0.5f);
        Assert.Equal(Color.red.r, look.color.r);
        GameFixture.Frames(5);
        Assert.False(ghost.gameObject.activeSelf);
        Assert.Same(ghost, Assert.Single(blur.m_oDeadGhosts));

        entity.OnMessage(new Message("ENTITY_CREATE_GHOST", action));
        Assert.Same(ghost, Assert.Single(blur.m_oActiveGhosts));
        Assert.True(ghost.gameObject.activeSelf);
        Object.Destroy(entity.gameObject);
        Object.Destroy(ghost.gameObject);
        GameFixture.Frames(1);
    }

    [Fact]
    public void ABulletReachesATargetTenUnitsAwayCallsBackOnceAndDespawns()
    {
        var caster = new GameObject("caster").transform;
        var target = new GameObject("target").transform;
        target.position = new Vector3(0, -1, 10);
        var template = new GameObject("entityTestBullet");
        template.AddComponent<FollowTargetBullet>();
        AssetPool.Instance.InitPool(template);
        var hits = new List<(GameObject hit, GameObject caster, int skill)>();
        DelayCallFuncMgr.CallbackFunc onHit = (actions, hit, from, skill) => hits.Add((hit, from, skill));

        GameObject homing = AssetPool.Instance.Spawn("entityTestBullet");
        homing.GetComponent<FollowTargetBullet>().Init(caster, target, 20f, onHit, new SubActionData[0], 7, 5f, 0f);
        GameFixture.Frames(14);
        Assert.Empty(hits);
        Assert.InRange(homing.transform.position.z, 8f, 9.5f);
        GameFixture.Frames(4);
        Assert.Equal(new[] { (target.gameObject, caster.gameObject, 7) }, hits);
        Assert.False(homing.activeSelf);

        // To a point the bullet itself is the hit; a bullet whose life runs out calls nothing.
        GameObject toPoint = AssetPool.Instance.Spawn("entityTestBullet");
        Assert.Same(homing, toPoint);
        toPoint.GetComponent<FollowTargetBullet>().Init(caster, new Vector3(3, 0, 0), 30f, onHit, null, 8, 5f, 0f);
        GameObject expiring = AssetPool.Instance.Spawn("entityTestBullet");
        expiring.GetComponent<FollowTargetBullet>().Init(caster, target, 1f, onHit, null, 9, 0.2f, 0f);
        GameFixture.Frames(8);
        Assert.Equal((toPoint, caster.gameObject, 8), hits[1]);
        Assert.Equal(2, hits.Count);
        Assert.False(expiring.activeSelf);
        Assert.True(AssetPool.Instance.CanSpawn("entityTestBullet"));
        Object.Destroy(caster.gameObject);
        Object.Destroy(target.gameObject);
    }

    [Fact]
    public void AHudNumberAndAFloatingMessageFollowTheirCurvesAndEndAfterTheirLifeTime()
    {
        var root = new GameObject("HUDRoot").AddComponent<HUDRoot>();
        root.animationDefineList = new List<HUDTextAnimationDefine> {
            new HUDTextAnimationDefine { scale = true, startScale = Vector3.one * 2, changeColor = true, endColor = Color.red, lifeTime = 1f } };
        EntityManager entities = AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);
        var sceneCamera = new GameObject("sceneCamera").AddComponent<Camera>();
        var uiCamera = new GameObject("uiCamera").AddComponent<Camera>();
        var target = new GameObject("hurt").transform;
        target.position = new Vector3(0, 0, 10);
        var number = new GameObject("number");
        Text label = number.AddComponent<Text>();
        var tip = new GameObject("tip");
        new GameObject("text").AddComponent<Text>().transform.SetParent(tip.transform);
        Lua.DoString("tipsDone = 0 function TipDone() tipsDone = tipsDone + 1 end");
        entities.MainCamera = sceneCamera;
        try
        {
            number.AddComponent<HudTextEntity>().Init((int)HUDAnimationDefine.HUDType.HardInjury, number.transform, target, uiCamera, null);
            var message = tip.AddComponent<UIMessageAnimation>();
            message.SetData(0, "+25");
            message.SetFuncCallback(Lua.GetFunction("TipDone"));
            Assert.Equal(Vector3.one * 2, number.transform.localScale);
            GameFixture.Frames(15);
            Assert.Equal(0.5f, number.transform.localScale.x, 2);
            Assert.Equal(0.5f, tip.transform.localScale.y, 2);
            Assert.Equal(0.5f, label.color.g, 2);
            Assert.Equal("+25", tip.GetComponentInChildren<Text>().text);
            GameFixture.Frames(17);
            Assert.True(number == null);
            GameFixture.Frames(3);
            Assert.Equal(1.0, Lua["tipsDone"]);
        }
        finally
        {
            entities.MainCamera = null;
            HUDRoot.Instance = null;
            foreach (Object o in new Object[] { root.gameObject, sceneCamera.gameObject, uiCamera.gameObject, target.gameObject, number, tip })
            {
                Object.Destroy(o);
            }
            GameFixture.Frames(1);
        }
    }
}
