// Stand-in for iTween, a small replacement written from the game's callers (TweenAction,
// TweenEventDelegate, SkillCoolDownAnimate). Each tween is an iTween component on its target that,
// after "delay" seconds, moves, turns, scales or colours it (or drives a number, ValueTo) over
// "time" seconds of game time (or at "speed" units a second) with "easetype" (linear, spring,
// easeIn/easeOut/easeInOut + Quad, Cubic, Quart, Quint, Sine, Expo, Circ, Back, Elastic, Bounce;
// default easeOutExpo) and "looptype" (none, loop, pingPong). Keys: position/scale/color or
// x, y, z, r, g, b, a (missing parts keep their value), islocal, use_ugui (colour the UI Graphics
// instead of the renderers' materials), includechildren (default true), name. "onstart" is sent
// once when the tween begins, "onupdate" every frame (ValueTo sends the value), "oncomplete" when
// a tween that does not loop ends; each by SendMessage to its "...target" object (default the
// tweened object) with its "...params".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
    enum Kind { Color, Move, Rotate, RotateAdd, Scale, Value }

    Kind kind;
    bool from, started, reverse, stopped;
    Hashtable args;
    float clock, delay, time = 1f, value;
    Vector3 a, b;
    Action<Vector3> set;
    readonly List<KeyValuePair<Component, Color[]>> colours = new List<KeyValuePair<Component, Color[]>>();

    public static void ColorTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Color, false);
    public static void ColorFrom(GameObject target, Hashtable args) => Launch(target, args, Kind.Color, true);
    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Move, false);
    public static void RotateAdd(GameObject target, Hashtable args) => Launch(target, args, Kind.RotateAdd, false);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Rotate, false);
    public static void ScaleFrom(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale, true);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Scale, false);
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, args, Kind.Value, false);

    /// <summary>Stops every tween on the target; none sends another message.</summary>
    public static void Stop(GameObject target) => StopByName(target, null);
    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in target.GetComponents<iTween>())
            if (name == null || name.Equals(t.args?["name"]))
            {
                t.stopped = true;
                Destroy(t);
            }
    }

    static void Launch(GameObject target, Hashtable args, Kind kind, bool from)
    {
        iTween t = target.AddComponent<iTween>();
        t.args = args;
        t.kind = kind;
        t.from = from;
        t.delay = Num("delay", 0f, args);
        t.time = Num("time", 1f, args);
    }

    static float Num(string key, float otherwise, Hashtable args) => args.Contains(key) ? Convert.ToSingle(args[key]) : otherwise;
    bool Flag(string key, bool otherwise) => args.Contains(key) ? Convert.ToBoolean(args[key]) : otherwise;

    Vector3 Vec(string key, Vector3 v)
    {
        if (args[key] is Vector3 given) v = given;
        return new Vector3(Num("x", v.x, args), Num("y", v.y, args), Num("z", v.z, args));
    }

    /// <summary>Reads where the tween goes from and to, when it begins.</summary>
    void Begin()
    {
        bool local = Flag("islocal", false);
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Color:
                Type type = Flag("use_ugui", false) ? typeof(Graphic) : typeof(Renderer);
                Component[] parts = Flag("includechildren", true) ? gameObject.GetComponentsInChildren(type, true) : gameObject.GetComponents(type);
                foreach (Component part in parts)
                {
                    Color now = part is Graphic g ? g.color : ((Renderer)part).material.color;
                    Color to = args["color"] is Color c ? c : now;
                    to = new Color(Num("r", to.r, args), Num("g", to.g, args), Num("b", to.b, args), Num("a", to.a, args));
                    colours.Add(new KeyValuePair<Component, Color[]>(part, from ? new[] { to, now } : new[] { now, to }));
                }
                return;
            case Kind.Move:
                a = local ? tr.localPosition : tr.position;
                b = Vec("position", a);
                set = v => { if (local) tr.localPosition = v; else tr.position = v; };
                break;
            case Kind.Rotate:
            case Kind.RotateAdd:
                a = local ? tr.localEulerAngles : tr.eulerAngles;
                if (kind == Kind.RotateAdd) b = a + Vec("amount", Vector3.zero);
                else
                {
                    b = Vec("rotation", a);
                    b = a + new Vector3(Mathf.DeltaAngle(a.x, b.x), Mathf.DeltaAngle(a.y, b.y), Mathf.DeltaAngle(a.z, b.z));
                }
                set = v => { if (local) tr.localEulerAngles = v; else tr.eulerAngles = v; };
                break;
            case Kind.Scale:
                a = tr.localScale;
                b = Vec("scale", a);
                set = v => tr.localScale = v;
                break;
            case Kind.Value:
                a = new Vector3(Num("from", 0f, args), 0, 0);
                b = new Vector3(Num("to", 0f, args), 0, 0);
                set = v => value = v.x;
                break;
        }
        if (from) { Vector3 swap = a; a = b; b = swap; }
        if (args.Contains("speed")) time = (b - a).magnitude / Num("speed", 1f, args);
    }

    void Apply(float p)
    {
        if (set != null) set(a + (b - a) * p);
        foreach (var part in colours)
        {
            if (!part.Key) continue;
            Color c = part.Value[0] + (part.Value[1] - part.Value[0]) * p;
            if (part.Key is Graphic g) g.color = c; else ((Renderer)part.Key).material.color = c;
        }
    }

    void Send(string message, object param)
    {
        if (stopped || !(args[message] is string method)) return;
        GameObject to = args[message + "target"] as GameObject;
        (to ? to : gameObject).SendMessage(method, param, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        if (stopped || args == null) return;
        clock += Time.deltaTime;
        if (clock < delay) return;
        if (!started)
        {
            started = true;
            Begin();
            Send("onstart", args["onstartparams"]);
        }
        float run = clock - delay;
        bool end = run + 1e-4f >= time;
        float p = end ? 1f : run / time;
        Apply(Ease(args.Contains("easetype") ? args["easetype"].ToString() : "easeOutExpo", reverse ? 1f - p : p));
        Send("onupdate", kind == Kind.Value ? value : args["onupdateparams"]);
        if (!end) return;
        string loop = args.Contains("looptype") ? args["looptype"].ToString().ToLowerInvariant() : "none";
        if (loop == "loop" || loop == "pingpong")
        {
            clock = delay;
            reverse = loop == "pingpong" && !reverse;
            return;
        }
        Send("oncomplete", args["oncompleteparams"]);
        stopped = true;
        Destroy(this);
    }

    /// <summary>The eased share (0 to 1) of the way at t, the share of the time gone.</summary>
    static float Ease(string type, float t)
    {
        string e = type.ToLowerInvariant();
        if (e == "spring") return 1f - (1f - t) * (1f - t) * Mathf.Cos(3f * Mathf.PI * t);
        if (e.StartsWith("easeinout")) return t < 0.5f ? In(e.Substring(9), 2f * t) / 2f : 1f - In(e.Substring(9), 2f - 2f * t) / 2f;
        if (e.StartsWith("easein")) return In(e.Substring(6), t);
        if (e.StartsWith("easeout")) return 1f - In(e.Substring(7), 1f - t);
        return t;
    }

    /// <summary>The ease-in curve of a family; ease-out and in-out are built from it.</summary>
    static float In(string family, float t)
    {
        switch (family)
        {
            case "quad": return t * t;
            case "cubic": return t * t * t;
            case "quart": return t * t * t * t;
            case "quint": return t * t * t * t * t;
            case "sine": return 1f - Mathf.Cos(t * Mathf.PI / 2f);
            case "expo": return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
            case "circ": return 1f - Mathf.Sqrt(1f - t * t);
            case "back": return t * t * (2.70158f * t - 1.70158f);
            case "elastic": return t <= 0f || t >= 1f ? t : -Mathf.Pow(2f, 10f * (t - 1f)) * Mathf.Sin((t - 1.075f) * 2f * Mathf.PI / 0.3f);
            case "bounce":
                float u = 1f - t, k = 7.5625f;
                float o = u < 1f / 2.75f ? k * u * u
                    : u < 2f / 2.75f ? k * (u -= 1.5f / 2.75f) * u + 0.75f
                    : u < 2.5f / 2.75f ? k * (u -= 2.25f / 2.75f) * u + 0.9375f
                    : k * (u -= 2.625f / 2.75f) * u + 0.984375f;
                return 1f - o;
            default: return t;
        }
    }
}
