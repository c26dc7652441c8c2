/*
 * Bridges Lua scripts to iTween tweens. Each static entry point turns a Lua argument table into an
 * iTween Hashtable, mostly through analysisArgs (ValueTo parses its own keys). It then finds or
 * adds a TweenAction on a host object, stores the Lua callbacks there, and points iTween's start
 * and completion hooks at that host's private handler methods by name. Start and completion
 * callbacks live in two dictionaries keyed by the tweened object, so one host can serve several
 * targets, while ValueTo keeps its three callbacks in fields, one set per host. Each object-keyed
 * handler removes, calls and disposes its Lua function, so a stored callback fires at most once.
 */
using RalraTo;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// 缓动插件接口封装
/// </summary>
public class TweenAction : MonoBehaviour
{
    /// <summary>
    /// Completion callbacks keyed by the tweened object. A later tween on the same target replaces
    /// the entry, and the handler that fires consumes whatever function is stored at that moment.
    /// </summary>
    [NoToLua]
    private Dictionary<GameObject, LuaFunction> m_dicCallback = new Dictionary<GameObject, LuaFunction>();
    /// <summary>
    /// Start callbacks, filled from "_callback_start" and kept the same way as m_dicCallback.
    /// </summary>
    [NoToLua]
    private Dictionary<GameObject, LuaFunction> m_dicStartCallback = new Dictionary<GameObject, LuaFunction>();

    /// <summary>
    /// 颜色渐变
    /// </summary>
    public static void ColorTo(LuaTable args, Transform targetTrans, GameObject hangObj)
    {
        // A null target only logs a warning: nothing is registered and no tween starts.
        if (targetTrans == null)
        {
            Util.LogWarning("targetObj is null");
            return;
        }

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        // The returned value is the "_callback" completion function, and the ref argument receives
        // "_callback_start".
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        // hangObj hosts the TweenAction that holds the callbacks, and reusing an existing one lets
        // several targets share its dictionaries.
        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }
        // Callbacks are stored before the tween is created, so the named handlers find them when
        // iTween invokes them.
        action.initData(targetTrans.gameObject, luaFunction, startFunction);
        // iTween resolves these handler names as strings on the given target object, so renaming a
        // handler method cuts its callback. The params entries pass the tweened object, which is
        // the key the handlers use to find the stored function. Hashtable.Add throws on a repeated
        // key, but analysisArgs never writes these six keys.
        table.Add("oncomplete", "onColorToOver");
        table.Add("oncompletetarget", hangObj);
        table.Add("oncompleteparams", targetTrans.gameObject);
        table.Add("onstart", "onStartColorTo");
        table.Add("onstarttarget", hangObj);
        table.Add("onstartparams", targetTrans.gameObject);

		//添加前清空targetObj的变形动画，否则动画不均匀
		var iTweens =targetTrans.gameObject.GetComponentsInChildren<iTween>(true);
		// The array is taken before iTween.ColorTo adds its own component, so only tweens already
		// on the target or its children, inactive ones included, are removed and the new one is
		// kept.
		for (int i = 0; i < iTweens.Length; i++)
		{
			GameObject.Destroy(iTweens[i]);
		}
        
        iTween.ColorTo(targetTrans.gameObject, table);
    }
    /// <summary>
    /// 左右移动
    /// </summary>
    public static void MoveTo(LuaTable args, Transform targetTrans, GameObject hangObj)
    {
        if (targetTrans == null)
        {
            Util.LogWarning("targetObj is null");
            return;
        }

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }
        action.initData(targetTrans.gameObject, luaFunction, startFunction);
        // Start goes to onStartMoveto, with a lowercase t, which must match the method name
        // exactly.
        table.Add("oncomplete", "onMoveToOver");
        table.Add("oncompletetarget", hangObj);
        table.Add("oncompleteparams", targetTrans.gameObject);
        table.Add("onstart", "onStartMoveto");
        table.Add("onstarttarget", hangObj);
        table.Add("onstartparams", targetTrans.gameObject);
        // Unlike ColorTo, tweens already on the target are left in place, so a move can run
        // alongside them.
        iTween.MoveTo(targetTrans.gameObject, table);
    }
    /// <summary>
    /// 颜色变化
    /// </summary>
    public static void ColorFrom(LuaTable args, GameObject targetObj)
    {
			// Unity's overloaded bool test also treats a destroyed object as null.
			if (!targetObj)
			{
				Util.LogWarning("targetObj is null");
				return;
			}

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        // Here the target itself hosts the TweenAction, so every hook and parameter points at
        // targetObj.
        TweenAction action = targetObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = targetObj.AddComponent<TweenAction>();
        }

        action.initData(targetObj, luaFunction, startFunction);
        table.Add("oncomplete", "onColorFromOver");
        table.Add("oncompletetarget", targetObj);
        table.Add("oncompleteparams", targetObj);
        table.Add("onstart", "onStartColorFrom");
        table.Add("onstarttarget", targetObj);
        table.Add("onstartparams", targetObj);
        iTween.ColorFrom(targetObj, table);
    }
    /// <summary>
    /// 角度叠加
    /// </summary>
    public static void RotateAdd(LuaTable args, Transform targetTrans, GameObject hangObj)
    {
        if (targetTrans == null)
        {
            Util.LogWarning("targetObj is null");
            return;
        }

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }

        action.initData(targetTrans.gameObject, luaFunction, startFunction);
        // Shares onRotateToOver with RotateTo, because that handler only looks up the stored
        // function by target.
        table.Add("oncomplete", "onRotateToOver");
        table.Add("oncompletetarget", hangObj);
        table.Add("oncompleteparams", targetTrans.gameObject);
        table.Add("onstart", "onStartRotateAdd");
        table.Add("onstarttarget", hangObj);
        table.Add("onstartparams", targetTrans.gameObject);
        iTween.RotateAdd(targetTrans.gameObject, table);
    }
    /// <summary>
    /// 角度变化
    /// </summary>
    public static void RotateTo(LuaTable args, Transform targetTrans, GameObject hangObj)
    {
        if (targetTrans == null)
        {
            Util.LogWarning("targetObj is null");
            return;
        }

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }
        action.initData(targetTrans.gameObject, luaFunction, startFunction);
        table.Add("oncomplete", "onRotateToOver");
        table.Add("oncompletetarget", hangObj);
        table.Add("oncompleteparams", targetTrans.gameObject);
        table.Add("onstart", "onStartRotateto");
        table.Add("onstarttarget", hangObj);
        table.Add("onstartparams", targetTrans.gameObject);
        iTween.RotateTo(targetTrans.gameObject, table);
    }
    /// <summary>
    /// 缩放系数变化
    /// </summary>
    public static void ScaleFrom(LuaTable args, Transform targetTrans, GameObject hangObj)
    {
        if (targetTrans == null)
        {
            Util.LogWarning("targetObj is null");
            return;
        }

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }
        action.initData(targetTrans.gameObject, luaFunction, startFunction);
        table.Add("oncomplete", "onScaleFromOver");
        table.Add("oncompletetarget", hangObj);
        table.Add("oncompleteparams", targetTrans.gameObject);
        table.Add("onstart", "onStartScaleFrom");
        table.Add("onstarttarget", hangObj);
        table.Add("onstartparams", targetTrans.gameObject);
        iTween.ScaleFrom(targetTrans.gameObject, table);
    }
    /// <summary>
    /// 缩放系数变化
    /// </summary>
    public static void ScaleTo(LuaTable args, Transform targetTrans, GameObject hangObj)
    {
        if (targetTrans == null)
        {
            Util.LogWarning("targetObj is null");
            return;
        }

        Hashtable table = new Hashtable();
        LuaFunction startFunction = null;
        LuaFunction luaFunction = analysisArgs(args, ref table, ref startFunction);
        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }

        action.initData(targetTrans.gameObject, luaFunction, startFunction);
        // ScaleTo reuses the ScaleFrom handler names, and they read the same dictionaries that any
        // handler would.
        table.Add("oncomplete", "onScaleFromOver");
        table.Add("oncompletetarget", hangObj);
        table.Add("oncompleteparams", targetTrans.gameObject);
        table.Add("onstart", "onStartScaleFrom");
        table.Add("onstarttarget", hangObj);
        table.Add("onstartparams", targetTrans.gameObject);
        iTween.ScaleTo(targetTrans.gameObject, table);
    }
    /// <summary>
    /// 值变化
    /// </summary>
    public static void ValueTo(LuaTable args, GameObject hangObj)
    {
        // ValueTo parses its own keys because its callbacks differ: a start, a per-frame update
        // taking the current float, and a completion, none tied to a target object.
        LuaFunction luaOnValueToStart = null;
        LuaFunction luaOnValueToUpdate = null;
        LuaFunction luaOnValueToComplete = null;

        Hashtable table = new Hashtable();
        // Only the listed keys are read and others are ignored. Numbers go through ToString and
        // then float.Parse, so a Lua 0.5 becomes "0.5" and then 0.5f.
        IDictionaryEnumerator enumerator = args.ToDictTable().GetEnumerator();
        while (enumerator.MoveNext())
        {
            string key = enumerator.Key.ToString();

            if (key.Equals("_from"))
            {
                table.Add("from", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_to"))
            {
                table.Add("to", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_speed"))
            {
                table.Add("speed", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_time"))
            {
                table.Add("time", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_easetype"))
            {
                table.Add("easetype", args[key].ToString());
            }
            else if (key.Equals("_onValueToStart"))
            {
                // The as cast leaves the variable null when the value is not a function, and the
                // matching handler then does nothing.
                luaOnValueToStart = args[key] as LuaFunction;
            }
            else if (key.Equals("_onValueToUpdate"))
            {
                luaOnValueToUpdate = args[key] as LuaFunction;
            }
            else if (key.Equals("_onValueToComplete"))
            {
                luaOnValueToComplete = args[key] as LuaFunction;
            }
        }

        TweenAction action = hangObj.GetComponent<TweenAction>();
        if (action == null)
        {
            action = hangObj.AddComponent<TweenAction>();
        }

        // This overwrites the host's three value callbacks, so a second ValueTo on the same
        // hangObj replaces the callbacks of the first.
        action.initValueToData(luaOnValueToStart, luaOnValueToUpdate, luaOnValueToComplete);
        table.Add("onstart", "onValueToStart");
        table.Add("onstarttarget", hangObj);
        table.Add("onupdate", "onValueToUpdate");
        table.Add("onupdatetarget", hangObj);
        table.Add("oncomplete", "onValueToComplete");
        table.Add("oncompletetarget", hangObj);
        // No params keys are set: the update handler receives iTween's current value, and the
        // start and completion handlers take no argument.
        iTween.ValueTo(hangObj, table);
    }
    /// <summary>
    /// 停止播放
    /// </summary>
    public static void StopAction(GameObject target)
    {
        // Callbacks stored in any TweenAction for this target stay registered after the stop.
        iTween.Stop(target);
    }

    [NoToLua]
    private static LuaFunction analysisArgs(LuaTable args, ref Hashtable tweenargs, ref LuaFunction onstart)
    {
        // Returns the "_callback" function and writes "_callback_start" to onstart. Every other
        // recognised key is added to tweenargs under iTween's name, and unknown keys are skipped.
        LuaFunction result = null;
        // Reset first, so a table without "_callback_start" yields null rather than the caller's
        // earlier value.
        onstart = null;
        IDictionaryEnumerator enumerator = args.ToDictTable().GetEnumerator();
        while (enumerator.MoveNext())
        {
            string key = enumerator.Key.ToString();

            if (key.Equals("_color"))
            {
                // A colour must be a four-entry array read as alpha, red, green, blue from Lua's
                // 1-based indices. For example, {1, 0.5, 0.2, 0} gives a=1, r=0.5, g=0.2, b=0. Any
                // other length adds no colour.
                LuaTable tb = args[key] as LuaTable;
                if (tb.Length == 4)
                {
                    Color color;
                    color.a = float.Parse(tb[1].ToString());
                    color.r = float.Parse(tb[2].ToString());
                    color.g = float.Parse(tb[3].ToString());
                    color.b = float.Parse(tb[4].ToString());
                    tweenargs.Add("color", color);
                }
                // This skips the else-if chain below, where no branch would match "_color" anyway.
                continue;
            }
            if (key.Equals("_a"))
            {
                // Single channels let a tween drive one colour component instead of a whole
                // colour.
                tweenargs.Add("a", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_r"))
            {
                tweenargs.Add("r", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_b"))
            {
                tweenargs.Add("b", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_g"))
            {
                tweenargs.Add("g", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_position"))
            {
                // Position and scale need exactly three entries, x, y and z. Other lengths are
                // dropped without a warning.
                LuaTable tb = args[key] as LuaTable;
                if (tb.Length == 3)
                {
                    Vector3 position = Vector3.zero;
                    position.x = float.Parse(tb[1].ToString());
                    position.y = float.Parse(tb[2].ToString());
                    position.z = float.Parse(tb[3].ToString());
                    tweenargs.Add("position", position);
                }
            }
            else if (key.Equals("_x"))
            {
                tweenargs.Add("x", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_y"))
            {
                tweenargs.Add("y", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_z"))
            {
                tweenargs.Add("z", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_scale"))
            {
                LuaTable tb = args[key] as LuaTable;
                if (tb.Length == 3)
                {
                    Vector3 scale = Vector3.zero;
                    scale.x = float.Parse(tb[1].ToString());
                    scale.y = float.Parse(tb[2].ToString());
                    scale.z = float.Parse(tb[3].ToString());
                    tweenargs.Add("scale", scale);
                }
            }
            else if (key.Equals("_easetype"))
            {
                tweenargs.Add("easetype", args[key].ToString());
            }
            else if (key.Equals("_islocal"))
            {
                // Lua booleans reach here as objects whose ToString gives "True" or "False", which
                // bool.Parse accepts.
                tweenargs.Add("islocal", bool.Parse(args[key].ToString()));
            }
            else if (key.Equals("_isugui"))
            {
                // The value is stored under "use_ugui", not "isugui".
                tweenargs.Add("use_ugui", bool.Parse(args[key].ToString()));
            }
            else if (key.Equals("_time"))
            {
                tweenargs.Add("time", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_callback"))
            {
                // Kept out of tweenargs because the caller registers it through initData and
                // points iTween at a named handler instead.
                result = args[key] as LuaFunction;
            }
            else if(key.Equals("_callback_start"))
            {
                onstart = args[key] as LuaFunction;
            }
            else if (key.Equals("_delay"))
            {
                tweenargs.Add("delay", float.Parse(args[key].ToString()));
            }
            else if (key.Equals("_looptype"))
            {
                // Loop and ease types are passed on as the given strings, for iTween to interpret.
                tweenargs.Add("looptype", args[key].ToString());
            }
            else if (key.Equals("_includechildren"))
            {
                tweenargs.Add("includechildren", bool.Parse(args[key].ToString()));
            }
            else if (key.Equals("_name"))
            {
                tweenargs.Add("name", args[key].ToString());
            }
        }
        return result;
    }

    private LuaFunction luaOnValueToStart;
    private LuaFunction luaOnValueToUpdate;
    private LuaFunction luaOnValueToComplete;

    [NoToLua]//lua中屏蔽
    public void initData(GameObject targetObj, LuaFunction luaFunction, LuaFunction startFunction)
    {
        // When neither function is given nothing changes, so an earlier registration for this
        // target survives.
        if(luaFunction == null && startFunction == null) {
            return;
        }
            
        // Add-or-replace: the newest function for a target wins.
        if(luaFunction != null) {
            if(!m_dicCallback.ContainsKey(targetObj)) {
                m_dicCallback.Add(targetObj, luaFunction);
            }
            else {
                m_dicCallback[targetObj] = luaFunction;
            }
        }
            
        // Start and completion are stored independently, so passing only one leaves the other's
        // entry as it was.
        if(startFunction != null) {
            if(!m_dicStartCallback.ContainsKey(targetObj)) {
                m_dicStartCallback.Add(targetObj, startFunction);
            }
            else {
                m_dicStartCallback[targetObj] = startFunction;
            }
        }
    }

    [NoToLua]//lua中屏蔽
    public void initValueToData(LuaFunction luaOnValueToStart, LuaFunction luaOnValueToUpdate, LuaFunction luaOnValueToComplete)
    {
        this.luaOnValueToStart = luaOnValueToStart;
        this.luaOnValueToUpdate = luaOnValueToUpdate;
        this.luaOnValueToComplete = luaOnValueToComplete;
    }

    [NoToLua]//lua中屏蔽
    public void ClearEventByGameObject(GameObject key)
    {
        // Drops only the completion callback, so a pending start callback for the same object
        // stays.
        if(m_dicCallback.ContainsKey(key)) {
            m_dicCallback.Remove(key);
        }
    }

    [NoToLua]//lua中屏蔽
    private void onColorFromOver(GameObject targetObj)
    {
        // Removal comes before Call, so the Lua function can start a new tween on the same target
        // and register a fresh callback that is not then removed. Dispose releases the Lua
        // reference, which makes the callback one-shot.
        if(m_dicCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicCallback[targetObj];
            m_dicCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    [NoToLua]//lua中屏蔽
    private void onColorToOver(GameObject targetObj)
    {
        // Same consume-call-dispose pattern as onColorFromOver.
        if(m_dicCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicCallback[targetObj];
            m_dicCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    [NoToLua]//lua中屏蔽
    private void onMoveToOver(GameObject targetObj)
    {
        if(m_dicCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicCallback[targetObj];
            m_dicCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    /// <summary>
    /// Serves both RotateTo and RotateAdd.
    /// </summary>
    private void onRotateToOver(GameObject targetObj)
    {
        if(m_dicCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicCallback[targetObj];
            m_dicCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    /// <summary>
    /// Serves both ScaleFrom and ScaleTo.
    /// </summary>
    private void onScaleFromOver(GameObject targetObj)
    {
        if(m_dicCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicCallback[targetObj];
            m_dicCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    private void onStartColorFrom(GameObject targetObj)
    {
        // Start handlers mirror the completion handlers but read m_dicStartCallback, removing the
        // entry before the call for the same reason.
        if(m_dicStartCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicStartCallback[targetObj];
            m_dicStartCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    private void onStartColorTo(GameObject targetObj)
    {
        if(m_dicStartCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicStartCallback[targetObj];
            m_dicStartCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    private void onStartMoveto(GameObject targetObj)
    {
        if(m_dicStartCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicStartCallback[targetObj];
            m_dicStartCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    private void onStartRotateAdd(GameObject targetObj)
    {
        if(m_dicStartCallback.ContainsKey(targetObj)) {
            LuaFunction fun = m_dicStartCallback[targetObj];
            m_dicStartCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    private void onStartRotateto(GameObject targetObj)
    {
        if (m_dicStartCallback.ContainsKey(targetObj))
        {
            LuaFunction fun = m_dicStartCallback[targetObj];
            m_dicStartCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    private void onStartScaleFrom(GameObject targetObj)
    {
        if (m_dicStartCallback.ContainsKey(targetObj))
        {
            LuaFunction fun = m_dicStartCallback[targetObj];
            m_dicStartCallback.Remove(targetObj);
            fun.Call(new object[] { targetObj });
            fun.Dispose();
        }
    }

    [NoToLua]//lua中屏蔽
    private void onValueToStart()
    {
        // Start fires once, so the function is disposed straight after the call.
        if(luaOnValueToStart != null) {
            luaOnValueToStart.Call();
            luaOnValueToStart.Dispose();
        }
    }

    [NoToLua]//lua中屏蔽
    private void onValueToUpdate(float curValue)
    {
        // This runs on each tween update with the interpolated value, so the function is not
        // disposed here and stays alive until completion.
        if(luaOnValueToUpdate != null) {
            luaOnValueToUpdate.Call(new object[] { curValue });
        }
    }

    [NoToLua]//lua中屏蔽
    private void onValueToComplete()
    {
        // Releases the completion and update functions after the final call. The update function
        // is disposed only inside this branch, when a completion function was given.
        if(luaOnValueToComplete != null) {
            luaOnValueToComplete.Call();
            luaOnValueToComplete.Dispose();
            if(luaOnValueToUpdate != null) {
                luaOnValueToUpdate.Dispose();
            }
        }
    }

    void OnDestroy()
    {
        // Drops the references to the value callbacks and clears both dictionaries when the host
        // is destroyed, so no handler can reach them afterwards.
        if (luaOnValueToStart != null)
        {
            luaOnValueToStart = null;
        }

        if (luaOnValueToUpdate != null)
        {
            luaOnValueToUpdate = null;
        }

        if (luaOnValueToComplete != null)
        {
            luaOnValueToComplete = null;
        }

        m_dicCallback.Clear();
        m_dicStartCallback.Clear();
    }
}
