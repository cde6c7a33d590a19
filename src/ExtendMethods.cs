/*
 * Null-tolerant extension helpers for Unity UI. They look up Image, Button and Text components by
 * optional child path, toggle visibility and text, test screen-rect overlap, and play TweenBase
 * components forwards or backwards with callbacks. Most return early, return false or return null
 * on a null target instead of throwing. Lookups with a non-empty path still depend on Find
 * locating the child.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public static class ExtendMethods
{
    /// <summary>
    /// 获取rect，以屏幕坐标为标准
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static bool GetScreenPosition(this RectTransform trans, out Rect rect)
    {
        // The rect stays all zeros when the method returns false.
        rect = new Rect(0, 0, 0, 0);
        if (null == trans) return false;
        Vector3[] corners = new Vector3[4];
        trans.GetWorldCorners(corners);
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 1 is
        // top-left and index 3 is bottom-right.
        var topLeft = corners[1];
        var bottomRight = corners[3];
        float scaleX, scaleY;
        var mode = trans.GetComponentInParent<Canvas>().renderMode;

        scaleX = scaleY = 1.0f;
        rect.x = topLeft.x * scaleX;
        // Treats world corners as pixel coordinates and flips y so the rect is measured from the
        // screen top. With Screen.height 1920 and a top-left y of 1800, rect.y is 120.
        rect.y = (Screen.height - topLeft.y) * scaleY;
        rect.width = (bottomRight.x - topLeft.x) * scaleX;
        rect.height = (topLeft.y - bottomRight.y) * scaleY;
        return true;
    }

    public static void SafeSetScale(this Transform trans, Vector3 scale)
    {
        if (trans == null) return;
        trans.localScale = scale;
    }

    public static Image GetImage(this Transform trans, string path = "")
    {
        if (trans == null) return null;

        if (string.IsNullOrEmpty(path))
            return trans.GetComponent<Image>();

        // With a path, Find must locate the child; otherwise GetComponent is called on null and
        // throws.
        return trans.Find(path).GetComponent<Image>();
    }

    public static Button GetButton(this Transform trans, string path, UnityEngine.Events.UnityAction cb)
    {
        if (trans == null) return null;
        Button butTmp = null;
        if (string.IsNullOrEmpty(path))
            butTmp = trans.GetComponent<Button>();
        else
            butTmp = trans.Find(path).GetComponent<Button>();

        if (butTmp != null)
        {
            // Clearing existing listeners first means repeated calls leave cb as the only handler,
            // rather than stacking duplicates.
            butTmp.onClick.RemoveAllListeners();
            butTmp.onClick.AddListener(cb);
        }

        return butTmp;
    }

    public static Text GetFText(this Transform trans, string path)
    {
        if (trans == null) return null;
        Text txtTmp = null;
        if (string.IsNullOrEmpty(path))
            txtTmp = trans.GetComponent<Text>();
        else
            txtTmp = trans.Find(path).GetComponent<Text>();

        return txtTmp;
    }

    public static void SafeSetActive(this Button btn, bool bShow)
    {
        if (btn != null && btn.gameObject != null)
            btn.gameObject.SetActive(bShow);
    }

    public static void SafeSetInteractable(this Button btn, bool bInteractable)
    {
        if (btn != null)
            btn.interactable = bInteractable;
    }

    /// <summary>
    /// For images, only the component's enabled flag changes; the GameObject and its children stay
    /// active.
    /// </summary>
    public static void SafeSetActive(this Image img, bool bShow)
    {
        if (img != null)
            img.enabled = bShow;
    }

    public static void SafeSetText(this Text txt, string content)
    {
        if (txt != null)
            txt.text = content;
    }

    //////////////////////// gameobj
    public static void SafeSetActive(this GameObject obj, bool bActive)
    {
        if (obj == null) return;
        obj.SetActive(bActive);
    }

    public static void SafeSetActive(this Transform trans, bool bActive)
    {
        if (trans == null || trans.gameObject == null) return;
        trans.gameObject.SetActive(bActive);
    }

    public static bool SafeIsActive(this Transform trans)
    {
        if (trans == null || trans.gameObject == null) return false;
        return trans.gameObject.activeSelf;
    }

    /// <summary>
    /// Both transforms need a RectTransform. Both rects are flipped the same way, so comparing them
    /// with Rect.Overlaps stays consistent.
    /// </summary>
    public static bool SafeTransformOverlaps(this Transform trans, Transform tar, bool bAll = false)
    {
        if (trans == null || tar == null) return false;
        Rect rectObj;
        var rt = trans.GetComponent<RectTransform>();
        rt.GetScreenPosition(out rectObj);

        Rect rectObjTar;
        var rtTar = tar.GetComponent<RectTransform>();
        rtTar.GetScreenPosition(out rectObjTar);

        return rectObj.Overlaps(rectObjTar);
    }

    /// <summary>
    ///     play tween
    ///     <param name="trans"></param>
    ///     <param name="complete"></param>
    ///     <param name="rewind"></param>
    /// </summary>
    public static void SafePlayTween(this Transform trans, Action complete = null, Action rewind = null)
    {
        if (trans == null) return;

        // Every TweenBase on the object is played, but the complete and rewind callbacks are
        // attached only to the last one in the list.
        var tweenComps = trans.GetComponents<TweenBase>();
        TweenBase tweenTmp = null;
        if (tweenComps != null && tweenComps.Length > 0)
        {
            foreach (var tw in tweenComps)
            {
                tw.Play();
                tweenTmp = tw;
            }
        }
        else
        {
            Debug.LogErrorFormat("{0} missed tween components", trans.name);
            if (complete != null) complete();
        }

        if (tweenTmp != null) tweenTmp.SetCallback(complete, rewind);
    }

    /// <summary>
    ///     说明：如果不需要回调，普通的播放倒序播放，可以这么播放
    ///     <param name="trans"></param>
    /// </summary>
    public static void SafePlayBackwardsTween(this Transform trans)
    {
        if (trans == null) return;
        var tweenComps = trans.GetComponents<TweenBase>();
        if (tweenComps != null)
            foreach (var tw in tweenComps)
                tw.PlayBackwards();
    }

    /// <summary>
    ///     play overlaytween
    ///     <param name="trans"></param>
    ///     <param name="complete"></param>
    ///     <param name="rewind"></param>
    /// </summary>
    public static void SafePlayTween<T>(this Transform trans, Action complete = null, Action rewind = null)
        where T : TweenBase
    {
        if (trans == null) return;

        // This version plays only the first component of type T. If none exists, it logs and calls
        // complete immediately so the caller's flow continues.
        var tweenTmp = trans.GetComponent<T>();
        if (tweenTmp != null)
        {
            tweenTmp.Play();
            tweenTmp.SetCallback(complete, rewind);
        }
        else
        {
            Debug.LogErrorFormat("{0} missed tween component:: ", trans.name);
            if (complete != null) complete();
        }
    }

    public static void SafePlayBackwardsTween<T>(this Transform trans) where T : TweenBase
    {
        if (trans == null) return;

        var tweenTmp = trans.GetComponent<T>();
        if (tweenTmp != null)
            tweenTmp.PlayBackwards();
    }

    /// <summary>
    ///     set as last siblingindex
    ///     <param name="trans"></param>
    /// </summary>
    public static void SafeSetAsLastSibling(this Transform trans)
    {
        if (trans != null)
            trans.SetAsLastSibling();
    }

    /// <summary>
    ///     操作parent
    ///     <param name="trans"></param>
    ///     <param name="parent"></param>
    /// </summary>
    public static void SafeSetParent(this Transform trans, Transform parent)
    {
        // Both transforms must be non-null. SetParent keeps the child's world position by default.
        if (trans != null && parent != null) trans.SetParent(parent);
    }
}
