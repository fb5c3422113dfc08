// Stand-in for the Unity engine (UnityEngine): ParticleSystem, reduced to playing state and a forward collision ray.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct ParticleCollisionEvent
    {
        public Component colliderComponent;
    }

    public class ParticleSystem : Component
    {
        public const float CollisionRange = 10;
        public bool playOnAwake = true;
        bool started, playing;
        ParticleCollisionEvent? lastHit;

        public bool isPlaying { get { Begin(); return playing; } }

        void Begin() { if (!started) { started = true; playing = playOnAwake; } }

        public void Play() { started = true; playing = true; }
        public void Stop() { started = true; playing = false; }

        // Each physics step: the first collider (triggers too) along the forward ray within range, not on this
        // object or its parents, gets reported to this object's scripts.
        internal void Step()
        {
            lastHit = null;
            if (!isPlaying) return;
            RaycastHit hit;
            if (!Physics.Cast(transform.position, transform.forward, CollisionRange, -1, true, c => Physics.Under(transform, c.transform), out hit)) return;
            lastHit = new ParticleCollisionEvent { colliderComponent = hit.collider };
            gameObject.Message("OnParticleCollision", hit.collider.gameObject);
        }

        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            if (lastHit.HasValue && lastHit.Value.colliderComponent != null && lastHit.Value.colliderComponent.gameObject == go)
                collisionEvents.Add(lastHit.Value);
            return collisionEvents.Count;
        }

        internal override void AfterClone() { lastHit = null; }
    }
}
