/*
 * Wraps the ZeusSDK ad and payment bridge in a lazily created singleton: the instance getter
 * constructs it and runs Init, which starts the SDK and subscribes handlers to ZeusCallback
 * events. The public Show and Close methods request banners, interstitials, native and rewarded
 * ads. The SDK reports back through the handlers, which update PlayerPrefs, SaveLoadManager flags
 * and GameManager UI. Revive credits live in PlayerPrefs under "revive_count": redeemed codes add
 * to them and hasReviveTime consumes them. A rewarded revive reaches the continue panel through
 * the same handler whether the SDK or the local fallback delivered it.
 */
using LitJson;
using UnityEngine;

public class AdManager {
    private static AdManager _instance;
    /// <summary>
    /// Created and initialised on first access; nothing else assigns _instance, so every caller
    /// shares this object and its listener registrations.
    /// </summary>
    public static AdManager instance {
        get {
            if (_instance == null) {
                _instance = new AdManager();
                _instance.Init();
            }

            return _instance;
        }
    }

    public bool isInited {
        get;
        private set;
    }
    const float BANNER_INTERNAL = 30;
    public const float INTERSTITIAL_INTERNAL_NO_ACTION = 30f;
    const int INTERSTITIAL_SUCCESS_INTERNAL = 2;
    const int INTERSTITIAL_DEFEAT_INTERNAL = 1;

    const string AD_SPLASH = "splash";
    const string AD_BANNER = "main";
    const string AD_SWITCH_IN = "switchin";
    const string AD_CANCEL_PAY = "pay";
    const string AD_EXIT_GAME = "exit";
    const string AD_PASS_LEVEL = "success";
    const string AD_LEVEL_DEFEAT = "failed";
    const string AD_NO_ACTION = "noaction";
    public const string AD_REVIVE = "relive";
    public const string NATIVE_AD_DEFEAT = "failed";

    private bool bGiveReward;
    /// <summary>
    /// Cached availability of the native ad slot; it is filled when the ad SDK reports
    /// initialisation and refreshed by ShowNativeAd while false.
    /// </summary>
    private bool bHasNativeAd;

    /// <summary>
    /// Number of banner closes since Init reset it; it scales the delay passed to
    /// GameManager.SetBannerDelay.
    /// </summary>
    private int close_banner_count = 0;

    public bool hasRewardVideo { get { return ZeusSDK.hasAwardVideoAD(AD_REVIVE) != 0; } }

    /// <summary>
    /// Reading this property consumes a credit: a stored count of 3 returns true and leaves 2,
    /// while 0 returns false and writes nothing, so each read changes saved state.
    /// </summary>
    public bool hasReviveTime {
        get {
            int revive_count = PlayerPrefs.GetInt("revive_count", 0);
            bool bHasTime = revive_count > 0;
            if (revive_count > 0) {
                revive_count = Mathf.Clamp(revive_count - 1, 0, 10000);
                PlayerPrefs.SetInt("revive_count", revive_count);
                PlayerPrefs.Save();
            }
            return bHasTime;
        }
    }

    public void Init() {
        // The guard keeps repeated calls from registering each handler a second time, which would
        // make every callback run twice.
        if (isInited) {
            return;
        }
        isInited = true;

        ZeusSDK.Init();

        ZeusCallback.Instance.onZeusInited.AddListener(OnZeusAdInited);
        ZeusCallback.Instance.onAresAdReward.AddListener(OnZeusAdReaward);
        ZeusCallback.Instance.onAresPaySdkInited.AddListener(OnZeusPaySdkInited);
        ZeusCallback.Instance.onAresPay.AddListener(OnZeusPay);
        ZeusCallback.Instance.onAresCheckPay.AddListener(OnZeusCheckPay);
        ZeusCallback.Instance.onPlayerGotoMarket.AddListener(OnPlayerGotoMarket);
        ZeusCallback.Instance.onPlayerUsedCDKey.AddListener(OnPlayerUsedCDKey);
        ZeusCallback.Instance.onAresAdClosed.AddListener(OnZeusAdClosed);
        ZeusCallback.Instance.onAresAdOpened.AddListener(OnZeusAdOpened);

        close_banner_count = 0;
    }

    /// <summary>
    /// Grants the reward directly when the build has no ads, no revive video is loaded, or the
    /// device is offline, so every path ends in either an ad or a reward.
    /// </summary>
    public void showRewardVideo() {
        if (ZeusSDK.includeAD() && hasRewardVideo) {
            if (Application.internetReachability == NetworkReachability.NotReachable) {
                DirectGiveGift();
            } else {
                ZeusSDK.openAwardVideoAD(AD_REVIVE);
            }
        } else {
            DirectGiveGift();
        }
    }

    /// <summary>
    /// Runs the same handler the SDK calls on reward, so the continue panel closes through one code
    /// path.
    /// </summary>
    void DirectGiveGift() {
        bGiveReward = true;
        OnZeusAdReaward(AD_REVIVE);
    }

    void OnZeusPaySdkInited(string result) {
        if (!string.IsNullOrEmpty(result)) {
            FMsg msg = JsonMapper.ToObject<FMsg>(result);
            // Here an errcode of 1 marks success, whereas the ad-init and code-redemption
            // callbacks treat 0 as success.
            if (msg.errcode != 1) {
                Debug.LogError("pay sdk inited failure with " + msg.errmsg);
            }
        }
    }

    void OnZeusPay(string result) {
        // The flag is cleared on entry and again at the end, so every normal return, including an
        // empty result, releases it.
        ZeusSDK.isPurchasing = false;
        if (!string.IsNullOrEmpty(result)) {
            FMsg msg = JsonMapper.ToObject<FMsg>(result);
            ZeusSDK.PaySdkErrorCode error = (ZeusSDK.PaySdkErrorCode)msg.errcode;
            if (error == ZeusSDK.PaySdkErrorCode.pay_success) {
                // On success errmsg carries a nested JSON payment record, which is parsed a second
                // time here.
                ZeusSDK.FPay fpay = JsonMapper.ToObject<ZeusSDK.FPay>(msg.errmsg);
                if (fpay != null) {
                    Debug.Log("player purchased " + msg.errmsg);
                    GameConfig.EProduct e;
                    ZeusSDK.FProduct product = GameConfig.GetProduct(fpay.productId, out e);
                    // Only the remove-ads product has an effect: it reports the purchase, stores
                    // the no-ads flag and hides the purchase button.
                    if (product != null && e != GameConfig.EProduct.max) {
                        if (e == GameConfig.EProduct.removeAd) {
                            Submit.RemoveAds();
                            Submit.SubmitPay(product);

                            SaveLoadManager.setNoAds(1);
                            GameManager.instance.uiManager.btns.btn_noAds.gameObject.SetActive(false);
                        }
                    }
                }
            }
        }

        ZeusSDK.isPurchasing = false;
    }

    private void OnZeusCheckPay(string result) {
        if (!string.IsNullOrEmpty(result)) {
            FMsg msg = JsonMapper.ToObject<FMsg>(result);
            ZeusSDK.PaySdkErrorCode error = (ZeusSDK.PaySdkErrorCode)msg.errcode;
            if (error == ZeusSDK.PaySdkErrorCode.pay_success) {
                Debug.Log("checked product " + msg.errmsg);
            }
        }
    }

    private void OnPlayerGotoMarket(string result) {
        ZeusSDK.isGotoMarket = false;
    }

    private void OnPlayerUsedCDKey(string result) {
        if (!string.IsNullOrEmpty(result)) {
            FMsg msg = JsonMapper.ToObject<FMsg>(result);
            // A successful redemption returns the product id in errmsg; only useCDKey products add
            // their num to the revive credits.
            if (msg.errcode == 0) {
                string productId = msg.errmsg;
                GameConfig.EProduct e;
                ZeusSDK.FProduct product = GameConfig.GetProduct(productId, out e);
                if (product != null && e == GameConfig.EProduct.useCDKey) {
                    IncreaseRevive(product.num);
                }
                Debug.Log("checked product " + msg.errmsg);
            }
        }
    }

    private void OnZeusAdInited(string result) {
        Debug.Log("On Zeus Ad Inited");
        if (!string.IsNullOrEmpty(result)) {
            FMsg msg = JsonMapper.ToObject<FMsg>(result);
            if (msg.errcode == 0) {
                // Native ad availability is sampled once here; ShowNativeAd re-queries it while it
                // is false.
                bHasNativeAd = ZeusSDK.hasNativeAd(NATIVE_AD_DEFEAT);

                bool bHasVideo = hasRewardVideo;
            } else {
                Debug.LogError("ad sdk inited failure with " + msg.errmsg);
            }
        }

        // The UI is shown whether initialisation succeeded, failed or returned an empty result.
        if (GameManager.instance.uiManager != null) {
            GameManager.instance.uiManager.ShowLeisure();
        }
    }

    private void OnZeusAdClosed(string result) {
        Debug.Log("On ad closed with event type = " + result);

        // Each banner close lengthens the next delay by 60: the first close gives 60, the second
        // 120, the third 180, and from the third close on the second argument is true.
        if (result.Equals(AD_BANNER) ) {

            close_banner_count += 1;

            GameManager.instance.SetBannerDelay(close_banner_count * 60, (close_banner_count >= 3));
        }
    }

    private void OnZeusAdOpened(string result) {
        Debug.LogWarningFormat("zeus opened {0}", result);
        if (!string.IsNullOrEmpty(result) && result.Equals(AD_SWITCH_IN)) {
            GameManager.instance.PauseGame();
        }
    }

    private void OnZeusAdReaward(string result) {

        if (!string.IsNullOrEmpty(result)) {

            Debug.LogWarningFormat("On zeus ad reaward with event type:: {0}", result);

            if (result!=null&&result.Equals(AD_REVIVE)) {
                GameManager.instance.uiManager.closeContinuePanel(true);
            }
        }
    }

    void IncreaseRevive(int times) {
        // Zero or negative amounts are ignored, so a product can never reduce the stored credits.
        if (times <= 0) {
            return;
        }
        int revive_count = PlayerPrefs.GetInt("revive_count", 0) + times;
        PlayerPrefs.SetInt("revive_count", revive_count);
        PlayerPrefs.Save();
    }

    // zeus ad start

    public void ShowSuccessInterstitial() {
        // The win counter is persisted in SaveLoadManager. With a threshold of 2, a stored 0
        // becomes 1 and is saved; the next win reaches 2, resets to 0 and shows the ad. Without
        // ads the count is not saved, so each later win retries at 2.
        int count = SaveLoadManager.getLevelSuccess();
        count++;
        if (count >= INTERSTITIAL_SUCCESS_INTERNAL) {
            if (ZeusSDK.includeAD()) {
                count = 0; SaveLoadManager.setLevelSuccess(count);
                ZeusSDK.showIntersitialVideoAD(AD_PASS_LEVEL);
            } else {
                Debug.Log("Can not play success interstitial ad");
            }
        } else {
            SaveLoadManager.setLevelSuccess(count);
        }

        Debug.Log("success " + count);
    }

    public void ShowDefeatInterstitial() {

        int count = SaveLoadManager.getLevelDefeat();
        count++;
        // With a threshold of 1, any non-negative stored count reaches it, so every defeat tries
        // to show an ad when ads are included.
        if (count >= INTERSTITIAL_DEFEAT_INTERNAL) {
            if (ZeusSDK.includeAD()) {
                count = 0; SaveLoadManager.setLevelDefeat(count);
                ZeusSDK.showIntersitialVideoAD(AD_LEVEL_DEFEAT);
            } else {
                Debug.Log("Can not play defeat interstitial ad ");
            }
        } else {
            SaveLoadManager.setLevelDefeat(count);
        }
    }

    public void ShowNoActionInterstitial() {
        if (ZeusSDK.includeAD() && ZeusSDK.hasInterstitialAd(AD_NO_ACTION)) {
            ZeusSDK.openInterstitialAD(AD_NO_ACTION);
        } else {
            Debug.Log("Can not play no action interstitial ad");
        }
    }

    public void ShowBanner() {
        if (ZeusSDK.includeAD()) {
            ZeusSDK.showBannerAd(AD_BANNER, true);
        }
    }

    public void CloseBanner() {
        if (ZeusSDK.includeAD()) {
            ZeusSDK.closeBannerAD();
        }
    }

    public void ShowNativeAd(int x, int y, int width, int height) {
        // When no native ad was known, this call only refreshes the flag and shows nothing; a
        // later call shows the ad if it has become available.
        if (!bHasNativeAd) {
            bHasNativeAd = ZeusSDK.hasNativeAd(NATIVE_AD_DEFEAT);
            return;
        }
        if (ZeusSDK.includeAD() && bHasNativeAd) {
            ZeusSDK.showNativeAd(NATIVE_AD_DEFEAT, x, y, width, height);
        }
    }

    public void HideNativeAd() {
        if (ZeusSDK.includeAD() && bHasNativeAd) {
            ZeusSDK.hideNativeAd();
        }
    }
    // zeus ad end
}
