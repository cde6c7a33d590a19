/*
 * A static bridge from the game to one native Android class. Nearly every method opens an
 * AndroidJavaClass on the class name set in Init, makes a single static call and disposes the
 * handle. It then returns the native result, or a local default when the input is rejected first.
 * Init must run once before any other call, because it sets that class name and creates the
 * callback receiver through ZeusCallbackWrapper. Later results, such as payment outcomes, come
 * back through ZeusCallback events rather than return values. The class also keeps some purchase
 * and store-visit state, converts native millisecond timestamps to DateTime, and defines the ad
 * types, switch keys and result codes the game compares against.
 */
using System;
using UnityEngine;

public class FMsg
{
	public int errcode;
	public string errmsg; 
}

public class ZeusSDK
{
	/// <summary>
	/// Makes repeated Init calls do nothing; it is never cleared, so setup happens at most once per
	/// run.
	/// </summary>
	private static bool bIsInited = false;
	/// <summary>
	/// Set by purchase after the native pay call. In this class it is cleared only by Init. While
	/// it is true, purchase returns without contacting the SDK. It is public, so callers can clear
	/// it.
	/// </summary>
	public static bool isPurchasing = false;
	/// <summary>
	/// Holds no usable class name until Init sets it, which is why every bridge call below depends
	/// on Init having run.
	/// </summary>
	private static string JAVA_SDK_CLASS ="";

	//广告类型
	public const int NoneAd = 0;//不展示广告

    //点击插屏event_type值
    public const String CB_CLICK_INTERSTITIAL_AD = "click_interstitial_ad";

    public const String CB_REWARD = "onreward";

    /// <summary>
    /// 广告类型
    /// </summary>
    public enum EAdType
    {
        NONE = 0,
        SPLASH = 1,
        BANNER = 2,
        INTERSTITIAL = 3,
        NATIVE = 4,
        VIDEO = 5,
        NATIVE_ICON = 6,
        EXIT = 7,
        NATIVE_BANNER = 8,
        NATIVE_SPLASH = 9,
        NATIVE_INTERSTITIAL = 10
    };

	/// <summary>
	/// 初始化SDK 
	/// </summary>
	public static void Init()
	{
		if (bIsInited)
			return;

		bIsInited = true;

		//显示
		Debug.Log(Application.identifier);//Android的包名
		// The class name is built from fixed parts and does not use the application identifier
		// logged on the line before.
		JAVA_SDK_CLASS = string.Format("{0}.AresAdInterface", "com.utility.zeus");

		// Creates the GameObject that receives native callbacks before any SDK call can trigger
		// one.
		ZeusCallbackWrapper.CreateSdkManager ();

		// Starts each run with the purchase lock open.
		isPurchasing = false;
	}

	/// <summary>
	/// 设置原生广告大小
	/// </summary>
	/// <param name="width"></param>
	/// <param name="height"></param>
	public static void setNativeAdSize(int width, int height)
	{
		// Each bridge method opens and disposes its own Java class handle; nothing is cached
		// between calls.
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{
			jc.CallStatic("setNativeAdSize", width, height);
		}
	}

	/// <summary>
	/// 是否有原生广告
	/// </summary>
	/// <param name="eventType"></param>
	public static bool hasNativeAd(string eventType)
	{
		bool ret = false;
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{
			ret = jc.CallStatic<bool>("hasNativeAd", eventType);
		}
		
		return ret;
	}

	public static void hideNativeAd(){
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{		
			jc.CallStatic("hideNativeAd");
		}	
	}

	public static void closeNativeAd(){
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{		
			jc.CallStatic("closeNativeAd");
		}	
	}

	/// <summary>
	/// 展示原生广告
	/// </summary>
	/// <param name="width"></param>
	/// <param name="height"></param>
	public static void showNativeAd(String event_type, int pos_x, int pos_y, int width, int height)
	{
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{		
			// Position and size are sent exactly as given; no scaling or bounds checking happens
			// on this side.
			jc.CallStatic("showNativeAd", event_type, pos_x, pos_y, width, height);
		}

	}

    /// <summary>
    /// 支付信息
    /// </summary>
    public class FPay
    {
        public string productId;
        public string productName;
        public string productDesc;
        public int buyNum;
        public int price;
    }

    /// <summary>
    /// 支付产品
    /// </summary>
    public class FProduct
    {
        public string productId;
        public string productName;
        public string productDesc;
        public int price;
        public int num;

        /// <summary>
        /// Argument order here is id, name, description, price, count. This differs from the
        /// count-first order that purchase sends to the native pay call.
        /// </summary>
        public FProduct(string id, string name, string desc, int p, int number)
        {
            productId = id;
            productName = name;
            productDesc = desc;
            price = p;
            num = number;
        }

        public FProduct()
        {
        }
    };

    /// <summary>
    /// Holds the product from the latest accepted purchase call until ClearPurchaseProduct sets it
    /// to null.
    /// </summary>
    public static FProduct purchaseProduct { get; private set; }

    public static void ClearPurchaseProduct()
    {
        purchaseProduct = null;
    }

    /// <summary>
    /// 支付
    /// </summary>
    public static void purchase(FProduct product)
    {
		// Two cases return silently without any native call: a purchase already flagged as in
		// progress, and a null product. Neither tells the caller it was rejected.
		if (isPurchasing)
			return;

        if (product == null)
            return;

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            //记录一份
            purchaseProduct = product;

            // The native pay method receives count, price, id, name and description in that order;
            // the int price from FProduct is passed unchanged.
            jc.CallStatic("pay", product.num, product.price, product.productId, product.productName, product.productDesc);
        }

		// Set only after the native call returns normally, so an exception from it leaves the lock
		// open.
		isPurchasing = true;
    }

    /// <summary>
    /// 检查支付，在android resume的时候检查
    /// </summary>
    public static void checkPay()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            // Returns nothing itself; any outcome of the check has to come back through a
            // callback.
            jc.CallStatic("checkPay");
        }
    }

    /// <summary>
    /// 点击大厅的自定义图标
    /// </summary>
	public static void showCustom(){
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {		
            jc.CallStatic("showCustom");
        }
	}

    /// <summary>
    /// Changed only by getStandardTime and holds the default DateTime until that has run once.
    /// </summary>
    public static DateTime currentDateTime { private set; get; }


    /// <summary>
    /// convert unix timestamp into DateTime type
    /// </summary>
    private static DateTime ToDateTime(long dtVal)
    {
        // Treats the value as milliseconds after the 1970 epoch; for example, 86,400,000 adds
        // exactly one day. The epoch is built with DateTimeKind.Unspecified, so the result is not
        // marked as UTC.
        DateTime dt = new DateTime(1970, 1, 1);
        dt = dt.AddMilliseconds(dtVal);
        return dt;
    }

    /// <summary>
    /// get a NowTime
    /// </summary>
    /// <returns></returns>
    public static DateTime NowTime()
    {
        return DateTime.Now;
    }

    /// <summary>
    /// 获取时间值(秒数)Get system time(count by sec)
    /// </summary>
    /// <param name="dt">time</param>
    /// <returns>time val</returns>
    public static ulong GetDateTime(DateTime dt)
    {
        ulong result = 0;
        try
        {
            // Uses the same epoch as ToDateTime but counts in whole seconds; the cast drops
            // fractions, so 90.7 seconds after the epoch gives 90.
            DateTime dt1970 = new DateTime(1970, 1, 1);
            TimeSpan ts = new TimeSpan(dt.Ticks - dt1970.Ticks);
            result = (ulong)ts.TotalSeconds;
        }
        catch (Exception ex)
        {
        }
        // If an exception is thrown above, the result stays at 0.
        return result;
    }

    /// <summary>
    /// 获取服务器标准时间
    /// </summary>
    /// <returns></returns>
    public static long getStandardTime()
    {
        long time = 0;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            // The native value is returned as a raw millisecond count and is also converted and
            // stored in currentDateTime.
            time = jc.CallStatic<long>("getStandardTime");

            currentDateTime = ToDateTime(time);
        }

        return time;
    }

    /// <summary>
	/// 显示登陆页面并走登陆流程
	/// </summary>
	public static bool showLogin()
    {
        bool open = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            open = jc.CallStatic<bool>("showLogin");
        }

        return open;
    }

    /// <summary>
    /// 调出礼券领取界面
    /// </summary>
    public static bool showGotAward()
    {
        bool open = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            open = jc.CallStatic<bool>("showGotAward");
        }
        return open;
    }

    /// <summary>
    /// 检查是否展示市场
    /// </summary>
    /// <returns></returns>
    public static bool showMarket()
    {
        bool open = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            // The native method name here comes from the SWITCH_MARKET constant; elsewhere the
            // name is written inline.
            open = jc.CallStatic<bool>(SWITCH_MARKET);
        }
        return open;
    }
    public static bool isGotoMarket = false;
    public static void gotoMarket()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            // The flag is raised before the native call and is never cleared in this class.
            isGotoMarket = true;
            jc.CallStatic("gotoMarket");
        }
    }

	//使用兑换码

	public static void useCDKEY()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("useCDKEY");
        }
    }
   
	/// <summary>
    /// 咨询QQ客服
    /// </summary>
    public static void skipQQChat()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("skipQQChat");
        }
    }

    /// <summary>
    /// 加入QQ群
    /// </summary>
    /// <param name="group"></param>
    public static void joinQQGroup(string group)
    {
        // A null or empty group is logged and dropped without a native call. The same guard
        // protects callPhone, purchaseCount, the level and submit events, the interstitial and
        // rewarded-video openers, and share.
        if (string.IsNullOrEmpty(group))
        {
            Debug.LogError("Please provide valid qq group name");
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("joinQQGroup", group);
        }
    }

    /// <summary>
    /// 功能未开放
    /// </summary>
    /// <returns></returns>
    public static bool showState()
    {
        bool open = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            open = jc.CallStatic<bool>("showState");
        }
        return open;
    }

    /// <summary>
    /// copy 到系统剪贴板
    /// </summary>
    /// <param name="content">需要复制的内容</param>
    /// <returns></returns>
    public static bool copyContent(string content)
    {
        bool res = true;

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            // The native answer replaces the initial true whenever the call completes.
            res = jc.CallStatic<bool>("copyContent", content);
        }
        return res;
    }

    //游戏论坛

    public static void GameForum()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("GameForum");
        }
    }

    public static void callPhone(string phoneNum)
    {
        if (string.IsNullOrEmpty(phoneNum))
        {
            Debug.LogError("Please provide valid phone number");
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("callPhone", phoneNum);
        }
    }


    //游戏后台统计

    public static void purchaseCount(double money, string productId, int num, double coin)
    {
        if (string.IsNullOrEmpty(productId))
        {
            Debug.LogError("Please provide valid product id");
            return;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("purchaseCount", money, productId, num, coin);
        }
    }

    public static void startLevel(string level)
    {
        if (string.IsNullOrEmpty(level))
        {
            Debug.LogError("Please provide valid level name");
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("startLevel", level);
        }
    }

    public static void failLevel(string level)
    {
        if (string.IsNullOrEmpty(level))
        {
            Debug.LogError("Please provide valid level name");
            return;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("failLevel", level);
        }
    }

    public static void finishLevel(string level)
    {
        if (string.IsNullOrEmpty(level))
        {
            Debug.LogError("Please provide valid level name");
            return;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("finishLevel", level);
        }
    }

    public static void submit(string eventId)
    {
        if (string.IsNullOrEmpty(eventId))
        {
            Debug.LogError("Please provide valid level name");
            return;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("submit", eventId);
        }
    }

    /// <summary>
    /// Unlike submit, this method and submitFourParam pass their arguments through without checking
    /// for null or empty values.
    /// </summary>
    public static void submitThreeParam(string eventId, string section, string event_type)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("submitThreeParam", eventId, section, event_type);
        }
    }

    public static void submitFourParam(string eventId, string section, string value, int count)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("submitFourParam", eventId, section, value, count);
        }
    }


    //比如1.0.0：没有广告，1.0.2：显示广告。那1.0.0及以前的版本都可以隐藏所有开启广告的功能。

    /// <summary>
    /// 是否上架带广告的商店
    /// </summary>
    /// <returns></returns>
    public static bool includeAD()
    {
        bool include = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            include = jc.CallStatic<bool>("includeAD");
        }
        return include;
    }

    /// <summary>
    /// 是否显示广告条
    /// </summary>
    /// <returns></returns>
    public static bool showADTip()
    {
        bool show = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            show = jc.CallStatic<bool>("showADTip");
        }
        return show;
    }

    /// <summary>
    /// 展示banner广告
    /// </summary>
    /// <param name="eventtype"></param>
    /// <param name="isBottom"></param>
    public static void showBannerAd(String eventtype = "main", bool isBottom = false)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            if (isBottom)
            {
                // The flag chooses between two separate native methods rather than being passed as
                // an argument.
                jc.CallStatic("openBannerADBottom");
            }
            else
            {
                jc.CallStatic("openBannerADTop");
            }
        }
    }

    /// <summary>
    /// 关闭banner广告
    /// </summary>
    public static void closeBannerAD()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("closeBannerAD");
        }
    }

    /// <summary>
    /// 展示插屏广告
    /// </summary>
    /// <param name="eventtype">判断是谁调用了插屏广告</param>
    public static void openInterstitialAD(String eventtype)
    {
        if (string.IsNullOrEmpty(eventtype))
        {
            Debug.LogError("Please provide valid event type");
            return;
        }

        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("openInterstitialAD", eventtype);
        }
    }

    /// <summary>
    /// 关闭插屏广告
    /// </summary>
    public static void closeInterstitialAD()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("closeInterstitialAD");
        }
    }

    /// <summary>
    /// 判断是否有免费激励视频，付费激励视频没有去判断
    /// </summary>
    /// <param name="eventtype"></param>
    /// <returns>0：无广告；1：免费广告；2：付费广告</returns>
    public static int hasAwardVideoAD(String eventtype)
    {
        // An empty event type returns 0 without a native call, which reads the same as the no-ad
        // result described above.
        int index = 0;
		if (string.IsNullOrEmpty (eventtype)){
			Debug.LogError("Please provide valid event type");
			return index;
		}
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{
			index = jc.CallStatic<int>("hasAwardVideoAD",eventtype);
		}
		return index;
    }

    /// <summary>
    /// 展示激励视频，没看视屏需要弹提示时，先弹提示，然后调用本方法。
    /// </summary>
    /// <param name="eventtype"></param>
    /// <returns></returns>
    public static bool openAwardVideoAD(String eventtype)
    {
        // Rejected input returns false, the same value as a non-free result from the native side.
        bool isFree = false;
		if (string.IsNullOrEmpty (eventtype)) {
			Debug.LogError ("Please provide valid event type");
			return isFree;
		}
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            isFree = jc.CallStatic<bool>("openAwardVideoAD", eventtype);
        }
        return isFree;
    }

    /// <summary>
    /// 关闭激励视屏
    /// </summary>
    public static void closeAwardVideoAD()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("closeAwardVideoAD");
        }
    }

    /// <summary>
    /// 有分享内容直接分享，没有啥也不干
    /// </summary>
    /// <param name="url"></param>
    public static void share(string url)
    {
        if (string.IsNullOrEmpty(url))
        {
            Debug.LogError("Please provide valid url");
            return;
        }
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("share", url);
        }
    }

    /// <summary>
    /// 退出SDK
    /// </summary>
    public static void exitSdk()
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("exit");
        }
    }

    /// <summary>
    /// 是否有内购按钮 有谷歌的sdk才有
    /// </summary>
    /// <returns></returns>
    public static bool showPurchaseButton()
    {
        bool open = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            open = jc.CallStatic<bool>("showPurchaseButton");
        }
        return open;
    }


    /// <summary>
    /// 功能开关
    /// </summary>
    /// <param name="switchType"></param>
    /// <returns></returns>
    public static bool switchState(string switchType)
    {
        // Starts as true, but the native answer replaces it whenever the call completes. Pass one
        // of the SWITCH_ constants below as the key.
        bool isOpen = true;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            isOpen = jc.CallStatic<bool>("switchState", switchType);
        }
        return isOpen;
    }

    /// <summary>
    /// Keys for switchState; showMarket also uses this one directly as a native method name.
    /// </summary>
    public const string SWITCH_MARKET = "showMarket";
    public const string SWITCH_ABOUT_US = "kefu";
    public const string SWITCH_QQ_GROUP = "qqgroup";
    public const string SWITCH_WECHAT = "wechat";//有些渠道有些没有 controller
    public const string SWITCH_SHAER = "share";
    public const string SWITCH_PURCHASE = "pay_estimate";
    public const string SWITCH_NO_ADS = "removead";
    public const string SWITCH_REWARD_ADS = "incentive_ad_2";
    public const string WECHAT_DUBPLICATE = "LorroFen-Game";

    /// <summary>
    /// Payment result codes to compare callback values against by number; the values have gaps and
    /// one is negative, so they cannot be treated as a range.
    /// </summary>
    public enum PaySdkErrorCode
    {
        useCDKeySuccess = 0, //使用兑换码
        init_success = 1,
        init_fail = 2, 

        pay_success = 10,
        pay_fail = 11, 
        pay_cancel = 33,
        pay_unknown = 34,
        json_error = -102
    }

    public enum AdSdkErrorCode
    {
        /// <summary>
        /// Zero here agrees with the onZeusInited rule that any result not above zero means the SDK
        /// started.
        /// </summary>
        init_success = 0,
        init_fail = 1101
    }

    /// <summary>
    /// 判断插屏能否显示
    /// </summary>
    /// <param name="eventType"></param>
    /// <returns></returns>
    public static bool hasInterstitialAd(String eventType)
    {
        bool has = false;
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            // Asks about a specific event type; showIntersitialVideoAD below takes the same kind
            // of key.
            has = jc.CallStatic<bool>("hasInterstitialAd", eventType);
        }
        return has;
    }

    /// <summary>
    /// 展示插屏视频，如果没有会自动展现插屏广告
    /// </summary>
    public static void showIntersitialVideoAD(String eventType)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
        {
            jc.CallStatic("openIntersitialVideoAD",eventType);
        }
    }

	/// <summary>
    /// 跳转到休闲频道
    /// 
    /// </summary>
	public static void GotoLeisureGameSubject(){
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{
			jc.CallStatic("GotoLeisureGameSubject");
		}
	}

	/// <summary>
    /// 获取渠道名称
    /// </summary>
	public static string GetChannelName(){
		String channelName = "";
		using (AndroidJavaClass jc = new AndroidJavaClass(JAVA_SDK_CLASS))
		{
			channelName = jc.CallStatic<string>("GetChannelName");
		}		

		return channelName;
	}

	/// <summary>
    /// 先不做版本处理
    /// </summary>
	public static bool IsShowLeisureGameSubject(){
		// The channel name is lowercased before an exact comparison, so any casing of the fixed
		// name matches. A null channel name from the native side would throw at ToLower.
		return GetChannelName().ToLower().Equals("oppo");
	}
}
