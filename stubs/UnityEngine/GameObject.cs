// Stand-in for UnityEngine.GameObject: name, layer, tag, active state, components, Find and
// SendMessage, with MonoBehaviour messages called as Unity calls them.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform transformRaw;
        internal bool activeSelfRaw = true;
        internal bool dontDestroy;
        /// <summary>A loaded prefab: not in the scene, so its behaviours get no messages.</summary>
        internal bool isAsset;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { }
        public GameObject(string name, params Type[] types) : this(name, true)
        {
            foreach (Type t in types) AddComponent(t);
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            if (withTransform)
            {
                transformRaw = new Transform { gameObject = this };
                components.Add(transformRaw);
                Player.Register(this);
            }
        }

        public Transform transform => transformRaw;
        public GameObject gameObject => this;
        /// <summary>
        /// Any value is stored here; Unity rejects a layer outside 0 to 31 and logs an error.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is taken as a tag here; Unity throws when the tag is not defined in the
        /// project.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public bool isStatic { get; set; }
        public bool activeSelf => activeSelfRaw;
        public bool activeInHierarchy => !destroyed && activeSelfRaw && (transformRaw.parentRaw == null ? !isAsset : transformRaw.parentRaw.gameObject.activeInHierarchy);
        public bool CompareTag(string t) => tag == t;

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool was = activeInHierarchy;
            activeSelfRaw = value;
            if (was != activeInHierarchy) Activate(!was);
        }

        /// <summary>Sends Awake/OnEnable or OnDisable through the subtree whose active state changed.</summary>
        internal void Activate(bool nowActive)
        {
            if (nowActive != activeInHierarchy) return;
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) b.HierarchyActiveChanged(nowActive);
            foreach (Transform child in transformRaw.children.ToArray())
                if (child.gameObject.activeSelfRaw) child.gameObject.Activate(nowActive);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            if (c is Transform t)
            {
                // A RectTransform replaces the plain Transform, keeping its place in the tree.
                Transform old = transformRaw;
                t.CopyFrom(old);
                t.parentRaw = old.parentRaw;
                if (old.parentRaw != null) old.parentRaw.children[old.parentRaw.children.IndexOf(old)] = t;
                t.children.AddRange(old.children);
                foreach (Transform ch in t.children) ch.parentRaw = t;
                components[components.IndexOf(old)] = t;
                transformRaw = t;
                return t;
            }
            foreach (var req in type.GetCustomAttributes<RequireComponent>(true))
                foreach (Type r in req.types)
                    if (r != null && GetComponent(r) == null) AddComponent(r);
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy) b.HierarchyActiveChanged(true);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.destroyed);
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => c is T && !c.destroyed).Cast<T>().ToArray();
        public Component[] GetComponents(Type type) => components.Where(c => type.IsInstanceOfType(c) && !c.destroyed).ToArray();
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type) => GetComponentInChildren(type, false);
        public Component GetComponentInChildren(Type type, bool includeInactive) => GetComponentsInChildren(type, includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray();
        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            var found = new List<Component>();
            Collect(this, type, includeInactive, found);
            return found.ToArray();
        }
        static void Collect(GameObject go, Type type, bool includeInactive, List<Component> found)
        {
            if (!includeInactive && !go.activeInHierarchy) return;
            found.AddRange(go.GetComponents(type));
            foreach (Transform ch in go.transformRaw.children) Collect(ch.gameObject, type, includeInactive, found);
        }
        public T GetComponentInParent<T>()
        {
            for (Transform t = transformRaw; t != null; t = t.parent)
            {
                object c = t.gameObject.GetComponent(typeof(T));
                if (c != null) return (T)c;
            }
            return default(T);
        }
        public Component GetComponentInParent(Type type)
        {
            for (Transform t = transformRaw; t != null; t = t.parent)
            {
                Component c = t.gameObject.GetComponent(type);
                if (c != null) return c;
            }
            return null;
        }
        /// <summary>
        /// includeInactive is ignored, so inactive ancestors are always searched here; Unity skips
        /// objects that are not active in the hierarchy unless it is true.
        /// </summary>
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            for (Transform t = transformRaw; t != null; t = t.parent) found.AddRange(t.gameObject.GetComponents<T>());
            return found.ToArray();
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            bool received = false;
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour mb && !mb.destroyed) received |= mb.CallMessage(methodName, value);
            if (!received && options == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }
        /// <summary>
        /// The options argument is ignored, and no error is logged when nothing receives the
        /// message; Unity logs one under RequireReceiver.
        /// </summary>
        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
            foreach (Transform ch in transformRaw.children.ToArray()) ch.gameObject.BroadcastMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
        }

        public static GameObject Find(string name)
        {
            if (name.Contains("/"))
            {
                string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
                foreach (GameObject root in Player.AllGameObjects())
                    if (root.transformRaw.parent == null && root.name == parts[0] && root.activeInHierarchy)
                    {
                        Transform t = root.transformRaw.Find(parts[1]);
                        if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
                    }
                return null;
            }
            return Player.AllGameObjects().FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            foreach (Transform ch in transformRaw.children.ToArray()) ch.gameObject.DestroyNow();
            bool active = activeInHierarchy;
            foreach (Component c in components.ToArray())
                if (!(c is Transform)) c.DestroyNow(active);
            Transform p = transformRaw.parentRaw;
            if (p != null) p.children.Remove(transformRaw);
            transformRaw.destroyed = true;
            destroyed = true;
            Player.RemoveObject(this);
        }
    }
}
