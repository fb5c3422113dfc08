// Stand-in for the Unity engine (UnityEngine.Events): UnityEvent and UnityAction.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void RemoveListener(UnityAction call) { listeners.Remove(call); }
        public void RemoveAllListeners() { listeners.Clear(); }
        // Runs the listeners present when it starts, so a listener may add or remove listeners.
        public void Invoke() { foreach (UnityAction a in listeners.ToArray()) a(); }
        internal void CopyTo(UnityEvent other) { other.listeners.AddRange(listeners); }
    }
}
