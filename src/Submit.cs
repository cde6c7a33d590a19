/*
 * Static helpers that turn game events into ZeusSDK calls. Level events carry a key built from the
 * level number and the device tier stored by SaveLoadManager, so the same level is reported
 * separately for high and low devices. The other events use fixed names.
 */
using System;
using UnityEngine;

public class Submit
{
    private const string EVENT_CONTINUE_LEVEL = "continue_level";
    private const string EVENT_NO_THANKS = "no_thanks";
    private const string EVENT_REMOVE_ADS = "remove_ads";
    private const string EVENT_HIGH_DEVICE_MODEL = "high_device_model";
    private const string EVENT_LOW_DEVICE_MODEL = "low_device_model";

    public static void StartLevel(int level_id)
    {
        string level_key = "";
        // A tier above 0 adds _H and anything else adds _L; for example, level 7 with tier 1 gives
        // "level_7_H".
        if (SaveLoadManager.getDeviceLevel() > 0)
            level_key = String.Format("level_{0}_H", level_id);
        else
            level_key = String.Format("level_{0}_L", level_id);
        ZeusSDK.startLevel(level_key);
    }

    public static void FailLevel(int level_id)
    {
        if (SaveLoadManager.getDeviceLevel() > 0)
            ZeusSDK.failLevel(String.Format("level_{0}_H", level_id));
        else
            ZeusSDK.failLevel(String.Format("level_{0}_L", level_id));
    }

    public static void PassLevel(int level_id)
    {
        if (SaveLoadManager.getDeviceLevel() > 0)
            ZeusSDK.finishLevel(String.Format("level_{0}_H", level_id));
        else
            ZeusSDK.finishLevel(String.Format("level_{0}_L", level_id));
    }

    public static void CotinueLevel()
    {
        // Unlike the other level events, this one reads the level from SaveLoadManager instead of
        // taking it as a parameter.
        int level = SaveLoadManager.getLevel();

        string level_key;
        if (SaveLoadManager.getDeviceLevel() > 0)
            level_key = String.Format("level_{0}_H", level);
        else
            level_key = String.Format("level_{0}_L", level);

        // Sends the event name with a "level" label and the tier-tagged key as its value.
        ZeusSDK.submitThreeParam(EVENT_CONTINUE_LEVEL, "level", level_key);
    }

    public static void NoThanks()
    {
        ZeusSDK.submit(EVENT_NO_THANKS);
    }

    public static void RemoveAds()
    {
        ZeusSDK.submit(EVENT_REMOVE_ADS);
    }

    public static void SubmitHighDeviceModel()
    {
        ZeusSDK.submit(EVENT_HIGH_DEVICE_MODEL);
    }

    public static void SubmitLowDeviceMode()
    {
        ZeusSDK.submit(EVENT_LOW_DEVICE_MODEL);
    }

    public static void SubmitPay(ZeusSDK.FProduct product)
    {
        // Passes the product's price, id and count, followed by a fixed 0d as the last argument.
        ZeusSDK.purchaseCount(product.price, product.productId, product.num, 0d);
    }
}
