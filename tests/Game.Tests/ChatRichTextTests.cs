/*
 * Tests RichText chat rendering. Chat loads two asset bundles and an emoticon table from Lua, then
 * builds a top-left pivoted line. Each test sets text and checks the stored text and the active
 * children named face_ and link_: their sprites, positions and sizes, and link clicks that reach a
 * Lua handler. The frame test also steps frames to watch sprites change. Both tests work inside
 * Owned on the chat object.
 */
using System.Linq;
using LuaInterface;
using UIEx;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static UiTest;

[Collection("Game")]
public class ChatRichTextTests
{
    /// <summary>
    /// An atlas prefab of four sprites; the emoticon table below names these sprites by name.
    /// </summary>
    const string Atlas = "{\"name\": \"face_atlas\", \"components\": [{\"type\": \"UGUIAtlas\", \"uiMaterial\": \"UI/Default\", " +
        "\"_spritenames\": [\"smile\", \"a1\", \"a2\", \"a3\"], \"_sprites\": [\"smile\", \"a1\", \"a2\", \"a3\"]}]}";

    /// <summary>A chat line 400 wide, top-left pivot, font 20, with emoticons 1 and 12 (still) and 2 (three frames) known.</summary>
    static RichText Chat()
    {
        Bundle("ui/chat", Shipped("ui/chat"));
        Bundle("ui/face", ("face_atlas.prefab", Atlas));
        // The table's first item is the bundle and the second is the emoticon list; a sprite value
        // with '|' lists frames played in turn, as the animation test shows for key '2'.
        SmiliesLoader.Instance.SetSmiliesData((LuaTable)Run(@"return { 'ui/face', {
            { key = '1', sprite = 'smile', ab = 'ui/face' }, { key = '2', sprite = 'a1|a2|a3', ab = 'ui/face' },
            { key = '12', sprite = 'smile', ab = 'ui/face' } } }")[0]);
        GameFixture.Frames(3);
        RichText chat = new GameObject("chat").AddComponent<RichText>();
        // With a top-left pivot the asserted positions are measured from the line's top-left
        // corner.
        chat.rectTransform.pivot = new Vector2(0, 1);
        chat.rectTransform.sizeDelta = new Vector2(400, 100);
        chat.fontSize = 20;
        return chat;
    }

    /// <summary>
    /// Inactive children are skipped, so objects hidden and kept for reuse are not counted; an
    /// empty prefix matches every active child.
    /// </summary>
    static GameObject[] Shown(RichText chat, string prefix) =>
        chat.transform.Cast<Transform>().Where(t => t.gameObject.activeSelf && t.name.StartsWith(prefix)).Select(t => t.gameObject).ToArray();

    [Fact]
    public void ChatTextShowsEmoticonsOverSpacesAndLinksThatReachLua()
    {
        RichText chat = Chat();
        using (Owned(chat.gameObject))
        {
            Run("CtrlManager = { LinkTextClick = function(go, id) CtrlManager.got = { go, id } end }");
            chat.text = "hi #1 there [$2Sword]";
            // Each emoticon code becomes two ideographic spaces (U+3000) that reserve room for its
            // icon, and a link "[$idText]" keeps only "[Text]" in the text.
            Assert.Equal("hi \u3000\u3000 there [Sword]", chat.text);
            GameObject face = Shown(chat, "face_").Single();
            Assert.Equal("smile", face.GetComponent<Image>().sprite.name);
            Assert.Equal(new Vector2(34, 4.5f), ((RectTransform)face.transform).anchoredPosition);
            Shown(chat, "link_").Single().GetComponent<Button>().onClick.Invoke();
            // The handler stored {go, id}, so the clicked link reports the chat object and id "2";
            // clearing CtrlManager in the same chunk keeps the global from reaching other tests.
            Assert.Equal(new object[] { chat.gameObject, "2" }, ((LuaTable)Run("local got = CtrlManager.got CtrlManager = nil return got")[0]).ToArray());

            chat.fontSize = 10;
            // Recomputes the existing icon's position for font 10, moving it from (34, 4.5) to
            // (15, 0).
            chat.resetSmiliesDataPosition();
            Assert.Equal(new Vector2(15, 0), ((RectTransform)face.transform).anchoredPosition);
            chat.text = "";
            // Empty text leaves no active child of any kind.
            Assert.Empty(Shown(chat, ""));

            // A link over three lines 15 apart, from y 22.5: a button a line, the last to the link's end.
            chat.fontSize = 15;
            chat.alignment = TextAnchor.MiddleLeft;
            // 110 characters at font 15 wrap over three lines in the 400-wide line.
            chat.text = "[$2" + new string('x', 110) + "]";
            RectTransform[] lines = Shown(chat, "link_").Select(go => (RectTransform)go.transform).ToArray();
            Assert.Equal(new[] { 22.5f, 7.5f, -7.5f }, lines.Select(r => r.anchoredPosition.y));
            // The first two lines are almost full width; the last spans only up to the link's end.
            Assert.Equal(new[] { 387.5f, 392.5f, 40f }, lines.Select(r => r.sizeDelta.x));

            // The longest known number wins; colours and unknown numbers stay text.
            chat.text = "a#123<color=#1>b</color>#9";
            Assert.Equal("a\u3000\u30003<color=#1>b</color>#9", chat.text);
            // One emoticon entry is kept for "#123", with id "12" and not "1".
            Assert.Equal("12", chat.smiliesData.Single().m_strId);
            Assert.Single(Shown(chat, "face_"));
            chat.text = "a#123";
            // Handling is the same when the code ends the string.
            Assert.Equal("a\u3000\u30003", chat.text);
        }
    }

    /// <summary>
    /// "-" stands for no sprite, so the recorded sequence shows the moment before any sprite is
    /// set.
    /// </summary>
    static string Sprite(Image image) => image.sprite == null ? "-" : image.sprite.name;

    [Fact]
    public void FrameAnimationsPlayTheirSpritesInTurnAtTheirIntervalUntilRemoved()
    {
        RichText chat = Chat();
        using (Owned(chat.gameObject))
        {
            chat.text = "#2";
            Image icon = Shown(chat, "face_").Single().GetComponent<Image>();
            string seen = "";
            // Runs 33 frames and appends a sprite name only when it differs from the last one
            // recorded, so seen lists each change once.
            for (int i = 0; i < 33; i++, GameFixture.Frames(1))
                if (!seen.EndsWith(Sprite(icon))) seen += Sprite(icon);
            // No sprite at first, then a1, a2, a3 and a1 again, so the three frames loop.
            Assert.StartsWith("-a1a2a3a1", seen);
            Assert.Equal(1f, icon.color.a);

            chat.text = "#1";
            // New text reuses the same Image instead of creating another face object.
            Assert.Same(icon, Shown(chat, "face_").Single().GetComponent<Image>());
            // After 17 frames the icon still shows the still sprite, so the earlier animation no
            // longer drives it.
            GameFixture.Frames(17);
            Assert.Equal("smile", Sprite(icon));

            // From a Lua table, at its own interval, until removed.
            var anim = new FrameAnimation();
            // The table names the bundle, the interval in frames, the sprites in order and the
            // object to animate; the extra field note is also present.
            FrameAnimation.Action((LuaTable)Fn("function(go) return { abname = 'ui/face', UpdateSpace = 2, sprites = { 'a3', 'a2' }, handleobj = go, note = 'x' } end")
                .Call(icon.gameObject)[0], anim);
            seen = "";
            // Each turn steps one frame, calls updateFrameData by hand and then records the
            // sprite; at the fourth turn the image is removed from the animation.
            for (int i = 0; i < 6; i++, seen += Sprite(icon))
            {
                GameFixture.Frames(1);
                anim.updateFrameData();
                if (i == 3) anim.removeFrame(icon.gameObject);
            }
            // Each sprite holds for two updates (UpdateSpace 2). After removal at the fourth turn
            // a2 stays instead of going back to a3. The second form allows the first read to still
            // show smile, one update behind.
            Assert.Matches("^(a3a3a2a2a2a2|smilea3a3a2a2a2)$", seen);
        }
    }
}
