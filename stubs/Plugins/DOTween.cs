// Stands in for the DOTween tweening plug-in (namespace DG.Tweening): tweens move their targets over the engine stand-in's simulated clock.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Per-tween options: snapping rounds the values to whole numbers.</summary>
    public struct TweenOptions
    {
        public bool snapping;
    }
}

namespace DG.Tweening.Plugins
{
    /// <summary>The ease curves: t in [0, 1] to eased progress.</summary>
    public static class EaseCurves
    {
        public static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InQuad: return t * t;
                case Ease.OutBounce: return OutBounce(t);
                default: return t * (2f - t);
            }
        }

        static float OutBounce(float t)
        {
            if (t < 1f / 2.75f) return 7.5625f * t * t;
            if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
            if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}

namespace DG.Tweening
{
    /// <summary>
    /// Only these four eases exist in this stub, unlike DOTween's full Ease set. EaseCurves gives
    /// OutQuad through its default branch.
    /// </summary>
    public enum Ease { Linear, InQuad, OutQuad, OutBounce }

    public delegate void TweenCallback();

    /// <summary>
    /// A running tween: after its delay it reads the start value, then moves to the end value over
    /// its duration (scaled by timeScale) and calls OnComplete. A killed tween stops where it is.
    /// </summary>
    public class Tweener
    {
        internal readonly UnityEngine.Object _target;
        readonly bool _hasTarget;
        readonly Func<Action<float>> _begin; // null: nothing to move (a delayed call)
        Action<float> _apply;
        readonly float _duration;
        float _elapsed, _delay;
        Ease _ease = Ease.OutQuad;
        TweenCallback _onComplete, _onUpdate;
        internal TweenOptions _options;

        /// <summary>Speed factor of this tween.</summary>
        public float timeScale = 1f;

        internal bool Active { get; private set; } = true;

        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            _target = target;
            _hasTarget = !(target is null);
            _duration = duration;
            _begin = begin;
            DOTween.Add(this);
        }

        public Tweener SetEase(Ease ease) { _ease = ease; return this; }
        public Tweener SetDelay(float delay) { _delay = delay; return this; }
        public Tweener OnComplete(TweenCallback action) { _onComplete = action; return this; }
        public Tweener OnUpdate(TweenCallback action) { _onUpdate = action; return this; }

        /// <summary>Stops the tween; complete = true first jumps to the end and calls OnComplete.</summary>
        internal void KillNow(bool complete)
        {
            if (!Active) return;
            if (complete)
            {
                if (_apply == null) _apply = _begin?.Invoke();
                Finish();
            }
            Active = false;
        }

        internal void Tick(float dt)
        {
            if (!Active) return;
            if (_hasTarget && _target == null)
            {
                Active = false;
                return;
            }
            _elapsed += dt * timeScale;
            if (_elapsed < _delay) return;
            if (_apply == null) _apply = _begin?.Invoke();
            float t = _duration <= 0 ? 1f : Math.Min(1f, (_elapsed - _delay) / _duration);
            if (t >= 0.99999f)
            {
                Finish();
                return;
            }
            _apply?.Invoke(EaseCurves.Evaluate(_ease, t));
            _onUpdate?.Invoke();
        }

        void Finish()
        {
            _apply?.Invoke(1f);
            _onUpdate?.Invoke();
            Active = false;
            _onComplete?.Invoke();
        }

        internal float Snap(float v) => _options.snapping ? (float)Math.Round(v) : v;
    }

    /// <summary>Kill is an extension, as in DOTween: on a tween that was never made (null) it does nothing.</summary>
    public static class TweenExtensions
    {
        /// <summary>Stops the tween where it is; complete = true first jumps to the end and calls OnComplete.</summary>
        public static void Kill(this Tweener t, bool complete = false)
        {
            t?.KillNow(complete);
        }
    }

    /// <summary>The tween manager: one ticker on the engine stand-in drives every live tween.</summary>
    public static class DOTween
    {
        static readonly List<Tweener> _tweens = new List<Tweener>();
        static bool _ticking;

        static DOTween()
        {
            StandIn.OnReset += () =>
            {
                _tweens.Clear();
                _ticking = false;
            };
        }

        /// <summary>Hooks the tween manager to the frame loop.</summary>
        public static void Init()
        {
            if (_ticking) return;
            _ticking = true;
            StandIn.AddTicker(Update);
        }

        internal static void Add(Tweener t)
        {
            Init();
            _tweens.Add(t);
        }

        static void Update(float dt)
        {
            foreach (Tweener t in _tweens.ToArray()) t.Tick(dt);
            _tweens.RemoveAll(t => !t.Active);
        }

        /// <summary>Kills every live tween; answers how many.</summary>
        public static int KillAll()
        {
            int n = Kill(t => true);
            _tweens.Clear();
            return n;
        }

        /// <summary>Kills the live tweens on this target; answers how many.</summary>
        internal static int Kill(UnityEngine.Object target) => Kill(t => ReferenceEquals(t._target, target));

        static int Kill(Predicate<Tweener> match)
        {
            int n = 0;
            foreach (Tweener t in _tweens.ToArray())
                if (t.Active && match(t))
                {
                    t.KillNow(false);
                    n++;
                }
            return n;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
            => Make(null, duration, () => { float a = getter(); return p => setter(a + (endValue - a) * p); });

        public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
            => Make(null, duration, () => { Vector3 a = getter(); return p => setter(a + (endValue - a) * p); });

        internal static Tweener Make(UnityEngine.Object target, float duration, Func<Action<float>> begin)
            => new Tweener(target, duration, begin);

        internal static Tweener Vector(UnityEngine.Object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
            => Make(target, duration, () => { Vector3 a = get(); return p => set(a + (end - a) * p); });

        internal static Tweener Float(UnityEngine.Object target, Func<float> get, Action<float> set, float end, float duration)
            => Make(target, duration, () => { float a = get(); return p => set(a + (end - a) * p); });
    }

    /// <summary>
    /// DelayedCall never reads ignoreTimeScale here. DOTween, given its default of true, counts the
    /// delay in time that Unity's timeScale does not affect.
    /// </summary>
    public static class DOVirtual
    {
        /// <summary>Calls callback after delay simulated seconds.</summary>
        public static Tweener DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
            => DOTween.Make(null, delay, null).OnComplete(callback);
    }

    /// <summary>The DO* shortcuts the scripts call.</summary>
    public static class ShortcutExtensions
    {
        /// <summary>Kills the live tweens on this component, where they are.</summary>
        public static int DOKill(this Component target) => DOTween.Kill(target);

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration)
            => DOTween.Vector(t, () => t.position, v => t.position = v, endValue, duration);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration)
            => DOTween.Float(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration)
            => DOTween.Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration)
            => DOTween.Float(t, () => t.position.z, z => { Vector3 p = t.position; p.z = z; t.position = p; }, endValue, duration);

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration)
            => DOTween.Vector(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);

        /// <summary>
        /// Each Euler angle is interpolated on its own. A turn from 350 to 10 therefore sweeps 340
        /// degrees the long way, while DOTween's default rotate mode takes the shortest path.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration)
            => DOTween.Vector(t, () => t.eulerAngles, v => t.eulerAngles = v, endValue, duration);

        /// <summary>
        /// This also interpolates Euler angles one by one, unlike DOTween, which rotates between
        /// the two quaternions by the shortest path.
        /// </summary>
        public static Tweener DORotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => DOTween.Vector(t, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), endValue.eulerAngles, duration);

        public static Tweener DOScale(this Transform t, float endValue, float duration)
            => t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
            => DOTween.Vector(t, () => t.localScale, v => t.localScale = v, endValue, duration);

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration)
            => DOTween.Vector(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration);

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            Tweener tw = null;
            tw = DOTween.Float(t, () => t.anchoredPosition.x, x => t.anchoredPosition = new Vector2(tw.Snap(x), t.anchoredPosition.y), endValue, duration);
            tw._options.snapping = snapping;
            return tw;
        }

        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration)
            => DOTween.Float(g, () => g.alpha, a => g.alpha = a, endValue, duration);

        public static Tweener DOFade(this Graphic g, float endValue, float duration)
            => DOTween.Float(g, () => g.color.a, a => { Color c = g.color; c.a = a; g.color = c; }, endValue, duration);

        public static Tweener DOColor(this Material m, Color endValue, float duration)
            => DOTween.Make(m, duration, () =>
            {
                Color a = m.color;
                return p => m.color = new Color(a.r + (endValue.r - a.r) * p, a.g + (endValue.g - a.g) * p, a.b + (endValue.b - a.b) * p, a.a + (endValue.a - a.a) * p);
            });

        public static Tweener DOHorizontalNormalizedPos(this ScrollRect s, float endValue, float duration)
            => DOTween.Float(s, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, endValue, duration);

        public static Tweener DOValue(this Slider s, float endValue, float duration)
            => DOTween.Float(s, () => s.value, v => s.value = v, endValue, duration);
    }
}
