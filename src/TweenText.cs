/*
 * Types `text` into a UI Text at speed_per_second characters per second, clearing the Text first.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TweenText : TweenBase
{
    public string text = "";
    public float speed_per_second = 20;

    protected override void CreateAnimation()
    {
        Text _text = GetComponent<Text>();
        _text.SafeSetText("");
        base.CreateAnimation();
        // For example, 40 characters at 20 per second take 2 seconds. Empty text gives 0, so no
        // tween is made and each Play call tries to build it again.
        float duration = text.Length / speed_per_second;
        //一些配置里面压根就没设置duration 导致dotween报错
        if (duration <= Mathf.Epsilon)
        {
            return;
        }
        tween = _text.DOText(text, duration)
            .SetEase(ease)
            .SetAutoKill(autoKill)
            .OnComplete(onComplete)
            .OnRewind(onBackwards)
            .Pause();

        tween.SetLoops(loop, LoopType.Yoyo);

        if (autoPlay)
        {
            tween.Restart();
        }
    }
}
