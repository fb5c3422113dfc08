// Stand-in for the Unity engine (UnityEngine): Object (null when destroyed), Destroy, Instantiate, Find*.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A destroyed flag makes ==, Equals and the bool conversion treat destroyed objects as null,
    /// as Unity does. Instantiate of a GameObject or component rebuilds the whole hierarchy while
    /// Host.suppress is raised, copies fields with references redirected into the copy, calls
    /// AfterClone on each new component, then hands the root to Host.ActivateTree when Host.Live
    /// accepts it. Any other object gets a shallow memberwise copy. The Find methods walk
    /// Host.AllObjects.
    /// </summary>
    public class Object
    {
        static int nextId;
        internal readonly int id = ++nextId;
        internal bool destroyed;
        string objName = "";

        public virtual string name { get { return objName; } set { objName = value; } }
        public override string ToString() { return name + " (" + GetType().Name + ")"; }
        public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
        public override int GetHashCode() { return id; }

        static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
        public static bool operator ==(Object a, Object b)
        {
            bool an = IsNull(a), bn = IsNull(b);
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) { return !(a == b); }
        public static implicit operator bool(Object o) { return !IsNull(o); }

        // Destroy: at the end of the frame (or t seconds later); at once when called outside a frame.
        public static void Destroy(Object obj) { Destroy(obj, 0); }
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            Host.QueueDestroy(obj, t);
        }
        /// <summary>
        /// For a child object, this stub marks its whole root as kept across loads, while Unity
        /// accepts only root objects and warns otherwise.
        /// </summary>
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if (go == null && target is Component) go = ((Component)target).gameObject;
            if (go != null) go.transform.root.gameObject.sceneData = SceneManagement.SceneManager.ddol;
        }

        public static T Instantiate<T>(T original) where T : Object { return Clone(original, null, false, null, null); }
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Clone(original, null, false, position, rotation);
        }

        static T Clone<T>(T original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot) where T : Object
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject;
            if (src == null && original is Component) src = ((Component)(Object)original).gameObject;
            if (src == null)
            {
                T copy = (T)original.MemberwiseClone();
                copy.Renew();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var pairs = new List<KeyValuePair<Component, Component>>();
            Host.suppress++;
            GameObject root;
            try
            {
                root = CloneTree(src, map, pairs);
                root.name = src.name + "(Clone)";
                Transform t = root.transform;
                t.localPositionRaw = src.transform.position;
                t.localRotationRaw = src.transform.rotation;
                if (parent != null)
                {
                    if (worldStays) t.SetParent(parent, true);
                    else
                    {
                        t.SetParent(parent, false);
                        t.localPositionRaw = src.transform.localPosition;
                        t.localRotationRaw = src.transform.localRotation;
                    }
                }
                if (pos.HasValue) t.position = pos.Value;
                if (rot.HasValue) t.rotation = rot.Value;
                foreach (var p in pairs) CopyFields(p.Key, p.Value, map);
                foreach (var p in pairs)
                {
                    try { p.Value.AfterClone(); }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
            finally { Host.suppress--; Host.hierarchyVersion++; }
            if (Host.Live(root)) Host.ActivateTree(root);
            if (original is GameObject) return (T)(Object)root;
            return (T)map[original];
        }

        internal void Renew() { destroyed = false; }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject go = new GameObject(src.name, src.transform.GetType());
            go.tag = src.tag;
            go.layer = src.layer;
            go.activeSelfRaw = src.activeSelf;
            Host.hierarchyVersion++;
            map[src] = go;
            Transform st = src.transform, t = go.transform;
            map[st] = t;
            t.localPositionRaw = st.localPosition;
            t.localRotationRaw = st.localRotation;
            t.localScaleRaw = st.localScale;
            pairs.Add(new KeyValuePair<Component, Component>(st, t));
            foreach (Component c in src.components.ToArray())
            {
                if (c is Transform || c.destroyed) continue;
                Component c2 = (Component)Activator.CreateInstance(c.GetType(), true);
                c2.go = go;
                go.components.Add(c2);
                map[c] = c2;
                pairs.Add(new KeyValuePair<Component, Component>(c, c2));
            }
            foreach (Transform ch in st.children.ToArray())
            {
                GameObject cc = CloneTree(ch.gameObject, map, pairs);
                cc.transform.parentRaw = t;
                t.children.Add(cc.transform);
            }
            return go;
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
        static FieldInfo[] CopyableFields(Type type)
        {
            FieldInfo[] r;
            if (fieldCache.TryGetValue(type, out r)) return r;
            var list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour) || t == typeof(Transform)) continue;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    list.Add(f);
            }
            r = list.ToArray();
            fieldCache[type] = r;
            return r;
        }

        /// <summary>
        /// Every instance field below Component is copied here, public or private, except those
        /// declared on MonoBehaviour or Transform; arrays and Lists of objects are copied with
        /// references redirected, but any other reference, such as a dictionary or plain class, is
        /// shared with the original. Unity copies only serialized fields, deep-copies serializable
        /// classes and leaves other fields at their initial values.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in CopyableFields(from.GetType()))
                f.SetValue(to, Remap(f.GetValue(from), map));
        }

        static object Remap(object v, Dictionary<Object, Object> map)
        {
            if (v == null) return null;
            Object o = v as Object;
            if (!ReferenceEquals(o, null))
            {
                Object m;
                return map.TryGetValue(o, out m) ? m : o;
            }
            Array a = v as Array;
            if (a != null)
            {
                Array c = (Array)a.Clone();
                if (a.Rank == 1 && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    for (int i = 0; i < c.Length; i++) c.SetValue(Remap(c.GetValue(i), map), i);
                return c;
            }
            Type vt = v.GetType();
            if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)
                && typeof(Object).IsAssignableFrom(vt.GetGenericArguments()[0]))
            {
                IList src = (IList)v, dst = (IList)Activator.CreateInstance(vt);
                foreach (object e in src) dst.Add(Remap(e, map));
                return dst;
            }
            return v;
        }

        // Active objects of loaded scenes only; disabled components count.
        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType<T>(false); }
        public static T[] FindObjectsOfType<T>(bool includeInactive) where T : Object
        {
            var list = new List<T>();
            foreach (Object o in Find(typeof(T), includeInactive, false)) list.Add((T)o);
            return list.ToArray();
        }
        public static Object FindObjectOfType(Type type) { return FindObjectOfType(type, false); }
        public static Object FindObjectOfType(Type type, bool includeInactive)
        {
            foreach (Object o in Find(type, includeInactive, true)) return o;
            return null;
        }

        static IEnumerable<Object> Find(Type type, bool includeInactive, bool first)
        {
            foreach (GameObject go in Host.AllObjects())
            {
                if (!includeInactive && !go.activeInHierarchy) continue;
                if (type.IsAssignableFrom(typeof(GameObject))) { yield return go; continue; }
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && type.IsInstanceOfType(c)) { yield return c; if (first) yield break; }
            }
        }
    }
}
