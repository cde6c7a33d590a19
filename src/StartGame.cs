/*
 * Bootstraps the game. It keeps this object across scene loads, initialises products and ads,
 * starts loading the game scene, and picks a physics step and quality level from a device tier
 * check. The tier is stored through SaveLoadManager, where Submit reads it to tag level events.
 * The tier is reported through Submit only while hasSubmitDeviceModel returns false. Update keeps
 * listening for Escape after the scene changes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class StartGame : MonoBehaviour
{
    public float startWaitTime = 0.2f;

    void Awake()
    {

    }

    void Start()
    {
        DontDestroyOnLoad(gameObject);
        GameConfig.InitProducts();
        AdManager.instance.Init();

        // The coroutine runs synchronously up to its first yield, so the async load is requested
        // before the tier setup below.
        StartCoroutine(GotoGameLevel());

        string[] qualitySetting = QualitySettings.names;   
        SaveLoadManager.setLevelDefeat(0);
        if (CheckAndroidHighDevice())
        {
            // High-tier devices get 0.02 s, which is 50 physics steps per second, and the last,
            // highest quality level. Low-tier devices get 0.05 s, or 20 steps, and the level just
            // below it.
            Time.fixedDeltaTime = 0.02f;
            QualitySettings.SetQualityLevel(qualitySetting.Length - 1, true);  
            SaveLoadManager.setDeviceLevel(1);
            if (!SaveLoadManager.hasSubmitDeviceModel())
            {
                // The flag is set before submitting, so later starts skip the report.
                SaveLoadManager.setSubmitDeviceModel();
                Submit.SubmitHighDeviceModel();
            }
        }
        else
        {
            Time.fixedDeltaTime = 0.05f;
            QualitySettings.SetQualityLevel(qualitySetting.Length - 2, true);  
            SaveLoadManager.setDeviceLevel(0);
            if (!SaveLoadManager.hasSubmitDeviceModel())
            {
                SaveLoadManager.setSubmitDeviceModel();
                Submit.SubmitLowDeviceMode();
            }
        }
    }

    void Update()
    {
        if(Input.GetKeyUp(KeyCode.Escape))
        {
            ZeusSDK.exitSdk();
        }
    }

    IEnumerator GotoGameLevel()
    {
        SceneManager.LoadSceneAsync("SampleScene");
        yield return null;
    }

    public bool CheckAndroidHighDevice()
    {
        int clockFre = SystemInfo.processorFrequency;
        int memSize = SystemInfo.systemMemorySize;

        // Both limits must hold: for example, 2400 MHz with 6144 MB counts as high, but exactly
        // 2000 MHz does not, since the check is strictly greater.
        if (clockFre > 2000 && memSize >= 4096) return true;
        return false;
    }
}
