// Stand-in for the Unity engine (UnityEngine): Camera, renderers, materials, textures, sprites and gizmos, as plain data.
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Every argument is ignored and a blank Sprite comes back, unlike Unity, which builds the
        /// sprite from that region of the texture with that pivot.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite(); }
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        public Material() { }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] mats = new Material[0];
        internal override bool EngineEnabled { get { return enabled; } }

        /// <summary>
        /// The getter returns the stored array itself; Unity's getter returns a copy.
        /// </summary>
        public Material[] materials { get { return mats; } set { mats = value ?? new Material[0]; } }

        internal override void AfterClone() { mats = (Material[])mats.Clone(); }
    }

    public class SkinnedMeshRenderer : Renderer { }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float farClipPlane = 1000;

        // The first enabled camera tagged "MainCamera" on an active object.
        public static Camera main
        {
            get
            {
                foreach (Camera c in Host.Components<Camera>())
                    if (c.enabled && c.CompareTag("MainCamera")) return c;
                return null;
            }
        }

        // Pixels from the bottom left, z the depth in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = Screen.height * 0.5f, halfW = Screen.width * 0.5f;
            if (Math.Abs(p.z) < 1e-6f) return new Vector3(halfW, halfH, p.z);
            float f = halfH / (float)Math.Tan(fieldOfView * 0.5f * Math.PI / 180);
            return new Vector3(halfW + p.x / p.z * f, halfH + p.y / p.z * f, p.z);
        }
    }

    public static class Gizmos
    {
        public static Color color = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
