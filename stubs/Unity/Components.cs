// Stands in for Unity's built-in components and assets (Camera, Canvas, CanvasGroup, Collider, Renderer, Material, Sprite, AudioSource, Animator, ParticleSystem, GUI) and the UI types of UnityEngine.UI, as plain data: no rendering, physics or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        /// <summary>The first enabled camera on an active object.</summary>
        public static Camera main
        {
            get
            {
                // Any enabled camera on an active object counts, in the order FindAll gives them,
                // whereas Unity's Camera.main returns only a camera tagged MainCamera.
                foreach (Camera c in StandIn.FindAll<Camera>(true))
                    if (c.enabled) return c;
                return null;
            }
        }
    }

    public class Canvas : Behaviour
    {
        public delegate void WillRenderCanvases();

        /// <summary>Raised by ForceUpdateCanvases.</summary>
        public static event WillRenderCanvases willRenderCanvases;

        public static void ForceUpdateCanvases() => willRenderCanvases?.Invoke();
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class Renderer : Component
    {
        Material _material;

        /// <summary>This renderer's material (made on first use).</summary>
        public Material material
        {
            get { return _material ?? (_material = new Material { name = name + " (Instance)" }); }
            set { _material = value; }
        }
    }

    public class Material : Object
    {
        public Color color { get; set; } = Color.white;
    }

    public sealed class Mesh : Object { }

    public sealed class Sprite : Object { }

    public sealed class AudioClip : Object { }

    /// <summary>Keeps the clips it was asked to play; there is no sound device.</summary>
    public sealed class AudioSource : Behaviour
    {
        [NonSerialized] readonly List<AudioClip> _played = new List<AudioClip>();

        public float volume { get; set; } = 1f;

        /// <summary>The stand-in's own: the clips played so far.</summary>
        public IReadOnlyList<AudioClip> PlayedClips => _played;

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip is null) Debug.LogWarning("PlayOneShot was called with a null AudioClip.");
            else _played.Add(clip);
        }
    }

    /// <summary>Records triggers, bools and speed; animation events come from StandIn.SetAnimationEvent.</summary>
    public sealed class Animator : Behaviour
    {
        [Serializable]
        internal class ClipEvent
        {
            public string trigger, method;
            public float delay;
        }

        internal List<ClipEvent> _events = new List<ClipEvent>();
        [NonSerialized] readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [NonSerialized] readonly List<string> _triggers = new List<string>();

        public float speed { get; set; } = 1f;

        /// <summary>The stand-in's own: the triggers set so far, in order.</summary>
        public IReadOnlyList<string> Triggers => _triggers;

        public void SetTrigger(string name)
        {
            _triggers.Add(name);
            StandIn.AnimationTriggered(this, name);
        }

        /// <summary>
        /// Any name is accepted, and an unknown name reads back false without a warning, whereas
        /// Unity warns when the Animator has no such parameter.
        /// </summary>
        public void SetBool(string name, bool value) => _bools[name] = value;
        public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;
    }

    public enum ParticleSystemStopAction { None, Disable, Destroy, Callback }

    /// <summary>Plays for a short fixed duration (0.5 s, looping by default); when it stops, stopAction applies.</summary>
    public sealed class ParticleSystem : Component
    {
        internal bool _loop = true, _playOnAwake = true;
        internal ParticleSystemStopAction _stopAction;
        /// <summary>
        /// A new Unity particle system lasts 5 s; this stub uses 0.5 s.
        /// </summary>
        internal float _duration = 0.5f;
        [NonSerialized] float _left;
        [NonSerialized] bool _playing;

        public MainModule main => new MainModule(this);
        public bool isPlaying => _playing;

        public void Play()
        {
            _playing = true;
            _left = _duration;
            if (!StandIn.Particles.Contains(this)) StandIn.Particles.Add(this);
        }

        internal void Activated()
        {
            if (_playOnAwake) Play();
        }

        internal void Tick(float dt)
        {
            if (IsDead || !_playing)
            {
                StandIn.Particles.Remove(this);
                return;
            }
            if (!gameObject.activeInHierarchy) return;
            _left -= dt;
            if (_left > 0) return;
            if (_loop)
            {
                _left += _duration;
                return;
            }
            _playing = false;
            StandIn.Particles.Remove(this);
            switch (_stopAction)
            {
                case ParticleSystemStopAction.Disable:
                    gameObject.SetActive(false);
                    break;
                case ParticleSystemStopAction.Destroy:
                    Destroy(gameObject);
                    break;
                case ParticleSystemStopAction.Callback:
                    foreach (Component c in gameObject._components.ToArray())
                        if (c is MonoBehaviour b && !b.IsDead) StandIn.Send(b, "OnParticleSystemStopped");
                    break;
            }
        }

        /// <summary>Writes through to its particle system.</summary>
        public struct MainModule
        {
            readonly ParticleSystem _ps;
            internal MainModule(ParticleSystem ps) { _ps = ps; }
            public bool loop { get { return _ps._loop; } set { _ps._loop = value; } }
            public bool playOnAwake { get { return _ps._playOnAwake; } set { _ps._playOnAwake = value; } }
            public float duration { get { return _ps._duration; } set { _ps._duration = value; } }
            public ParticleSystemStopAction stopAction { get { return _ps._stopAction; } set { _ps._stopAction = value; } }
        }
    }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public sealed class GUIStyle
    {
        public int fontSize { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();
    }

    /// <summary>Immediate-mode GUI: labels are recorded in StandIn.GuiLabels.</summary>
    public class GUI
    {
        /// <summary>
        /// position and style are ignored here and only the text is recorded, where Unity would
        /// draw the label.
        /// </summary>
        public static void Label(Rect position, string text, GUIStyle style) => StandIn.DrawLabel(text);
    }
}

namespace UnityEngine.UI
{
    /// <summary>Base of Text and Image.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        Color _color = Color.white;
        public virtual Color color { get { return _color; } set { _color = value; } }
    }

    public class Text : Graphic
    {
        string _text = string.Empty;
        public virtual string text { get { return _text; } set { _text = value ?? string.Empty; } }
        public int fontSize { get; set; } = 14;
    }

    public class Image : Graphic
    {
        Sprite _override;
        public Sprite sprite { get; set; }

        /// <summary>Shown instead of sprite when set.</summary>
        public Sprite overrideSprite { get { return _override ?? sprite; } set { _override = value; } }
    }

    /// <summary>Base of the controls.</summary>
    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn { get; set; }
    }

    public class InputField : Selectable
    {
        string _text = string.Empty;
        public string text { get { return _text; } set { _text = value ?? string.Empty; } }
    }

    /// <summary>value stays within [0, maxValue].</summary>
    public class Slider : Selectable
    {
        float _max = 1f, _value;

        public float maxValue { get { return _max; } set { _max = value; this.value = _value; } }
        /// <summary>
        /// The lower bound is fixed at 0 and there is no minValue, unlike Unity's Slider, which
        /// clamps to [minValue, maxValue].
        /// </summary>
        public float value { get { return _value; } set { _value = Math.Clamp(value, 0f, Math.Max(0f, _max)); } }
    }

    public class ScrollRect : MonoBehaviour
    {
        public RectTransform content;
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }
    }

    public static class LayoutRebuilder
    {
        /// <summary>There is no layout to compute here; the root must still exist.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            // No layout is computed here, unlike Unity, which sizes and places the root's layout
            // children at once; the only check is that the root is not null.
            if (layoutRoot == null) throw new ArgumentNullException(nameof(layoutRoot));
        }
    }
}
