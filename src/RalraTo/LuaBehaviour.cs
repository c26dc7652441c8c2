/*
 * Binds Unity UI controls to Lua functions on behalf of a named Lua table. The Add methods attach
 * listeners that call the given LuaFunction and then an optional static hook shared by every
 * instance. Button and press functions are recorded in dicButtons and sub-button functions in
 * dicSubBtnEvent, so the Clear methods can dispose them later. Scroll and input bindings keep one
 * function each, released when replaced or in OnDestroy, which also runs both Clear methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using UnityEngine.UI;
using RalraTo.Manager;
using RalraTo.Bundle;

namespace RalraTo
{
    /// <summary>
    /// Forwards lifecycle and UI events to the Lua table named after this GameObject. Nothing
    /// reaches Lua until the static initialize flag is set, which LuaManager does when the Lua
    /// side starts.
    /// </summary>
    public class LuaBehaviour : View
    {
        /// <summary>
        /// Static, so one flag gates Lua calls for every instance; while false, CallMethod returns
        /// null and Start skips publishing fields.
        /// </summary>
        internal static bool initialize = false;
        private LuaFunction luafuncOnScrollValueChange;
        private LuaFunction luaInputTextChange;
        public delegate void funcCall(GameObject go);
        public delegate void valueChangeCallBack(GameObject go, bool bl);
        public delegate void dragCallBack(GameObject go, Vector2 dir);
        public static funcCall editorListener;
        public static valueChangeCallBack editorValueChangeListener;
        public static dragCallBack editorDragListener;

        /// <summary>
        /// These hooks run after each control's own function for clicks, drags and toggles; being
        /// static, one assignment affects every LuaBehaviour.
        /// </summary>
        public static LuaFunction clickTriggerCallBack = null;
        public static LuaFunction dragTriggerCallBack = null;
        public static LuaFunction toggleValueChangeCallBack = null;
        protected void Awake()
        {
            // Passes the GameObject so the Lua Awake receives it; dropped while initialize is
            // false.
            CallMethod("Awake", gameObject);
        }
        protected void Start()
        {
            if (LuaManager != null && initialize)
            {
                LuaState luaState = LuaManager.lua;
                // Writes into the Lua table named after this object, e.g. a panel named LoginPanel
                // gets LoginPanel.transform and LoginPanel.gameObject.
                luaState[name + ".transform"] = transform;
                luaState[name + ".gameObject"] = gameObject;
            }
        }

        /// <summary>
        /// Both this and OnClickEvent reach the Lua OnClick; this one passes no argument, the other
        /// passes the clicked object.
        /// </summary>
        protected void OnClick()
        {
            CallMethod("OnClick");
        }
        protected void OnClickEvent(GameObject go)
        {
            CallMethod("OnClick", go);
        }
        protected void OnScrollValueChange(Vector2 detail)
        {
            // Does nothing until SetScrollValueChangeEvent stores a function.
            if (luafuncOnScrollValueChange != null)
            {
                luafuncOnScrollValueChange.Call(detail);
            }
        }

        protected void OnInputTextChanged(string aftertext)
        {
            if (luaInputTextChange != null)
            {
                luaInputTextChange.Call(aftertext);
            }
        }

        /// <summary>
        /// One scroll function per behaviour: every listener on the ScrollRect is removed and the
        /// shared field is disposed and replaced, so binding a second ScrollRect redirects the first one's
        /// events to the new function.
        /// </summary>
        public void SetScrollValueChangeEvent(UnityEngine.GameObject scrollObj, LuaFunction luafunc)
        {
            if (scrollObj == null)
            {
                return;
            }
            ScrollRect scrollV = scrollObj.GetComponent<ScrollRect>();
            if (scrollV != null)
            {
                scrollV.onValueChanged.RemoveAllListeners();
                if (luafuncOnScrollValueChange != null)
                {
                    luafuncOnScrollValueChange.Dispose();
                }
                luafuncOnScrollValueChange = luafunc;
                scrollV.onValueChanged.AddListener(OnScrollValueChange);
            }
        }
        /// <summary>
        /// Same single-slot rule as scrolling: all InputField listeners go, and the stored function
        /// is disposed and replaced.
        /// </summary>
        public void SetInputTextChangeEvent(UnityEngine.GameObject inputObj, LuaFunction luafunc)
        {
            if (inputObj == null)
            {
                return;
            }
            InputField inputText = inputObj.GetComponent<InputField>();
            if (inputText != null)
            {
                inputText.onValueChanged.RemoveAllListeners();
                if (luaInputTextChange != null)
                {
                    luaInputTextChange.Dispose();
                }
                luaInputTextChange = luafunc;
                inputText.onValueChanged.AddListener(OnInputTextChanged);
            }
        }

        /// <summary>
        /// Keeps every function bound through AddClick and AddButtonPressed per object, so
        /// ClearClick can dispose them later.
        /// </summary>
        private Dictionary<GameObject, List<LuaFunction>> dicButtons = new Dictionary<GameObject, List<LuaFunction>>();
        public void AddClick(GameObject go, LuaFunction luafunc)
        {
            if (go == null)
            {
                return;
            }
            if (!dicButtons.ContainsKey(go))
            {
                dicButtons.Add(go, new List<LuaFunction>());
            }
            dicButtons[go].Add(luafunc);
            // Each call adds another listener; binding twice to one button makes both functions
            // run on every click, in the order added.
            go.GetComponent<Button>().onClick.AddListener(() =>
            {
                luafunc.Call(go);
                if (clickTriggerCallBack != null)
                {
                    clickTriggerCallBack.Call(go);
                }
            });
        }

        public void AddDragListener(GameObject go, LuaFunction luafunc)
        {
            // Reuses the object's listener component, adding one only if none exists.
            GUI_EventTriggrListener lister_ = GUI_EventTriggrListener.GetEventTriggerListener(go);
            if (null == lister_)
            {
                lister_ = go.AddComponent<GUI_EventTriggrListener>();
            }
            // Assignment replaces any earlier drag handler, so only the last bound function runs;
            // drag functions are not stored in dicButtons.
            lister_.OnDragDelegate = delegate(GameObject gb, Vector2 delta)
            {
                luafunc.Call(gb, delta);
                if (dragTriggerCallBack != null)
                {
                    dragTriggerCallBack.Call(gb, delta);
                }
            };
        }
        public void AddValueChangeCallBack(GameObject go, LuaFunction luafunc)
        {
            if (go == null)
            {
                return;
            }
            // Toggle functions are not recorded, so neither Clear method disposes them or removes
            // these listeners.
            go.GetComponent<Toggle>().onValueChanged.AddListener(delegate(bool bl)
            {
                luafunc.Call(go, bl);
                if (toggleValueChangeCallBack != null)
                {
                    toggleValueChangeCallBack.Call(go, bl);
                }
            });
        }
        public void AddButtonPressed(GameObject obj, LuaFunction luafunc)
        {
            if (obj == null)
            {
                return;
            }
            if (!dicButtons.ContainsKey(obj))
            {
                dicButtons.Add(obj, new List<LuaFunction>());
            }
            dicButtons[obj].Add(luafunc);
            // One function gets both edges: true on pointer down, false on pointer up; assigning
            // the delegates replaces handlers set by an earlier call.
            GUI_EventTriggrListener.GetEventTriggerListener(obj).OnPointDownDelegate = delegate(GameObject senderObj)
            {
                luafunc.Call(true, senderObj);
            };
            GUI_EventTriggrListener.GetEventTriggerListener(obj).OnPointUpDelegate = delegate(GameObject senderObj)
            {
                luafunc.Call(false, senderObj);
            };
        }

        private Dictionary<GameObject, List<LuaFunction>> dicSubBtnEvent = new Dictionary<GameObject, List<LuaFunction>>();

        //子元素的点击事件
        public void AddSubClick(GameObject go, LuaFunction luafunc)
        {
            // Null objects and objects without a Button are ignored without error.
            if (null == go)
                return;
            Button btn = go.GetComponent<Button>();
            if (null == btn)
                return;

            if (!dicSubBtnEvent.ContainsKey(go))
            {
                dicSubBtnEvent.Add(go, new List<LuaFunction>());
            }
            dicSubBtnEvent[go].Add(luafunc);
            btn.onClick.AddListener(() =>
            {
                luafunc.Call(go);
                if (clickTriggerCallBack != null)
                {
                    clickTriggerCallBack.Call(go);
                }
            });
        }

        /// <summary>
        /// 置空绑定的方法
        /// </summary>
        /// <param name="go"></param>
        public void ClearSubClick(GameObject go)
        {
            if (null == go) return;

            Button btn = go.GetComponent<Button>();
            if (null == btn) return;
            // Only objects bound through AddSubClick are cleared; others return without change.
            if (dicSubBtnEvent.ContainsKey(go))
            {
                List<LuaFunction> listBtn = dicSubBtnEvent[go];
                int iCount = listBtn.Count;
                for (int i = 0; i < iCount; i++)
                {
                    // The stored references are only dropped here; this method does not call
                    // Dispose on them.
                    if (null != listBtn[i])
                        listBtn[i] = null;
                }
                // RemoveAllListeners also removes listeners added by AddClick or any other code on
                // this button.
                btn.onClick.RemoveAllListeners();
                listBtn.Clear();
                dicSubBtnEvent.Remove(go);
            }
        }
        /// <summary>
        /// 清空子元素点击事件数据
        /// </summary>
        public void ClearAllSubClick()
        {
            // Keys stay in the dictionary and only the lists are emptied, because removing during
            // foreach would throw. Destroyed objects fail Unity's bool check: their functions are
            // disposed, their listeners are gone with them.
            foreach (GameObject btnobj in dicSubBtnEvent.Keys)
            {
                Button btn = btnobj ? btnobj.GetComponent<Button>() : null;
                List<LuaFunction> listBtn = dicSubBtnEvent[btnobj];
                for (int i = 0; i < listBtn.Count; i++)
                {
                    if (null != listBtn[i])
                    {
                        listBtn[i].Dispose();
                        listBtn[i] = null;
                    }

                }
                if (btn)
                    btn.onClick.RemoveAllListeners();
                listBtn.Clear();
            }
        }
        /// <summary>
        /// 置空
        /// </summary>
        public void ClearClick()
        {
            int count = 0;
            // Same pattern as ClearAllSubClick: lists emptied, keys kept, destroyed buttons'
            // functions disposed too.
            foreach (GameObject btn in dicButtons.Keys)
            {
                List<LuaFunction> listBtn = dicButtons[btn];
                count = listBtn.Count;
                for (int i = 0; i < count; i++)
                {
                    listBtn[i].Dispose();
                    listBtn[i] = null;
                }
                if(btn)
                {
                    Button but = btn.GetComponent<Button>();
                    if(null != but)
                        but.onClick.RemoveAllListeners();
                    GUI_EventTriggrListener lister_ = btn.GetComponent<GUI_EventTriggrListener>();
                    if(null != lister_)
                        lister_.OnPointDownDelegate = lister_.OnPointUpDelegate = null;
                }
                    
                listBtn.Clear();
            }

        }


        protected object[] CallMethod(string func, params object[] args)
        {
            // Calls made before LuaManager sets the flag are dropped and return null; nothing is
            // queued for later.
            if (!initialize) return null;
            return Util.CallMethod(name, func, args);
        }

        protected void OnDestroy()
        {
            // Stored functions are released first, then both click dictionaries are cleared, and
            // LuaManager is set to null last.
            if (luafuncOnScrollValueChange != null) luafuncOnScrollValueChange.Dispose();
            luafuncOnScrollValueChange = null;
            if (luaInputTextChange != null) luaInputTextChange.Dispose();
            luaInputTextChange = null;
            ClearClick();
            ClearAllSubClick();
            LuaManager = null;
        }

        System.Collections.IEnumerator DelayClearMemory()
        {
            // Waits one second before asking Util to free Lua memory; as an iterator it runs only
            // when started as a coroutine.
            yield return new WaitForSeconds(1);
            Util.ClearLuaMemory();
        }
    }
}
