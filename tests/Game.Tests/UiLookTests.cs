/*
 * Builds small UI trees under a root owned by UiTest's Owned and checks how cooldown dials,
 * UIDepth, canvas colour control, gradients, raycast-only graphics and localised text behave.
 * Child adds a named child carrying the given component, Rect adds a sized RectTransform, Fn wraps
 * Lua source as a callback, and UiRec records strings that Got returns. Each test runs frames and
 * then checks what the components have set.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiTest;

[Collection("Game")]
public class UiLookTests
{
    [Fact]
    public void ACooldownDialDrainsShowingTheSecondsAndCallsLuaOnce()
    {
        var root = new GameObject("CoolDown");
        using (Owned(root))
        {
            Image dial = Child<Image>(root, "dial");
            Text seconds = Child<Text>(dial.gameObject, "seconds");
            // Read once before the dial starts so the later Got is expected to hold only this
            // test's 'done'.
            Got();
            dial.gameObject.AddComponent<SkillCoolDownAnimate>().BeginAnimate(1, 0, 3, Fn("function(go) UiRec('done') end"));
            string shown = "";
            // Frames advance in the loop header, so the check sees each frame's text; a number is
            // appended only when it differs from the last one appended, so a 3-second countdown
            // reads '321'.
            for (int i = 0; i < 100; i++, GameFixture.Frames(1))
                if (dial.gameObject.activeSelf && !shown.EndsWith(seconds.text)) shown += seconds.text;
            Assert.Equal("321", shown);
            Assert.Equal("done", Got());
            Assert.False(dial.gameObject.activeSelf);
            Assert.True(dial.fillAmount <= 0);
        }
    }

    [Fact]
    public void DepthGivesAUiItsCanvasAndAnEffectItsOrderAndHidesItOutsideItsMask()
    {
        var root = new GameObject("DepthRoot");
        using (Owned(root))
        {
            Canvas canvas = root.AddComponent<Canvas>();
            // With the root canvas at order 5, the UI is expected to get its own canvas at its
            // order 3, and the effect one above the root's, 6.
            canvas.sortingOrder = 5;
            UIDepth ui = Child<UIDepth>(root, "ui");
            ui.order = 3;
            // The effect sits under a Mask inside a 400 by 400 panel, so its position decides
            // whether it is clipped.
            UIDepth fx = Child<UIDepth>(Child<Mask>(Rect("panel", root.transform, 400, 400).gameObject, "mask").gameObject, "fx");
            fx.isUI = false;
            Renderer particle = Child<ParticleRenderer>(fx.gameObject, "particle");
            GameFixture.Frames(5);
            Assert.True(ui.GetComponent<Canvas>().overrideSorting);
            Assert.Equal(3, ui.GetComponent<Canvas>().sortingOrder);
            Assert.NotNull(ui.GetComponent<GraphicRaycaster>());
            Assert.Equal(6, particle.sortingOrder);

            // At x 180 the effect is expected to be hidden; moving it back and disabling the
            // canvas shows it again, on the Water layer.
            fx.transform.localPosition = new Vector3(180, 0, 0);
            GameFixture.Frames(1);
            Assert.False(particle.gameObject.activeSelf);
            fx.transform.localPosition = Vector3.zero;
            canvas.enabled = false;
            GameFixture.Frames(1);
            Assert.True(particle.gameObject.activeSelf);
            Assert.Equal(LayerMask.NameToLayer("Water"), particle.gameObject.layer);
        }
    }

    [Fact]
    public void DepthClipsToAStretchedMaskAndGivesTheEffectItsOwnLayerBackAfterAHiddenReEnable()
    {
        var root = new GameObject("DepthStretch");
        using (Owned(root))
        {
            Canvas canvas = root.AddComponent<Canvas>();
            // The panel has zero size but stretches over the 400 by 400 frame through its anchors,
            // so the centred effect is expected to stay visible.
            RectTransform panel = Rect("panel", Rect("frame", root.transform, 400, 400), 0, 0);
            panel.anchorMin = Vector2.zero;
            panel.anchorMax = Vector2.one;
            UIDepth fx = Child<UIDepth>(Child<Mask>(panel.gameObject, "mask").gameObject, "fx");
            fx.isUI = false;
            Renderer particle = Child<ParticleRenderer>(fx.gameObject, "particle");
            GameFixture.Frames(5);
            Assert.True(particle.gameObject.activeSelf);

            // Hiding the canvas, toggling the effect while it is hidden and showing the canvas
            // again is expected to leave the particle on layer 0.
            canvas.enabled = false;
            GameFixture.Frames(1);
            fx.gameObject.SetActive(false);
            fx.gameObject.SetActive(true);
            GameFixture.Frames(5);
            canvas.enabled = true;
            GameFixture.Frames(1);
            Assert.Equal(0, particle.gameObject.layer);
        }
    }

    [Fact]
    public void ColourAlphaGradientEmptyRaycastAndLocalisedText()
    {
        var root = new GameObject("Look");
        using (Owned(root))
        {
            Image image = Child<Image>(root, "image");
            Text text = Child<Text>(root, "text");
            var ctrl = root.AddComponent<UICanvasRendererCtrl>();
            // Colour and alpha reach every Graphic's canvas renderer: red, then alpha 0.5, gives
            // (1, 0, 0, 0.5) on both image and text.
            ctrl.SetColor(Color.red);
            ctrl.SetAlpha(0.5f);
            Assert.Equal(new Color(1, 0, 0, 0.5f), image.canvasRenderer.GetColor());
            Assert.Equal(new Color(1, 0, 0, 0.5f), text.canvasRenderer.GetColor());

            text.text = "ab";
            text.gameObject.AddComponent<Gradient>();
            // Two glyphs give 12 vertices, six each; the gradient paints the top ones white and
            // all the rest black.
            Assert.Equal(12, text.Vertices.Count);
            float top = text.Vertices.Max(v => v.position.y);
            Assert.All(text.Vertices, v => Assert.Equal(v.position.y == top ? (Color32)Color.white : (Color32)Color.black, v.color));

            // Empty4Raycast draws nothing, so it yields no vertices.
            Assert.Empty(Child<Empty4Raycast>(root, "hit").Vertices);

            GameObject label = Child<Transform>(root, "label").gameObject;
            // The label stays inactive while its key is set, so activating it afterwards is
            // expected to fill the text from that key.
            label.SetActive(false);
            Text labelText = label.AddComponent<Text>();
            label.AddComponent<LanguageLocalization>().strLanKey = "TIP_SURE";
            label.SetActive(true);
            Assert.Equal(CSLanguage.TIP_SURE, labelText.text);
        }
    }
}
