/*
 * Runs the game flow as a scene singleton. Awake publishes the instance, fills speedList and
 * applies fixed gameplay defaults. FirstLaunchProcess or resetGame prepare a level, startGame
 * picks the camera speed and sets isRunning, and then either gameOver or nextLevel leads back into
 * resetGame. isReady is cleared during transitions and set again once a level is prepared. Two ad
 * timers run alongside this flow: an interstitial after touch inactivity and a banner that cycles
 * on and off.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    #region SerializableFields

    /// <summary>
    /// ParseSpeeds appends to this list. Index 0 is the number of levels per cycle, and the later
    /// entries are camera speed percentages, so values set in the inspector would shift these
    /// indices.
    /// </summary>
    public List<int> speedList = new List<int>();

    #endregion

    #region UnityCalls

    public GameObject backgroundStars;

    public MyCameraController cameraController;
    public ParticleSystem endLevelParticle;
    /// <summary>
    /// Set in Awake. Glass and HoleTrigger reach the level generator and gameOver through this
    /// reference.
    /// </summary>
    public static GameManager instance;
    public static bool isContinueUsed;
    public static bool isRunning;
    public bool laserCanDestroy;
    public int laserType;
    public GameObject leftBorder;
    public LevelGenerator levelGenerator;
    public bool playerOutOfPlatform;
    public RateManager rateManager;
    public GameObject rightBorder;
    bool submitData;
    float timer = 0;
    public UIManager uiManager;
    /// <summary>
    /// Set to true only by nextLevelInit, so the resetGame that follows a passed level skips the
    /// defeat interstitial. resetGame clears it again on every non-continue reset.
    /// </summary>
    static bool bNotFailure;
    bool bIncludeAd;
    static bool bShowPauseMenu;
    public float buildModeCamSpeed = 1f;
    Coroutine bannerCoroutine;

    /// <summary>
    /// False while a level is ending or being rebuilt. It becomes true after FirstLaunchProcess, or
    /// 0.1 s after resetGame.
    /// </summary>
    public static bool isReady { get; private set; }

    // Use this for initialization
    void Start()
    {
        isReady = false;
        StartCoroutine(uiManager.PlayHandAnim());
        bannerCoroutine = StartCoroutine(ShowBananerCyclye());
    }

    private void Update()
    {
        //检测用户最后一次点击是否超过30秒，如果超过则弹出插屏广告
        if (Input.touchCount > 0)
        {
            // Any frame with a touch restarts the idle timer. The ad fires only after
            // INTERSTITIAL_INTERNAL_NO_ACTION seconds pass with no touches.
            CancelInvoke("ShowNoActionInterstitial");
            Invoke("ShowNoActionInterstitial", AdManager.INTERSTITIAL_INTERNAL_NO_ACTION);
        }
    }

    void ShowNoActionInterstitial()
    {
        // The ad is suppressed while a run is in progress.
        if (ZeusSDK.includeAD() && !isRunning)
        {
            AdManager.instance.ShowNoActionInterstitial();
        }
    }

    /// <summary>
    /// Waits once for banner_delay if it is positive, then loops forever: banner shown for 25 s,
    /// closed, then 5 s without it.
    /// </summary>
    IEnumerator ShowBananerCyclye()
    {
        if (banner_delay > 0)
        {
            yield return new WaitForSeconds(banner_delay);
            // Cleared so this same coroutine does not wait again; a restart only delays if
            // SetBannerDelay sets a new value.
            banner_delay = 0;
        }
        while (true)
        {
            if (ZeusSDK.includeAD())
            {
                AdManager.instance.ShowBanner();
            }
            yield return new WaitForSeconds(25); //间隔25秒开启广告
            AdManager.instance.CloseBanner();
            yield return new WaitForSeconds(5);
        }
    }

    int banner_delay = 0;

    /// <summary>
    /// Replaces the running banner cycle with one that starts after the given delay. With bStop the
    /// cycle stays stopped, and a banner already shown is not closed here.
    /// </summary>
    public void SetBannerDelay(int delay, bool bStop = false)
    {
        banner_delay = delay;

        if (bannerCoroutine != null)
        {
            StopCoroutine(bannerCoroutine);
            bannerCoroutine = null;
        }
        if (!bStop)
        {
            bannerCoroutine = StartCoroutine(ShowBananerCyclye());
        }
    }

    /// <summary>
    /// Each assignment has its own try/catch, so a missing reference such as an unassigned border
    /// skips only that step.
    /// </summary>
    void ApplySomeFirebaseValues()
    {
        try
        {
            laserCanDestroy = false;
        }
        catch
        {
        }

        try
        {
            playerOutOfPlatform = false;
            // The border colliders stay enabled because playerOutOfPlatform was just set to false.
            rightBorder.GetComponent<BoxCollider>().enabled = !playerOutOfPlatform;
            leftBorder.GetComponent<BoxCollider>().enabled = !playerOutOfPlatform;
        }
        catch
        {
        }

        try
        {
            levelGenerator.laserActive = true;
        }
        catch
        {
        }

        try
        {
            levelGenerator.wallActive = true;
        }
        catch
        {
        }

        try
        {
            levelGenerator.holeActive = false;
        }
        catch
        {
        }

        try
        {
            backgroundStars.SetActive(true);
        }
        catch
        {
        }


        try
        {
            laserType = 1;
        }
        catch
        {
        }
    }

    /// <summary>
    /// The instance must be set before anything reads GameManager.instance. ParseSpeeds must run
    /// before startGame or nextLevelInit index speedList.
    /// </summary>
    private void Awake()
    {
        instance = this;
        uiManager.speedUpTimer();
        GC.Collect();
        ParseSpeeds();
        ApplySomeFirebaseValues();
    }

    public void FirstLaunchProcess()
    {
        // A level cycle of -1 marks the first launch: level data is randomized once and the cycle
        // starts at 0.
        if (SaveLoadManager.getLevelCycle() == -1)
        {
            SaveLoadManager.randomizeDataLevel();
            SaveLoadManager.setLevelCycle(0);
        }

        uiManager.SetLevel(SaveLoadManager.getLevel());
        VFXController.instance.PlayBallStartFX();
        VFXController.instance.StopBallRunParticle();
        if (Log.Instance != null)
        {
            Log.Instance.Destroy();
        }

        if (AudioManager.instance != null)
        {
            AudioManager.instance.PlayBGMusic(AudioManager.EBGMusic.general, true);
        }

        isReady = true;
    }

    public void gameOver(bool collision = true)
    {
        isReady = false;
        AudioManager.instance.PlayBGMusic(AudioManager.EBGMusic.defeat, true);
        VibrationManager.Vibrate(HapticTypes.Failure);
        isRunning = false;
        // When the animation finishes, onGameOverAnimCompleted chooses between the continue panel
        // and the restart panel.
        uiManager.gamOverAnimation(onGameOverAnimCompleted);

        levelGenerator.playerController.setActive(false);
        // On a collision the ball shatters. Otherwise dropAnimation is started by name, which lets
        // resetGame stop it by the same name.
        if (collision)
            levelGenerator.playerController.fractureAnimation();
        else
            levelGenerator.playerController.StartCoroutine("dropAnimation");
        Submit.FailLevel(SaveLoadManager.getLevel());
        isRunning = false;
        levelGenerator.playerController.setActive(false);
        cameraController.setCameraDeltaTimeSpeedScale(0.2f);
    }

    public void nextLevel()
    {
        levelGenerator.bestHeight = 0;
        uiManager.imgs.img_bar.fillAmount = 0;
        StartCoroutine("nextLevelInit");
    }

    IEnumerator nextLevelInit()
    {
        isRunning = false;
        levelGenerator.playerController.setActive(false);
        yield return new WaitForSeconds(1.5f);
        // Marks the level as passed so the next resetGame shows no defeat interstitial.
        bNotFailure = true;
        SaveLoadManager.increaseLevel();
        // The cycle is (level - 1) / speedList[0] in integer division. With 100, levels 1–100 fall
        // in cycle 0 and level 101 in cycle 1. Only a higher cycle, with no end game shown, stores
        // the new cycle and refreshes the level label before the reset.
        if ((SaveLoadManager.getLevel() - 1) / speedList[0] <= SaveLoadManager.getLevelCycle() || uiManager.isEndGameShown)
        {
            resetGame();
        }
        else
        {
            SaveLoadManager.setLevelCycle((SaveLoadManager.getLevel() - 1) / speedList[0]);
            uiManager.SetLevel(SaveLoadManager.getLevel());
            resetGame();
        }
    }

    public void OnContinueButtonClick()
    {
    }

    private void onGameOverAnimCompleted()
    {
        // The continue offer needs ads included, the reward-ads switch on, and a loaded reward
        // video.
        if (ZeusSDK.includeAD() && ZeusSDK.switchState(ZeusSDK.SWITCH_REWARD_ADS) && AdManager.instance.hasRewardVideo)
        {
            uiManager.openContinuePanel();
        }
        else
        {
            uiManager.openRestartPanel();
            uiManager.SetBestScoreTextVal();
        }
    }

    /// <summary>
    /// speedList ends up as [100, 150, 160, 170, 180]. int.Parse would throw on any non-numeric
    /// entry.
    /// </summary>
    void ParseSpeeds()
    {
        string levelspeedString = "100,150,160,170,180";
        string[] SpeedsString = levelspeedString.Trim().Split(',');
        for (int i = 0; i < SpeedsString.Length; i++)
        {
            int speed = int.Parse(SpeedsString[i]);
            speedList.Add(speed);
        }
    }

    public void resetGame(bool isContinue = false)
    {
        AudioManager.instance.PlayBGMusic(AudioManager.EBGMusic.general, true);
        if (RateManager.isCooledDown()) rateManager.gameObject.SetActive(true);

        // A continue keeps the bar progress reached so far. A fresh start records the level start
        // and resets the progress to zero.
        if (isContinue)
        {
            uiManager.alreadyFilled = uiManager.fillRate;
        }
        else
        {
            Submit.StartLevel(SaveLoadManager.getLevel());
            uiManager.alreadyFilled = 0;
            if (bNotFailure == false)
            {
                AdManager.instance.ShowDefeatInterstitial();
            }

            bNotFailure = false;
        }

        isContinueUsed = isContinue;
        // Stops the fall started by gameOver(false), using the same coroutine name.
        levelGenerator.playerController.StopCoroutine("dropAnimation");
        uiManager.speedUpTimer();
        uiManager.closePercentageTexts();

        CameraShaker.Instance.cameraShakeInstances.Clear();

        uiManager.resetFillAmount();
        cameraController.resetCamera();
        levelGenerator.destroyLevel();
        levelGenerator.playerController.setActive(true);

        uiManager.panels.pnl_touch.SetActive(true);
        StartCoroutine(uiManager.PlayHandAnim());
        uiManager.setActivePanel(uiManager.panels.pnl_menu, true);

        VFXController.instance.PlayBallStartFX();
        VFXController.instance.StopBallRunParticle();
        // isReady comes back only after a 0.1 s delay, while the rebuilt level settles.
        StartCoroutine(ReadyGame());
    }

    IEnumerator ReadyGame()
    {
        yield return new WaitForSeconds(0.1f);
        isReady = true;
    }

    public void SaveGameData()
    {
        isReady = false;
        Submit.PassLevel(SaveLoadManager.getLevel());
        // The new score is the floored height plus the saved score. For example, max_Y 12.7 with
        // 30 saved gives 42, and best keeps the larger of its old value and 42.
        var additional = Mathf.FloorToInt(UIManager.max_Y);
        var current = SaveLoadManager.getCurrentScore();
        var newScore = additional + current;
        var best = SaveLoadManager.getBestRecordScore();
        best = best >= newScore ? best : newScore;
        SaveLoadManager.setBestRecordScore(best);
        SaveLoadManager.setCurrentScore(newScore);
        SaveLoadManager.increasCoin();
        AdManager.instance.ShowSuccessInterstitial();
        uiManager.SetCoin();
        VFXController.instance.PlayVicotryParticle();
        AudioManager.instance.PlayBGMusic(AudioManager.EBGMusic.victory, true);
        uiManager.tips.showTip(LocalizationManager.Victory);
    }

    public void startGame()
    {
        // Releases every rigidbody constraint so the ball can move once the run starts.
        levelGenerator.playerController.touchController.rb.constraints = RigidbodyConstraints.None;
        // In build mode, buildModeCamSpeed is used, with 1 replacing values of 0.1 or less. Levels
        // below 4 use 150 × 0.0085 = 1.275. Later levels use speedList[cycle + 1] / 100: cycle 0
        // gives 1.5, and cycle 3 or above gives the last entry, 1.8.
        if (BuildManager.isBuildModeActive)
            cameraController.setCameraDeltaTimeSpeedScale(buildModeCamSpeed <= 0.1f ? 1 : buildModeCamSpeed);
        else if (SaveLoadManager.getLevel() < 4)
            cameraController.setCameraDeltaTimeSpeedScale(speedList[1] * 0.0085f);
        else
        {
            if (SaveLoadManager.getLevelCycle() < speedList.Count - 1)
                cameraController.setCameraDeltaTimeSpeedScale(speedList[SaveLoadManager.getLevelCycle() + 1] /
                                                              100.0f);
            else
                cameraController.setCameraDeltaTimeSpeedScale(speedList[speedList.Count - 1] / 100.0f);
        }

        uiManager.startGameAnim();
        isRunning = true;
        Submit.StartLevel(SaveLoadManager.getLevel());
        Application.targetFrameRate = 60;
    }

    //Submit
    public void SubmitAfterEndGame()
    {
    }

    /// <summary>
    /// Runs on resume (pause is false), so a run interrupted in the background comes back to the
    /// pause panel.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
            PauseGame();
        }
    }

    public void PauseGame()
    {
        if (isRunning)
        {
            uiManager.openPausePanel();
        }
    }
    #endregion
}
