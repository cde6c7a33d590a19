// Stand-in for the native Android SDK (ads, billing, analytics) that ZeusSDK reaches through AndroidJavaClass.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using LitJson;

namespace com.utility.zeus
{
    public static class AresAdInterface
    {
        const string Receiver = "CallbackWrapper";

        public static List<string> calls = new List<string>();

        public static bool includeAd = true;
        public static Dictionary<string, bool> switches = new Dictionary<string, bool>();
        public static bool switchDefault = true;
        public static int rewardVideo = 1;
        public static bool interstitialAvailable = true;
        public static bool nativeAdAvailable = true;
        public static string channel = "oppo";
        public static bool login = false;
        public static bool gotAward = false;
        public static bool state = false;
        public static bool purchaseButton = false;
        public static bool adTip = false;
        public static bool copyResult = true;
        public static string clipboard;
        public static bool paid = false;
        public static string cdKeyProduct = null;

        static void Record(string name, params object[] args)
        {
            var sb = new StringBuilder("[sdk] ").Append(name);
            foreach (var a in args)
                sb.Append(' ').Append(a == null ? "null" : Convert.ToString(a, CultureInfo.InvariantCulture));
            string line = sb.ToString();
            lock (calls) calls.Add(line);
            Console.WriteLine(line);
        }

        static string Msg(int errcode, string errmsg) =>
            JsonMapper.ToJson(new Dictionary<string, object> { ["errcode"] = errcode, ["errmsg"] = errmsg });

        static void Send(string method, string message) => UnityEngine.Host.UnitySendMessage(Receiver, method, message);

        static bool Switch(string key) => key != null && switches.TryGetValue(key, out bool on) ? on : switchDefault;

        public static void setNativeAdSize(int width, int height) => Record("setNativeAdSize", width, height);
        public static bool hasNativeAd(string eventType) { Record("hasNativeAd", eventType); return nativeAdAvailable; }
        public static void hideNativeAd() => Record("hideNativeAd");
        public static void closeNativeAd() => Record("closeNativeAd");
        public static void showNativeAd(string eventType, int x, int y, int width, int height) => Record("showNativeAd", eventType, x, y, width, height);

        public static void pay(int num, int price, string productId, string productName, string productDesc)
        {
            Record("pay", num, price, productId, productName, productDesc);
            if (!paid) { Send("onAresPay", Msg(11, "payment failed: no billing service on this device")); return; }
            string fpay = JsonMapper.ToJson(new Dictionary<string, object>
                { ["productId"] = productId, ["productName"] = productName, ["productDesc"] = productDesc, ["buyNum"] = num, ["price"] = price });
            Send("onAresPay", Msg(10, fpay));
        }

        public static void checkPay()
        {
            Record("checkPay");
            Send("onAresCheckPay", Msg(11, "no unfinished payment"));
        }

        public static void showCustom() => Record("showCustom");
        public static long getStandardTime() { Record("getStandardTime"); return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds(); }
        public static bool showLogin() { Record("showLogin"); return login; }
        public static bool showGotAward() { Record("showGotAward"); return gotAward; }
        public static bool showMarket() { Record("showMarket"); return Switch("showMarket"); }
        public static void gotoMarket() => Record("gotoMarket");

        public static void useCDKEY()
        {
            Record("useCDKEY");
            Send("onPlayerUsedCDKey", cdKeyProduct != null ? Msg(0, cdKeyProduct) : Msg(1, "code refused"));
        }

        public static void skipQQChat() => Record("skipQQChat");
        public static void joinQQGroup(string group) => Record("joinQQGroup", group);
        public static bool showState() { Record("showState"); return state; }
        public static bool copyContent(string content) { Record("copyContent", content); if (copyResult) clipboard = content; return copyResult; }
        public static void GameForum() => Record("GameForum");
        public static void callPhone(string phoneNum) => Record("callPhone", phoneNum);
        public static void purchaseCount(double money, string productId, int num, double coin) => Record("purchaseCount", money, productId, num, coin);
        public static void startLevel(string level) => Record("startLevel", level);
        public static void failLevel(string level) => Record("failLevel", level);
        public static void finishLevel(string level) => Record("finishLevel", level);
        public static void submit(string eventId) => Record("submit", eventId);
        public static void submitThreeParam(string eventId, string section, string eventType) => Record("submitThreeParam", eventId, section, eventType);
        public static void submitFourParam(string eventId, string section, string value, int count) => Record("submitFourParam", eventId, section, value, count);
        public static bool includeAD() { Record("includeAD"); return includeAd; }
        public static bool showADTip() { Record("showADTip"); return adTip; }
        public static void openBannerADBottom() => Record("openBannerADBottom");
        public static void openBannerADTop() => Record("openBannerADTop");
        public static void closeBannerAD() => Record("closeBannerAD");
        public static void openInterstitialAD(string eventType) => Record("openInterstitialAD", eventType);
        public static void closeInterstitialAD() => Record("closeInterstitialAD");
        public static int hasAwardVideoAD(string eventType) { Record("hasAwardVideoAD", eventType); return rewardVideo; }

        public static bool openAwardVideoAD(string eventType)
        {
            Record("openAwardVideoAD", eventType);
            Send("onAresAdReward", eventType);
            return true;
        }

        public static void closeAwardVideoAD() => Record("closeAwardVideoAD");
        public static void share(string url) => Record("share", url);
        public static void exit() { Record("exit"); UnityEngine.Application.Quit(); }
        public static bool showPurchaseButton() { Record("showPurchaseButton"); return purchaseButton; }
        public static bool switchState(string switchType) { Record("switchState", switchType); return Switch(switchType); }
        public static bool hasInterstitialAd(string eventType) { Record("hasInterstitialAd", eventType); return interstitialAvailable; }
        public static void openIntersitialVideoAD(string eventType) => Record("openIntersitialVideoAD", eventType);
        public static void GotoLeisureGameSubject() => Record("GotoLeisureGameSubject");
        public static string GetChannelName() { Record("GetChannelName"); return channel; }
    }
}
