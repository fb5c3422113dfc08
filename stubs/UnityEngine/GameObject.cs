// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneManagement.SceneData sceneData;
        internal bool prefab;
        internal bool activeSelfRaw = true;
        Transform trans;
        /// <summary>
        /// Any string is accepted as a tag here, whereas Unity throws when a tag is set that is not
        /// defined in the project.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject(string name) : this(name, typeof(Transform)) { }
        internal GameObject(string name, Type transformType)
        {
            this.name = name;
            trans = (Transform)Activator.CreateInstance(transformType, true);
            trans.go = this;
            components.Add(trans);
            sceneData = SceneManagement.SceneManager.CurrentForNew();
            Host.Register(this);
        }

        public Transform transform { get { return trans; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return activeSelfRaw; } }
        // Active up to the root, prefabs aside (a prefab is never active in a scene).
        public bool activeInHierarchy
        {
            get
            {
                if (activeVersion != Host.hierarchyVersion)
                {
                    activeCache = !destroyed && ActiveChain() && !transform.root.gameObject.prefab;
                    activeVersion = Host.hierarchyVersion;
                }
                return activeCache;
            }
        }
        int activeVersion = -1;
        bool activeCache;
        internal bool ActiveChain()
        {
            for (Transform t = trans; t != null; t = t.parentRaw)
                if (!t.go.activeSelfRaw) return false;
            return true;
        }
        internal bool IsPrefab { get { return transform.root.gameObject.prefab; } }
        internal SceneManagement.SceneData Scene { get { return transform.root.gameObject.sceneData; } }

        public void SetActive(bool value)
        {
            if (activeSelfRaw == value) return;
            bool wasLive = Host.Live(this);
            activeSelfRaw = value;
            Host.hierarchyVersion++;
            bool live = Host.Live(this);
            if (live && !wasLive) Host.ActivateTree(this);
            else if (wasLive && !live) Host.DeactivateTree(this);
        }

        // Replaces the Transform when T is a Transform type (such as RectTransform).
        internal void ReplaceTransform(Transform nt)
        {
            Transform old = trans;
            nt.go = this;
            nt.localPositionRaw = old.localPositionRaw;
            nt.localRotationRaw = old.localRotationRaw;
            nt.localScaleRaw = old.localScaleRaw;
            nt.parentRaw = old.parentRaw;
            if (old.parentRaw != null) old.parentRaw.children[old.parentRaw.children.IndexOf(old)] = nt;
            foreach (Transform c in old.children) { c.parentRaw = nt; nt.children.Add(c); }
            old.children.Clear();
            components[components.IndexOf(old)] = nt;
            old.destroyed = true;
            trans = nt;
            Host.hierarchyVersion++;
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (trans.GetType() == type) return trans;
                Transform nt = (Transform)Activator.CreateInstance(type, true);
                ReplaceTransform(nt);
                return nt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
            // Inside Host.Build, Live is false, so Awake and OnEnable wait until the build ends,
            // while Unity's AddComponent runs Awake at once on an active object.
            if (mb != null && Host.Live(this)) Host.Wake(mb);
            return c;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }

        // Depth first, this object first; includeInactive false skips inactive objects (and their children).
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }
        public Component GetComponentInChildren(Type type, bool includeInactive)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, true, true);
            return list.Count > 0 ? list[0] : null;
        }
        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var list = new List<Component>();
            Collect(typeof(T), includeInactive, list, false, true);
            T[] r = new T[list.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)(object)list[i];
            return r;
        }
        // The object itself is always searched; its children only while active (activeSelf).
        void Collect(Type type, bool includeInactive, List<Component> list, bool first, bool self)
        {
            if (!self && !includeInactive && !activeSelf) return;
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) { list.Add(c); if (first) return; }
            foreach (Transform ch in trans.children)
            {
                ch.go.Collect(type, includeInactive, list, first, false);
                if (first && list.Count > 0) return;
            }
        }
        public T GetComponentInParent<T>() { return GetComponentInParent<T>(false); }
        public T GetComponentInParent<T>(bool includeInactive)
        {
            for (Transform t = trans; t != null; t = t.parentRaw)
            {
                if (!includeInactive && !t.go.ActiveChain()) continue;
                Component c = t.go.GetComponent(typeof(T));
                if (c != null) return (T)(object)c;
            }
            return default(T);
        }

        // Calls `method` on every enabled script of this object (private too), with arg if it takes one.
        internal void Message(string method, object arg)
        {
            if (destroyed) return;
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed || !mb.enabled) continue;
                Host.CallByName(mb, method, arg);
            }
        }

        // Active objects of loaded scenes only. A name with '/' is a path from a root (or from any object).
        public static GameObject Find(string name)
        {
            if (name == null) return null;
            string[] parts = name.Trim('/').Split('/');
            bool rooted = name.StartsWith("/");
            foreach (GameObject go in Host.AllObjects())
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                Transform t = go.transform;
                bool ok = true;
                for (int i = parts.Length - 2; i >= 0; i--)
                {
                    t = t.parentRaw;
                    if (t == null || t.go.name != parts[i]) { ok = false; break; }
                }
                if (ok && rooted && t.parentRaw != null) ok = false;
                if (ok) return go;
            }
            return null;
        }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined simply gives null in this stub, unlike Unity, which
            // throws.
            foreach (GameObject go in Host.AllObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

        // Hooks for built-in components (see the team contract).
        internal virtual bool EngineEnabled { get { return true; } }
        internal virtual void EngineFixed(float dt) { }
        internal virtual void EngineUpdate(float dt) { }
        internal virtual void AfterClone() { }
        internal virtual void EngineDestroyed() { }
    }

    public class Behaviour : Component
    {
        bool enabledRaw = true;
        public bool enabled
        {
            get { return enabledRaw; }
            set
            {
                if (enabledRaw == value) return;
                enabledRaw = value;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null) Host.EnabledChanged(mb);
            }
        }
        internal override bool EngineEnabled { get { return enabledRaw; } }
    }
}
