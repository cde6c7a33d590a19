using UnityEngine;
using DG.Tweening;

public class TweenScale : TweenBase
{
    public Vector2 from = Vector2.one;
    public Vector2 to = Vector2.zero;

    protected override void CreateAnimation()
    {
        base.CreateAnimation();

        transform.localScale = from;
        tween = transform.DOScale(to, duration)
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
