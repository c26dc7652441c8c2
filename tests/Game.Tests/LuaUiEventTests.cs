using RalraTo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UiTest;

[Collection("Game")]
public class LuaUiEventTests
{
    const string Record = "UiEv = { got = {} } function UiEv.add(...) local s = '' for _, v in ipairs({...}) do s = s .. tostring(v) .. ' ' end UiEv.got[#UiEv.got + 1] = s end\n";

    static string Got() => string.Join("|", System.Array.ConvertAll(((LuaInterface.LuaTable)Run("return UiEv.got")[0]).ToArray(), o => ((string)o).Trim()));

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    [Fact]
    public void ClicksFromLuaCallEachAddedFunctionUntilCleared()
    {
        var panel = new GameObject("UiEventPanel");
        try
        {
            LuaBehaviour b = panel.AddComponent<LuaBehaviour>();
            Button btn = Child(panel, "btn").AddComponent<Button>(), sub = Child(panel, "sub").AddComponent<Button>();
            Run(Record + @"function UiEv.Bind(b, btn, sub)
                local f = function(go) UiEv.add(go == btn and 'btn') end
                b:AddClick(btn, f) b:AddClick(btn, f)
                b:AddSubClick(sub, function(go) UiEv.add(go == sub and 'sub') end)
                RalraTo.LuaBehaviour.clickTriggerCallBack = function(go) UiEv.add('hook') end
            end");
            Lua.GetFunction("UiEv.Bind").Call(b, btn.gameObject, sub.gameObject);
            btn.OnPointerClick(new PointerEventData(null));
            sub.onClick.Invoke();
            Assert.Equal("btn|hook|btn|hook|sub|hook", Got());

            Lua.GetFunction("UiEv.Bind").Call(b, btn.gameObject, sub.gameObject);
            ((LuaInterface.LuaFunction)Run("UiEv.got = {} return function(b, sub) b:ClearClick() b:ClearSubClick(sub) end")[0]).Call(b, sub.gameObject);
            btn.onClick.Invoke();
            sub.onClick.Invoke();
            Assert.Equal("", Got());
        }
        finally
        {
            LuaBehaviour.clickTriggerCallBack = null;
            Object.DestroyImmediate(panel);
        }
    }
    static ScrollRect Scroll(GameObject parent)
    {
        RectTransform view = Rect("scroll", parent.transform, 200, 200);
        ScrollRect sr = view.gameObject.AddComponent<ScrollRect>();
        sr.content = Rect("content", view, 200, 600, 1, 1);
        sr.horizontal = false;
        return sr;
    }

    static void Drag(GameObject go, float dy)
    {
        var e = new PointerEventData(null) { delta = new Vector2(0, dy) };
        Send<IBeginDragHandler>(go, h => h.OnBeginDrag(e));
        Send<IDragHandler>(go, h => h.OnDrag(e));
        Send<IDragHandler>(go, h => h.OnDrag(e));
        Send<IEndDragHandler>(go, h => h.OnEndDrag(e));
    }

    [Fact]
    public void TogglesDragsPressesScrollsAndInputReachLuaWithTheGlobalHooks()
    {
        var panel = new GameObject("UiEventPanel2");
        try
        {
            LuaBehaviour b = panel.AddComponent<LuaBehaviour>();
            Toggle toggle = Child(panel, "toggle").AddComponent<Toggle>();
            GameObject drag = Child(panel, "drag"), press = Child(panel, "press");
            ScrollRect scroll = Scroll(panel), scroll2 = Scroll(panel);
            InputField input = Child(panel, "input").AddComponent<InputField>();
            Run(Record + @"function UiEv.Bind(b, toggle, drag, press, scroll, scroll2, input)
                b:AddValueChangeCallBack(toggle, function(go, on) UiEv.add(go == toggle and 'toggle', on) end)
                b:AddDragListener(drag, function(go, d) UiEv.add(go == drag and 'drag', d.x, d.y) end)
                b:AddButtonPressed(press, function(down, go) UiEv.add(go == press and 'press', down) end)
                b:SetScrollValueChangeEvent(scroll, function(p) UiEv.add('scroll', p.y) end)
                b:SetScrollValueChangeEvent(scroll2, function(p) UiEv.add('scroll2', p.y) end)
                b:SetInputTextChangeEvent(input, function(t) UiEv.add('input', t) end)
                RalraTo.LuaBehaviour.toggleValueChangeCallBack = function(go, on) UiEv.add('toggle hook', on) end
                RalraTo.LuaBehaviour.dragTriggerCallBack = function(go, d) UiEv.add('drag hook', d.y) end
            end");
            Lua.GetFunction("UiEv.Bind").Call(b, toggle.gameObject, drag, press, scroll.gameObject, scroll2.gameObject, input.gameObject);
            toggle.OnPointerClick(new PointerEventData(null));
            Send<IDragHandler>(drag, h => h.OnDrag(new PointerEventData(null) { delta = new Vector2(3, 4) }));
            Send<IPointerDownHandler>(press, h => h.OnPointerDown(new PointerEventData(null)));
            Send<IPointerUpHandler>(press, h => h.OnPointerUp(new PointerEventData(null)));
            scroll.verticalNormalizedPosition = 0;
            input.text = "hello";
            // One scroll function a behaviour: the first ScrollRect now calls the second function.
            Assert.Equal("toggle true|toggle hook true|drag 3 4|drag hook 4|press true|press false|scroll2 0|input hello", Got());
        }
        finally
        {
            LuaBehaviour.toggleValueChangeCallBack = null;
            LuaBehaviour.dragTriggerCallBack = null;
            Object.DestroyImmediate(panel);
        }
    }

    [Fact]
    public void AModelDragTurnsItsTargetAndAScrollListenerTellsDragsFromOtherMoves()
    {
        var panel = new GameObject("UiEventPanel3");
        try
        {
            UIModelDrag area = Child(panel, "area").AddComponent<UIModelDrag>();
            area.mTransTarget = Child(panel, "model").transform;
            GameFixture.Frames(1);
            Send<IDragHandler>(area.gameObject, h => h.OnDrag(new PointerEventData(null) { delta = new Vector2(-12, 0) }));
            Assert.Equal(12 * 25 * Time.deltaTime, area.mTransTarget.localEulerAngles.y, 3);

            ScrollRect scroll = Scroll(panel);
            Run(Record + "function UiEv.Scrolled(dragging, p) UiEv.add(dragging, p.y) end");
            scroll.gameObject.AddComponent<ScrollViewListener>().Init(Lua.GetFunction("UiEv.Scrolled"));
            Drag(scroll.gameObject, 50);
            scroll.verticalNormalizedPosition = 1;
            Assert.Equal("false 0.875|true 0.75|false 1", Got());
        }
        finally
        {
            Object.DestroyImmediate(panel);
        }
    }
}
