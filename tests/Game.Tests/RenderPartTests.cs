/*
 * Checks the render part that entity controllers add on ENTITY_ADD_RENDER_PART. The part swaps
 * each renderer's material for a copy with another shader, fades out and in, flashes on hits, and
 * puts the original materials back on removal. Helpers build an entity with two skinned renderers
 * and a particle renderer, each with its own green material, and ShaderOf lets one string assert a
 * shared shader. The second test covers hiding other players, team state, render-quality switches,
 * the fake shadow, lightmap objects, terrain shaders and distance culling of scene objects.
 */
using System.Linq;
using RalraTo;
using RalraTo.Manager;
using RalraTo.Tool;
using UnityEngine;
using Xunit;
using static EntityKit;

[Collection("Game")]
public class RenderPartTests
{
    /// <summary>
    /// Each call makes a new material, so renderers never share one at the start and a later swap
    /// can be detected by reference.
    /// </summary>
    static T Add<T>(Component parent, string name, string shader = "Legacy/Diffuse") where T : Renderer
    {
        T r = new GameObject(name).AddComponent<T>();
        r.transform.SetParent(parent.transform);
        r.sharedMaterial = new Material(UnityEngine.Shader.Find(shader)) { color = Color.green };
        return r;
    }

    /// <summary>An entity with two skinned renderers and a particle renderer.</summary>
    static T Entity<T>(out SkinnedMeshRenderer[] skins, out ParticleRenderer particle) where T : MonoEntity
    {
        T entity = new GameObject(typeof(T).Name).AddComponent<T>();
        skins = new[] { Add<SkinnedMeshRenderer>(entity, "body"), Add<SkinnedMeshRenderer>(entity, "hair") };
        particle = Add<ParticleRenderer>(entity, "glow", "Particles/Additive");
        return entity;
    }

    /// <summary>
    /// Distinct merges equal names, so a single name back means every renderer uses that shader,
    /// while differing shaders give a comma-joined list.
    /// </summary>
    static string ShaderOf(params Renderer[] renderers) => string.Join(",", renderers.Select(r => r.sharedMaterial.shader.name).Distinct());

    [Fact]
    public void AnEntityWithTwoRenderersFadesOutIsHiddenAndFadesBackIn()
    {
        var entity = Entity<OtherPlayerController>(out var skins, out var particle);
        Material[] originals = skins.Select(s => s.sharedMaterial).ToArray();
        entity.OnMessage(new Message("ENTITY_ADD_RENDER_PART"));
        Material[] copies = skins.Select(s => s.sharedMaterial).ToArray();
        // Adding the part gives each skinned renderer a new material. The originals stay untouched
        // so removal can restore them.
        Assert.Equal(ShaderTool.m_strAlphaCutShaderName, ShaderOf(skins));
        Assert.Equal("Legacy/Diffuse", originals[0].shader.name);
        Assert.Empty(copies.Intersect(originals));

        // Fade-out turns the particle renderer off at once and switches the copies to the
        // transparent shader. After 30 frames _AlphaValue is near 0.5 (checked to one decimal),
        // and after 63 frames in all the skinned renderers are disabled.
        entity.OnMessage(new Message("ENTITY_RENDERPART_FADE_OUT"));
        Assert.False(particle.enabled);
        GameFixture.Frames(30);
        Assert.Equal(ShaderTool.m_strTransparentEx, ShaderOf(skins));
        Assert.Equal(0.5f, copies[1].GetFloat("_AlphaValue"), 1);
        GameFixture.Frames(33);
        Assert.All(skins, s => Assert.False(s.enabled));

        // Fading in re-enables every renderer first and then raises alpha. After 61 frames the
        // alpha-cut shader is back with alpha exactly 1.
        entity.OnMessage(new Message("ENTITY_RENDERPART_FADE_IN"));
        GameFixture.Frames(30);
        Assert.True(particle.enabled && skins[0].enabled && skins[1].enabled);
        Assert.Equal(0.5f, copies[0].GetFloat("_AlphaValue"), 1);
        GameFixture.Frames(31);
        Assert.Equal(ShaderTool.m_strAlphaCutShaderName, ShaderOf(skins));
        Assert.Equal(1f, copies[0].GetFloat("_AlphaValue"));

        // A hit tints the copy red, and it must be back to green within seven frames.
        entity.OnMessage(new Message("ENTITY_BEING_HIT"));
        Assert.Equal(Color.red, copies[0].color);
        GameFixture.Frames(7);
        Assert.Equal(Color.green, copies[0].color);

        // A rebuild keeps each renderer's copy, and removal still puts the originals back.
        entity.OnMessage(new Message("ENTITY_UPDATE_RENDERER_PART"));
        Assert.Equal(copies, skins.Select(s => s.sharedMaterial));
        // Removing the part restores the originals and destroys the copies, which compare equal to
        // null one frame later.
        entity.RemovePart(PartName.SkinRender);
        Assert.Equal(originals, skins.Select(s => s.sharedMaterial));
        GameFixture.Frames(1);
        Assert.True(copies[0] == null);
        Object.Destroy(entity.gameObject);
    }

    [Fact]
    public void VisibilityShadersShadowsAndTheSceneFollowTheirRules()
    {
        // The render quality and the current main player are saved for the finally block.
        int quality = AppConst.RenderQuality;
        MonoEntity before = Entities.MainPlayer;
        var other = Entity<OtherPlayerController>(out var otherSkins, out var otherParticle);
        var main = Entity<MainPlayerController>(out var mainSkins, out _);
        var monster = Entity<MonsterController>(out var monsterSkins, out _);
        // The renderer named ignore_trail must keep its own material. The cape's renderer is given
        // no material at all.
        MeshRenderer weapon = Add<MeshRenderer>(monster, "sword"), ignored = Add<MeshRenderer>(monster, "ignore_trail");
        new GameObject("cape").AddComponent<SkinnedMeshRenderer>().transform.SetParent(monster.transform);
        Material ignoredMaterial = ignored.sharedMaterial;
        other.OnMessage(new Message("ENTITY_ADD_RENDER_PART"));
        main.OnMessage(new Message("ENTITY_ADD_RENDER_PART"));
        // From Lua the shader type comes as a number: 2 is SimpleRim.
        monster.OnMessage(new Message("ENTITY_ADD_RENDER_PART", 2.0));
        var rock = new GameObject("rock").AddComponent<LightmapObjs>();
        rock.ChildMeshRenders = new[] { Add<MeshRenderer>(rock, "moss") };
        rock.ChildLightMapIndex = new[] { 3 };
        rock.ChildLightMapScaleOffset = new[] { Vector4.one };
        MeshRenderer terrain = Add<MeshRenderer>(rock, "terrain", "Terrain/SixLayers");
        var tree = new GameObject("tree").AddComponent<SceneObjectInfo>();
        tree.fDisappearDistance = 5;
        tree.transform.position = new Vector3(8, 0, 0);
        // With HideOtherPlayer set, the other player's renderers and the tree are expected to be
        // off after a frame. The main player's renderers stay on even though its visible flag is
        // false.
        AppConst.HideOtherPlayer = true;
        main.visible = false;
        try
        {
            GameFixture.Frames(1);
            Assert.False(otherSkins[0].enabled || otherParticle.enabled || tree.gameObject.activeSelf);
            Assert.True(mainSkins[0].enabled);
            // Team state true brings the other player back despite the hide flag, and the main
            // player's fade-out is expected to leave it on alpha-cut. Moving the main player from
            // x 0 to x 4 cuts its distance to the tree from 8 to 4. That is inside the tree's
            // disappear distance of 5, so the tree shows again.
            other.OnMessage(new Message("ENTITY_OTER_PLAYER_TEAM_STATE", true));
            main.OnMessage(new Message("ENTITY_RENDERPART_FADE_OUT"));
            main.transform.position = new Vector3(4, 0, 0);
            GameFixture.Frames(1);
            Assert.True(otherSkins[1].enabled && otherParticle.enabled && tree.gameObject.activeSelf);
            Assert.Equal(ShaderTool.m_strAlphaCutShaderName, ShaderOf(mainSkins));

            Assert.Equal(ShaderTool.m_strSimpleRimShader, ShaderOf(monsterSkins[0], weapon));
            Assert.Same(ignoredMaterial, ignored.sharedMaterial);
            // Quality 0 switches the monster to alpha-cut without shadow receiving and adds a
            // fakeShadow child, which can take several frames. The loop therefore polls for up to
            // 30 frames.
            AppConst.RenderQuality = 0;
            monster.OnMessage(new Message("ENTITY_SET_RENDER_QUALITY"));
            Assert.Equal(ShaderTool.m_strAlphaCutShaderName, ShaderOf(monsterSkins));
            Assert.False(monsterSkins[0].receiveShadows);
            for (int i = 0; i < 30 && monster.transform.Find("fakeShadow") == null; i++) GameFixture.Frames(1);
            Assert.Equal(monster.gameObject.layer, monster.transform.Find("fakeShadow").gameObject.layer);
            // A rebuild leaves the loaded shadow its own material.
            MeshRenderer shadow = monster.transform.Find("fakeShadow").GetComponent<MeshRenderer>();
            Material shadowMaterial = shadow.sharedMaterial = new Material(UnityEngine.Shader.Find("Legacy/Diffuse"));
            monster.OnMessage(new Message("ENTITY_UPDATE_RENDERER_PART"));
            Assert.Same(shadowMaterial, shadow.sharedMaterial);
            // Quality 2 brings back the rim shader, and shadow receiving returns on the skinned
            // renderers.
            AppConst.RenderQuality = 2;
            monster.OnMessage(new Message("ENTITY_SET_RENDER_QUALITY"));
            Assert.Equal(ShaderTool.m_strSimpleRimShader, ShaderOf(monsterSkins));
            Assert.True(monsterSkins[1].receiveShadows);

            // The lightmap object is expected to apply its stored index 3 and a mobile diffuse
            // shader to its child renderer.
            Assert.Equal(3, rock.ChildMeshRenders[0].lightmapIndex);
            Assert.Equal("ShaderLevel/Moblie/DiffuseColor", ShaderOf(rock.ChildMeshRenders));
            // SetTerrain swaps Terrain/SixLayers for the six-splat shader. At quality 1,
            // UpdateQuality puts Terrain/SixLayers back.
            SceneMgr.Instance.SetTerrain(terrain.gameObject);
            Assert.Equal(ShaderTool.m_strTerrainSixSplatShaderName, ShaderOf(terrain));
            AppConst.RenderQuality = 1;
            SceneMgr.Instance.UpdateQuality();
            Assert.Equal("Terrain/SixLayers", ShaderOf(terrain));

            // With its only weapon gone the monster's part still plays its effects.
            Object.Destroy(weapon.gameObject);
            GameFixture.Frames(1);
            monster.OnMessage(new Message("ENTITY_BEING_HIT"));
            GameFixture.Frames(7);
            Assert.Equal(Color.green, monsterSkins[0].sharedMaterial.color);
        }
        finally
        {
            AppConst.HideOtherPlayer = false;
            AppConst.RenderQuality = quality;
            // The scene manager's OnDestroy is called directly before the test objects are cleaned
            // up.
            SceneMgr.Instance.OnDestroy();
            CleanUp(before, other.gameObject, main.gameObject, monster.gameObject, rock.gameObject, tree.gameObject);
        }
    }
}
