// Stand-in for the Unity engine (UnityEngine): GameObject, Component, Behaviour.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal SceneManagement.SceneData sceneData;
        internal bool prefab;
        internal bool activeSelfRaw = true;
        Transform trans;
        public string tag = "Untagged";
        public int layer;
        public bool isStatic;

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, typeof(Transform)) { }
        public GameObject(string name, params Type[] components) : this(name, typeof(Transform))
        {
            foreach (Type t in components) AddComponent(t);
        }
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
        public SceneManagement.Scene scene { get { return new SceneManagement.Scene(Scene); } }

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

        public bool CompareTag(string t) { return tag == t; }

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
            foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (Type need in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
                    if (need != null && GetComponent(need) == null) AddComponent(need);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            MonoBehaviour mb = c as MonoBehaviour;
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
        public Component GetComponent(string type)
        {
            foreach (Component c in components)
                if (!c.destroyed && c.GetType().Name == type) return c;
            return null;
        }
        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }
        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components)
                if (!c.destroyed && c is T) list.Add((T)(object)c);
            return list.ToArray();
        }
        public Component[] GetComponents(Type type)
        {
            var list = new List<Component>();
            foreach (Component c in components)
                if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
            return list.ToArray();
        }

        // Depth first, this object first; includeInactive false skips inactive objects (and their children).
        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }
        public Component GetComponentInChildren(Type type) { return GetComponentInChildren(type, false); }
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
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            var list = new List<Component>();
            Collect(type, includeInactive, list, false, true);
            return list.ToArray();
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
        public T[] GetComponentsInParent<T>(bool includeInactive = false)
        {
            var list = new List<T>();
            for (Transform t = trans; t != null; t = t.parentRaw)
                if (includeInactive || t.go.ActiveChain()) list.AddRange(t.go.GetComponents<T>());
            return list.ToArray();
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
        public void SendMessage(string method) { SendMessage(method, null); }
        public void SendMessage(string method, object value)
        {
            if (activeInHierarchy) Message(method, value);
        }
        public void SendMessage(string method, object value, SendMessageOptions options) { SendMessage(method, value); }
        public void BroadcastMessage(string method, object value = null)
        {
            if (!activeInHierarchy) return;
            Message(method, value);
            foreach (Transform ch in trans.children.ToArray()) ch.go.BroadcastMessage(method, value);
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
        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
        public static GameObject FindGameObjectWithTag(string tag)
        {
            foreach (GameObject go in Host.AllObjects())
                if (go.activeInHierarchy && go.tag == tag) return go;
            return null;
        }
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            var list = new List<GameObject>();
            foreach (GameObject go in Host.AllObjects())
                if (go.activeInHierarchy && go.tag == tag) list.Add(go);
            return list.ToArray();
        }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go != null ? go.name : base.name; } set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }
        public bool CompareTag(string t) { return go.tag == t; }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public Component GetComponent(Type type) { return go.GetComponent(type); }
        public Component GetComponent(string type) { return go.GetComponent(type); }
        public bool TryGetComponent<T>(out T component) { return go.TryGetComponent(out component); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public Component[] GetComponents(Type type) { return go.GetComponents(type); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type, false); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive = false) { return go.GetComponentsInParent<T>(includeInactive); }
        public void SendMessage(string method) { go.SendMessage(method); }
        public void SendMessage(string method, object value) { go.SendMessage(method, value); }
        public void BroadcastMessage(string method, object value = null) { go.BroadcastMessage(method, value); }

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
        public bool isActiveAndEnabled { get { return enabledRaw && go != null && go.activeInHierarchy; } }
        internal override bool EngineEnabled { get { return enabledRaw; } }
    }
}
