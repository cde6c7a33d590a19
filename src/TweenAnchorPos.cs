/*
 * Moves a RectTransform's anchored position to `to` with a paused DOTween tween built from
 * TweenBase's settings, optionally holding either axis at its current value. The tween yoyo-loops
 * when loop is positive and restarts immediately when autoPlay is set.
 */
using UnityEngine;
using DG.Tweening;

public class TweenAnchorPos : TweenBase
{
    public Vector2 to = Vector2.zero;
    public bool lock_x;
    public bool lock_y;

    protected override void CreateAnimation()
    {
        base.CreateAnimation();
        if(lock_x)
        {
            // This writes into `to` itself, so the locked axis stays pinned to the value read on
            // the first build; for example, a position of (100, 50) with lock_x moves only
            // vertically.
            to.x = GetComponent<RectTransform>().anchoredPosition.x;
        }
        if(lock_y)
        {
            to.y = GetComponent<RectTransform>().anchoredPosition.y;
        }
        tween = GetComponent<RectTransform>().DOAnchorPos(to, duration)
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
