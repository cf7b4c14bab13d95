// Stand-in for DOTween (DG.Tweening): a small working tween engine written from this project's calls only, ticked frame by frame in scaled time by UnityEngine.EngineLoop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic }
    public enum PathType { Linear, CatmullRom }
    public enum PathMode { Ignore, Full3D, TopDown2D, Sidescroller2D }

    public abstract class Tween
    {
        public TweenCallback onComplete;
        internal float delay, duration;
        internal Ease ease;
        internal float elapsed;
        internal bool started, completed, nested;

        internal static float Eval(Ease e, float p)
        {
            switch (e)
            {
                case Ease.Linear: return p;
                case Ease.InCubic: return p * p * p;
                case Ease.InQuad: return p * p;
                case Ease.OutCubic: { float q = 1f - p; return 1f - q * q * q; }
                // Only Linear, InQuad, InCubic and OutCubic have their own curves here. Every
                // other ease, the sine and in-out ones included, falls to OutQuad, whereas DOTween
                // gives each ease its own curve.
                default: { float q = 1f - p; return 1f - q * q; }
            }
        }
        internal abstract bool Dead { get; }
        internal abstract void Begin();
        internal abstract void Apply(float localTime);

        // t: time since this tween began, delay included. Returns true once complete.
        internal bool Goto(float t)
        {
            if (completed) return true;
            if (t < delay) return false;
            if (!started) { started = true; Begin(); }
            float local = Math.Min(t - delay, duration);
            Apply(local);
            if (t - delay < duration) return false;
            completed = true;
            if (onComplete != null) onComplete();
            return true;
        }
    }

    public sealed class Tweener : Tween
    {
        internal UnityEngine.Object target;
        internal Func<Action<float>> setup;
        Action<float> apply;
        internal Tweener(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            this.target = target; this.duration = duration; this.setup = setup; ease = Ease.OutQuad;
            DOTween.active.Add(this);
        }
        internal override bool Dead { get { return !target; } }
        internal override void Begin() { apply = setup(); }
        internal override void Apply(float localTime)
        {
            float p = duration > 0f ? localTime / duration : 1f;
            apply(p >= 1f ? 1f : Eval(ease, p));
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<KeyValuePair<float, object>> items = new List<KeyValuePair<float, object>>();
        readonly HashSet<int> fired = new HashSet<int>();
        float end;
        internal Sequence() { ease = Ease.Linear; DOTween.active.Add(this); }
        internal void Add(float at, object item)
        {
            if (item is Tween t) { t.nested = true; end = Math.Max(end, at + t.delay + t.duration); }
            else end = Math.Max(end, at);
            items.Add(new KeyValuePair<float, object>(at, item));
            duration = end;
        }
        internal float End { get { return end; } }
        internal override bool Dead
        {
            get { foreach (var i in items) if (i.Value is Tween t && t.Dead) return true; return false; }
        }
        internal override void Begin() { }
        internal override void Apply(float localTime)
        {
            float p = duration > 0f ? localTime / duration : 1f;
            float at = p >= 1f ? duration : Eval(ease, p) * duration;
            for (int n = 0; n < items.Count; n++)
            {
                var i = items[n];
                if (at < i.Key) continue;
                if (i.Value is Tween t) t.Goto(at - i.Key);
                else if (fired.Add(n)) ((TweenCallback)i.Value)();
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();
        public static Sequence Sequence() { return new Sequence(); }

        internal static void Tick(float dt)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.nested || t.completed || t.Dead) { active.Remove(t); continue; }
                t.elapsed += dt;
                try { t.Goto(t.elapsed); }
                catch (Exception e) { EngineLoop.Report(e); active.Remove(t); }
                if (t.completed) active.Remove(t);
            }
        }
        internal static void Clear() { active.Clear(); }
    }

    public static class TweenSettingsExtensions
    {
        public static Sequence Append(this Sequence s, Tween t) { s.Add(s.End, t); return s; }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { s.Add(s.End, callback); return s; }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { s.Add(atPosition, t); return s; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
    }

    public static class ShortcutExtensions
    {
        static readonly System.Random shake = new System.Random(1);

        internal static Tweener To(UnityEngine.Object target, float duration, Func<Action<float>> setup)
        {
            return new Tweener(target, duration, setup);
        }
        static Tweener Vec(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            return To(target, duration, () => { Vector3 a = get(); return p => set(Vector3.LerpUnclamped(a, end, p)); });
        }

        /// <summary>
        /// snapping is ignored here and in DOMoveY, DOJump, DOLocalJump, DOAnchorPosY and
        /// DOAnchorPos3D. In DOTween, true makes the tween round its values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vec(target, duration, () => target.position, v => target.position = v, endValue);
        }
        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () =>
            {
                float a = target.position.y;
                return p => { Vector3 v = target.position; v.y = a + (endValue - a) * p; target.position = v; };
            });
        }
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vec(target, duration, () => target.localScale, v => target.localScale = v, endValue);
        }
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, Vector3.one * endValue, duration);
        }

        static Sequence Jump(Transform target, Func<Vector3> get, Action<Vector3> set, Vector3 endValue, float jumpPower, int numJumps, float duration)
        {
            int n = Math.Max(1, numJumps);
            Tweener arc = To(target, duration, () =>
            {
                Vector3 a = get();
                return p =>
                {
                    if (p >= 1f) { set(endValue); return; }
                    float f = p * n; f -= (float)Math.Floor(f);
                    set(Vector3.LerpUnclamped(a, endValue, p) + Vector3.up * (4f * jumpPower * f * (1f - f)));
                };
            }).SetEase(Ease.Linear);
            return DOTween.Sequence().Append(arc);
        }
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.position, v => target.position = v, endValue, jumpPower, numJumps, duration);
        }
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            return Jump(target, () => target.localPosition, v => target.localPosition = v, endValue, jumpPower, numJumps, duration);
        }

        // Through the given points in order, at even speed along the straight segments between them.
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
        {
            // pathType, pathMode, resolution and gizmoColor are ignored, so a CatmullRom path
            // still runs along straight segments. In DOTween it curves through the points.
            return To(target, duration, () =>
            {
                var pts = new List<Vector3> { target.localPosition };
                pts.AddRange(path);
                float total = 0f;
                for (int i = 1; i < pts.Count; i++) total += Vector3.Distance(pts[i - 1], pts[i]);
                return p =>
                {
                    float d = p * total;
                    for (int i = 1; i < pts.Count; i++)
                    {
                        float seg = Vector3.Distance(pts[i - 1], pts[i]);
                        if (d <= seg || i == pts.Count - 1)
                        {
                            target.localPosition = seg > 0f ? Vector3.LerpUnclamped(pts[i - 1], pts[i], Math.Min(1f, d / seg)) : pts[i];
                            return;
                        }
                        d -= seg;
                    }
                };
            });
        }

        /// <summary>
        /// vibrato and randomness are ignored. Each frame sets the start scale plus a fresh random
        /// offset of up to strength on every axis, drawn from a generator seeded with 1 and
        /// shrinking to zero when fadeOut is on. DOTween instead makes vibrato-many shakes whose
        /// directions follow randomness.
        /// </summary>
        public static Tweener DOShakeScale(this Transform target, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return To(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return p =>
                {
                    if (p >= 1f) { target.localScale = a; return; }
                    float k = strength * (fadeOut ? 1f - p : 1f);
                    target.localScale = a + new Vector3(R() * k, R() * k, R() * k);
                };
            }).SetEase(Ease.Linear);
        }
        static float R() { return (float)(shake.NextDouble() * 2.0 - 1.0); }
    }

    public static class DOTweenModuleUI
    {
        static Tweener Fade(UnityEngine.Object target, Func<Color> get, Action<Color> set, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, duration, () =>
            {
                float a = get().a;
                return p => { Color c = get(); c.a = a + (endValue - a) * p; set(c); };
            });
        }
        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return Fade(target, () => target.color, c => target.color = c, endValue, duration);
        }
        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.To(target, duration, () =>
            {
                float a = target.anchoredPosition.y;
                return p => { Vector2 v = target.anchoredPosition; v.y = a + (endValue - a) * p; target.anchoredPosition = v; };
            });
        }
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.To(target, duration, () =>
            {
                Vector3 a = target.anchoredPosition3D;
                return p => target.anchoredPosition3D = Vector3.LerpUnclamped(a, endValue, p);
            });
        }
    }
}
