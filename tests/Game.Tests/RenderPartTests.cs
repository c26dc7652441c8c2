using System.Linq;
using RalraTo;
using RalraTo.Manager;
using RalraTo.Tool;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class RenderPartTests
{
    static EntityManager Entities => AppFacade.Instance.GetManager<EntityManager>(ManagerName.Entity);

    static T Renderer<T>(GameObject parent, string name, string shader) where T : Renderer
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform);
        T r = go.AddComponent<T>();
        r.sharedMaterial = new Material(Shader.Find(shader)) { color = Color.green };
        return r;
    }

    static T Entity<T>(out SkinnedMeshRenderer[] skins, out ParticleRenderer particle) where T : MonoEntity
    {
        T entity = new GameObject(typeof(T).Name).AddComponent<T>();
        skins = new[] { Renderer<SkinnedMeshRenderer>(entity.gameObject, "body", "Legacy/Diffuse"), Renderer<SkinnedMeshRenderer>(entity.gameObject, "hair", "Legacy/Diffuse") };
        particle = Renderer<ParticleRenderer>(entity.gameObject, "glow", "Particles/Additive");
        return entity;
    }

    static float Alpha(SkinnedMeshRenderer r) => r.sharedMaterial.GetFloat("_AlphaValue");

    [Fact]
    public void AnEntityWithTwoRenderersFadesOutIsHiddenAndFadesBackIn()
    {
        var entity = Entity<OtherPlayerController>(out SkinnedMeshRenderer[] skins, out ParticleRenderer particle);
        Material[] originals = skins.Select(s => s.sharedMaterial).ToArray();
        entity.OnMessage(new Message("ENTITY_ADD_RENDER_PART"));
        Material[] copies = skins.Select(s => s.sharedMaterial).ToArray();
        Assert.All(copies, m => Assert.Equal(ShaderTool.m_strAlphaCutShaderName, m.shader.name));
        Assert.All(originals, m => Assert.Equal("Legacy/Diffuse", m.shader.name));
        Assert.DoesNotContain(copies, originals.Contains);

        entity.OnMessage(new Message("ENTITY_RENDERPART_FADE_OUT"));
        Assert.False(particle.enabled);
        GameFixture.Frames(30);
        Assert.All(copies, m => Assert.Equal(ShaderTool.m_strTransparentEx, m.shader.name));
        Assert.Equal(0.5f, Alpha(skins[1]), 1);
        Assert.True(skins[0].enabled);
        GameFixture.Frames(33);
        Assert.All(skins, s => Assert.False(s.enabled));

        entity.OnMessage(new Message("ENTITY_RENDERPART_FADE_IN"));
        Assert.True(particle.enabled);
        GameFixture.Frames(30);
        Assert.All(skins, s => Assert.True(s.enabled));
        Assert.Equal(0.5f, Alpha(skins[0]), 1);
        GameFixture.Frames(31);
        Assert.All(copies, m => Assert.Equal(ShaderTool.m_strAlphaCutShaderName, m.shader.name));
        Assert.Equal(1f, Alpha(skins[0]));

        entity.OnMessage(new Message("ENTITY_BEING_HIT"));
        Assert.Equal(Color.red, copies[0].color);
        GameFixture.Frames(7);
        Assert.Equal(Color.green, copies[0].color);

        entity.RemovePart(PartName.SkinRender);
        Assert.Equal(originals, skins.Select(s => s.sharedMaterial));
        GameFixture.Frames(1);
        Assert.True(copies[0] == null);
        Object.Destroy(entity.gameObject);
    }

    [Fact]
    public void VisibilityFollowsHiddenPlayersTeamMainPlayerAndOptimizationRules()
    {
        MonoEntity before = Entities.MainPlayer;
        var other = Entity<OtherPlayerController>(out SkinnedMeshRenderer[] otherSkins, out ParticleRenderer otherParticle);
        var main = Entity<MainPlayerController>(out SkinnedMeshRenderer[] mainSkins, out _);
        var monster = Entity<MonsterController>(out SkinnedMeshRenderer[] monsterSkins, out ParticleRenderer monsterParticle);
        foreach (MonoEntity e in new MonoEntity[] { other, main, monster })
        {
            e.OnMessage(new Message("ENTITY_ADD_RENDER_PART"));
        }
        AppConst.HideOtherPlayer = true;
        main.visible = false;
        try
        {
            GameFixture.Frames(1);
            Assert.False(otherSkins[0].enabled);
            Assert.False(otherParticle.enabled);
            Assert.True(mainSkins[0].enabled);
            other.OnMessage(new Message("ENTITY_OTER_PLAYER_TEAM_STATE", true));
            GameFixture.Frames(1);
            Assert.True(otherSkins[1].enabled);
            Assert.True(otherParticle.enabled);

            main.OnMessage(new Message("ENTITY_RENDERPART_FADE_OUT"));
            Assert.Equal(ShaderTool.m_strAlphaCutShaderName, mainSkins[0].sharedMaterial.shader.name);

            AppConst.OptimizationStatus = false;
            monster.visible = false;
            GameFixture.Frames(1);
            Assert.True(monsterSkins[0].enabled);
            Assert.False(monsterParticle.enabled);
        }
        finally
        {
            AppConst.HideOtherPlayer = false;
            AppConst.OptimizationStatus = true;
            Object.Destroy(other.gameObject);
            Object.Destroy(main.gameObject);
            Object.Destroy(monster.gameObject);
            GameFixture.Frames(1);
            Entities.MainPlayer = before;
        }
    }

    [Fact]
    public void TheShaderTypeAndShadowModeDecideTheCopiesShadersAndShadows()
    {
        int quality = AppConst.RenderQuality;
        var monster = Entity<MonsterController>(out SkinnedMeshRenderer[] skins, out _);
        MeshRenderer weapon = Renderer<MeshRenderer>(monster.gameObject, "sword", "Legacy/Diffuse");
        MeshRenderer ignored = Renderer<MeshRenderer>(monster.gameObject, "ignore_trail", "Legacy/Diffuse");
        Material ignoredMaterial = ignored.sharedMaterial;
        try
        {
            // From Lua the shader type comes as a number: 2 is SimpleRim.
            monster.OnMessage(new Message("ENTITY_ADD_RENDER_PART", 2.0));
            Assert.Equal(ShaderTool.m_strSimpleRimShader, skins[0].sharedMaterial.shader.name);
            Assert.Equal(ShaderTool.m_strSimpleRimShader, weapon.sharedMaterial.shader.name);
            Assert.Same(ignoredMaterial, ignored.sharedMaterial);

            AppConst.RenderQuality = 0;
            monster.OnMessage(new Message("ENTITY_SET_RENDER_QUALITY"));
            Assert.Equal(ShaderTool.m_strAlphaCutShaderName, skins[0].sharedMaterial.shader.name);
            Assert.All(skins, s => Assert.Equal(UnityEngine.Rendering.ShadowCastingMode.Off, s.shadowCastingMode));
            AppConst.RenderQuality = 2;
            monster.OnMessage(new Message("ENTITY_SET_RENDER_QUALITY"));
            Assert.Equal(ShaderTool.m_strSimpleRimShader, skins[1].sharedMaterial.shader.name);
            Assert.All(skins, s => Assert.True(s.receiveShadows && s.shadowCastingMode == UnityEngine.Rendering.ShadowCastingMode.On));

            monster.OnMessage(new Message("ENTITY_ADD_RENDER_PART", ShaderType.MainPlayer));
            Assert.Equal(ShaderTool.m_strMainPlayerShaderName, skins[0].sharedMaterial.shader.name);
            Assert.Equal(ShaderTool.m_strMainPlayerShaderName, weapon.sharedMaterial.shader.name);
        }
        finally
        {
            AppConst.RenderQuality = quality;
            Object.Destroy(monster.gameObject);
            GameFixture.Frames(1);
        }
    }

    [Fact]
    public void SceneLightmapsTerrainQualityAndDistanceCullingApply()
    {
        var lightmapped = new GameObject("rock");
        MeshRenderer own = lightmapped.AddComponent<MeshRenderer>();
        MeshRenderer child = Renderer<MeshRenderer>(lightmapped, "moss", "Legacy/Diffuse");
        var lightmaps = lightmapped.AddComponent<LightmapObjs>();
        lightmaps.MyMeshRender = own;
        lightmaps.MyLightMapIndex = 2;
        lightmaps.MyLightmapScaleOffset = new Vector4(0.5f, 0.5f, 0.25f, 0);
        lightmaps.ChildMeshRenders = new[] { child };
        lightmaps.ChildLightMapIndex = new[] { 3 };
        lightmaps.ChildLightMapScaleOffset = new[] { new Vector4(1, 1, 0.5f, 0.5f) };

        int quality = AppConst.RenderQuality;
        MonoEntity before = Entities.MainPlayer;
        var terrain = new GameObject("terrain").AddComponent<MeshRenderer>();
        terrain.sharedMaterial = new Material(Shader.Find("Terrain/SixLayers"));
        var tree = new GameObject("tree").AddComponent<SceneObjectInfo>();
        tree.fDisappearDistance = 5;
        tree.transform.position = new Vector3(8, 0, 0);
        var player = new GameObject("player").AddComponent<MainPlayerController>();
        try
        {
            GameFixture.Frames(1);
            Assert.Equal(2, own.lightmapIndex);
            Assert.Equal(new Vector4(0.5f, 0.5f, 0.25f, 0), own.lightmapScaleOffset);
            Assert.Equal(3, child.lightmapIndex);
            Assert.Equal("ShaderLevel/Moblie/DiffuseColor", child.sharedMaterial.shader.name);

            AppConst.RenderQuality = 2;
            SceneMgr.Instance.SetTerrain(terrain.gameObject);
            Assert.Equal(ShaderTool.m_strTerrainSixSplatShaderName, terrain.sharedMaterial.shader.name);
            AppConst.RenderQuality = 1;
            SceneMgr.Instance.UpdateQuality();
            Assert.Equal("Terrain/SixLayers", terrain.sharedMaterial.shader.name);

            Assert.False(tree.gameObject.activeSelf);
            player.transform.position = new Vector3(4, 0, 0);
            GameFixture.Frames(1);
            Assert.True(tree.gameObject.activeSelf);
        }
        finally
        {
            AppConst.RenderQuality = quality;
            foreach (Object o in new Object[] { lightmapped, terrain.gameObject, tree.gameObject, player.gameObject })
            {
                Object.Destroy(o);
            }
            SceneMgr.Instance.OnDestroy();
            GameFixture.Frames(1);
            Entities.MainPlayer = before;
            SceneMgr.Instance.MainPlayer = before;
        }
    }
}
