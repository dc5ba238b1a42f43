// Stand-in for the Unity engine's particle systems (ParticleSystem, the legacy ParticleEmitter). No particles: a system
// keeps its settings; one of the missing art is blank (no particles, no duration), so it is alive only in the frame it
// is played in, and ends at once.
namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        private int m_PlayFrame = -1;

        public bool enableEmission { get; set; } = true;
        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;

        public void Play()
        {
            m_PlayFrame = Time.frameCount;
        }

        public void Stop()
        {
            m_PlayFrame = -1;
        }

        public void Pause()
        {
            m_PlayFrame = -1;
        }

        public bool IsAlive()
        {
            return m_PlayFrame == Time.frameCount;
        }
    }

    public class ParticleEmitter : Component
    {
        public bool emit { get; set; } = true;
    }
}
