// Stand-in of Unity's renderers, audio and particles: plain records, nothing is drawn or heard.
namespace UnityEngine
{
    public class Sprite : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public bool loop;
        [EngineState] internal double playedAt = double.NegativeInfinity;
        [EngineState] public int playCount;

        /// <summary>
        /// Unlike Unity, where pitch changes the playback rate, a non-looping clip in this stub
        /// counts as playing for exactly clip.length seconds after Play, whatever the pitch.
        /// </summary>
        public bool isPlaying => clip != null && (loop ? playedAt > double.NegativeInfinity : Time.timeAsDouble < playedAt + clip.length);
        public void Play() { playedAt = Time.timeAsDouble; playCount++; }
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) => playCount++;
    }

    public class ParticleSystem : Component
    {
        [EngineState] public bool isPlaying;
        /// <summary>
        /// Play here sets isPlaying until Stop is called, unlike Unity, where a non-looping system
        /// stops by itself once its duration has passed and its particles are gone.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }
}
