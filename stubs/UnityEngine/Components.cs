// Plain stand-in for the Unity engine: the components and assets the game's scripts use, holding
// their state for the stand-in renderer instead of drawing or playing anything.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Sprite : Object
    {
    }

    public class AudioClip : Object
    {
    }

    public class Texture2D : Object
    {
    }

    public class TextAsset : Object
    {
        public string text { get; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;

        internal override string Describe()
        {
            return GetType().Name + "(" + (enabled ? "on" : "off") + ", order " + sortingOrder + ")";
        }
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        private Dictionary<string, bool> bools = new Dictionary<string, bool>();

        /// <summary>
        /// Any name is stored here, while Unity keeps only the parameters its controller defines
        /// and warns about others.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            bools[name] = value;
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        internal override Component Clone()
        {
            Animator copy = (Animator)base.Clone();
            copy.bools = new Dictionary<string, bool>(bools);
            return copy;
        }

        internal override string Describe()
        {
            return "Animator(" + string.Join(", ", bools.Select(pair => pair.Key + "=" + pair.Value)) + ")";
        }
    }

    /// <summary>
    /// Plays nothing: each play writes a log line naming the clip, and "muted" when muted.
    /// </summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool mute;
        public float volume = 1f;

        public void Play()
        {
            PlayOneShot(clip);
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            Debug.Log("Audio " + gameObject.name + " plays " + oneShot.name + (mute ? " muted" : ""));
        }

        internal override string Describe()
        {
            return "AudioSource(" + (clip == null ? "no clip" : clip.name) + (mute ? ", muted" : "") + ", volume " + volume + ")";
        }
    }
}
