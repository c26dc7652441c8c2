/*
 * Checks how LuaBehaviour connects UI controls to Lua functions, and how UIModelDrag and
 * ScrollViewListener report pointer input. Controls are created as children of a panel and the Lua
 * side registers callbacks that record through UiRec. Events are raised directly on the
 * components, and Got returns the records joined by "|". The static hooks on LuaBehaviour fire
 * after the control's own callback, so the test that sets them clears them in finally to keep them
 * from reaching later tests.
 */
using RalraTo;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;
using static UiTest;

[Collection("Game")]
public class LuaUiEventTests
{
    static ScrollRect Scroll(GameObject parent)
    {
        // A 200 by 200 view over 600-high content scrolls vertically only, leaving 400 of travel.
        RectTransform view = Rect("scroll", parent.transform, 200, 200);
        ScrollRect sr = view.gameObject.AddComponent<ScrollRect>();
        sr.content = Rect("content", view, 200, 600, 1, 1);
        sr.horizontal = false;
        return sr;
    }

    static PointerEventData Delta(float x, float y) => new PointerEventData(null) { delta = new Vector2(x, y) };

    [Fact]
    public void ControlEventsCallTheLuaFunctionsAndTheGlobalHooksUntilCleared()
    {
        var panel = new GameObject("UiEventPanel");
        using (Owned(panel))
        {
            LuaBehaviour b = panel.AddComponent<LuaBehaviour>();
            Button btn = Child<Button>(panel, "btn"), sub = Child<Button>(panel, "sub");
            Toggle toggle = Child<Toggle>(panel, "toggle");
            GameObject drag = Child<Transform>(panel, "drag").gameObject, press = Child<Transform>(panel, "press").gameObject;
            ScrollRect scroll = Scroll(panel), scroll2 = Scroll(panel);
            InputField input = Child<InputField>(panel, "input");
            Got();
            try
            {
                Fn(@"function(b, btn, sub, toggle, drag, press, scroll, scroll2, input)
                    local f = function(go) UiRec(go == btn and 'btn') end
                    b:AddClick(btn, f) b:AddClick(btn, f)
                    b:AddSubClick(sub, function(go) UiRec(go == sub and 'sub') end)
                    b:AddValueChangeCallBack(toggle, function(go, on) UiRec(go == toggle and 'toggle', on) end)
                    b:AddDragListener(drag, function(go, d) UiRec(go == drag and 'drag', d.x, d.y) end)
                    b:AddButtonPressed(press, function(down, go) UiRec(go == press and 'press', down) end)
                    b:SetScrollValueChangeEvent(scroll, function(p) UiRec('scroll', p.y) end)
                    b:SetScrollValueChangeEvent(scroll2, function(p) UiRec('scroll2', p.y) end)
                    b:SetInputTextChangeEvent(input, function(t) UiRec('input', t) end)
                    RalraTo.LuaBehaviour.clickTriggerCallBack = function(go) UiRec('hook') end
                    RalraTo.LuaBehaviour.toggleValueChangeCallBack = function(go, on) UiRec('toggle hook', on) end
                    RalraTo.LuaBehaviour.dragTriggerCallBack = function(go, d) UiRec('drag hook', d.y) end
                end").Call(b, btn.gameObject, sub.gameObject, toggle.gameObject, drag, press, scroll.gameObject, scroll2.gameObject, input.gameObject);
                // OnPointerClick with a null event is enough to raise the click here.
                btn.OnPointerClick(null);
                sub.onClick.Invoke();
                toggle.OnPointerClick(null);
                Send<IDragHandler>(drag, h => h.OnDrag(Delta(3, 4)));
                Send<IPointerDownHandler>(press, h => h.OnPointerDown(null));
                // Pointer down reports true and pointer up reports false.
                Send<IPointerUpHandler>(press, h => h.OnPointerUp(null));
                scroll.verticalNormalizedPosition = 0;
                input.text = "hello";
                // One scroll function a behaviour: the first ScrollRect now calls the second function.
                Assert.Equal("btn|hook|btn|hook|sub|hook|toggle true|toggle hook true|drag 3 4|drag hook 4|press true|press false|scroll2 0|input hello", Got());

                // After ClearClick and ClearSubClick, clicks on both buttons and a press report
                // nothing, and the global click hook stays quiet too.
                Fn("function(b, sub) b:ClearClick() b:ClearSubClick(sub) end").Call(b, sub.gameObject);
                btn.onClick.Invoke();
                sub.onClick.Invoke();
                Send<IPointerDownHandler>(press, h => h.OnPointerDown(null));
                Assert.Equal("", Got());
            }
            finally
            {
                LuaBehaviour.clickTriggerCallBack = LuaBehaviour.toggleValueChangeCallBack = LuaBehaviour.dragTriggerCallBack = null;
            }
        }
    }

    [Fact]
    public void OnceTheLuaSideStartsABehaviourCallsTheLuaTableNamedAfterItsObject()
    {
        // Waits up to 100 frames for LuaBehaviour to finish starting before the behaviour is
        // created.
        for (int i = 0; i < 100 && !LuaBehaviour.initialize; i++) GameFixture.Frames(1);
        Got();
        // The table's name matches the GameObject's name, which is how the behaviour's calls land
        // in it.
        Run("LuaBhvPanel = { Awake = function(go) UiRec('awake', go ~= nil) end, OnClick = function(go) UiRec('click') end }");
        var panel = new GameObject("LuaBhvPanel");
        using (Owned(panel))
        {
            panel.AddComponent<LuaBehaviour>();
            // SendMessage reaches the table's OnClick through the behaviour.
            panel.SendMessage("OnClick");
            Assert.Equal("awake true|click", Got());
        }
        // Removes the global table.
        Run("LuaBhvPanel = nil");
    }

    [Fact]
    public void AModelDragTurnsItsTargetAndAScrollListenerTellsDragsFromOtherMoves()
    {
        var panel = new GameObject("UiEventPanel3");
        using (Owned(panel))
        {
            UIModelDrag area = Child<UIModelDrag>(panel, "area");
            area.mTransTarget = Child<Transform>(panel, "model");
            // A frame passes so the drag area starts before it is dragged.
            GameFixture.Frames(1);
            Send<IDragHandler>(area.gameObject, h => h.OnDrag(Delta(-12, 0)));
            // The turn scales with the pixels dragged, 25 and the frame time, and a drag to the
            // left turns y positive. For example, a 12 px drag at a deltaTime of 0.02 turns the
            // target 6 degrees.
            Assert.Equal(12 * 25 * Time.deltaTime, area.mTransTarget.localEulerAngles.y, 3);

            ScrollRect scroll = Scroll(panel);
            Got();
            // Each position change reports whether a drag is running, along with the new vertical
            // position.
            scroll.gameObject.AddComponent<ScrollViewListener>().Init(Fn("function(dragging, p) UiRec(dragging, p.y) end"));
            Send<IBeginDragHandler>(scroll.gameObject, h => h.OnBeginDrag(null));
            Send<IDragHandler>(scroll.gameObject, h => h.OnDrag(Delta(0, 50)));
            Send<IDragHandler>(scroll.gameObject, h => h.OnDrag(Delta(0, 50)));
            Send<IEndDragHandler>(scroll.gameObject, h => h.OnEndDrag(null));
            scroll.verticalNormalizedPosition = 1;
            // Each 50 px step is 50/400 = 0.125 of the travel, giving 0.875 and then 0.75. Only
            // the second step reports dragging, and setting the position from code afterwards
            // reports false.
            Assert.Equal("false 0.875|true 0.75|false 1", Got());
        }
    }
}
