// Stand-in for Unity's Component, Behaviour and MonoBehaviour: component lookups, enabled
// state, and the messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy, ...)
// called as Unity calls them, with coroutines and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject gameObjectRaw;
        public GameObject gameObject { get { return gameObjectRaw; } internal set { gameObjectRaw = value; } }
        public Transform transform => gameObjectRaw.transform;
        public override string name { get { return gameObjectRaw.name; } set { gameObjectRaw.name = value; } }
        public string tag { get { return gameObjectRaw.tag; } set { gameObjectRaw.tag = value; } }
        /// <summary>
        /// An undefined tag just compares false here; Unity reports an error for it.
        /// </summary>
        public bool CompareTag(string t) => gameObjectRaw.tag == t;

        public T GetComponent<T>() => gameObjectRaw.GetComponent<T>();
        public Component GetComponent(Type type) => gameObjectRaw.GetComponent(type);
        public Component GetComponent(string type) => gameObjectRaw.GetComponent(type);
        public T[] GetComponents<T>() => gameObjectRaw.GetComponents<T>();
        public T GetComponentInChildren<T>() => gameObjectRaw.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => gameObjectRaw.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => gameObjectRaw.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => gameObjectRaw.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObjectRaw.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => gameObjectRaw.GetComponentInParent<T>();
        public Component GetComponentInParent(Type type) => gameObjectRaw.GetComponentInParent(type);
        public T[] GetComponentsInParent<T>(bool includeInactive = false) => gameObjectRaw.GetComponentsInParent<T>(includeInactive);
        public void SendMessage(string methodName) => gameObjectRaw.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => gameObjectRaw.SendMessage(methodName, value);
        public void SendMessage(string methodName, object value, SendMessageOptions options) => gameObjectRaw.SendMessage(methodName, value, options);
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObjectRaw.BroadcastMessage(methodName, value, options);

        internal override void DestroyNow()
        {
            if (destroyed) return;
            // Destroying a Transform takes its whole object down here; Unity refuses and logs an
            // error.
            if (this is Transform) { gameObjectRaw.DestroyNow(); return; }
            DestroyNow(gameObjectRaw.activeInHierarchy);
        }

        internal virtual void DestroyNow(bool active)
        {
            destroyed = true;
            gameObjectRaw.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool enabledRaw = true;
        [NonSerialized] internal bool awoken, running;

        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (enabledRaw == value) return;
                enabledRaw = value;
                if (gameObjectRaw != null && awoken && gameObjectRaw.activeInHierarchy) SetRunning(value);
            }
        }
        public bool isActiveAndEnabled => enabledRaw && gameObjectRaw != null && gameObjectRaw.activeInHierarchy && !destroyed;

        internal void HierarchyActiveChanged(bool active)
        {
            if (active && !awoken)
            {
                awoken = true;
                Player.Track(this);
                OnAwake();
            }
            if (enabledRaw && !destroyed) SetRunning(active && gameObjectRaw.activeInHierarchy);
        }

        void SetRunning(bool on)
        {
            if (running == on) return;
            running = on;
            if (on) OnEnabled(); else OnDisabled();
        }

        internal override void DestroyNow(bool active)
        {
            if (running) SetRunning(false);
            base.DestroyNow(active);
            if (awoken) OnDestroyed();
        }

        internal virtual void OnAwake() { }
        internal virtual void OnEnabled() { }
        internal virtual void OnDisabled() { }
        internal virtual void OnDestroyed() { }
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string, bool), MethodInfo> methodCache = new Dictionary<(Type, string, bool), MethodInfo>();
        [NonSerialized] internal bool started;
        [NonSerialized] internal readonly List<Coroutine> coroutines = new List<Coroutine>();
        [NonSerialized] readonly List<InvokeEntry> invokes = new List<InvokeEntry>();

        class InvokeEntry { public string method; public float time, repeat; }


        /// <summary>The message method; of two overloads, the one taking a value when withArg.</summary>
        internal MethodInfo FindMethod(string name, bool withArg = false)
        {
            var key = (GetType(), name, withArg);
            if (!methodCache.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = GetType(); t != null && m == null; t = t.BaseType)
                    foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; if (mi.GetParameters().Length == (withArg ? 1 : 0)) break; }
                methodCache[key] = m;
            }
            return m;
        }

        /// <summary>Calls a Unity message by name; true when the behaviour has it.</summary>
        internal bool CallMessage(string name, object arg = null)
        {
            MethodInfo m = FindMethod(name, arg != null);
            if (m == null) return false;
            object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
            object r;
            try { r = m.Invoke(this, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return true; }
            if (r is IEnumerator routine && m.ReturnType == typeof(IEnumerator)) StartCoroutine(routine);
            return true;
        }

        internal override void OnAwake() { CallMessage("Awake"); }
        internal override void OnEnabled() { CallMessage("OnEnable"); }
        internal override void OnDisabled()
        {
            CallMessage("OnDisable");
            if (!gameObjectRaw.activeInHierarchy || destroyed) StopAllCoroutines();
        }
        internal override void OnDestroyed() { StopAllCoroutines(); invokes.Clear(); CallMessage("OnDestroy"); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            var co = new Coroutine(this, routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value)
        {
            MethodInfo m = FindMethod(methodName);
            if (m == null) { Debug.LogError("Coroutine '" + methodName + "' couldn't be started!"); return null; }
            var co = StartCoroutine((IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value }));
            co.methodName = methodName;
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in coroutines.ToArray()) if (c.Root == routine) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in coroutines.ToArray()) if (c.methodName == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in coroutines.ToArray()) c.Stop(); }

        public void Invoke(string methodName, float time) => invokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, repeat = -1 });
        public void InvokeRepeating(string methodName, float time, float repeatRate) => invokes.Add(new InvokeEntry { method = methodName, time = Time.time + time, repeat = repeatRate });
        public void CancelInvoke() => invokes.Clear();
        public void CancelInvoke(string methodName) => invokes.RemoveAll(i => i.method == methodName);
        public bool IsInvoking() => invokes.Count > 0;
        public bool IsInvoking(string methodName) => invokes.Exists(i => i.method == methodName);

        internal void RunInvokes()
        {
            foreach (InvokeEntry e in invokes.ToArray())
            {
                if (e.time > Time.time || !invokes.Contains(e)) continue;
                if (e.repeat < 0) invokes.Remove(e); else e.time += Math.Max(e.repeat, 1e-4f);
                // A missing method is skipped silently here; Unity logs an error for it.
                CallMessage(e.method);
            }
        }

    }
}
