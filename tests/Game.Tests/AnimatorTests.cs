/*
 * Drives the keyframe animators on live GameObjects and checks the values they write after a set
 * number of frames. It also checks that the trail sorting component rewrites a trail's layer and
 * order, and that NestedPrefab rebuilds its children from another object. Each test builds its
 * objects and advances frames through the shared fixture. Each test then destroys everything in a
 * finally block and runs one more frame, so no object leaks into the next test of the collection.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameFixture;

/// <summary>Job 29: the keyframe animators, the trail's sorting and NestedPrefab.</summary>
[Collection("Game")]
public class AnimatorTests
{
    /// <summary>
    /// Two overloads build a key for either animator from a time in seconds and a target value, so
    /// the key lists below read as time and value pairs.
    /// </summary>
    static AnimateForTransform.AnimateTransformAttrAction Key(float time, Vector3 vec) => new AnimateForTransform.AnimateTransformAttrAction { time = time, vec = vec };
    static AnimateForMaterial.AnimateMatColorAction Key(float time, Color color) => new AnimateForMaterial.AnimateMatColorAction { time = time, color = color };

    /// <summary>
    /// Compares by the distance between the vectors rather than per component, and the failure
    /// message carries the actual value.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual, float tolerance = 0.01f) => Assert.True((expected - actual).magnitude <= tolerance, "" + actual);

    [Fact]
    public void TheTransformAnimatorReachesEachKeyInTurnAndStopsUnlessItLoops()
    {
        var go = new GameObject("Animated");
        try
        {
            var anim = go.AddComponent<AnimateForTransform>();
            anim.lstTimeScale.AddRange(new[] { Key(0.5f, Vector3.one * 2), Key(1f, Vector3.one * 4) });
            anim.lstTimeRot.AddRange(new[] { Key(0f, Vector3.zero), Key(1f, new Vector3(0, 90, 0)) });
            // The scale keys start at 0.5 s. After fifteen frames the scale is expected still at
            // its starting value of one, and one frame later it is expected within 0.25 of the
            // first key.
            Frames(15);
            Near(Vector3.one, go.transform.localScale);
            Frames(1);
            Near(Vector3.one * 2, go.transform.localScale, 0.25f);
            // Twenty more frames carry both lists past their last key, which they then hold: scale
            // four and rotation ninety degrees about y.
            Frames(20);
            Near(Vector3.one * 4, go.transform.localScale);
            Near(new Vector3(0, 90, 0), go.transform.localEulerAngles);

            // Turning the object off and on restarts the animation. With scale looping on, sixteen
            // frames reach the first key again, and thirty more land back near it instead of
            // resting at four as the first run did.
            anim._bIsLoopScale = true;
            go.SetActive(false);
            go.SetActive(true);
            Frames(16);
            Near(Vector3.one * 2, go.transform.localScale, 0.25f);
            Frames(30);
            Near(Vector3.one * 2, go.transform.localScale, 0.25f);
        }
        finally
        {
            GameObject.Destroy(go);
            Frames(1);
        }
    }

    [Fact]
    public void MaterialAndShaderAnimatorsPlayColourTilingAndValueKeys()
    {
        var particle = new GameObject("Particle");
        var image = new GameObject("AnimatedImage");
        try
        {
            // Both objects stay inactive until every key is in place and are switched on together,
            // so all four animators start on the same frame.
            particle.SetActive(false);
            image.SetActive(false);
            var rend = particle.AddComponent<MeshRenderer>();
            rend.sharedMaterial = new Material(Shader.Find("Particles/Additive"));
            var mat = particle.AddComponent<AnimateForMaterial>();
            mat.lstTimeKey.AddRange(new[] { Key(0.5f, Color.red), Key(1f, Color.blue) });
            mat.lstTimeTitingKey.Add(new AnimateForMaterial.AniamteMatTitingAction { time = 0.5f, scale = Vector2.one });
            mat.lstTimeTitingKey.Add(new AnimateForMaterial.AniamteMatTitingAction { time = 1f, scale = Vector2.one * 2, offset = Vector2.right });
            var shader = particle.AddComponent<AnimateForShader>();
            shader._strAttrName = "_Cutoff";
            shader.lstTimeKey.Add(new AnimateForShader.AnimateMatValueAction { time = 0.5f, value = 0 });
            shader.lstTimeKey.Add(new AnimateForShader.AnimateMatValueAction { time = 1f, value = 10 });
            Image img = image.AddComponent<Image>();
            image.AddComponent<AnimateForMaterial>().lstTimeKey.AddRange(new[] { Key(0.5f, Color.black), Key(1f, Color.white) });
            particle.SetActive(true);
            image.SetActive(true);

            // Every expected value lies 0.533 of the way from the 0.5 s key to the 1 s key: blue 0
            // to 1, tiling scale 1 to 2 (1.533), offset 0 to 1, cutoff 0 to 10 (5.33), and image
            // red 0 to 1.
            Frames(23);
            Material m = rend.material;
            Assert.Equal(0.533f, m.GetColor("_TintColor").b, 0.01f);
            Assert.Equal(1.533f, m.mainTextureScale.x, 0.01f);
            Assert.Equal(0.533f, m.mainTextureOffset.x, 0.01f);
            Assert.Equal(5.33f, m.GetFloat("_Cutoff"), 0.01f);
            Assert.Equal(0.533f, img.material.color.r, 0.01f);
            // Ten more frames pass the 1 s key, and the final colours are then held exactly.
            Frames(10);
            Assert.Equal(Color.blue, m.GetColor("_TintColor"));
            Assert.Equal(Color.white, img.material.color);

            // Deactivating the particle clears its tint to transparent black.
            particle.SetActive(false);
            Assert.Equal(new Color(0, 0, 0, 0), m.GetColor("_TintColor"));
        }
        finally
        {
            GameObject.Destroy(particle);
            GameObject.Destroy(image);
            Frames(1);
        }
    }

    [Fact]
    public void TheTrailGetsItsSortingAndNestedPrefabCopiesTheChildrenInOrder()
    {
        GameObject trailGo = new GameObject("Trail"), original = new GameObject("Original"), nested = new GameObject("Nested");
        try
        {
            var trail = trailGo.AddComponent<TrailRenderer>();
            trail.sortingLayerName = "Effect";
            trailGo.AddComponent<TrailRendererSortingOrder>();
            foreach (string n in new[] { "A", "B", "C" }) new GameObject(n).transform.SetParent(original.transform);
            new GameObject("Old").transform.SetParent(nested.transform);
            // One frame lets the sorting component run, and it replaces the trail's Effect layer
            // with Default and order 1.
            Frames(1);
            Assert.Equal("Default", trail.sortingLayerName);
            Assert.Equal(1, trail.sortingOrder);

            var prefab = nested.AddComponent<NestedPrefab>();
            prefab.originalPrefab = original;
            // Copying removes Old and adds A, B and C under Nested in the original's order with
            // their names unchanged. Original keeps its three children, and no Original(Clone)
            // object is left in the scene.
            prefab.CopyOriginalPrefab();
            var names = new List<string>();
            foreach (Transform child in nested.transform) names.Add(child.name);
            Assert.Equal(new[] { "A", "B", "C" }, names);
            Assert.Equal(3, original.transform.childCount);
            Assert.Null(GameObject.Find("Original(Clone)"));
        }
        finally
        {
            foreach (GameObject go in new[] { trailGo, original, nested }) GameObject.Destroy(go);
            Frames(1);
        }
    }
}
