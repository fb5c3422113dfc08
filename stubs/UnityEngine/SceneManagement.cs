// Stand-in for the Unity engine (UnityEngine.SceneManagement): scenes built by registered builders.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    internal class SceneData
    {
        public string name;
        public bool loaded;
        public readonly int handle = ++count;
        static int count;
    }

    public struct Scene
    {
        readonly SceneData data;
        internal Scene(SceneData data) { this.data = data; }
        public string name { get { return data == null ? null : data.name; } }
        public int handle { get { return data == null ? 0 : data.handle; } }
        public static bool operator ==(Scene a, Scene b) { return a.data == b.data; }
        public static bool operator !=(Scene a, Scene b) { return a.data != b.data; }
        public override bool Equals(object o) { return o is Scene && ((Scene)o).data == data; }
        public override int GetHashCode() { return handle; }
    }

    public static class SceneManager
    {
        class Op
        {
            public bool unload;
            public string name;
            public LoadSceneMode mode;
            public SceneData scene;
            public AsyncOperation op;
        }

        static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
        internal static readonly SceneData ddol = new SceneData { name = "DontDestroyOnLoad", loaded = true };
        static readonly List<SceneData> loaded = new List<SceneData>();
        static SceneData active, building;
        static readonly List<Op> queue = new List<Op>();
        static readonly List<Op> asyncLoads = new List<Op>();
        static bool processing;

        public static void Register(string name, Action build)
        {
            builders[name] = build;
        }

        internal static SceneData CurrentForNew()
        {
            if (building != null) return building;
            if (active == null)
            {
                active = new SceneData { name = "", loaded = true };
                loaded.Add(active);
            }
            return active;
        }

        public static Scene GetActiveScene() { return new Scene(active); }
        public static Scene GetSceneByName(string name)
        {
            for (int i = loaded.Count - 1; i >= 0; i--) if (loaded[i].name == name) return new Scene(loaded[i]);
            return new Scene(null);
        }

        static bool Known(string name)
        {
            if (name != null && builders.ContainsKey(name)) return true;
            Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings or the AssetBundle has not been loaded.");
            return false;
        }

        public static void LoadScene(string sceneName) { LoadScene(sceneName, LoadSceneMode.Single); }
        public static void LoadScene(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return;
            queue.Add(new Op { name = sceneName, mode = mode });
            // Outside a frame the load runs at once, before LoadScene returns; Unity does not load
            // within the call but in the next frame.
            if (!Host.inFrame) Process();
        }

        // Progress advances over the following frames; the scene loads once it reaches 0.9 and activation is allowed.
        public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
        {
            if (!Known(sceneName)) return null;
            Op o = new Op { name = sceneName, mode = mode, op = new AsyncOperation() };
            asyncLoads.Add(o);
            return o.op;
        }

        public static AsyncOperation UnloadSceneAsync(string sceneName) { return Unload(GetSceneByName(sceneName), sceneName); }
        static AsyncOperation Unload(Scene scene, string label)
        {
            SceneData data = null;
            foreach (SceneData s in loaded) if (new Scene(s) == scene) data = s;
            if (data == null)
            {
                Debug.LogError("Scene to unload is invalid: " + label);
                return null;
            }
            Op o = new Op { unload = true, scene = data, op = new AsyncOperation() };
            queue.Add(o);
            if (!Host.inFrame) Process();
            return o.op;
        }

        internal static void EndOfFrame()
        {
            foreach (Op o in asyncLoads.ToArray())
            {
                if (o.op.progress < 0.9f) o.op.progress = Math.Min(0.9f, o.op.progress + 0.3f);
                else { asyncLoads.Remove(o); queue.Add(o); }
            }
            Process();
        }

        static void Process()
        {
            if (processing) return;
            processing = true;
            try
            {
                while (queue.Count > 0)
                {
                    Op o = queue[0];
                    queue.RemoveAt(0);
                    if (o.unload) DoUnload(o.scene);
                    else DoLoad(o.name, o.mode);
                    if (o.op != null) o.op.Finish();
                }
            }
            finally { processing = false; }
        }

        static void DestroyScene(SceneData s)
        {
            foreach (GameObject go in Host.AllObjects())
                if (go.transform.parentRaw == null && go.sceneData == s) Host.DestroyNow(go, true);
            s.loaded = false;
            loaded.Remove(s);
        }

        static void DoLoad(string name, LoadSceneMode mode)
        {
            if (mode == LoadSceneMode.Single)
            {
                foreach (SceneData s in loaded.ToArray()) DestroyScene(s);
                active = null;
            }
            SceneData sd = new SceneData { name = name, loaded = true };
            loaded.Add(sd);
            // As in Unity, an additive load leaves the active scene as it is.
            if (mode == LoadSceneMode.Single || active == null) active = sd;
            SceneData prev = building;
            building = sd;
            try { Host.Build(builders[name]); }
            finally { building = prev; }
        }

        static void DoUnload(SceneData s)
        {
            if (!s.loaded) return;
            DestroyScene(s);
            // Unloading the only loaded scene goes ahead here and leaves no active scene, whereas
            // Unity refuses to unload the last loaded scene.
            if (active == s) active = loaded.Count > 0 ? loaded[loaded.Count - 1] : null;
        }

        internal static void ResetScenes()
        {
            loaded.Clear();
            queue.Clear();
            asyncLoads.Clear();
            active = null;
            building = null;
            processing = false;
        }
    }
}
