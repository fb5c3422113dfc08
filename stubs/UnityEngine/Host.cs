// Stand-in for the Unity engine (UnityEngine): the host that runs the frame loop and sends script messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = 0.02f;
        public static Action<string> Output = Console.WriteLine;

        internal static int holding, suppress;
        internal static int hierarchyVersion;  // bumped on every change that can alter activeInHierarchy
        internal static bool inFrame;
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<PendingDestroy> destroys = new List<PendingDestroy>();

        class Invocation { public MonoBehaviour mb; public string name; public double due; public float repeat; public bool dead; }
        class PendingDestroy { public Object obj; public double due; }

        // ---- Public API (see the team contract) ----

        public static void Run(float seconds)
        {
            int n = (int)Math.Ceiling(seconds / (double)FrameTime - 1e-4);
            for (int i = 0; i < n; i++) Frame();
        }

        public static void Frame()
        {
            if (inFrame) return;
            inFrame = true;
            try
            {
                Time.frameCount++;
                Time.timeD += FrameTime * Time.timeScale;
                StartPass();
                float dt = Time.deltaTime;
                // Physics steps before FixedUpdate here, whereas Unity runs its physics simulation
                // after FixedUpdate.
                PhysicsStep(dt);
                EnginePass(true, dt);
                // FixedUpdate runs exactly once per frame, with the same step as Update, unlike
                // Unity, which runs it zero or more times a frame to keep a fixed rate.
                ScriptPass(2);
                StartPass();
                ScriptPass(1);
                CoroutinePass();
                EnginePass(false, dt);              // animators, agents and cars after Update's coroutines, as in Unity
                InvokePass();
                ScriptPass(3);
                ProcessDestroys();
                objects.RemoveAll(o => o.destroyed);
                coroutines.RemoveAll(c => c.done);
                invokes.RemoveAll(i => i.dead);
            }
            finally { inFrame = false; }
            SceneManagement.SceneManager.EndOfFrame();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                foreach (Component c in go.components) c.destroyed = true;
                go.destroyed = true;
            }
            objects.Clear();
            hierarchyVersion++;
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            holding = 0;
            suppress = 0;
            inFrame = false;
            SceneManagement.SceneManager.ResetScenes();
            Time.Reset();
            Random.InitState(1);
            foreach (MethodInfo m in ResetHooks())
            {
                try { m.Invoke(null, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }

        public static GameObject Prefab(string name)
        {
            GameObject go = new GameObject(name);
            go.prefab = true;
            go.sceneData = null;
            hierarchyVersion++;
            return go;
        }

        public static IEnumerable<GameObject> AllObjects()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || go.IsPrefab) continue;
                SceneManagement.SceneData s = go.Scene;
                if (s != null && s.loaded) yield return go;
            }
        }

        public static void Build(Action build)
        {
            // While holding is above zero, Live is false, so scripts made inside the build get no
            // Awake or OnEnable until Release runs after the outermost Build, not at creation as
            // in Unity.
            holding++;
            try { build(); }
            catch (Exception e) { Debug.LogException(e); }
            finally { holding--; }
            if (holding == 0 && suppress == 0) Release();
        }

        // Live components of type T on objects active in a scene (not prefabs).
        internal static IEnumerable<T> Components<T>() where T : Component
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component c in go.components.ToArray())
                    if (!c.destroyed && c is T) yield return (T)c;
            }
        }

        // ---- Objects and messages ----

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static bool Live(GameObject go) { return holding == 0 && suppress == 0 && go.activeInHierarchy; }

        static void Release()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!Live(go)) continue;
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour mb = c as MonoBehaviour;
                    if (mb != null && !mb.destroyed && Live(go)) Wake(mb);
                }
            }
        }

        class Msgs { public MethodInfo awake, onEnable, start, update, fixedUpdate, lateUpdate, onDisable, onDestroy; }
        static readonly Dictionary<Type, Msgs> msgCache = new Dictionary<Type, Msgs>();
        static Msgs MsgsOf(Type t)
        {
            Msgs m;
            if (msgCache.TryGetValue(t, out m)) return m;
            m = new Msgs
            {
                awake = Method(t, "Awake"), onEnable = Method(t, "OnEnable"), start = Method(t, "Start"),
                update = Method(t, "Update"), fixedUpdate = Method(t, "FixedUpdate"), lateUpdate = Method(t, "LateUpdate"),
                onDisable = Method(t, "OnDisable"), onDestroy = Method(t, "OnDestroy")
            };
            msgCache[t] = m;
            return m;
        }
        const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static MethodInfo Method(Type t, string name)
        {
            for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(name, AnyInstance, null, Type.EmptyTypes, null);
                if (m != null) return m;
            }
            return null;
        }

        static object Call(MonoBehaviour mb, MethodInfo m, object[] args = null)
        {
            if (m == null) return null;
            try { return m.Invoke(mb, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            catch (Exception e) { Debug.LogException(e); }
            return null;
        }

        static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> byName = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
        static MethodInfo[] MethodsNamed(Type type, string name)
        {
            Dictionary<string, MethodInfo[]> d;
            if (!byName.TryGetValue(type, out d)) byName[type] = d = new Dictionary<string, MethodInfo[]>();
            MethodInfo[] r;
            if (d.TryGetValue(name, out r)) return r;
            var list = new List<MethodInfo>();
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(AnyInstance))
                    if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition) list.Add(m);
            d[name] = r = list.ToArray();
            return r;
        }

        // Calls a method by name: with arg when it takes one that fits, else without.
        internal static object CallByName(MonoBehaviour mb, string name, object arg, bool reportMissing = false)
        {
            MethodInfo none = null, one = null;
            foreach (MethodInfo m in MethodsNamed(mb.GetType(), name))
            {
                ParameterInfo[] ps = m.GetParameters();
                if (ps.Length == 0) { if (none == null) none = m; }
                else if (one == null && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) one = m;
            }
            if (one != null && (arg != null || none == null)) return Call(mb, one, new[] { arg });
            if (none != null) return Call(mb, none);
            if (reportMissing) Debug.LogError("Trying to call method: " + mb.GetType().Name + "." + name + " couldn't be called.");
            return null;
        }

        internal static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, MsgsOf(mb.GetType()).awake);
            }
            if (mb.destroyed || !Live(mb.go)) return;
            if (mb.enabled && !mb.enabledCalled)
            {
                mb.enabledCalled = true;
                Call(mb, MsgsOf(mb.GetType()).onEnable);
            }
        }

        internal static void ActivateTree(GameObject go)
        {
            if (!Live(go)) return;
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                if (!Live(go)) return;
                Wake(mb);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (!ch.go.destroyed && ch.go.activeSelfRaw) ActivateTree(ch.go);
        }

        internal static void DeactivateTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                StopCoroutines(mb, null, null);
                if (mb.enabledCalled)
                {
                    mb.enabledCalled = false;
                    Call(mb, MsgsOf(mb.GetType()).onDisable);
                }
            }
            // Every child, also one its parent's OnDisable just deactivated: its scripts are still enabled.
            foreach (Transform ch in go.transform.children.ToArray())
                if (!ch.go.destroyed) DeactivateTree(ch.go);
        }

        internal static void EnabledChanged(MonoBehaviour mb)
        {
            if (mb.destroyed || mb.go == null) return;
            if (mb.enabled) { if (Live(mb.go)) Wake(mb); }
            else if (mb.enabledCalled)
            {
                mb.enabledCalled = false;
                Call(mb, MsgsOf(mb.GetType()).onDisable);
            }
        }

        // ---- The frame's passes ----

        static void StartPass()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!Live(go)) continue;
                var comps = go.components;
                for (int i = 0; i < comps.Count; i++)
                {
                    MonoBehaviour mb = comps[i] as MonoBehaviour;
                    if (mb == null || mb.destroyed || !mb.enabledCalled || mb.started) continue;
                    if (!Live(go)) break;
                    mb.started = true;
                    IEnumerator e = Call(mb, MsgsOf(mb.GetType()).start) as IEnumerator;
                    if (e != null) StartCoroutine(mb, e, "Start");
                }
            }
        }

        // which: 1 Update, 2 FixedUpdate, 3 LateUpdate.
        static void ScriptPass(int which)
        {
            // Scripts run in object creation order and then component order, a fixed order that
            // Unity does not promise without a set execution order.
            foreach (GameObject go in objects.ToArray())
            {
                if (!Live(go)) continue;
                var comps = go.components;
                for (int i = 0; i < comps.Count; i++)
                {
                    MonoBehaviour mb = comps[i] as MonoBehaviour;
                    if (mb == null || mb.destroyed || !mb.enabledCalled || !mb.started) continue;
                    if (!Live(go)) break;
                    Msgs m = MsgsOf(mb.GetType());
                    Call(mb, which == 1 ? m.update : which == 2 ? m.fixedUpdate : m.lateUpdate);
                }
            }
        }

        static void EnginePass(bool fixedStep, float dt)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!Live(go)) continue;
                var comps = go.components;
                for (int i = 0; i < comps.Count; i++)
                {
                    Component c = comps[i];
                    if (c.destroyed || !c.EngineEnabled) continue;
                    if (!Live(go)) break;
                    try
                    {
                        if (fixedStep) c.EngineFixed(dt);
                        else c.EngineUpdate(dt);
                    }
                    catch (Exception e) { Debug.LogException(e); }
                }
            }
        }

        static Action<float> physicsStep;
        static bool physicsLooked;
        static void PhysicsStep(float dt)
        {
            if (!physicsLooked)
            {
                physicsLooked = true;
                Type t = typeof(Host).Assembly.GetType("UnityEngine.Physics");
                MethodInfo m = t == null ? null : t.GetMethod("Step", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(float) }, null);
                if (m != null) physicsStep = (Action<float>)m.CreateDelegate(typeof(Action<float>));
            }
            if (physicsStep == null) return;
            try { physicsStep(dt); }
            catch (Exception e) { Debug.LogException(e); }
        }

        static List<MethodInfo> resetHooks;
        // Every `static void EngineReset()` in the engine assembly runs on Reset (input, physics state...).
        static List<MethodInfo> ResetHooks()
        {
            if (resetHooks != null) return resetHooks;
            resetHooks = new List<MethodInfo>();
            Type[] types;
            try { types = typeof(Host).Assembly.GetTypes(); }
            catch (ReflectionTypeLoadException e) { types = e.Types; }
            foreach (Type t in types)
            {
                if (t == null) continue;
                MethodInfo m = t.GetMethod("EngineReset", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (m != null && !m.ContainsGenericParameters) resetHooks.Add(m);
            }
            return resetHooks;
        }

        // ---- Coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string name)
        {
            if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null"); return null; }
            if (mb.destroyed || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = mb, routine = routine, methodName = name };
            co.stack.Push(routine);
            coroutines.Add(co);
            co.Step();
            return co;
        }

        // A coroutine waiting on one that just ended goes on at once, as in Unity.
        internal static void CoroutineDone(Coroutine finished)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (!co.done && co.wait == finished) co.Step();
        }

        internal static void StopCoroutines(MonoBehaviour mb, IEnumerator routine, string name)
        {
            foreach (Coroutine co in coroutines)
            {
                if (!ReferenceEquals(co.owner, mb)) continue;
                if (routine != null && co.routine != routine) continue;
                if (name != null && co.methodName != name) continue;
                co.done = true;
            }
        }

        static void CoroutinePass()
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
                if (co.stepFrame == Time.frameCount) continue;
                if (!co.Ready()) continue;
                co.Step();
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour mb, string name, float time, float repeat)
        {
            invokes.Add(new Invocation { mb = mb, name = name, due = Time.timeD + Math.Max(0, time), repeat = repeat });
        }
        internal static void CancelInvoke(MonoBehaviour mb, string name)
        {
            foreach (Invocation i in invokes)
                if (ReferenceEquals(i.mb, mb) && (name == null || i.name == name)) i.dead = true;
        }
        static void InvokePass()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.dead) continue;
                if (i.mb.destroyed) { i.dead = true; continue; }
                if (Time.timeD + 1e-6 < i.due) continue;
                if (i.repeat > 0) i.due += i.repeat; else i.dead = true;
                CallByName(i.mb, i.name, null, true);
            }
        }

        // ---- Destroy ----

        internal static void QueueDestroy(Object obj, float t)
        {
            // Outside a frame, a zero-delay Destroy takes effect at once, whereas Unity always
            // delays Destroy until after the current update loop.
            if (!inFrame && t <= 0) { DestroyNow(obj, true); return; }
            destroys.Add(new PendingDestroy { obj = obj, due = Time.timeD + Math.Max(0, t) });
        }

        static void ProcessDestroys()
        {
            while (true)
            {
                var due = destroys.FindAll(p => Time.timeD + 1e-6 >= p.due);
                if (due.Count == 0) return;
                destroys.RemoveAll(p => due.Contains(p));
                foreach (PendingDestroy p in due) DestroyNow(p.obj, true);
            }
        }

        internal static void DestroyNow(Object obj, bool messages)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (messages && Live(go)) DeactivateTree(go);
                DestroyTree(go, messages);
                Transform p = go.transform.parentRaw;
                if (p != null) p.children.Remove(go.transform);
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
                return;
            }
            Component c = obj as Component;
            if (c != null)
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    StopCoroutines(mb, null, null);
                    if (messages && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, MsgsOf(mb.GetType()).onDisable); }
                    if (messages && mb.awoken) Call(mb, MsgsOf(mb.GetType()).onDestroy);
                }
                c.destroyed = true;
                c.go.components.Remove(c);
                hierarchyVersion++;
                try { c.EngineDestroyed(); }
                catch (Exception e) { Debug.LogException(e); }
                return;
            }
            obj.destroyed = true;
        }

        static void DestroyTree(GameObject go, bool messages)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb == null || mb.destroyed) continue;
                StopCoroutines(mb, null, null);
                if (messages && mb.awoken) Call(mb, MsgsOf(mb.GetType()).onDestroy);
            }
            foreach (Transform ch in go.transform.children.ToArray())
                if (!ch.go.destroyed) DestroyTree(ch.go, messages);
            foreach (Component c in go.components.ToArray())
            {
                if (c.destroyed) continue;
                c.destroyed = true;
                try { c.EngineDestroyed(); }
                catch (Exception e) { Debug.LogException(e); }
            }
            go.destroyed = true;
            hierarchyVersion++;
        }
    }
}
