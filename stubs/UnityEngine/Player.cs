// Stand-in for the Unity player's frame loop. Not a Unity API: the host and the tests call
// Player.Frame() to run one frame (Start, Update, coroutines, Invoke, LateUpdate, OnGUI,
// end-of-frame coroutines, then the destroys of that frame), with Time advancing by Player.Step.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Player
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();

        /// <summary>Seconds of game time one frame lasts before Time.timeScale.</summary>
        public static float Step = 1f / 30f;

        /// <summary>Work that stand-ins run once a frame, before the behaviours' Update.</summary>
        public static event Action OnFrame;

        internal static void Register(GameObject go) => objects.Add(go);
        internal static void RemoveObject(GameObject go) => objects.Remove(go);
        internal static IEnumerable<GameObject> AllGameObjects() => objects.ToArray();
        internal static void Track(Behaviour b) { if (b is MonoBehaviour mb) behaviours.Add(mb); }

        internal static void ScheduleDestroy(Object o, float t) => pendingDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));

        /// <summary>Runs frames until Application.Quit or the count.</summary>
        public static void Run(int frames)
        {
            for (int i = 0; i < frames && !Application.quitRequested; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance(Step);
            OnFrame?.Invoke();
            behaviours.RemoveAll(b => b.destroyed);
            MonoBehaviour[] live = behaviours.ToArray();
            foreach (MonoBehaviour b in live)
                if (!b.started && b.running && !b.destroyed) { b.started = true; b.CallMessage("Start"); }
            Each(live, "FixedUpdate");
            Each(live, "Update");
            RunCoroutines(live, false);
            foreach (MonoBehaviour b in live) if (b.running && !b.destroyed) b.RunInvokes();
            Each(live, "LateUpdate");
            GUI.Labels.Clear();
            Each(live, "OnGUI");
            RunCoroutines(live, true);
            foreach (var d in pendingDestroys.ToArray())
                if (d.Value <= Time.time)
                {
                    pendingDestroys.Remove(d);
                    if (d.Key) d.Key.DestroyNow();
                }
        }

        static void Each(MonoBehaviour[] live, string message)
        {
            foreach (MonoBehaviour b in live)
                if (b.started && b.running && !b.destroyed) b.CallMessage(message);
        }

        static void RunCoroutines(MonoBehaviour[] live, bool endOfFrame)
        {
            foreach (MonoBehaviour b in live)
                foreach (Coroutine c in b.coroutines.ToArray())
                    if (!c.done && !c.Waiting(endOfFrame)) c.Step();
        }
    }
}
