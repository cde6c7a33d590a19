/*
 * Tweens a UI Graphic's color from `from` to `to` using TweenBase's settings, and stays paused
 * until Play or autoPlay starts it.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenColor : TweenBase
{
    public Color from = Color.black;
    public Color to = Color.white;

    protected override void CreateAnimation()
    {
        base.CreateAnimation();
        Graphic g = GetComponent<Graphic>();
        // Snapping to `from` first means each rebuild restarts the fade from that color instead of
        // the current one.
        g.color = from;

        tween = g.DOColor(to, duration)
            .SetDelay(delay)
            .SetEase(ease)
            .SetAutoKill(autoKill)
            .OnComplete(onComplete)
            .OnRewind(onBackwards)
            .Pause();

        if (loop > 0)
        {
            tween.SetLoops(loop, LoopType.Yoyo);
        }

        if (autoPlay)
        {
            tween.Restart();
        }
    }
}
