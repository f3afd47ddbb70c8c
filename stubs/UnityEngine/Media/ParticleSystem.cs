// Stand-in for the Unity engine: ParticleSystem, keeping its time; nothing is drawn.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        // Every system runs one second.
        public float duration { get { return 1f; } }
        public float time { get; set; }

        public void Play(bool withChildren) { }
        public void Stop() { }
        public void Clear() { }

        // Moves the system's time on by t (from zero when restart is set).
        public void Simulate(float t, bool withChildren, bool restart)
        {
            time = restart ? t : time + t;
        }
    }
}
