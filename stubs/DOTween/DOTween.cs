// Stand-in for DOTween (DG.Tweening, a Unity tweening asset): the Tweener calls the tween scripts make, interpolating each frame.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    public enum LoopType { Restart, Yoyo }

    public delegate void TweenCallback();

    public class Tweener
    {
        readonly UnityEngine.Object target;
        readonly Action<float> apply; // 0 = start value, 1 = end value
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
            apply(Evaluate(ease, t));
        }

        static void Invoke(TweenCallback cb)
        {
            if (cb == null) return;
            try { cb(); } catch (Exception e) { Debug.LogError("Tween callback: " + e); }
        }

        static float Evaluate(Ease e, float t) => e switch
        {
            Ease.InQuad => t * t,
            Ease.OutQuad => t * (2 - t),
            Ease.InOutQuad => t < 0.5f ? 2 * t * t : 1 - 2 * (1 - t) * (1 - t),
            _ => t,
        };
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
            return new Tweener(target, duration, t => target.localScale = Vector3.Lerp(from, endValue, t));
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
