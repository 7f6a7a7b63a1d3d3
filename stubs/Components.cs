// Stand-in for the engine: animation, audio and sprite components, which keep their state and draw or play nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<int, float> parameters = new Dictionary<int, float>();

        /// <summary>FNV-1a, so a name gives the same id in every run.</summary>
        public static int StringToHash(string name)
        {
            uint hash = 2166136261;
            foreach (char ch in name) hash = (hash ^ ch) * 16777619;
            return unchecked((int)hash);
        }

        public void SetBool(int id, bool value) => parameters[id] = value ? 1f : 0f;
        public void SetTrigger(int id) => parameters[id] = 1f;
        public void SetFloat(int id, float value) => parameters[id] = value;
        public bool GetBool(int id) => GetFloat(id) != 0f;
        public float GetFloat(int id) => parameters.TryGetValue(id, out float v) ? v : 0f;
    }

    public class Animation : Behaviour
    {
        /// <summary>Stand-in only: the clip last played, queued or faded to.</summary>
        public string PlayingClip { get; private set; }
        public void PlayQueued(string animation) => PlayingClip = animation;
        public void CrossFade(string animation, float fadeLength) => PlayingClip = animation;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public float volume = 1f;
        public bool isPlaying { get; private set; }

        /// <summary>Stand-in only: the clip last played as a one-shot.</summary>
        public AudioClip LastOneShot { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) => LastOneShot = clip;
    }

    public class Sprite : Object { }

    public class SpriteRenderer : Component
    {
        public Sprite sprite;
    }
}
