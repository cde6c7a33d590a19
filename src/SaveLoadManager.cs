/*
 * Wraps PlayerPrefs as static getters and setters for progress, rating state, settings, scores and
 * coins. Each getter's default is what a fresh install sees: level 1, rate status 1, level cycle
 * -1, last-rated level 0, and sound and vibration on. Settings, scores, level counts and coins are
 * written to disk at once with Save; the other setters leave that to Unity's own save on quit.
 */
using UnityEngine;

public class SaveLoadManager : MonoBehaviour {
    
    /// <summary>
    /// Held in memory only, so it returns to 0 on each launch until setDeviceLevel is called.
    /// </summary>
    private static int DeviceLevel = 0;
    
    public static int getAdminRights()
    {
        return PlayerPrefs.GetInt("admRights", 12);
    }

    public static int getCustomLevel()
    {
        return PlayerPrefs.GetInt("customLevel", 1);
    }

    public static int getHighEndDevice()
    {
        return PlayerPrefs.GetInt("highEnd", 1);
    }

    public static int getLastRate()
    {
        return PlayerPrefs.GetInt("lastRateLevel", 0);
    }

    public static int getLevel()
    {
        return PlayerPrefs.GetInt("lvl", 1);
    }

    public static int getLevelCycle()
    {
        return PlayerPrefs.GetInt("levelCycle", -1);
    }

    public static string getLevelOrder()
    {
        // The default order is a fixed comma-separated list, returned until setLevelOrder stores
        // another.
        return PlayerPrefs.GetString("order", "700,701,702,705,703,704,706,708,707,709,712,710,715,716,717,711,718,719,720,713,721,722,723,714,726,727,729,724,725,728,730,731,732,733,734,735,737,736,738,739,740");
    }

    public static int getRateStatus()
    {
        return PlayerPrefs.GetInt("rate", 1);
    }
    
    public static bool hasNoAds()
    {
        return PlayerPrefs.GetInt("noAds", 0) == 1;
    }

    public static void increaseLevel()
    {
        // Reads then writes lvl, so each call moves the level by exactly one with no bound;
        // reduceLevel at level 1 stores 0.
        PlayerPrefs.SetInt("lvl", getLevel() + 1);
    }
    public static void reduceLevel()
    {
        PlayerPrefs.SetInt("lvl", getLevel() - 1);
    }
    public static bool isAdmin()
    {
        // True only when the stored value is 55; the default 12 gives false.
        return getAdminRights() == 55;
    }

    public static bool isDataSource()
    {
        // True when dataLevel mod 20 is 3, as for 3, 23 or 43; the default 0 gives false.
        return PlayerPrefs.GetInt("dataLevel", 0) % 20 == 3;
    }

    public static void randomizeDataLevel()
    {
        // Writes a random value from 0 to 99 into dataLevel, the key isDataSource reads.
        PlayerPrefs.SetInt("dataLevel", Random.Range(0, 100));
    }

    public static void setAdminRights(int i)
    {
        PlayerPrefs.SetInt("admRights", i);
    }



    public static void setCustomLevel(int i)
    {
        PlayerPrefs.SetInt("customLevel", i);
    }

    public static void setHighEndDevice(int i)
    {
        PlayerPrefs.SetInt("highEnd", i);
    }

    public static void setLastRate(int lastRate)
    {
        PlayerPrefs.SetInt("lastRateLevel", lastRate);
    }

    public static void setLevelCycle(int i)
    {
        PlayerPrefs.SetInt("levelCycle", i);
    }

    public static void setLevelOrder(string order)
    {
        PlayerPrefs.SetString("order", order);
    }

    public static void setNoAds(int i)
    {
        PlayerPrefs.SetInt("noAds", i);
    }

    public static void setRateStatus(int i)
    {
        PlayerPrefs.SetInt("rate", i);
    }
    
    public static void setVibrationStatus(bool b)
    {
        PlayerPrefs.SetInt("vibration", b ? 1 : 0);
        PlayerPrefs.Save();
    }

    public static bool vibrationActive()
    {
        return PlayerPrefs.GetInt("vibration", 1) == 1;
    }

    public static void setSoundStatus(bool b)
    {
        PlayerPrefs.SetInt("sound_status", b ? 1 : 0);
        PlayerPrefs.Save();
    }
    public static bool soundActive()
    {
        return PlayerPrefs.GetInt("sound_status", 1) == 1;
    }

    public static int getBestRecordScore()
    {
        return PlayerPrefs.GetInt("best_score_record", 0);
    }

    public static void setBestRecordScore(int score)
    {
        Debug.Log("set beset record score " + score);
        PlayerPrefs.SetInt("best_score_record", score);
        PlayerPrefs.Save();
    }

    public static void setCurrentScore(int score)
    {
        PlayerPrefs.SetInt("current_score", score);
        PlayerPrefs.Save();
    }

    public static int getCurrentScore()
    {
        return PlayerPrefs.GetInt("current_score", 0);
    }

    public static void setLevelSuccess(int count)
    {
        PlayerPrefs.SetInt("level_success_count", count);
        PlayerPrefs.Save();
    }

    public static int getLevelSuccess()
    {
        return PlayerPrefs.GetInt("level_success_count", 0);
    }

    public static void setLevelDefeat(int count)
    {
        PlayerPrefs.SetInt("level_defeat_count", count);
        PlayerPrefs.Save();
    }

    public static int getLevelDefeat()
    {
        return PlayerPrefs.GetInt("level_defeat_count", 0);
    }

    public static int getCoin()
    {
        return PlayerPrefs.GetInt("coin", 0);
    }

    public static int increasCoin()
    {
        // Each call adds a fixed 25 coins and returns the new balance.
        int coinNum = getCoin() + 25;
        PlayerPrefs.SetInt("coin", coinNum);
        PlayerPrefs.Save();
        return coinNum;
    }

    public static int useCoin(int cost)
    {
        // The sign of cost is dropped and the balance is clamped at 0, so spending never fails:
        // with 30 coins, useCoin(50) and useCoin(-50) both leave 0.
        cost = Mathf.Abs(cost);
        int currentCoin = getCoin() - cost;
        if(currentCoin <= 0)
        {
            currentCoin = 0;
        }

        PlayerPrefs.SetInt("coin", currentCoin);
        PlayerPrefs.Save();

        return currentCoin;
    }

    public static bool hasSubmitDeviceModel()
	{
        return PlayerPrefs.GetInt("submit_device_model", 0) == 1;
	}

    public static void setSubmitDeviceModel()
	{
        PlayerPrefs.SetInt("submit_device_model", 1);
	}

    public static int getDeviceLevel()
    {
        return DeviceLevel;
    }

    public static void setDeviceLevel(int level)
    {
        DeviceLevel = level;
    }
}
