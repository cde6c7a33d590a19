/*
 * Scales the transform's x and y from `from` to `to` with TweenBase's settings, keeping the z
 * scale it had when the tween was built.
 */
using UnityEngine;
using DG.Tweening;

public class TweenScale : TweenBase
{
    public Vector2 from = Vector2.one;
    public Vector2 to = Vector2.zero;

    protected override void CreateAnimation()
    {
        base.CreateAnimation();

        // For example, a scale of (1, 1, 3) with `from` (0.5, 0.5) and `to` (2, 2) starts at (0.5,
        // 0.5, 3) and ends at (2, 2, 3).
        transform.localScale = new Vector3(from.x, from.y, transform.localScale.z);
        tween = transform.DOScale(new Vector3(to.x, to.y, transform.localScale.z), duration)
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
