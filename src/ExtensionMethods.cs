/*
 * General extension helpers. They set or offset one axis of position or scale by reading the
 * vector, changing one component and writing it back. They switch all components of a type on or
 * off, assign a layer by name, and test a float range with tolerance. They also estimate an
 * object's size from a renderer or collider, and parse strings into colours, floats, ints and
 * trimmed parts. Other code relies on them: ColorSwap parses gate names with ToInt, and
 * CustomMotion sets its layer with SetLayer.
 */
using System;
using UnityEngine;

public static class ExtensionMethods
{
    #region Transform

    public static void AddPositionX(this Transform transform, float x)
    {
        // Position comes back as a struct copy, so editing t alone would not move the transform;
        // it must be assigned back.
        var t = transform.position;
        t.x += x;
        transform.position = t;
    }

    public static void AddPositionY(this Transform transform, float y)
    {
        var t = transform.position;
        t.y += y;
        transform.position = t;
    }

    public static void AddPositionZ(this Transform transform, float z)
    {
        var t = transform.position;
        t.z += z;
        transform.position = t;
    }

    public static void SetLocalPositionX(this Transform transform, float x)
    {
        var t = transform.localPosition;
        t.x = x;
        transform.localPosition = t;
    }

    public static void SetLocalPositionY(this Transform transform, float y)
    {
        var t = transform.localPosition;
        t.y = y;
        transform.localPosition = t;
    }

    public static void SetLocalPositionZ(this Transform transform, float z)
    {
        var t = transform.localPosition;
        t.z = z;
        transform.localPosition = t;
    }

    public static void SetLocalScaleX(this Transform transform, float x)
    {
        var localScale = transform.localScale;
        localScale.x = x;
        transform.localScale = localScale;
    }

    public static void SetLocalScaleY(this Transform transform, float y)
    {
        var localScale = transform.localScale;
        localScale.y = y;
        transform.localScale = localScale;
    }

    public static void SetLocalScaleZ(this Transform transform, float z)
    {
        var localScale = transform.localScale;
        localScale.z = z;
        transform.localScale = localScale;
    }

    public static void SetPositionX(this Transform transform, float x)
    {
        var t = transform.position;
        t.x = x;
        transform.position = t;
    }

    public static void SetPositionY(this Transform transform, float y)
    {
        var t = transform.position;
        t.y = y;
        transform.position = t;
    }

    public static void SetPositionZ(this Transform transform, float z)
    {
        var t = transform.position;
        t.z = z;
        transform.position = t;
    }

    #endregion

    #region Component

    public static void DisableComponents<T>(this Component comp) where T : Component
    {
        // T must be a Behaviour type, because each match is cast with as and its enabled flag is
        // set. An object with no matches is left unchanged.
        var listOfComponents = comp.GetComponents(typeof(T));
        var listOfBehaviours = new Behaviour[listOfComponents.Length];
        for (var i = 0; i < listOfComponents.Length; i++)
        {
            listOfBehaviours[i] = listOfComponents[i] as Behaviour;
            listOfBehaviours[i].enabled = false;
        }
    }

    public static void DisableComponents<T>(this GameObject go) where T : Component
    {
        var listOfComponents = go.GetComponents(typeof(T));
        var listOfBehaviours = new Behaviour[listOfComponents.Length];
        for (var i = 0; i < listOfComponents.Length; i++)
        {
            listOfBehaviours[i] = listOfComponents[i] as Behaviour;
            listOfBehaviours[i].enabled = false;
        }
    }

    public static void EnableComponents<T>(this Component comp) where T : Component
    {
        var listOfComponents = comp.GetComponents(typeof(T));
        var listOfBehaviours = new Behaviour[listOfComponents.Length];
        for (var i = 0; i < listOfComponents.Length; i++)
        {
            listOfBehaviours[i] = listOfComponents[i] as Behaviour;
            listOfBehaviours[i].enabled = true;
        }
    }

    public static void EnableComponents<T>(this GameObject go) where T : Component
    {
        var listOfComponents = go.GetComponents(typeof(T));
        var listOfBehaviours = new Behaviour[listOfComponents.Length];
        for (var i = 0; i < listOfComponents.Length; i++)
        {
            listOfBehaviours[i] = listOfComponents[i] as Behaviour;
            listOfBehaviours[i].enabled = true;
        }
    }

    public static bool HasComponent<T>(this Component component) where T : Component
    {
        return component.GetComponent<T>() != null;
    }

    public static bool HasComponent<T>(this GameObject gameObject) where T : Component
    {
        return gameObject.GetComponent<T>() != null;
    }

    #endregion

    #region GameObject

    public static void SetLayer(this GameObject go, string layer)
    {
        // NameToLayer returns -1 for an unknown name; the layer is then left as it was and an
        // error is logged.
        var layerID = LayerMask.NameToLayer(layer);
        if (layerID < 0)
        {
            Debug.LogError("error layer " + layer);
            return;
        }

        go.layer = layerID;
    }

    #endregion

    #region Float

    /// <summary>
    /// 返回这个浮点数是否介于两个浮点数之间[包括这两个浮点数]
    /// </summary>
    public static bool IsBetween(this float value, float min, float max)
    {
        // Inclusive at both ends with approximate equality: 0.9999999 counts as between 1 and 2.
        return (value > min || Mathf.Approximately(value, min)) && (value < max || Mathf.Approximately(value, max));
    }

    #endregion

    #region Vector3

    /// <summary>
    /// Checks in priority order: SpriteRenderer, MeshRenderer, Collider, Collider2D. Each gives a
    /// world-space axis-aligned box.
    /// </summary>
    public static Vector3 Size(this Component component)
    {
        if (component.HasComponent<SpriteRenderer>())
            return component.GetComponent<SpriteRenderer>().bounds.size;
        if (component.HasComponent<MeshRenderer>())
            return component.GetComponent<MeshRenderer>().bounds.size;
        if (component.HasComponent<Collider>()) return component.GetComponent<Collider>().bounds.size;
        if (component.HasComponent<Collider2D>()) return component.GetComponent<Collider2D>().bounds.size;
        // Fallback when no renderer or collider exists: the world displacement of the local unit
        // diagonal. Unrotated scale (2,3,1) gives (2,3,1).
        var a = component.transform.TransformPoint(0, 0, 0);
        var b = component.transform.TransformPoint(1, 1, 1);
        return b - a;
    }

    public static Vector3 Size(this GameObject go)
    {
        if (go.HasComponent<SpriteRenderer>())
            return go.GetComponent<SpriteRenderer>().bounds.size;
        if (go.HasComponent<MeshRenderer>())
            return go.GetComponent<MeshRenderer>().bounds.size;
        if (go.HasComponent<Collider>()) return go.GetComponent<Collider>().bounds.size;
        if (go.HasComponent<Collider2D>()) return go.GetComponent<Collider2D>().bounds.size;
        var a = go.transform.TransformPoint(0, 0, 0);
        var b = go.transform.TransformPoint(1, 1, 1);
        return b - a;
    }

    #endregion

    #region String

    public static Color ToColor(this string s)
    {
        var result = Color.white;

        // Tries the string as given, then with a leading '#': "FF0000" fails first and "#FF0000"
        // then parses to red.
        if (!ColorUtility.TryParseHtmlString(s, out result)) ColorUtility.TryParseHtmlString("#" + s, out result);
        return result;
    }

    /// <summary>
    /// 把字符串转成浮点数，如果异常的字符串，提示异常
    /// </summary>
    public static float ToFloat(this string s, string crashInfo = "no additional info")
    {
        // An empty string returns 0 without parsing. A failed parse only logs an error and returns
        // 0, because TryParse sets the result to 0.
        if (s.Length < 1) return 0;
        float result;
        if (!float.TryParse(s, out result))
            Debug.LogError("Invalid conversion: string (\"" + s + "\") to int (" + crashInfo + ")");
        return result;
    }

    /// <summary>
    /// 把当个字符转成整数，如果异常，会提示
    /// </summary>
    /// 
    /// <returns></returns>
    public static int ToInt(this char c, string crashInfo = "no additional info")
    {
        // GetNumericValue returns -1 for non-digits, which is logged and then returned; '7' gives
        // 7.
        if ((int)char.GetNumericValue(c) == -1)
            Debug.LogError("Invalid conversion: char ('" + c + "') to int (" + crashInfo + ")");
        return (int)char.GetNumericValue(c);
    }

    /// <summary>
    /// 把字符串转成int，如果不能完成转换，则提示是介个字符串异常
    /// </summary>
    public static int ToInt(this string s, string crashInfo = "no additional info")
    {
        // Unlike ToFloat, a failed parse throws instead of logging. An empty string still returns
        // 0.
        if (s.Length < 1) return 0;
        int result;
        if (!int.TryParse(s, out result))
            throw new ArgumentException("Invalid conversion: string (\"" + s + "\") to int (" + crashInfo + ")");
        return result;
    }

    /// <summary>
    /// 整数的乘法操作：输入的数值总数，以及次方数，返回整数运算结果
    /// </summary>
    public static int ToPowerOf(this int input, int power)
    {
        // Repeated multiplication: 3.ToPowerOf(4) is 81. A power of 0 or below returns 1, and
        // results beyond int range wrap without error.
        var r = 1;
        for (var i = 0; i < power; ++i) r = r * input;
        return r;
    }

    public static string[] TrimSplit(this string s, char separator)
    {
        var charArray = new[] { separator };
        // Trims the whole string and then each part: " a , b ,c " gives ["a","b","c"]. Empty parts
        // are kept, so "a,,b" gives ["a","","b"].
        var textArray = s.Trim().Split(charArray);
        for (var index = 0; index < textArray.Length; ++index) textArray[index] = textArray[index].Trim();
        return textArray;
    }

    public static string UppercaseFirstLetter(this string s)
    {
        // Only the first character changes; an empty string comes back unchanged.
        if (s.Length > 0)
        {
            var charArray = s.ToCharArray();
            charArray[0] = char.ToUpper(charArray[0]);
            return new string(charArray);
        }

        return s;
    }
    #endregion

    #region Color

    public static Color WithAlpha(this Color color, float alpha)
    {
        return new Color(color.r, color.g, color.b, alpha);
    }

    #endregion
}
