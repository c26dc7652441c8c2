using System.Linq;
using LuaInterface;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UiTest;

[Collection("Game")]
public class ListPagingTests
{
    /// <summary>A vertical scroll view 300 by 500 (scroll, viewport, wrapper, list content) and a 100-high item prefab.</summary>
    static LoopList List(out GameObject root, out GameObject item)
    {
        RectTransform scroll = Rect("LoopScroll", null, 300, 500);
        root = scroll.gameObject;
        RectTransform viewport = Rect("viewport", scroll, 300, 500);
        RectTransform wrapper = Rect("wrapper", viewport, 300, 0, 1, 1);
        RectTransform content = Rect("content", wrapper, 300, 0, 1, 1);
        content.gameObject.AddComponent<VerticalLayoutGroup>();
        content.gameObject.AddComponent<ContentSizeFitter>().verticalFit = ContentSizeFitter.FitMode.PreferredSize;
        ScrollRect sr = root.AddComponent<ScrollRect>();
        sr.horizontal = false;
        sr.content = wrapper;
        sr.viewport = viewport;
        var prefabs = new GameObject("prefabs");
        prefabs.SetActive(false);
        prefabs.transform.SetParent(scroll);
        item = Rect("item", prefabs.transform, 300, 100).gameObject;
        Rect("represent_number", item.transform, 300, 100).gameObject.AddComponent<Text>();
        Run("LoopFilled = {} function LoopFill(go, i, data) LoopFilled[i] = (data and data.shown or '') .. '>' .. i return { shown = i } end");
        return content.gameObject.AddComponent<LoopList>();
    }

    static string Shown(LoopList list) =>
        string.Join(",", list.transform.Cast<Transform>().Select(t => t.Find("represent_number").GetComponent<Text>().text));

    [Fact]
    public void ALoopListMakesOnlyTheViewsThatFitAndRefillsThemWhileScrolling()
    {
        LoopList list = List(out GameObject root, out GameObject item);
        try
        {
            list.Init(item, 100, Lua.GetFunction("LoopFill"));
            Assert.Equal("0,1,2,3,4,5", Shown(list));
            GameFixture.Frames(1);
            ScrollRect sr = root.GetComponent<ScrollRect>();
            var e = new PointerEventData(null) { delta = new Vector2(0, 10) };
            sr.OnBeginDrag(e);
            for (int i = 0; i <= 50; i++)
            {
                sr.OnDrag(e);
                GameFixture.Frames(1);
                e.delta = new Vector2(0, 100);
            }
            Assert.Equal("49,50,51,52,53,54", Shown(list));
            Assert.Equal("48>54", Run("return LoopFilled[54]")[0]);
        }
        finally
        {
            Object.DestroyImmediate(root);
        }
    }

    [Fact]
    public void ALoopListResetGrowsItsViewsUpToAPageAndNeverShrinksThem()
    {
        LoopList list = List(out GameObject root, out GameObject item);
        try
        {
            list.Init(item, 2, Lua.GetFunction("LoopFill"));
            Assert.Equal("0,1", Shown(list));
            list.Reset(1);
            Assert.Equal(2, list.transform.childCount);
            list.Init(item, 10, null);
            Assert.Equal("0,1,2,3,4,5", Shown(list));
        }
        finally
        {
            Object.DestroyImmediate(root);
        }
    }

    /// <summary>A horizontal scroll view 500 wide with three 500-wide pages, 10 apart.</summary>
    static ScrollRect Pages(string name, out RectTransform content)
    {
        RectTransform scroll = Rect(name, null, 500, 300);
        RectTransform viewport = Rect("viewport", scroll, 500, 300);
        content = Rect("content", viewport, 1520, 300);
        content.anchorMin = content.anchorMax = content.pivot = new Vector2(0, 0.5f);
        content.anchoredPosition = Vector2.zero;
        content.gameObject.AddComponent<HorizontalLayoutGroup>().spacing = 10;
        for (int i = 0; i < 3; i++) Rect("page" + i, content, 500, 300);
        LayoutRebuilder.ForceRebuildLayoutImmediate(content);
        ScrollRect sr = scroll.gameObject.AddComponent<ScrollRect>();
        sr.vertical = false;
        sr.content = content;
        sr.viewport = viewport;
        Run("Paged = {} function OnPage(i, go) Paged[#Paged + 1] = tostring(i) .. (go and (' ' .. PageNames[go]) or '') end");
        ((LuaFunction)Run("return function(a, b, c) PageNames = { [a] = 'page0', [b] = 'page1', [c] = 'page2' } end")[0])
            .Call(content.GetChild(0).gameObject, content.GetChild(1).gameObject, content.GetChild(2).gameObject);
        return sr;
    }

    static void Drag(GameObject go, float dx)
    {
        var e = new PointerEventData(null) { delta = new Vector2(dx, 0) };
        Send<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
        Send<IDragHandler>(go, h => h.OnDrag(e));
        Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
        GameFixture.Frames(20);
    }

    static string Paged() => string.Join("|", ((LuaTable)Run("return Paged")[0]).ToArray());

    [Fact]
    public void PagingSnapsToTheNextPageAfterALongDragOnlyAndJumpsOnReset()
    {
        ScrollRect sr = Pages("Pager", out RectTransform content);
        try
        {
            UICenterOnChild pager = sr.gameObject.AddComponent<UICenterOnChild>();
            pager.SetFuncCallback(Lua.GetFunction("OnPage"));
            Drag(sr.gameObject, -300);
            Assert.Equal(-510, content.anchoredPosition.x, 3);
            Drag(sr.gameObject, -40);
            Assert.Equal(-510, content.anchoredPosition.x, 3);
            pager.Reset(7);
            Assert.Equal(-1020, content.anchoredPosition.x, 3);
            Assert.Equal(new[] { false, true, true }, content.Cast<Transform>().Select(t => t.gameObject.activeSelf));
            Assert.Equal("1|1|2", Paged());
        }
        finally
        {
            Object.DestroyImmediate(sr.gameObject);
        }
    }

    [Fact]
    public void PagingV2CentresTheChosenChildByDragOrPageCalls()
    {
        ScrollRect sr = Pages("PagerV2", out RectTransform content);
        try
        {
            UICenterOnChildV2 pager = sr.gameObject.AddComponent<UICenterOnChildV2>();
            pager.SetFuncCallback(Lua.GetFunction("OnPage"));
            pager.ShowPageInstant(2);
            Assert.Equal(-1020, content.anchoredPosition.x, 3);
            pager.MoveToPrePage();
            GameFixture.Frames(20);
            Assert.Equal(-510, content.anchoredPosition.x, 3);
            Drag(sr.gameObject, 40);
            Assert.Equal(-510, content.anchoredPosition.x, 3);
            Drag(sr.gameObject, 300);
            Assert.Equal(0, content.anchoredPosition.x, 3);
            pager.MoveToPrePage();
            Assert.Equal("2|1|1|0|0", Paged());
        }
        finally
        {
            Object.DestroyImmediate(sr.gameObject);
        }
    }

    [Fact]
    public void PageCallbacksReportChildrenEnteringAndLeavingTheViewport()
    {
        ScrollRect sr = Pages("PageViews", out RectTransform content);
        try
        {
            sr.gameObject.AddComponent<UIPageEnterExitCallback>().Init(Lua.GetFunction("OnPage"));
            GameFixture.Frames(1);
            content.anchoredPosition = new Vector2(-300, 0);
            GameFixture.Frames(1);
            content.anchoredPosition = new Vector2(-600, 0);
            GameFixture.Frames(1);
            Assert.Equal("true page0|true page1|false page0|true page2", Paged());
        }
        finally
        {
            Object.DestroyImmediate(sr.gameObject);
        }
    }
}
