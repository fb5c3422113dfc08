// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, world and local space; left-handed, Y up).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is declared; Unity's enum also has World as 0, and Rotate treats any value but
    /// Self as world space.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component
    {
        internal Vector3 localPositionRaw;
        internal Quaternion localRotationRaw = Quaternion.identity;
        internal Vector3 localScaleRaw = Vector3.one;
        internal Transform parentRaw;
        internal readonly List<Transform> children = new List<Transform>();

        protected Transform() { }

        public Vector3 localPosition { get { return localPositionRaw; } set { localPositionRaw = value; } }
        public Quaternion localRotation { get { return localRotationRaw; } set { localRotationRaw = value.normalized; } }
        public Vector3 localScale { get { return localScaleRaw; } set { localScaleRaw = value; } }

        public Vector3 position
        {
            get { return parentRaw == null ? localPositionRaw : parentRaw.TransformPoint(localPositionRaw); }
            set { localPositionRaw = parentRaw == null ? value : parentRaw.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentRaw == null ? localRotationRaw : parentRaw.rotation * localRotationRaw; }
            set { localRotationRaw = (parentRaw == null ? value : Quaternion.Inverse(parentRaw.rotation) * value).normalized; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale
        {
            // Scales are multiplied axis by axis, ignoring rotations between levels, which Unity's
            // value takes into account.
            get { return parentRaw == null ? localScaleRaw : Vector3.Scale(parentRaw.lossyScale, localScaleRaw); }
        }

        public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
        public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
        public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

        // Hierarchy
        public Transform parent { get { return parentRaw; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentRaw != null) t = t.parentRaw; return t; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
            return children[index];
        }
        public bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentRaw) if (t == p) return true;
            return false;
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            if (p == parentRaw) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform its own descendant"); return; }
            bool wasLive = Host.Live(go);
            SceneManagement.SceneData oldScene = go.Scene;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if (parentRaw != null) parentRaw.children.Remove(this);
            parentRaw = p;
            if (p != null) p.children.Add(this);
            else go.sceneData = oldScene;
            Host.hierarchyVersion++;
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                if (p != null)
                {
                    Vector3 ps = p.lossyScale;
                    localScaleRaw = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
                else localScaleRaw = ws;
            }
            bool live = Host.Live(go);
            if (live && !wasLive) Host.ActivateTree(go);
            else if (wasLive && !live) Host.DeactivateTree(go);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }

        // Space conversions
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = localPositionRaw + localRotationRaw * Vector3.Scale(localScaleRaw, p);
            return parentRaw == null ? r : parentRaw.TransformPoint(r);
        }
        public Vector3 InverseTransformPoint(Vector3 w)
        {
            Vector3 p = parentRaw == null ? w : parentRaw.InverseTransformPoint(w);
            Vector3 l = Quaternion.Inverse(localRotationRaw) * (p - localPositionRaw);
            return new Vector3(Div(l.x, localScaleRaw.x), Div(l.y, localScaleRaw.y), Div(l.z, localScaleRaw.z));
        }
        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        // Motion
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) localRotation = localRotationRaw * q;
            else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) { if (target) LookAt(target.position, Vector3.up); }
        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 1e-12f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    public class UnityException : System.Exception
    {
        public UnityException(string message) : base(message) { }
    }
}
