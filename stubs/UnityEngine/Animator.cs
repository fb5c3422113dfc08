// Stand-in for the Unity engine (UnityEngine): plain Mecanim (Animator, states registered by the host, StateMachineBehaviour).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum HumanBodyBones
    {
        LeftFoot = 5, RightFoot = 6, Spine = 7, Chest = 8, Head = 10, LeftHand = 17, RightHand = 18
    }

    public class Avatar : Object
    {
    }

    public class AnimationClip : Object
    {
        public float length;
        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public struct AnimatorClipInfo
    {
        public AnimationClip clip;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;
        /// <summary>
        /// Matches only the bare state name, unlike Unity, which also accepts the name qualified by
        /// its layer (layer name, a dot, then the state name).
        /// </summary>
        public bool IsName(string name) { return stateName == name; }
    }

    // Plain class, like a ScriptableObject; Object gives it Instantiate and Destroy.
    public class StateMachineBehaviour : Object
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        /// <summary>
        /// The animator here never calls OnStateMove. It calls only enter, update and exit, whereas
        /// Unity also calls OnStateMove right after OnAnimatorMove.
        /// </summary>
        public virtual void OnStateMove(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }

        // A copy for a cloned animator, with its own lists.
        internal StateMachineBehaviour Copy()
        {
            var c = (StateMachineBehaviour)MemberwiseClone();
            for (Type t = GetType(); t != typeof(StateMachineBehaviour); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is IList && !(v is Array) && f.FieldType.IsGenericType)
                        f.SetValue(c, Activator.CreateInstance(v.GetType(), v));
                }
            }
            return c;
        }
    }

    public class Animator : Behaviour
    {
        class State
        {
            public string name;
            public float length;
            public StateMachineBehaviour[] behaviours;
            public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>();
        }

        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, int> ints = new Dictionary<string, int>();
        Dictionary<string, bool> bools = new Dictionary<string, bool>();
        List<string> triggers = new List<string>();
        List<State> states = new List<State>();
        State current;
        float time;
        string pending;

        public Avatar avatar;

        // Host: registers a state; the first one added is the default state, which never ends.
        public void AddState(string name, float length, params StateMachineBehaviour[] behaviours)
        {
            states.Add(new State { name = name, length = length, behaviours = behaviours ?? new StateMachineBehaviour[0] });
        }

        // Host: an animation event calling `method` on the object's scripts when the state's time passes `time`.
        public void AddEvent(string state, float time, string method)
        {
            State s = Find(state);
            if (s == null) throw new ArgumentException("No animator state " + state);
            s.events.Add(new KeyValuePair<float, string>(time, method));
        }

        State Find(string name)
        {
            foreach (State s in states) if (s.name == name) return s;
            return null;
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        /// <summary>
        /// An unset parameter reads as zero or false here with no message, while Unity logs a
        /// warning that the parameter does not exist.
        /// </summary>
        public float GetFloat(string name) { float v; return floats.TryGetValue(name, out v) ? v : 0; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public int GetInteger(string name) { int v; return ints.TryGetValue(name, out v) ? v : 0; }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public bool GetBool(string name) { bool v; return bools.TryGetValue(name, out v) && v; }
        public void SetTrigger(string name) { if (!triggers.Contains(name)) triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }

        public void Play(string stateName) { pending = stateName; }

        /// <summary>
        /// Finds a descendant named after the bone, or makes an empty child with that name, without
        /// looking at the avatar, unlike Unity, which returns null for a bone that the humanoid
        /// avatar does not map.
        /// </summary>
        public Transform GetBoneTransform(HumanBodyBones bone)
        {
            string n = bone.ToString();
            Transform t = FindBelow(transform, n);
            if (t != null) return t;
            GameObject b = new GameObject(n);
            b.transform.SetParent(transform, false);
            return b.transform;
        }

        static Transform FindBelow(Transform t, string n)
        {
            for (int i = 0; i < t.childCount; i++)
            {
                Transform c = t.GetChild(i);
                if (c.name == n) return c;
                c = FindBelow(c, n);
                if (c != null) return c;
            }
            return null;
        }

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            State s = Current;
            if (s == null) return new AnimatorClipInfo[0];
            return new[] { new AnimatorClipInfo { clip = new AnimationClip(s.name, s.length) } };
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return Info(Current); }

        // The current state's name ("" before any state); not Unity API, for the host and tests.
        public string currentState { get { State s = Current; return s != null ? s.name : ""; } }

        State Current { get { return current ?? (states.Count > 0 ? states[0] : null); } }

        AnimatorStateInfo Info(State s)
        {
            return new AnimatorStateInfo { stateName = s != null ? s.name : "" };
        }

        void Call(State s, int kind)
        {
            if (s == null) return;
            AnimatorStateInfo info = Info(s);
            foreach (StateMachineBehaviour b in s.behaviours)
            {
                if (b == null) continue;
                try
                {
                    if (kind == 0) b.OnStateEnter(this, info, 0);
                    else if (kind == 1) b.OnStateUpdate(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (Exception e) { Debug.LogException(e); }
            }
        }

        void Enter(State s)
        {
            if (current != null) Call(current, 2);
            if (!alive) return;
            current = s;
            time = 0;
            Fire(s, -1, 0);
            Call(s, 0);
        }

        bool alive { get { return this != null && gameObject.activeInHierarchy; } }

        // Events with time in (from, to].
        void Fire(State s, float from, float to)
        {
            foreach (var e in s.events.ToArray())
                if (e.Key > from && e.Key <= to && alive && enabled) gameObject.Message(e.Value, null);
        }

        internal override void EngineUpdate(float dt)
        {
            if (states.Count == 0) return;
            if (current == null) Enter(states[0]);
            if (pending != null)
            {
                State s = Find(pending);
                pending = null;
                if (s != null && s != current) Enter(s);
            }
            else
            {
                // A trigger here names a state to enter and stays set until that state can be
                // entered, whereas Unity triggers only feed the transitions of the controller.
                foreach (string tr in triggers.ToArray())
                {
                    State s = Find(tr);
                    if (s == null || s == current) continue;
                    triggers.Remove(tr);
                    Enter(s);
                    break;
                }
            }
            if (!alive || current == null) return;

            float from = time;
            time += dt;
            State cur = current;
            if (cur == states[0])
            {
                Fire(cur, from, time);
                if (cur.length > 0 && time >= cur.length)
                {
                    time -= cur.length * (float)Math.Floor(time / cur.length);
                    Fire(cur, -1, time);
                }
            }
            else
            {
                Fire(cur, from, Math.Min(time, cur.length));
                if (current == cur && alive && time >= cur.length)
                {
                    Enter(states[0]);
                    return;
                }
            }
            if (current == cur && alive) Call(cur, 1);
        }

        internal override void AfterClone()
        {
            floats = new Dictionary<string, float>(floats);
            ints = new Dictionary<string, int>(ints);
            bools = new Dictionary<string, bool>(bools);
            triggers = new List<string>(triggers);
            var copy = new List<State>();
            foreach (State s in states)
            {
                var behaviours = new StateMachineBehaviour[s.behaviours.Length];
                for (int i = 0; i < behaviours.Length; i++) behaviours[i] = s.behaviours[i] != null ? s.behaviours[i].Copy() : null;
                copy.Add(new State { name = s.name, length = s.length, behaviours = behaviours,
                    events = new List<KeyValuePair<float, string>>(s.events) });
            }
            states = copy;
            current = null;
            time = 0;
            pending = null;
        }
    }
}
