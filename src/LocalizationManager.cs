/*
 * Supplies UI strings as static properties that check Application.systemLanguage on every read:
 * any of the three Chinese values returns the Chinese text, and every other language returns the
 * English one. MarketNotEnable, Victory and TapScreenContinue skip the check and always return the
 * same Chinese text. SetPermaTexts writes some of these strings into GameManager's UI, so it needs
 * GameManager.instance and its uiManager buttons and texts to be set.
 */
using UnityEngine;

public class LocalizationManager : MonoBehaviour
{
    /// <summary>
    /// The leading spaces are part of the returned text in both languages, and the two versions
    /// have different counts.
    /// </summary>
    public static string Best
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "                              最佳";
                default:
                    return "                            BEST";
            }
        }
    }

    /// <summary>
    /// Only Chinese has a word here; other languages get an empty string, so the continue question
    /// starts directly with the Continue text.
    /// </summary>
    public static string whether
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "是否";
                default:
                    return "";
            }
        }
    }

    public static string BestRecord
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "最佳记录";
                default:
                    return "BEST RECORD";
            }
        }
    }
    public static string Continue
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "继续";
                default:
                    return "CONTINUE";
            }
        }
    }

    public static string MakeItBetter
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "我们怎样才能让它变得更好?";
                default:
                    return "How can we make it better?";
            }
        }
    }

    public static string NoThanks
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "不用了, 谢谢";
                default:
                    return "No, Thanks!";
            }
        }
    }

    public static string RestorePurchase
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "恢复购买";
                default:
                    return "RESTORE PURCHASE";
            }
        }
    }

    /// <summary>
    /// Both versions end in a space, so a number appended to it stays separated.
    /// </summary>
    public static string Stage
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "关卡 ";
                default:
                    return "STAGE ";
            }
        }
    }

    public static string Submit
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "提交";
                default:
                    return "SUBMIT";
            }
        }
    }

    /// <summary>
    /// The Chinese version has a newline and a second line of text; the English version is a single
    /// line.
    /// </summary>
    public static string SwipeToStart
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "滑动开始\n避开不同色的障碍";
                default:
                    return "swipe to start";
            }
        }
    }

    public static string TapToRestart
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "点击重启";
                default:
                    return "TAP TO RESTART";
            }
        }
    }

    public static string Welcome
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "欢迎进入游戏";
                default:
                    return "Welcome to game";
            }
        }
    }

    public static string PayNotEnable
    {
        get
        {
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                    return "计费暂不可用！";
                default:
                    return "Not support in app purchase!";
            }
        }
    }

    /// <summary>
    /// Returns the same Chinese text whatever the system language is.
    /// </summary>
    public static string MarketNotEnable
    {
        get
        {
            return "暂不支持跳转到应用商店！";
        }
    }

    public static string Victory
    {
        get
        {
            return "完成关卡";
        }
    }

    public static string TapScreenContinue
    {
        get
        {
            return "点击屏幕恢复游戏";
        }
    }

    /// <summary>
    /// Sets the continue and decline button labels through the first Text component in each
    /// button's children, and sets the swipe prompt.
    /// </summary>
    public static void SetPermaTexts()
    {
        GameManager.instance.uiManager.btns.btn_continue.GetComponentInChildren<UnityEngine.UI.Text>().text = Continue;
        GameManager.instance.uiManager.btns.btn_noThanks.GetComponentInChildren<UnityEngine.UI.Text>().text = NoThanks;
        GameManager.instance.uiManager.txts.swipeText.text = SwipeToStart;
        // In English this reads "CONTINUE ?", since whether returns an empty string.
        GameManager.instance.uiManager.txts.txt_continueQ.text = whether + Continue + " ?";
    }
}
