// Stand-in for the Unity engine (UnityEngine): MonoBehaviour (coroutines, Invoke).
using System.Collections;

namespace UnityEngine
{
    /// <summary>
    /// Only one overload each of StartCoroutine, Invoke and CancelInvoke exists here, and all three
    /// defer to Host.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, enabledCalled, started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine, null); }

        public void Invoke(string methodName, float time) { Host.AddInvoke(this, methodName, time, -1); }
        public void CancelInvoke(string methodName) { Host.CancelInvoke(this, methodName); }
    }
}
