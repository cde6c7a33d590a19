// Stand-in for DOTween (DG.Tweening, a Unity tweening asset): the Tweener calls the tween scripts make, interpolating each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo,
        InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack,
        InBounce, OutBounce, InOutBounce
    }

    public enum LoopType { Restart, Yoyo, Incremental }

    public delegate void TweenCallback();

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly Action<float> apply; // 0 = start value, 1 = end value; beyond 1 for incremental loops and overshooting eases
        readonly float duration;
        Ease ease = Ease.OutQuad;
        float delay, delayLeft;
        int loops = 1;
        LoopType loopType = LoopType.Restart;
        bool autoKill = true, playing = true, backwards, killed;
        float progress; // in loops: 0 .. loops
        TweenCallback onComplete, onRewind;

        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            TweenDriver.Add(this);
        }

        int LoopCount => loops < 0 ? int.MaxValue : Math.Max(1, loops);
        internal bool Dead => killed || target == null;

        public Tweener SetEase(Ease e) { ease = e; return this; }
        public Tweener SetDelay(float d) { delay = delayLeft = Math.Max(0f, d); return this; }
        public Tweener SetLoops(int count, LoopType type = LoopType.Restart) { loops = count; loopType = type; return this; }
        public Tweener SetAutoKill(bool value = true) { autoKill = value; return this; }
        public Tweener OnComplete(TweenCallback action) { onComplete = action; return this; }
        public Tweener OnRewind(TweenCallback action) { onRewind = action; return this; }
        public Tweener Pause() { playing = false; return this; }

        public void Restart()
        {
            if (Dead) return;
            progress = 0; backwards = false; delayLeft = delay; playing = true;
            Apply();
        }

        public void PlayBackwards()
        {
            if (Dead) return;
            backwards = true;
            playing = progress > 0;
        }

        public bool IsPlaying() => playing && !Dead;

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && target != null && loops >= 0 && progress < LoopCount)
            {
                progress = LoopCount; backwards = false;
                Apply();
                Invoke(onComplete);
            }
            killed = true; playing = false;
        }

        internal void Step(float dt)
        {
            if (!playing || Dead) return;
            if (!backwards && delayLeft > 0)
            {
                delayLeft -= dt;
                if (delayLeft > 0) return;
                dt = -delayLeft; delayLeft = 0;
            }
            float d = duration > 0 ? dt / duration : float.PositiveInfinity;
            if (!backwards)
            {
                progress = Math.Min(progress + d, LoopCount);
                Apply();
                if (progress >= LoopCount)
                {
                    playing = false;
                    Invoke(onComplete);
                    if (autoKill) killed = true;
                }
            }
            else
            {
                progress = Math.Max(progress - d, 0f);
                Apply();
                if (progress <= 0)
                {
                    playing = false;
                    Invoke(onRewind);
                }
            }
        }

        void Apply()
        {
            if (target == null) return;
            int loop = Math.Min((int)Math.Floor(progress), LoopCount - 1);
            float t = Math.Clamp(progress - loop, 0f, 1f);
            if (loopType == LoopType.Yoyo && (loop & 1) == 1) t = 1 - t;
            float v = Evaluate(ease, t);
            apply(loopType == LoopType.Incremental ? loop + v : v);
        }

        static void Invoke(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Debug.LogError("Tween callback: " + e); }
        }

        const float Back = 1.70158f;

        static float Evaluate(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InSine: case Ease.InQuad: case Ease.InCubic: case Ease.InQuart: case Ease.InQuint:
                case Ease.InExpo: case Ease.InCirc: case Ease.InElastic: case Ease.InBack: case Ease.InBounce:
                    return In(e, t);
                case Ease.OutSine: case Ease.OutQuad: case Ease.OutCubic: case Ease.OutQuart: case Ease.OutQuint:
                case Ease.OutExpo: case Ease.OutCirc: case Ease.OutElastic: case Ease.OutBack: case Ease.OutBounce:
                    return 1 - In(e - 1, 1 - t);
                case Ease.InOutSine: case Ease.InOutQuad: case Ease.InOutCubic: case Ease.InOutQuart: case Ease.InOutQuint:
                case Ease.InOutExpo: case Ease.InOutCirc: case Ease.InOutElastic: case Ease.InOutBack: case Ease.InOutBounce:
                    return t < 0.5f ? In(e - 2, 2 * t) / 2 : 1 - In(e - 2, 2 - 2 * t) / 2;
                default:
                    return t;
            }
        }

        // The "In" curve of each family; Out and InOut are built from it by mirroring.
        static float In(Ease e, float t)
        {
            switch (e)
            {
                case Ease.InSine: return 1 - (float)Math.Cos(t * Math.PI / 2);
                case Ease.InQuad: return t * t;
                case Ease.InCubic: return t * t * t;
                case Ease.InQuart: return t * t * t * t;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.InExpo: return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.InCirc: return 1 - (float)Math.Sqrt(Math.Max(0, 1 - t * t));
                case Ease.InElastic:
                    if (t <= 0 || t >= 1) return t;
                    return -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * (2 * Math.PI) / 0.3));
                case Ease.InBack: return t * t * ((Back + 1) * t - Back);
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1 / d) return n * t * t;
            if (t < 2 / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d; return n * t * t + 0.984375f;
        }
    }

    internal class TweenDriver : MonoBehaviour
    {
        static readonly List<Tweener> tweens = new List<Tweener>();
        static TweenDriver driver;

        internal static void Add(Tweener t)
        {
            if (driver == null)
            {
                var go = new GameObject("[DOTween]");
                driver = go.AddComponent<TweenDriver>();
                UnityEngine.Object.DontDestroyOnLoad(go);
            }
            tweens.Add(t);
        }

        void Update()
        {
            if (driver != this) return;
            float dt = Time.deltaTime;
            foreach (var t in tweens.ToArray()) t.Step(dt);
            tweens.RemoveAll(t => t.Dead);
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) => a + (b - a) * t;

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = target.localScale;
            return new Tweener(target, duration, t => target.localScale =
                new Vector3(Lerp(from.x, endValue.x, t), Lerp(from.y, endValue.y, t), Lerp(from.z, endValue.z, t)));
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            Color from = target.color;
            return new Tweener(target, duration, t => target.color =
                new Color(Lerp(from.r, endValue.r, t), Lerp(from.g, endValue.g, t), Lerp(from.b, endValue.b, t), Lerp(from.a, endValue.a, t)));
        }

        public static Tweener DOText(this Text target, string endValue, float duration)
        {
            string from = target.text ?? "";
            string to = endValue ?? "";
            return new Tweener(target, duration, t =>
            {
                int n = (int)Math.Round(Math.Clamp(t, 0f, 1f) * to.Length);
                target.text = to.Substring(0, n) + (from.Length > n ? from.Substring(n) : "");
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 from = target.anchoredPosition;
            return new Tweener(target, duration, t => target.anchoredPosition =
                new Vector2(Lerp(from.x, endValue.x, t), Lerp(from.y, endValue.y, t)));
        }
    }
}
