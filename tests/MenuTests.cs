// Menu, SDK and tool features, each played through the example's Runner.
using System;
using System.Collections.Generic;
using System.Linq;
using com.utility.zeus;
using MoreMountains.NiceVibrations;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static IEnumerable<string> Calls => AresAdInterface.calls.Select(c => c.Replace("[sdk] ", ""));
    static int Sdk(string call) => Calls.Count(c => c.StartsWith(call));

    [Fact]
    public void SettingsButtonPlaysTheButtonTweensForwardThenBackward()
    {
        Boot();
        var b = UI.btns;
        Run("click btn_setting", "wait 0.6");
        Assert.Equal(new Vector2(0, -150), b.btn_sound.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(1f, b.btn_vibrate.transform.localScale.x);
        Assert.Equal(Color.white, b.btn_fivestars.GetComponent<Image>().color);
        Assert.Equal("NO ADS", b.btn_noAds.GetComponent<Text>().text);

        Run("click btn_setting", "wait 0.6");
        Assert.Equal(Vector2.zero, b.btn_sound.GetComponent<RectTransform>().anchoredPosition);
        Assert.Equal(0f, b.btn_vibrate.transform.localScale.x);
        Assert.Equal(Color.clear, b.btn_fivestars.GetComponent<Image>().color);
        Assert.Equal("", b.btn_noAds.GetComponent<Text>().text);

        var completed = false;
        ExtendMethods.SafePlayTween(new GameObject("plain").transform, () => completed = true);
        Assert.True(completed);
    }

    [Fact]
    public void SoundAndVibrationButtonsToggleTheirSettings()
    {
        Boot();
        var sources = AudioManager.instance.GetComponents<AudioSource>(); // music, then sounds
        Run("click btn_sound", "wait 1");
        Assert.Equal("click", sources[1].clip.name);
        Assert.False(SaveLoadManager.soundActive());
        Assert.True(UI.imgs.img_sound_diable.enabled);
        Assert.False(sources[0].isPlaying);
        Assert.Equal(0f, sources[0].volume);

        Run("click btn_sound", "wait 1");
        Assert.True(SaveLoadManager.soundActive());
        Assert.False(UI.imgs.img_sound_diable.enabled);
        Assert.True(sources[0].isPlaying);
        Assert.Equal(0.5f, sources[0].volume);

        Run("click btn_vibrate", "tap", "wait 0.5", "hit Enemy");
        Assert.False(SaveLoadManager.vibrationActive());
        Assert.True(UI.imgs.img_vib_disable.enabled);
        Assert.False(GameManager.isRunning);
        Assert.Empty(MMVibrationManager.played);
    }

    [Fact]
    public void RemoveAdsPurchaseIsRefusedByTheBillingAndCanBeTriedAgain()
    {
        Boot();
        Run("click btn_noAds", "wait 0.1", "click btn_noAds", "wait 0.1");
        Assert.Equal(2, Sdk("pay 1 6 1 "));
        UI.btns.btn_noAds.onClick.Invoke();
        UI.btns.btn_noAds.onClick.Invoke();
        Run("wait 0.1");
        Assert.Equal(3, Sdk("pay 1 6 1 "));
        Assert.False(ZeusSDK.isPurchasing);
        Assert.False(SaveLoadManager.hasNoAds());
        Assert.True(UI.btns.btn_noAds.gameObject.activeSelf);

        AresAdInterface.switches["pay_estimate"] = false;
        Run("click btn_noAds");
        Assert.Equal(3, Sdk("pay "));
        Assert.True(UI.tips.root.activeSelf);
        Assert.Equal(LocalizationManager.PayNotEnable, UI.tips.txt.text);
    }

    [Fact]
    public void APaidRemoveAdsPurchaseSavesNoAdsAndHidesTheButton()
    {
        AresAdInterface.paid = true;
        Boot();
        Run("click btn_noAds", "wait 0.1");
        Assert.True(SaveLoadManager.hasNoAds());
        Assert.False(UI.btns.btn_noAds.gameObject.activeSelf);
        Assert.Equal(1, Sdk("submit remove_ads"));
        Assert.Equal(1, Sdk("purchaseCount 6 1 1 0"));
    }

    [Fact]
    public void FiveStarsOpensTheMarketAndLeisureShowsOnlyOnOppo()
    {
        Boot();
        Run("click btn_fivestars");
        Assert.Equal(1, Sdk("gotoMarket"));
        AresAdInterface.switches["showMarket"] = false;
        Run("click btn_fivestars");
        Assert.Equal(1, Sdk("gotoMarket"));
        Assert.Equal(LocalizationManager.MarketNotEnable, UI.tips.txt.text);

        Run("click btn_leisure");
        Assert.Equal(1, Sdk("GotoLeisureGameSubject"));
        AresAdInterface.channel = "vivo";
        Run("sdk onAresAdSdkInited {\"errcode\":0}");
        Assert.False(UI.btns.btn_leisure.gameObject.activeSelf);
    }

    [Fact]
    public void BannerCyclesAndBacksOffEachTimeThePlayerClosesIt()
    {
        Boot();
        Assert.Equal(1, Sdk("openBannerADBottom"));
        Run("wait 25");
        Assert.Equal(1, Sdk("closeBannerAD"));
        Run("wait 5");
        Assert.Equal(2, Sdk("openBannerADBottom"));

        Run("sdk onAresAdClosed main", "wait 59");
        Assert.Equal(2, Sdk("openBannerADBottom"));
        Run("wait 2");
        Assert.Equal(3, Sdk("openBannerADBottom"));

        Run("sdk onAresAdClosed main", "wait 119");
        Assert.Equal(3, Sdk("openBannerADBottom"));
        Run("wait 2");
        Assert.Equal(4, Sdk("openBannerADBottom"));

        Run("sdk onAresAdClosed main", "wait 200");
        Assert.Equal(4, Sdk("openBannerADBottom"));
    }

    [Fact]
    public void NoActionInterstitialShowsThirtySecondsAfterTheLastTouchWhenNotRunning()
    {
        Boot();
        Run("tap", "wait 31");
        Assert.True(GameManager.isRunning);
        Assert.Equal(0, Sdk("openInterstitialAD"));

        Run("hit Enemy", "wait 2", "tap", "wait 29");
        Assert.Equal(0, Sdk("openInterstitialAD"));
        Run("wait 2");
        Assert.False(GameManager.isRunning);
        Assert.Equal(1, Sdk("openInterstitialAD noaction"));
    }

    [Fact]
    public void SwitchInAdPausesOnlyARunningGame()
    {
        Boot();
        Run("sdk onAresAdOpened switchin");
        Assert.False(UI.panels.pnl_pause.activeSelf);
        Run("tap", "wait 0.5", "sdk onAresAdOpened main");
        Assert.False(UI.panels.pnl_pause.activeSelf);
        Run("sdk onAresAdOpened switchin");
        Assert.True(UI.panels.pnl_pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void RestartPanelShowsTheNativeAdOnceTheSdkIsUpAndHidesItOnRestart()
    {
        AresAdInterface.rewardVideo = 0;
        Boot();
        Run("sdk onAresAdSdkInited {\"errcode\":0}", "tap", "wait 0.5", "hit Enemy", "wait 2");
        Assert.True(UI.panels.pnl_restart.activeSelf);
        Assert.Equal(1, Sdk("showNativeAd failed 240 1696 600 400"));

        Run("click btn_restart", "wait 1");
        Assert.Equal(1, Sdk("hideNativeAd"));
        Assert.False(UI.panels.pnl_restart.activeSelf);
        Assert.True(GameManager.isReady);
    }

    [Fact]
    public void ResumingTheAppPausesTheRunUntilTheTap()
    {
        Boot();
        Run("tap", "wait 0.5", "send GameManager OnApplicationPause true");
        Assert.False(UI.panels.pnl_pause.activeSelf);
        Run("send GameManager OnApplicationPause false", "wait 1");
        Assert.True(UI.panels.pnl_pause.activeSelf);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(LocalizationManager.TapScreenContinue, UI.txts.txt_tap_continue.text);
        var y = Game.cameraController.transform.position.y;
        Run("wait 1");
        Assert.Equal(y, Game.cameraController.transform.position.y);

        Run("click btn_tap_continue", "wait 0.5");
        Assert.False(UI.panels.pnl_pause.activeSelf);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Game.cameraController.transform.position.y > y);
    }

    [Fact]
    public void RatePopupShowsOnRestartAtLevelThreeAndTakesTheRating()
    {
        PlayerPrefs.SetInt("lvl", 3);
        Boot();
        Assert.Equal(0, SaveLoadManager.getLastRate());
        Assert.InRange(PlayerPrefs.GetInt("dataLevel", -1), 0, 99);
        var popup = Game.rateManager.gameObject;
        Assert.False(popup.activeSelf);
        Run("tap", "wait 0.5", "hit Enemy", "wait 2", "click btn_noThanks", "wait 1");
        Assert.True(popup.activeSelf);

        Run("click btn_star4", "click btn_rate");
        Assert.Equal("market://details?id=com.smallgamestudio.colourclimb", Application.openedUrls.Last());
        Assert.Equal(1, SaveLoadManager.getRateStatus());

        Run("click btn_star2");
        Assert.Equal(new[] { "filledStar", "filledStar", "filledStar", "emptyStar", "emptyStar" },
            Game.rateManager.starHolder.Cast<Transform>().Select(s => s.GetComponent<Image>().sprite.name));
        Run("click btn_rate");
        Assert.Equal(0, SaveLoadManager.getRateStatus());
        Assert.True(UI.inps.inp_review.gameObject.activeSelf);
        Assert.False(UI.txts.txt_rate.gameObject.activeSelf);
        Assert.True(UI.txts.txt_review.gameObject.activeSelf);

        Run("type inp_review too hard", "click btn_submit");
        Assert.Equal("mailto:support@studio.example?subject=Color%20Bump%203D%20Support%20Mail&body=too%20hard%0A%0A%0APhone%20stand-in%0A"
            + "Android%20OS%2011%20%2F%20API-30%0A" + Application.systemLanguage + "%0Av1.1.0%0A", Application.openedUrls.Last());
        Assert.False(UI.inps.inp_review.gameObject.activeSelf);
        Assert.True(UI.txts.txt_rate.gameObject.activeSelf);

        Run("click btn_close");
        Assert.False(popup.activeSelf);
        Assert.Equal(1, SaveLoadManager.getRateStatus());

        Run("tap", "wait 0.5", "hit Enemy", "wait 2", "click btn_noThanks", "wait 1");
        Assert.False(popup.activeSelf);
        PlayerPrefs.SetInt("lvl", 10);
        Run("tap", "wait 0.5", "hit Enemy", "wait 2", "click btn_noThanks", "wait 1");
        Assert.True(popup.activeSelf);
    }

    // 19: the cool-down rule behind the popup
    [Fact]
    public void RatePopupCoolsDownByLevelLastRatedLevelAndStatus()
    {
        var cases = new (int level, int lastRated, int status, bool shown)[]
            { (4, 0, 1, false), (3, 0, 0, true), (10, 10, 1, false), (20, 3, 2, true), (10, 3, 1, true), (10, 3, 0, false) };
        foreach (var c in cases)
        {
            PlayerPrefs.SetInt("lvl", c.level);
            PlayerPrefs.SetInt("lastRateLevel", c.lastRated);
            PlayerPrefs.SetInt("rate", c.status);
            Assert.True(c.shown == RateManager.isCooledDown(), c.ToString());
        }
    }

    [Fact]
    public void BuildModeLoadsCustomLevelsAndTakesItsInputs()
    {
        PlayerPrefs.SetInt("admRights", 55);
        Boot();
        Assert.True(UI.buildButton.activeSelf);
        Assert.True(UI.restartButton.activeSelf);
        Assert.Equal("1.1.0", GameObject.Find("Canvas").GetComponentInChildren<BuildManager>().appVersionText.text);

        Run("click btn_build");
        Assert.True(BuildManager.isBuildModeActive);
        Assert.StartsWith("L1;", BuildManager.csvText);
        Assert.Equal((8, 9), (Blocks("Friend").Count, Blocks("Enemy").Count));

        Run("click btn_arrowUp");
        Assert.Equal("2", GameObject.Find("inp_levelNo").GetComponent<InputField>().text);
        Assert.StartsWith("L2;", BuildManager.csvText);
        Assert.Equal((5, 4), (Blocks("Friend").Count, Blocks("Enemy").Count));
        Run("click btn_nextLevel", "wait 2");
        Assert.Equal(2, SaveLoadManager.getLevel());
        Run("click btn_prevLevel", "wait 2");
        Assert.Equal(1, SaveLoadManager.getLevel());
        Run("click btn_arrowDown");
        Assert.Equal(1, SaveLoadManager.getCustomLevel());
        Assert.False(GameObject.Find("btn_prevLevel").GetComponent<Button>().interactable);

        Run("type inp_levelNo 0", "type inp_theme 3", "type inp_camSpeed 0");
        Assert.Equal("1", GameObject.Find("inp_levelNo").GetComponent<InputField>().text);
        Assert.Equal("3", BuildManager.themeno);
        Assert.Equal("1", GameObject.Find("inp_camSpeed").GetComponent<InputField>().text);
        Run("tap");
        Assert.Equal(defines.CameraMoveSpeed * Time.fixedDeltaTime, Game.cameraController.cameraRigidBody.velocity.y, 3);

        Run("click btn_build");
        Assert.False(BuildManager.isBuildModeActive);
        Assert.Null(GameObject.Find("pnl_build"));
    }

    [Fact]
    public void LogPanelAddsColouredRowsAndItsButtonSlidesTheList()
    {
        Boot();
        Run("sdk onAresAdOpened switchin", "sdk onAresAdClosed main");
        var list = Log.Instance.list;
        Assert.Equal(new[] { "<color=#FF8B00FF>zeus opened switchin</color>", "<color=#17C117FF>On ad closed with event type = main</color>" },
            list.Cast<Transform>().Where(r => r.gameObject.activeSelf).Select(r => r.GetComponentInChildren<Text>().text));

        Run("click btn_log", "wait 0.5");
        Assert.Equal("Hide", Log.Instance.txt_btn.text);
        Assert.True(list.position.x >= 396);
        Run("click btn_log", "wait 0.5");
        Assert.Equal("Show", Log.Instance.txt_btn.text);
        Assert.InRange(list.position.x, -1f, 1f);
    }

    [Fact]
    public void OutsideADebugBuildTheLogPanelAndLoggerAreOff()
    {
        Debug.isDebugBuild = false;
        Boot();
        Assert.False(Debug.unityLogger.logEnabled);
        Assert.True(Log.Instance == null);
        Assert.Null(GameObject.Find("btn_log"));
    }

    [Fact]
    public void FpsLabelIsDrawnEachFrame()
    {
        Boot(2);
        Assert.Equal("20.0 ms (50 fps)", Assert.Single(Host.guiLabels));
    }

    [Fact]
    public void ShadowMapCreatesItsCameraUnderTheBaseParentAndSetsTheShaderGlobals()
    {
        Boot();
        var shadow = Camera.main.GetComponent<SimpleShadowMap>();
        var cam = shadow._lightCamera;
        Assert.Same(shadow.baseParent, cam.transform.parent);
        Assert.Equal((1024, 1024), (cam.targetTexture.width, cam.targetTexture.height));
        Assert.Same(cam.targetTexture, Shader.GetGlobalTexture("_ShadowTexture"));
        Assert.True(Shader.IsKeywordEnabled("_ReceiveShadow"));
        Assert.Equal(0.3f, Shader.GetGlobalFloat("_ShadowIntensity"));
        Assert.Equal(GL.GetGPUProjectionMatrix(cam.projectionMatrix, false) * cam.worldToCameraMatrix, Shader.GetGlobalMatrix("_WorldToShadow"));
        Assert.NotEqual(Matrix4x4.identity, Shader.GetGlobalMatrix("_WorldToShadow"));
    }

    [Fact]
    public void CdKeyIsRefusedUnlessTheSdkAcceptsItForFiveRevives()
    {
        Boot();
        ZeusSDK.useCDKEY();
        Run("wait 0.1");
        Assert.False(AdManager.instance.hasReviveTime);
        AresAdInterface.cdKeyProduct = "1";
        ZeusSDK.useCDKEY();
        Run("wait 0.1");
        Assert.Equal(0, PlayerPrefs.GetInt("revive_count"));

        AresAdInterface.cdKeyProduct = "2";
        ZeusSDK.useCDKEY();
        Run("wait 0.1");
        Assert.Equal(5, PlayerPrefs.GetInt("revive_count"));
        Assert.Equal(new[] { true, true, true, true, true, false }, Enumerable.Range(0, 6).Select(_ => AdManager.instance.hasReviveTime));
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, "欢迎进入游戏", "关卡 1", "滑动开始\n避开不同色的障碍", "继续", "不用了, 谢谢", "是否继续 ?", "最佳记录：0")]
    [InlineData(SystemLanguage.ChineseTraditional, "欢迎进入游戏", "关卡 1", "滑动开始\n避开不同色的障碍", "继续", "不用了, 谢谢", "是否继续 ?", "最佳记录：0")]
    [InlineData(SystemLanguage.French, "Welcome to game", "STAGE 1", "swipe to start", "CONTINUE", "No, Thanks!", "CONTINUE ?", "BEST RECORD：0")]
    public void TextsFollowTheSystemLanguage(SystemLanguage language, string welcome, string stage, string swipe, string cont, string noThanks, string question, string best)
    {
        Application.systemLanguage = language;
        Boot();
        Assert.Equal(welcome, UI.txts.txt_welcome.text);
        Assert.Equal(stage, UI.txts.txt_continueStage.text);
        Assert.Equal(swipe, UI.txts.swipeText.text);
        Assert.Equal(cont, UI.btns.btn_continue.GetComponentInChildren<Text>(true).text);
        Assert.Equal(noThanks, UI.btns.btn_noThanks.GetComponentInChildren<Text>(true).text);
        Assert.Equal(question, UI.txts.txt_continueQ.text);
        Run("tap", "wait 0.5", "hit Enemy", "wait 2");
        Assert.Equal(best, UI.txts.txt_continueBest.text);
    }

    [Fact]
    public void EveryZeusSdkCallReachesTheNativeSideAndReturnsItsAnswer()
    {
        Boot();
        AresAdInterface.calls.Clear();
        AresAdInterface.nativeAdAvailable = AresAdInterface.includeAd = AresAdInterface.interstitialAvailable = AresAdInterface.copyResult = false;
        AresAdInterface.login = AresAdInterface.gotAward = AresAdInterface.state = AresAdInterface.adTip = AresAdInterface.purchaseButton = true;
        AresAdInterface.switches["showMarket"] = AresAdInterface.switches["share"] = false;
        AresAdInterface.rewardVideo = 2;
        AresAdInterface.channel = "OPPO";

        ZeusSDK.setNativeAdSize(600, 400);
        Assert.False(ZeusSDK.hasNativeAd("failed"));
        ZeusSDK.hideNativeAd();
        ZeusSDK.closeNativeAd();
        ZeusSDK.showNativeAd("failed", 1, 2, 3, 4);
        ZeusSDK.purchase(GameConfig.GetProduct(GameConfig.EProduct.useCDKey));
        ZeusSDK.purchase(GameConfig.GetProduct(GameConfig.EProduct.removeAd));
        Assert.Equal("2", ZeusSDK.purchaseProduct.productId);
        ZeusSDK.checkPay();
        ZeusSDK.showCustom();
        var time = ZeusSDK.getStandardTime();
        Assert.InRange(time - DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(), -5000, 0);
        Assert.Equal(DateTime.UnixEpoch.AddMilliseconds(time).Ticks, ZeusSDK.currentDateTime.Ticks);
        Assert.True(ZeusSDK.showLogin() && ZeusSDK.showGotAward() && ZeusSDK.showState() && ZeusSDK.showADTip() && ZeusSDK.showPurchaseButton());
        Assert.False(ZeusSDK.showMarket() || ZeusSDK.copyContent("code") || ZeusSDK.includeAD() || ZeusSDK.switchState("share") || ZeusSDK.hasInterstitialAd("success"));
        ZeusSDK.gotoMarket();
        ZeusSDK.useCDKEY();
        ZeusSDK.skipQQChat();
        ZeusSDK.joinQQGroup("123");
        ZeusSDK.GameForum();
        ZeusSDK.callPhone("10086");
        ZeusSDK.purchaseCount(6, "1", 1, 0.5);
        ZeusSDK.startLevel("a");
        ZeusSDK.failLevel("b");
        ZeusSDK.finishLevel("c");
        ZeusSDK.submit("d");
        ZeusSDK.submitThreeParam("e", "f", "g");
        ZeusSDK.submitFourParam("h", "i", "j", 2);
        ZeusSDK.showBannerAd();
        ZeusSDK.showBannerAd("main", true);
        ZeusSDK.closeBannerAD();
        ZeusSDK.openInterstitialAD("noaction");
        ZeusSDK.closeInterstitialAD();
        Assert.Equal(2, ZeusSDK.hasAwardVideoAD("relive"));
        Assert.True(ZeusSDK.openAwardVideoAD("relive"));
        ZeusSDK.closeAwardVideoAD();
        ZeusSDK.share("http://x");
        ZeusSDK.showIntersitialVideoAD("success");
        ZeusSDK.GotoLeisureGameSubject();
        Assert.True(ZeusSDK.IsShowLeisureGameSubject());
        ZeusSDK.exitSdk();

        Assert.Equal(new[] {
            "setNativeAdSize 600 400", "hasNativeAd failed", "hideNativeAd", "closeNativeAd", "showNativeAd failed 1 2 3 4",
            "pay 5 0 2 继续游戏5次 获得5次复活机会", "checkPay", "showCustom", "getStandardTime",
            "showLogin", "showGotAward", "showState", "showADTip", "showPurchaseButton",
            "showMarket", "copyContent code", "includeAD", "switchState share", "hasInterstitialAd success",
            "gotoMarket", "useCDKEY", "skipQQChat", "joinQQGroup 123", "GameForum", "callPhone 10086", "purchaseCount 6 1 1 0.5",
            "startLevel a", "failLevel b", "finishLevel c", "submit d", "submitThreeParam e f g", "submitFourParam h i j 2",
            "openBannerADTop", "openBannerADBottom", "closeBannerAD", "openInterstitialAD noaction", "closeInterstitialAD",
            "hasAwardVideoAD relive", "openAwardVideoAD relive", "closeAwardVideoAD", "share http://x", "openIntersitialVideoAD success",
            "GotoLeisureGameSubject", "GetChannelName", "exit" }, Calls);
        Assert.Null(AresAdInterface.clipboard);
        Assert.True(Host.quitRequested);
    }

    [Fact]
    public void BridgeGuardsLogAndSkipEmptyValues()
    {
        Boot();
        var errors = new List<string>();
        Application.logMessageReceived += (message, trace, type) => { if (type == LogType.Error) errors.Add(message); };
        AresAdInterface.calls.Clear();
        ZeusSDK.joinQQGroup("");
        ZeusSDK.callPhone(null);
        ZeusSDK.purchaseCount(6, "", 1, 0);
        ZeusSDK.startLevel("");
        ZeusSDK.failLevel(null);
        ZeusSDK.finishLevel("");
        ZeusSDK.submit("");
        ZeusSDK.openInterstitialAD("");
        Assert.Equal(0, ZeusSDK.hasAwardVideoAD(""));
        Assert.False(ZeusSDK.openAwardVideoAD(null));
        ZeusSDK.share("");
        ZeusSDK.purchase(null);
        Assert.Empty(AresAdInterface.calls);
        Assert.Equal(11, errors.Count);
    }

    [Fact]
    public void AnalyticsCarryTheLowEndSuffixOnALowEndDevice()
    {
        SystemInfo.processorFrequency = 1500;
        Boot();
        Run("tap", "wait 0.5", "hit Enemy", "wait 2", "click btn_noThanks", "wait 2",
            "tap", "wait 0.5", "hit Enemy", "wait 2", "click btn_continue", "wait 2", "tap", "wait 0.5", "enter FinishLine");
        foreach (var call in new[] { "submit low_device_model", "startLevel level_1_L", "failLevel level_1_L", "submit no_thanks",
            "submitThreeParam continue_level level level_1_L", "finishLevel level_1_L" })
            Assert.Contains(call, Calls);
        Assert.DoesNotContain(Calls, c => c.EndsWith("_H") || c == "submit high_device_model");
    }

    [Fact]
    public void FieldHelpersCarryTheBallAndRemoveWhatLeavesTheField()
    {
        Boot();
        var ball = Ball.GetComponent<Rigidbody>();
        var cameraBody = Game.cameraController.cameraRigidBody;
        Run("tap", "wait 1", "drag 0 -300");
        Assert.True(ball.velocity.y < 0);
        Run("hit BottomBlock");
        Assert.Equal(cameraBody.velocity.y, ball.velocity.y, 1);

        var blocks = Game.levelGenerator.transform.childCount;
        var block = GameObject.Find("1");
        Run("send 1 OnBecameInvisible");
        Assert.True(block == null);
        Assert.Equal(blocks - 1, Game.levelGenerator.transform.childCount);

        var creator = GameObject.FindWithTag("Creator");
        Run("enter LineSpawner Creator");
        Assert.True(creator == null);
    }
}
