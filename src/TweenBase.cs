/*
 * Shared base for DOTween UI animations: subclasses build one paused Tweener in CreateAnimation,
 * and this class decides when that happens and then drives it. Start builds the tween unless one
 * already exists or skipInitialInStart is set; otherwise Play builds it on first use. Completion
 * and rewind go through onComplete and onBackwards, which read the callbacks stored by SetCallback
 * at the moment they fire, so callbacks set after the tween exists still work. OnDestroy calls
 * Free so no tween outlives the object.
 */
using System;
using UnityEngine;
using DG.Tweening;

public class TweenBase : MonoBehaviour
{
    [Header("动画设置")]
    [SerializeField]
    protected Ease ease = Ease.Linear;
    [SerializeField]
    protected float duration = 0.5f;
    [SerializeField]
    protected int loop = 0;
    [SerializeField]
    protected bool autoKill = false;
    [SerializeField]
    protected bool autoPlay = false;
    [SerializeField]
    protected float delay = 0;

    protected Tweener tween = null;

    private Action m_onBackwards = null;
    private Action m_onComplete = null;

    [SerializeField]
    private bool skipInitialInStart = false;

    public void SetCallback(Action complete, Action backwards)
    {
        m_onComplete = complete;
        m_onBackwards = backwards;
    }

    protected virtual void Start()
    {
        if (tween == null && !skipInitialInStart)
        {
            CreateAnimation();
        }
    }

    protected virtual void CreateAnimation()
    {
    }

    public void PlayBackwards()
    {
        if (tween != null)
        {
            // Calls made while the tween is playing are ignored instead of reversing it midway.
            if (tween.IsPlaying())
            {
                return;
            }
            tween.PlayBackwards();
        }
    }

    public virtual void Play()
    {
        if (tween == null)
        {
            CreateAnimation();
        }
        if (tween != null)
        {
            if (tween.IsPlaying())
            {
                return;
            }
            tween.Restart();
        }
    }

    public void Kill()
    {
        if (tween != null)
        {
            // Kill(true) completes the tween first, which fires onComplete while m_onComplete is
            // still set. Free clears the callbacks first, so its completion forwards nothing.
            tween.Kill(true);
        }
        tween = null;
        m_onComplete = null;
        m_onBackwards = null;
    }

    protected void onComplete()
    {
        if (m_onComplete != null)
        {
            m_onComplete();
        }
    }

    protected void onBackwards()
    {
        if (m_onBackwards != null)
        {
            m_onBackwards();
        }
    }

    public virtual void Free()
    {
        m_onBackwards = null;
        m_onComplete = null;
        if (tween != null)
        {
            tween.Kill(true);
            tween = null;
        }
    }

    protected virtual void OnDestroy()
    {
        Free();
    }
}
