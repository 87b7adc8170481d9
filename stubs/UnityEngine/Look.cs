/*
 * Stand-in for Unity's look, sound and animation: no renderer and no audio device. Each keeps the
 * state src/ sets so it can be read back: Camera, RenderSettings, Renderer, Material, Texture,
 * Sprite, ParticleSystem, Animator, Animation (states whose time runs with deltaTime and speed
 * and stop at their clip's length), AudioSource (playing for its clip's length) and AudioClip.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Keeps look, animation and sound settings as plain fields and lists that the Describe
    /// overrides turn into short text. Animation and AudioSource are the types here that change by
    /// themselves over time, in their Update methods.
    /// </summary>
    public enum FogMode { Linear = 1, Exponential, ExponentialSquared }

    public static class RenderSettings
    {
        public static bool fog;
        public static FogMode fogMode = FogMode.ExponentialSquared;
        public static float fogStartDistance, fogEndDistance = 300;
    }

    public class Camera : Behaviour
    {
        public float farClipPlane = 1000;

        /// <summary>The active, enabled camera tagged "MainCamera".</summary>
        public static Camera main
        {
            get { return StandIn.SceneComponents().OfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
        }

        public override string Describe() { return "farClipPlane " + farClipPlane; }
    }

    public class Texture : Object
    {
        public Texture(string name) { this.name = name; }
    }

    public class Sprite : Object
    {
        public Sprite(string name) { this.name = name; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();
        public Texture mainTexture;

        public Material(string name) { this.name = name; }

        public void SetTextureOffset(string name, Vector2 offset) { _offsets[name] = offset; }

        public Vector2 GetTextureOffset(string name)
        {
            Vector2 offset;
            return _offsets.TryGetValue(name, out offset) ? offset : Vector2.zero;
        }
    }

    /// <summary>No instancing: material and sharedMaterial are the same slot, as are materials and sharedMaterials.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public int sortingOrder;
        public Material[] materials = new Material[0];

        public Material[] sharedMaterials { get { return materials; } set { materials = value; } }
        public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }

        public Material sharedMaterial
        {
            get { return materials.Length > 0 ? materials[0] : null; }
            set
            {
                if (materials.Length == 0) materials = new Material[1];
                materials[0] = value;
            }
        }

        public override string Describe()
        {
            return (enabled ? "" : "hidden ") + (sortingOrder != 0 ? "order " + sortingOrder + " " : "") + string.Join(", ", materials.Select(m => m == null ? "none" :
                m.name + (m.mainTexture != null ? " texture " + m.mainTexture.name : "") + " offset " + m.GetTextureOffset("_MainTex")));
        }
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;

        public override string Describe() { return enableEmission ? "emitting" : ""; }
    }

    /// <summary>Remembers the state played, its start time and the triggers set.</summary>
    public class Animator : Behaviour
    {
        public string state = "";
        public float normalizedTime;
        [System.NonSerialized] public readonly List<string> triggers = new List<string>();

        public void Play(string stateName) { state = stateName; }
        public void Play(string stateName, int layer, float normalizedTime) { state = stateName; this.normalizedTime = normalizedTime; }
        /// <summary>
        /// Each call appends, so a trigger set twice is listed twice and none is ever consumed,
        /// whereas Unity keeps a trigger as a single flag that a transition resets.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }

        public override string Describe() { return (enabled ? "" : "disabled ") + "state " + state + (normalizedTime != 0 ? " at " + normalizedTime : "") + (triggers.Count > 0 ? " triggers " + string.Join(",", triggers) : ""); }
    }

    public class AnimationClip : Object
    {
        public float length;

        public AnimationClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AnimationState
    {
        public string name;
        public AnimationClip clip;
        public float speed = 1, time;
        internal bool playing;
    }

    public class Animation : Behaviour, IEnumerable
    {
        [System.NonSerialized] private List<AnimationState> _states = new List<AnimationState>();
        public AnimationClip clip;

        public bool isPlaying { get { return _states.Any(s => s.playing); } }
        public AnimationState this[string name] { get { return _states.FirstOrDefault(s => s.name == name); } }
        public IEnumerator GetEnumerator() { return _states.ToList().GetEnumerator(); }

        public void AddClip(AnimationClip clip, string newName)
        {
            _states.Add(new AnimationState { name = newName, clip = clip });
        }

        /// <summary>Stops the others; a state already playing goes on from where it is.</summary>
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            if (state == null)
            {
                return false;
            }
            foreach (AnimationState other in _states.Where(s => s != state))
            {
                other.playing = false;
                other.time = 0;
            }
            state.playing = true;
            return true;
        }

        public bool Play()
        {
            AnimationState state = _states.FirstOrDefault(s => s.clip == clip);
            return state != null && Play(state.name);
        }

        public void Stop()
        {
            foreach (AnimationState state in _states)
            {
                state.playing = false;
                state.time = 0;
            }
        }

        private void Update()
        {
            foreach (AnimationState state in _states.Where(s => s.playing))
            {
                state.time += Time.deltaTime * state.speed;
                // Every state stops and rewinds once its time reaches the clip length, because
                // this stub has no wrap mode, whereas in Unity a clip set to loop keeps playing.
                if (state.time >= state.clip.length)
                {
                    state.playing = false;
                    state.time = 0;
                }
            }
        }

        internal override void CopyFrom(Component original)
        {
            _states = ((Animation)original)._states.Select(s => new AnimationState { name = s.name, clip = s.clip, speed = s.speed }).ToList();
        }

        public override string Describe()
        {
            AnimationState playing = _states.FirstOrDefault(s => s.playing);
            return playing == null ? "stopped" : "playing " + playing.name;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public static class AudioListener
    {
        public static float volume = 1;
    }

    /// <summary>Plays (silently) for its clip's length; plays its clip on awake like Unity's default.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool playOnAwake = true;
        private float _left;
        private string _playing;

        public bool isPlaying { get { return _left > 0; } }

        public void Play()
        {
            if (clip != null)
            {
                PlayOneShot(clip);
            }
        }

        /// <summary>
        /// Replaces whatever was playing and restarts the countdown with the one-shot's length and
        /// name, whereas Unity's PlayOneShot plays over the source's current clip without stopping
        /// it.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot)
        {
            _left = oneShot.length;
            _playing = oneShot.name;
        }

        private void Awake()
        {
            if (playOnAwake)
            {
                Play();
            }
        }

        private void Update() { _left -= Time.unscaledDeltaTime; }

        public override string Describe() { return isPlaying ? "playing " + _playing + " volume " + volume : "silent"; }
    }
}
