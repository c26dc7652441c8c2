/*
 * Builds scroll views in code and checks how LoopList recycles item views and how UICenterOnChild,
 * UICenterOnChildV2 and UIPageEnterExitCallback follow the scroll position. Scroll makes a scroll
 * rect whose viewport matches its size and whose direction comes from its shape. Pages builds on
 * it with three 500-wide pages spaced 10 apart, so page i starts at x = 510 × i and is centred
 * when the content's x is −510 × i. The callbacks record through Lua, and each test reads the
 * records back with Got, which joins them with "|".
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UiTest;

[Collection("Game")]
public class ListPagingTests
{
    static ScrollRect Scroll(string name, float w, float h, RectTransform content)
    {
        RectTransform scroll = Rect(name, null, w, h), viewport = Rect("viewport", scroll, w, h);
        content.SetParent(viewport, false);
        content.anchoredPosition = Vector2.zero;
        ScrollRect sr = scroll.gameObject.AddComponent<ScrollRect>();
        // Direction follows the shape: 500 by 300 scrolls horizontally only, 300 by 500 vertically
        // only, and a square would scroll neither way.
        sr.horizontal = w > h;
        sr.vertical = w < h;
        sr.content = content;
        sr.viewport = viewport;
        return sr;
    }

    [Fact]
    public void ALoopListMakesOnlyTheViewsThatFitAndRefillsThemWhileScrolling()
    {
        // scroll 300 by 500, viewport, wrapper, list content; items 100 high
        RectTransform wrapper = Rect("wrapper", null, 300, 0, 1, 1), content = Rect("content", wrapper, 300, 0, 1, 1);
        ScrollRect sr = Scroll("LoopScroll", 300, 500, wrapper);
        content.gameObject.AddComponent<VerticalLayoutGroup>();
        content.gameObject.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        // The template item sits under an inactive prefabs object, so it never shows among the
        // list's views.
        GameObject prefabs = Child<Transform>(sr.gameObject, "prefabs").gameObject, item = Rect("item", prefabs.transform, 300, 100).gameObject;
        prefabs.SetActive(false);
        Rect("represent_number", item.transform, 300, 100).gameObject.AddComponent<Text>();
        LoopList list = content.gameObject.AddComponent<LoopList>();
        // Reads the number text of each view under content, in child order.
        string Shown() => string.Join(",", content.Cast<Transform>().Select(t => t.Find("represent_number").GetComponent<Text>().text));
        using (Owned(sr.gameObject))
        {
            Run("LoopFilled = {}");
            // For each index, the Lua fill function stores what the view held before ('' the first
            // time) and the index it now gets. It returns { shown = i }, so the view carries that
            // index into its next fill.
            list.Init(item, 2, Fn("function(go, i, data) LoopFilled[i] = (data and data.shown or '') .. '>' .. i return { shown = i } end"));
            Assert.Equal("0,1", Shown());
            // Reset shrinks the list, and the extra views go away only after a frame.
            list.Reset(1);
            GameFixture.Frames(1);
            Assert.Equal("0", Shown());
            list.Reset(0);
            GameFixture.Frames(1);
            Assert.Equal("", Shown());
            list.Init(item, 100, null);
            // With 100 items of 100-high rows in a 500 viewport, six views exist: five that fit
            // and one for the partly shown row.
            Assert.Equal("0,1,2,3,4,5", Shown());
            GameFixture.Frames(1);
            var e = new PointerEventData(null) { delta = new Vector2(0, 10) };
            sr.OnBeginDrag(e);
            // The first drag moves 10 and the other fifty move 100 each, with a frame after every
            // one: 5010 in all, about 50 rows down.
            for (int i = 0; i <= 50; i++, e.delta = new Vector2(0, 100), GameFixture.Frames(1)) sr.OnDrag(e);
            Assert.Equal("49,50,51,52,53,54", Shown());
            // The view now showing 54 last showed 48, six indexes earlier, so the six views are
            // reused in turn. The entry also shows that the fill function from the first Init
            // still runs after the Init with a null function.
            Assert.Equal("48>54", Run("return LoopFilled[54]")[0]);
        }
    }

    /// <summary>A horizontal scroll view 500 wide with three 500-wide pages, 10 apart.</summary>
    static ScrollRect Pages(string name, out RectTransform content)
    {
        // 1520 is three 500 pages plus two 10 gaps.
        content = Rect("content", null, 1520, 300);
        ScrollRect sr = Scroll(name, 500, 300, content);
        // With anchors and pivot on the left edge, anchoredPosition.x is minus the scroll offset,
        // so −510 centres page 1 and −1020 centres page 2.
        content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 0.5f);
        content.anchoredPosition = Vector2.zero;
        content.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 10;
        for (int i = 0; i < 3; i++) Rect("page" + i, content, 500, 300);
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        // Drops the records made so far, so later checks see only this scroll view's callbacks.
        Got();
        // Maps each page object to its name, so OnPage can report which page it was given.
        Fn("function(a, b, c) PageNames = { [a] = 'page0', [b] = 'page1', [c] = 'page2' } end")
            .Call(content.GetChild(0).gameObject, content.GetChild(1).gameObject, content.GetChild(2).gameObject);
        return sr;
    }

    /// <summary>
    /// Records the page index and, when a page object is passed, its name; a nil object records the
    /// index alone.
    /// </summary>
    static LuaInterface.LuaFunction OnPage => Fn("function(i, go) UiRec(i, go and PageNames[go]) end");

    static void Drag(GameObject go, float dx, float dy = 0)
    {
        var e = new PointerEventData(null) { delta = new Vector2(dx, dy) };
        Send<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
        Send<IDragHandler>(go, h => h.OnDrag(e));
        Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
        // Twenty frames give the pager time to settle after the drag ends.
        GameFixture.Frames(20);
    }

    [Fact]
    public void PagingSnapsToTheNextPageAfterALongDragOnlyAndJumpsOnCalls()
    {
        ScrollRect sr = Pages("Pager", out RectTransform content), sr2 = Pages("PagerV2", out RectTransform content2);
        using (Owned(sr.gameObject))
        using (Owned(sr2.gameObject))
        {
            UICenterOnChild pager = sr.gameObject.AddComponent<UICenterOnChild>();
            pager.SetFuncCallback(OnPage);
            // A 300 drag to the left moves on to page 1, and a 40 drag afterwards leaves it there.
            Drag(sr.gameObject, -300);
            Assert.Equal(-510, content.anchoredPosition.x, 3);
            Drag(sr.gameObject, -40);
            Assert.Equal(-510, content.anchoredPosition.x, 3);
            // Index 7 is past the last page and ends on page 2, with page 0 inactive and pages 1
            // and 2 active.
            pager.Reset(7);
            Assert.Equal(-1020, content.anchoredPosition.x, 3);
            Assert.Equal(new[] { false, true, true }, content.Cast<Transform>().Select(t => t.gameObject.activeSelf));

            UICenterOnChildV2 pager2 = sr2.gameObject.AddComponent<UICenterOnChildV2>();
            pager2.SetFuncCallback(OnPage);
            // ShowPageInstant moves without waiting for frames.
            pager2.ShowPageInstant(2);
            Assert.Equal(-1020, content2.anchoredPosition.x, 3);
            pager2.MoveToPrePage();
            GameFixture.Frames(20);
            Assert.Equal(-510, content2.anchoredPosition.x, 3);
            Drag(sr2.gameObject, 40);
            Assert.Equal(-510, content2.anchoredPosition.x, 3);
            Drag(sr2.gameObject, 300);
            Assert.Equal(0, content2.anchoredPosition.x, 3);
            pager2.MoveToPrePage();
            // There is one record per settle. The first pager gives 1 for each of its two drags
            // and 2 for Reset(7). The V2 calls and drags then give 2, 1, 1, 0 and 0, the last from
            // MoveToPrePage at page 0. No page name appears, so these callbacks got no page
            // object.
            Assert.Equal("1|1|2|2|1|1|0|0", Got());
        }
    }

    [Fact]
    public void PagesReadAfterSomeWereHiddenAndPagesLaidOutDownwardSnapOnInTheDragsDirection()
    {
        ScrollRect sr = Pages("PagerAgain", out RectTransform content);
        // Pages 500 high stack downward 510 apart inside 300 by 500 viewports.
        RectTransform down = Rect("content", null, 300, 1520, 1, 1), down2 = Rect("content", null, 300, 1520, 1, 1);
        ScrollRect vr = Scroll("PagerDown", 300, 500, down), vr2 = Scroll("PagerDownV2", 300, 500, down2);
        foreach (RectTransform c in new[] { down, down2 })
        {
            c.gameObject.AddComponent<VerticalLayoutGroup>().spacing = 10;
            for (int i = 0; i < 3; i++) Rect("page" + i, c, 300, 500);
            LayoutRebuilder.ForceRebuildLayoutImmediate(c);
        }
        using (Owned(sr.gameObject))
        using (Owned(vr.gameObject))
        using (Owned(vr2.gameObject))
        {
            UICenterOnChild pager = sr.gameObject.AddComponent<UICenterOnChild>();
            // Reset(2) runs before Init; afterwards Reset(0) must still scroll to 0 and make page
            // 0 active again.
            pager.Reset(2);
            pager.Init();
            pager.Reset(0);
            Assert.Equal(0, content.anchoredPosition.x, 3);
            Assert.True(content.GetChild(0).gameObject.activeSelf);

            vr.gameObject.AddComponent<UICenterOnChild>();
            vr2.gameObject.AddComponent<UICenterOnChildV2>();
            Drag(vr.gameObject, 0, 300);
            Drag(vr2.gameObject, 0, 300);
            // Dragging up 300 moves both versions to page 1, at content y 510.
            Assert.Equal(510, down.anchoredPosition.y, 3);
            Assert.Equal(510, down2.anchoredPosition.y, 3);
        }
    }

    [Fact]
    public void PageCallbacksReportChildrenEnteringAndLeavingTheViewport()
    {
        ScrollRect sr = Pages("PageViews", out RectTransform content);
        using (Owned(sr.gameObject))
        {
            sr.gameObject.AddComponent<UIPageEnterExitCallback>().Init(OnPage);
            // The frame in the loop step runs before the next position is set, so the frames see x
            // = 0, −300 and −600 in turn.
            for (int x = 0; x >= -600; x -= 300, GameFixture.Frames(1)) content.anchoredPosition = new Vector2(x, 0);
            // At 0 the viewport spans 0–500 and shows page 0. At −300 it spans 300–800 and page 1
            // (510–1010) enters. At −600 it spans 600–1100, so page 0 (0–500) leaves and page 2
            // (1020–1520) enters.
            Assert.Equal("true page0|true page1|false page0|true page2", Got());
        }
        // A list filled after Start.
        sr = Pages("PageViewsLater", out content);
        using (Owned(sr.gameObject))
        {
            foreach (Transform t in content) t.gameObject.SetActive(false);
            sr.gameObject.AddComponent<UIPageEnterExitCallback>().Init(OnPage);
            GameFixture.Frames(1);
            foreach (Transform t in content) t.gameObject.SetActive(true);
            GameFixture.Frames(1);
            // Pages that were hidden when the callback started are reported once shown. Page 1, at
            // 510, lies outside the 0–500 viewport and is not reported.
            Assert.Equal("true page0", Got());
        }
    }
}
