/*
 * Drives the game's Unity UI: panels, the progress bar and score, percentage marker lines, a
 * fading tip banner, settings toggles, pause, and the continue and restart screens with their ads
 * and countdown. Start reads saved settings and remote switches, then bindCallback wires every
 * button; Update and LateUpdate refresh the tip fade and the height-based progress bar each frame.
 * Panels are shown or hidden through setActivePanel, which fades child images and texts and
 * toggles buttons with coroutines. Several steps change Time.timeScale (pause, game-over slow
 * motion), so later timing depends on those calls being undone in order.
 */
using DG.Tweening;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
	[Serializable]
	public class Buttons
	{
		public Button btn_continue;

		public Button btn_noAds;

		public Button btn_noThanks;

		public Button btn_restart;

		public Button btn_fivestars;

		public Button btn_exchange;

		public Button btn_sound;

		public Button btn_vibrate;

		public Button btn_setting;

		public Button btn_leisure;

		public Button btn_tap_continue;
	}

	[Serializable]
	public class GameTip
	{
		/// <summary>
		/// Phases of the tip banner's life; max means idle and hidden, and Update does nothing in
		/// that state.
		/// </summary>
		public enum EState
		{
			fadein,
			rendering,
			fadeout,
			max
		}

		public GameObject root;

		public Image img;

		public Text txt;

		private Color img_color = Color.black;

		private Color txt_color = Color.white;

		private EState state = EState.max;

		private float endOfTime;

		private float remain;

		/// <summary>
		/// Must run before showTip so the designer's RGB colors are kept and only alpha is animated
		/// afterwards.
		/// </summary>
		public void Init()
		{
			img_color = img.color;
			txt_color = txt.color;
		}

		/// <summary>
		/// Does nothing when root is unassigned; otherwise restarts the cycle from fully
		/// transparent even if a tip is already showing.
		/// </summary>
		public void showTip(string text)
		{
			if (root != null)
			{
				txt.text = text;
				txt_color.a = 0f;
				img_color.a = 0f;
				txt.color = txt_color;
				img.color = img_color;
				endOfTime = Time.time + 0.5f;
				state = EState.fadein;
				root.SetActive(true);
			}
		}

		/// <summary>
		/// Runs the banner as a timed state machine: 0.5 s fade-in, 1 s fully shown, 0.5 s
		/// fade-out, then hide. Example: 0.2 s into the fade-in, remain is 0.3 and alpha is 1 -
		/// 0.3/0.5 = 0.4.
		/// </summary>
		public void Update()
		{
			switch (state)
			{
			case EState.fadein:
			{
				// Clamping keeps alpha within 0 to 1 when a frame runs late or endOfTime lies
				// further ahead than 0.5 s.
				remain = Mathf.Clamp(endOfTime - Time.time, 0f, 0.5f);
				float alpha = 1f - remain / 0.5f;
				if (remain <= 0f)
				{
					state = EState.rendering;
					endOfTime = Time.time + 1f;
				}
				img_color.a = alpha;
				txt_color.a = alpha;
				img.color = img_color;
				txt.color = txt_color;
				break;
			}
			case EState.rendering:
				if (endOfTime <= Time.time)
				{
					endOfTime = Time.time + 0.5f;
					state = EState.fadeout;
				}
				break;
			case EState.fadeout:
				// Alpha here is remain / 0.5, so it falls from 1 to 0 as the deadline approaches;
				// the root is disabled once it reaches zero.
				remain = Mathf.Clamp(endOfTime - Time.time, 0f, 0.5f);
				if (remain <= 0f)
				{
					state = EState.max;
					root.SetActive(false);
				}
				img_color.a = remain / 0.5f;
				txt_color.a = remain / 0.5f;
				img.color = img_color;
				txt.color = txt_color;
				break;
			}
		}
	}

	[Serializable]
	public class Images
	{
		public Image img_bar;

		public Image img_continueCountDownBar;

		public Image img_flash;

		public Image img_vib_disable;

		public Image img_sound_diable;
	}

	[Serializable]
	public class InputFields
	{
		public InputField inp_review;
	}

	[Serializable]
	public class Panels
	{
		public GameObject pnl_continue;

		public GameObject pnl_gameEnd;

		public GameObject pnl_inGame;

		public GameObject pnl_menu;

		public GameObject pnl_restart;

		public GameObject pnl_touch;

		public GameObject pnl_pause;
		public GameObject pnl_pause_root;
	}

	[Serializable]
	public class Texts
	{
		public GameObject bestLine;

		public GameObject line25;

		public GameObject line50;

		public GameObject line75;

		public TextMesh successRate;

		public TextMesh swipeText;

		public Text txt_continueQ;

		public Text txt_continueStage;

		public Text txt_lvlEnd;

		public Text txt_lvlStart;

		public Text txt_rate;

		public Text txt_restartStage;

		public Text txt_review;

		public Text txt_tapToRestart;

		public Text txt_timer;

		public TextMesh txt_welcome;

		public Text txt_score;

		public Text txt_continueBest;

		public Text txt_restartBest;

		public Text txt_coin;

		public Text txt_tap_continue;
		public Text txt_resume_time;
	}

	public bool isSuccessRateInfoShown = true;

	public Buttons btns;

	public Images imgs;

	public Panels panels;

	public Texts txts;

	public InputFields inps;

	public int percentage;

	public float fillRate;

	public float alreadyFilled;

	public GameObject buildButton;

	public bool isEndGameShown;

	public GameObject handAnimation;

	public GameObject restartButton;
	public GameObject nativeAdPosition;

	public float noThanksDelay = 2f;

	public GameTip tips = new GameTip();

	private Vector2 initial_anchor = Vector2.zero;

	/// <summary>
	/// Static, so whether the settings buttons are expanded is shared by all instances and survives
	/// scene reloads.
	/// </summary>
	private static bool bOpenedSetting;

	/// <summary>
	/// Screen-space rectangle for the native ad on the restart panel, computed once in Start from
	/// nativeAdPosition.
	/// </summary>
	private Rect restartAdPosition;
	private bool bPauseOpened = false;

	private const float speed = 7f;

	/// <summary>
	/// World-space height that counts as a full bar; LateUpdate divides the player's y by it, so it
	/// must be set before play begins and must not be zero.
	/// </summary>
	public static float max_Y;

	/// <summary>
	/// Delays the reset so the panel fade coroutines started by setActivePanel can run first; the
	/// default 0.2 s matches their button delay.
	/// </summary>
	private IEnumerator resetGameCoroutine(bool bContinue, float delay = 0.2f)
	{
		yield return new WaitForSeconds(delay);
		GameManager.instance.resetGame(bContinue);
	}

	/// <summary>
	/// Acts only while the continue panel is showing. StopAllCoroutines ends the countdown and any
	/// running fades on this component before both panels are faded out; the game is reset only
	/// when it is not running.
	/// </summary>
	public void closeContinuePanel(bool isContinue)
	{
		if (panels.pnl_continue.gameObject.activeSelf)
		{
			StopAllCoroutines();
			StopCoroutine(countDownForContinue());
			setActivePanel(panels.pnl_restart, false);
			setActivePanel(panels.pnl_continue, false);
			if (!GameManager.isRunning)
			{
				if (!isContinue)
				{
					StartCoroutine(resetGameCoroutine(isContinue));
				}
				else
				{
					StartCoroutine(resetGameCoroutine(isContinue));
				}
			}
		}
	}

	/// <summary>
	/// Hides the end panel, resets the game, then reports the end of the game, in that order.
	/// </summary>
	public void closeEndGamePanel()
	{
		setActivePanel(panels.pnl_gameEnd, false);
		GameManager.instance.resetGame();
		GameManager.instance.SubmitAfterEndGame();
	}

	public void closePercentageTexts()
	{
		txts.line25.SetActive(false);
		txts.line50.SetActive(false);
		txts.line75.SetActive(false);
		txts.bestLine.SetActive(false);
	}

	/// <summary>
	/// Hides the native ad shown by openRestartPanel before fading the panel and resetting without
	/// continuing.
	/// </summary>
	public void closeRestartPanel()
	{
		AdManager.instance.HideNativeAd();
		setActivePanel(panels.pnl_restart, false);
		StartCoroutine(resetGameCoroutine(false));
	}

	private void Update()
	{
		if (tips != null)
		{
			tips.Update();
		}
	}

	/// <summary>
	/// Maps the player's height onto the part of the bar not yet filled. Example: alreadyFilled 0.2
	/// and the player at half of max_Y give 0.2 + 0.8 * 0.5 = 0.6. The bar and score only move
	/// forward, and only while the game runs and the value stays at or below 1.
	/// </summary>
	private void LateUpdate()
	{
		fillRate = alreadyFilled + (1f - alreadyFilled) * (GameManager.instance.levelGenerator.playerController.transform.position.y / max_Y);
		if (fillRate <= 1f && GameManager.isRunning && fillRate > alreadyFilled)
		{
			imgs.img_bar.fillAmount = fillRate;
			// Displayed score is the bar progress in height units plus the saved current score.
			txts.txt_score.text = (Mathf.FloorToInt(fillRate * max_Y) + SaveLoadManager.getCurrentScore()).ToString();
		}
	}

	/// <summary>
	/// Resets the timer text to 10 to match the countdown's starting value, fades the panel in with
	/// a 0.9 background alpha, and starts the countdown.
	/// </summary>
	public void openContinuePanel()
	{
		txts.txt_timer.text = "10";
		setActivePanel(panels.pnl_continue, true, 0.9f);
		startTimer();
		txts.txt_continueBest.text = string.Format("{0}：{1}", LocalizationManager.BestRecord, SaveLoadManager.getBestRecordScore().ToString());
	}

	public void openEndGamePanel()
	{
		setActivePanel(panels.pnl_gameEnd, true);
	}

	public void openRestartPanel()
	{
		txts.txt_restartBest.text = string.Format("{0}：{1}", LocalizationManager.BestRecord, SaveLoadManager.getBestRecordScore().ToString());
		setActivePanel(panels.pnl_restart, true, 0.9f);
		// Uses the rectangle computed in Start, truncated to whole pixels.
		AdManager.instance.ShowNativeAd((int)restartAdPosition.x, (int)restartAdPosition.y, (int)restartAdPosition.width, (int)restartAdPosition.height);
	}

	/// <summary>
	/// Keeps x and y but forces local z to 0 so world-positioned markers stay in the UI plane.
	/// </summary>
	public void PreserveZ(Transform transform)
	{
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, 0f);
	}

	/// <summary>
	/// Puts the bar and score back to the level's starting fill, dropping any progress made by the
	/// player.
	/// </summary>
	public void resetFillAmount()
	{
		fillRate = alreadyFilled;
		imgs.img_bar.fillAmount = alreadyFilled;
		txts.txt_score.text = (Mathf.FloorToInt(fillRate * max_Y) + SaveLoadManager.getCurrentScore()).ToString();
	}

	public void set25LineHeight(float height, float width)
	{
		txts.line25.SetActive(true);
		// Places the marker at the given height, shifted 0.05 left of the given x; the 50 and 75
		// variants work the same way.
		txts.line25.transform.position = Vector3.up * height + Vector3.right * (width - 0.05f);
		PreserveZ(txts.line25.gameObject.transform);
	}

	public void set50LineHeight(float height, float width)
	{
		txts.line50.SetActive(true);
		txts.line50.transform.position = Vector3.up * height + Vector3.right * (width - 0.05f);
		PreserveZ(txts.line50.gameObject.transform);
	}

	public void set75LineHeight(float height, float width)
	{
		txts.line75.SetActive(true);
		txts.line75.transform.position = Vector3.up * height + Vector3.right * (width - 0.05f);
		PreserveZ(txts.line75.gameObject.transform);
	}

	public void SetLevel(int level)
	{
		txts.txt_lvlStart.text = level.ToString();
		txts.txt_lvlEnd.text = (level + 1).ToString();
	}

	/// <summary>
	/// Showing activates the panel at once; hiding does not deactivate it here. Each button changes
	/// interactable after 0.2 s, images without a TweenBase fade toward bg_a, and texts fade in or
	/// out. On hiding, the image coroutines disable the panel's own Image object, which is the
	/// panel itself, once their fade ends.
	/// </summary>
	public void setActivePanel(GameObject pnl, bool isActive, float bg_a = 1f)
	{
		if (isActive)
		{
			pnl.SetActive(isActive);
		}
		Button[] buttons = pnl.GetComponentsInChildren<Button>(true);
		Slider[] sliders = pnl.GetComponentsInChildren<Slider>(true);
		foreach (Button btn in buttons)
		{
			StartCoroutine(ActivateButton(btn, isActive));
		}
		foreach (Slider slider in sliders)
		{
		}
		Image[] images = pnl.GetComponentsInChildren<Image>(true);
		Image background = pnl.GetComponent<Image>();
		foreach (Image image in images)
		{
			// Images that carry a TweenBase are skipped so this fade doesn't fight their own
			// animation.
			if (!image.GetComponent<TweenBase>())
			{
				StartCoroutine(ActivateImage(image, isActive, background, bg_a));
			}
		}
		// Unlike the button and image lookups, inactive texts are not included here, so texts
		// under disabled children are not faded.
		Text[] texts = pnl.GetComponentsInChildren<Text>();
		if (texts.Length != 0)
		{
			foreach (Text txt in texts)
			{
				StartCoroutine(ActivateText(txt, isActive));
			}
		}
	}

	/// <summary>
	/// Shows the best-score marker and hides any percentage line lying within 3 percentage points
	/// of it, so 23 to 27 hides the 25 line. The percentage field must already hold the best
	/// score's percentage.
	/// </summary>
	public void setBestLineHeight(float height, Color playerColor, float width)
	{
		if (txts.bestLine != null)
		{
			txts.bestLine.SetActive(true);
			txts.bestLine.transform.position = Vector3.up * height + Vector3.right * (width - 0.05f);
			PreserveZ(txts.bestLine.gameObject.transform);
			if (Mathf.Abs(percentage - 25) < 3)
			{
				txts.line25.gameObject.SetActive(false);
			}
			if (Mathf.Abs(percentage - 50) < 3)
			{
				txts.line50.gameObject.SetActive(false);
			}
			if (Mathf.Abs(percentage - 75) < 3)
			{
				txts.line75.gameObject.SetActive(false);
			}
			txts.bestLine.GetComponentInChildren<TextMesh>().text = LocalizationManager.Best;
			txts.bestLine.GetComponentInChildren<TextMesh>().color = playerColor;
		}
	}

	/// <summary>
	/// The start and end labels show i and i + 1, while the stage caption uses the saved level;
	/// level 1 shows the welcome text in place of the stage caption.
	/// </summary>
	public void setLevelTexts(int i)
	{
		txts.txt_lvlStart.text = i.ToString();
		txts.txt_lvlEnd.text = (i + 1).ToString();
		string text = LocalizationManager.Stage + SaveLoadManager.getLevel();
		txts.txt_continueStage.text = text;
		if (i == 1)
		{
			txts.txt_welcome.text = LocalizationManager.Welcome;
		}
		else
		{
			txts.txt_welcome.text = text;
		}
		txts.txt_restartStage.text = text;
	}

	/// <summary>
	/// Uses the same score formula as LateUpdate and saves it as the best record only if it beats
	/// the stored one; both panels then show the larger value.
	/// </summary>
	public void SetBestScoreTextVal()
	{
		int score = Mathf.FloorToInt(fillRate * max_Y) + SaveLoadManager.getCurrentScore();
		int best = SaveLoadManager.getBestRecordScore();
		best = ((best < score) ? score : best);
		SaveLoadManager.setBestRecordScore(best);
		string text = string.Format("{0}:{1}", LocalizationManager.BestRecord, best);
		txts.txt_continueBest.text = text;
		txts.txt_restartBest.text = text;
	}

	public void setWelcomeTextHeight(float f)
	{
		txts.txt_welcome.gameObject.transform.position = Vector2.up * f;
		PreserveZ(txts.txt_welcome.gameObject.transform);
	}

	/// <summary>
	/// Fixed timestep is scaled by the same factor so physics keeps the same number of steps per
	/// game second and stays smooth in slow motion.
	/// </summary>
	public void slowDownTimer()
	{
		Time.timeScale = 0.2f;
		Time.fixedDeltaTime *= 0.2f;
	}

	/// <summary>
	/// Sets the fixed step back to 0.02 regardless of its value before slowDownTimer.
	/// </summary>
	public void speedUpTimer()
	{
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.02f;
	}

	/// <summary>
	/// Order matters: tips.Init must see the designer's colors before any tip shows, and
	/// bindCallback needs the remote switches already applied to the button states.
	/// </summary>
	private void Start()
	{
		LocalizationManager.SetPermaTexts();
		txts.bestLine.GetComponentInChildren<TextMesh>().text = string.Format("                            {0}", LocalizationManager.Best);
		if (tips != null)
		{
			tips.Init();
		}
		if (SaveLoadManager.isAdmin())
		{
			buildButton.SetActive(true);
			restartButton.SetActive(true);
		}
		btns.btn_noAds.gameObject.SetActive(ZeusSDK.switchState(ZeusSDK.SWITCH_NO_ADS));
		// A negative delay, or the no-ads switch being off, turns the delayed appearance of the
		// no-thanks text off.
		if (noThanksDelay < 0f || !ZeusSDK.switchState(ZeusSDK.SWITCH_NO_ADS))
		{
			noThanksDelay = 0f;
		}
		if (SaveLoadManager.vibrationActive())
		{
			imgs.img_vib_disable.enabled = false;
		}
		else
		{
			imgs.img_vib_disable.enabled = true;
		}
		if (SaveLoadManager.soundActive())
		{
			imgs.img_sound_diable.enabled = false;
		}
		else
		{
			imgs.img_sound_diable.enabled = true;
		}
		btns.btn_fivestars.gameObject.SetActive(ZeusSDK.switchState(ZeusSDK.SWITCH_MARKET));
		bindCallback();
		if (nativeAdPosition != null)
		{
			RectTransform tmpAdTransform = nativeAdPosition.GetComponent<RectTransform>();
			// Converts the placeholder's world position to screen pixels and builds a rectangle
			// centred on it. Example: centre (540, 300) with size 400 x 200 gives a rect starting
			// at (340, 200).
			Vector3 tmpPosition = Camera.main.WorldToScreenPoint(nativeAdPosition.transform.position);
			restartAdPosition = new Rect(tmpPosition.x-tmpAdTransform.sizeDelta.x/2.0f, tmpPosition.y-tmpAdTransform.sizeDelta.y/2.0f, tmpAdTransform.sizeDelta.x, tmpAdTransform.sizeDelta.y);
		}
	}

	private void bindCallback()
	{
		// Each interactable check blocks repeat taps; setActivePanel later sets interactable again
		// through ActivateButton.
		btns.btn_continue.onClick.AddListener(delegate
		{
			if (btns.btn_continue.interactable)
			{
				AudioManager.instance.PlayClickSound();
				AdManager.instance.showRewardVideo();
				btns.btn_continue.interactable = false;
				// Restart is disabled too so the player can't reset while the reward video plays.
				btns.btn_restart.interactable = false;
				Submit.CotinueLevel();
			}
		});
		btns.btn_noThanks.onClick.AddListener(delegate
		{
			if (btns.btn_noThanks.interactable)
			{
				btns.btn_continue.interactable = false;
				btns.btn_noThanks.interactable = false;
				AudioManager.instance.PlayClickSound();
				// Declining to continue clears the carried-over score before the panel closes and
				// the game resets.
				SaveLoadManager.setCurrentScore(0);
				closeContinuePanel(false);
				Submit.NoThanks();
			}
		});
		btns.btn_restart.onClick.AddListener(delegate
		{
			if (btns.btn_restart.interactable)
			{
				btns.btn_restart.interactable = false;
				AudioManager.instance.PlayClickSound();
				SaveLoadManager.setCurrentScore(0);
				closeRestartPanel();
				Submit.NoThanks();
			}
		});
		btns.btn_fivestars.onClick.AddListener(delegate
		{
			AudioManager.instance.PlayClickSound();
			if (ZeusSDK.switchState(ZeusSDK.SWITCH_MARKET))
			{
				ZeusSDK.gotoMarket();
			}
			else
			{
				if (tips != null)
				{
					tips.showTip(LocalizationManager.MarketNotEnable);
				}
			}
		});
		btns.btn_noAds.onClick.AddListener(delegate
		{
			AudioManager.instance.PlayClickSound();
			if (ZeusSDK.switchState(ZeusSDK.SWITCH_PURCHASE))
			{
				ZeusSDK.purchase(GameConfig.GetProduct(GameConfig.EProduct.removeAd));
			}
			else
			{
				if (tips != null)
				{
					tips.showTip(	LocalizationManager.PayNotEnable	);
				}
			}
		});
		btns.btn_sound.onClick.AddListener(delegate
		{
			AudioManager.instance.PlayClickSound();
			bool soundOn = !SaveLoadManager.soundActive();
			SaveLoadManager.setSoundStatus(soundOn);
			// Turning sound on only restarts music during the ready or running states; a paused
			// track is resumed instead of restarted.
			if (soundOn)
			{
				if (GameManager.isRunning || GameManager.isReady)
				{
					if (AudioManager.instance.isPaused)
					{
						AudioManager.instance.ResumeBGMusic();
					}
					else
					{
						AudioManager.instance.PlayBGMusic(AudioManager.EBGMusic.general, true);
					}
				}
			}
			else
			{
				AudioManager.instance.PauseBGMusic();
			}
			imgs.img_sound_diable.enabled = !soundOn;
		});
		btns.btn_vibrate.onClick.AddListener(delegate
		{
			AudioManager.instance.PlayClickSound();
			bool vibrationOn = !SaveLoadManager.vibrationActive();
			SaveLoadManager.setVibrationStatus(vibrationOn);
			imgs.img_vib_disable.enabled = !vibrationOn;
		});
		ExtendMethods.SafeSetActive(btns.btn_leisure, ZeusSDK.IsShowLeisureGameSubject());
		btns.btn_leisure.onClick.AddListener(delegate
		{
			ZeusSDK.GotoLeisureGameSubject();
		});
		btns.btn_setting.onClick.AddListener(delegate
		{
			// The animation gets the new state before the flag flips, so each tap alternates
			// opening and closing.
			PlaySettingsAnim(!bOpenedSetting);
			bOpenedSetting = !bOpenedSetting;
		});
		btns.btn_tap_continue.onClick.AddListener(delegate
		{
			// Only reacts once the pause panel has been opened, so taps at other times do nothing.
			if (bPauseOpened)
			{
				OnPausePanelAnimRewind();
			}
		});
		
		btns.btn_exchange.onClick.AddListener(delegate
		{
			Debug.Log("on click exchange ");
		});
		SetCoin();
	}

	private void closePausePanel() {
	}

	/// <summary>
	/// Pause is refused while the continue panel is up, since the countdown runs in game time and
	/// would freeze.
	/// </summary>
	public void openPausePanel() {
		if(panels.pnl_continue.activeSelf) {
			return;
		}
		panels.pnl_pause.SetActive(true);
		txts.txt_tap_continue.text = LocalizationManager.TapScreenContinue;
		OnPausePanelAnimCompleted();
	}

	private void OnPausePanelAnimCompleted() {
		bPauseOpened = true;
		// A time scale of 0 stops gameplay and any WaitForSeconds coroutines until
		// OnPausePanelAnimRewind sets it back to 1.
		Time.timeScale = 0;
	}

	private void OnPausePanelAnimRewind() {
		panels.pnl_pause.SetActive(false);
		bPauseOpened = false;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Collects the images under the sound and vibrate buttons plus the rate and no-ads buttons,
	/// and plays their tween forward to open or backward to close; inactive objects are skipped.
	/// </summary>
	private void PlaySettingsAnim(bool bIn) {
		List<Image> tmpList = new List<Image>();
		Image[] tmpImageList = btns.btn_sound.GetComponentsInChildren<Image>();
		if (tmpImageList != null) {
			tmpList.AddRange(tmpImageList);
		}
		tmpImageList = btns.btn_vibrate.GetComponentsInChildren<Image>();
		if (tmpImageList != null) {
			tmpList.AddRange(tmpImageList);
		}
		tmpList.Add(btns.btn_fivestars.GetComponent<Image>());
		tmpList.Add(btns.btn_noAds.GetComponent<Image>());
		foreach(Image o in tmpList) {
			if(o.transform.gameObject.activeSelf) {
				if (bIn) {
					ExtendMethods.SafePlayTween(o.transform, null, null);
				}
				else {
					ExtendMethods.SafePlayBackwardsTween(o.transform);
				}
			}
		}
	}


	/// <summary>
	/// Hides the menu and touch panel, shows the swipe hint, and closes the settings buttons if
	/// they were left open.
	/// </summary>
	public void startGameAnim()
	{
		panels.pnl_touch.SetActive(false);
		setActivePanel(panels.pnl_menu, false);
		txts.swipeText.gameObject.SetActive(true);
		PreserveZ(txts.swipeText.transform);
		if(bOpenedSetting) {
			bOpenedSetting = false;
			PlaySettingsAnim(false);
		}
	}

	private void startTimer()
	{
		StartCoroutine(countDownForContinue());
	}

	/// <summary>
	/// Counts down 10 seconds of scaled time, showing whole seconds rounded up and a draining bar.
	/// Example: after 3.4 s the text shows ceil(6.6) = 7 and the bar is 0.66 full. At zero the
	/// panel closes as a refusal.
	/// </summary>
	private IEnumerator countDownForContinue()
	{
		int max_time = 10;
		float elapsed_time = 0f;
		WaitForEndOfFrame wait = new WaitForEndOfFrame();
		float cur_time;
		do
		{
			yield return wait;
			elapsed_time += Time.deltaTime;
			cur_time = Mathf.Clamp(Mathf.CeilToInt(max_time - elapsed_time), 0, max_time);
			txts.txt_timer.text = cur_time.ToString();
			imgs.img_continueCountDownBar.fillAmount = Mathf.Clamp(1f - elapsed_time / max_time, 0f, 1f);
		}
		while (cur_time > 0f);
		closeContinuePanel(false);
	}

	public void SwapRatePopupObjects(bool isReview)
	{
		inps.inp_review.text = string.Empty;
		inps.inp_review.gameObject.SetActive(isReview);
		txts.txt_rate.gameObject.SetActive(!isReview);
		txts.txt_review.gameObject.SetActive(isReview);
	}

	public void SetScore(int score)
	{
		txts.txt_score.text = score.ToString();
	}

	/// <summary>
	/// Slides the hand left at 240 units per second until x reaches -92, then swings it between
	/// -100 and 160 until the game starts running. The first anchored position is cached, with zero
	/// treated as not cached yet, so each replay starts from the same spot.
	/// </summary>
	public IEnumerator PlayHandAnim()
	{
		if (handAnimation != null)
		{
			var rect = handAnimation.GetComponent<RectTransform>();
			Vector2 tmp = Vector2.zero;
			if (initial_anchor == Vector2.zero)
			{
				initial_anchor = rect.anchoredPosition;
			}
			rect.anchoredPosition = initial_anchor;
			tmp = initial_anchor;
			int dir = -1;
			WaitForEndOfFrame wait = new WaitForEndOfFrame();
			while(true) {
				rect.anchoredPosition = tmp;
				yield return wait;
				if(tmp.x <= -92) {
					break;
				}
				else {
					tmp.x = Mathf.Clamp(tmp.x + dir * 240 * Time.deltaTime, -100f, initial_anchor.x);
				}
			}
			dir = 1;
			while(!GameManager.isRunning) {
				yield return wait;
				tmp.x = Mathf.Clamp(tmp.x + dir * 240 * Time.deltaTime, -100f, 160f);
				rect.anchoredPosition = tmp;
				if(tmp.x >= 160f || tmp.x <= -100f) {
					dir = -dir;
				}
			}
		}
	}

	/// <summary>
	/// The 0.2 s wait keeps buttons from being tapped while the panel is still fading.
	/// </summary>
	private IEnumerator ActivateButton(Button btn, bool isActive)
	{
		if (btn != null)
		{
			yield return new WaitForSeconds(0.2f);
			btn.interactable = isActive;
		}
	}

	/// <summary>
	/// Steps alpha by 0.15 every 0.03 s, toward bg_a when showing or down from it when hiding. With
	/// bg_a 0.9 that is about six steps, roughly 0.2 s. When hiding ends, the background object is
	/// disabled.
	/// </summary>
	private IEnumerator ActivateImage(Image img, bool isActive, Image background, float bg_a)
	{
		if (img == null)
		{
			yield break;
		}
		float tmp = 0f;
		Color img_color = img.color;
		while (true)
		{
			if (isActive)
			{
				img_color.a = Mathf.Clamp(tmp, 0f, bg_a);
			}
			else
			{
				img_color.a = Mathf.Clamp(bg_a - tmp, 0f, bg_a);
			}
			img.color = img_color;
			yield return new WaitForSeconds(0.03f);
			if (tmp >= bg_a && (img_color.a >= bg_a || img_color.a <= 0f))
			{
				break;
			}
			tmp += 0.15f;
		}
		if (background != null && !isActive)
		{
			background.gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// Same stepping as ActivateImage but toward full opacity, taking about seven steps. The
	/// no-thanks text is made invisible first and waits noThanksDelay seconds before fading in, so
	/// declining isn't offered right away.
	/// </summary>
	private IEnumerator ActivateText(Text txt, bool isActive)
	{
		if (txt == null)
		{
			yield break;
		}
		float tmp = 0f;
		Color color = txt.color;
		if (txt.transform.parent == btns.btn_noThanks.transform && isActive && noThanksDelay > 0f)
		{
			color.a = 0f;
			txt.color = color;
			yield return new WaitForSeconds(noThanksDelay);
		}
		while (true)
		{
			if (isActive)
			{
				color.a = Mathf.Clamp(tmp, 0f, 1f);
			}
			else
			{
				color.a = Mathf.Clamp(1f - tmp, 0f, 1f);
			}
			txt.color = color;
			if (tmp >= 1f && (color.a >= 1f || color.a <= 0f))
			{
				break;
			}
			yield return new WaitForSeconds(0.03f);
			tmp += 0.15f;
		}
	}

	/// <summary>
	/// A null callback starts nothing, so no slow motion happens without one.
	/// </summary>
	public void gamOverAnimation(Action cb)
	{
		if (cb != null)
		{
			StartCoroutine(gameOver(cb));
		}
	}

	public void SetCoin()
	{
		txts.txt_coin.text = SaveLoadManager.getCoin().ToString();
	}

	public void ShowLeisure()
	{
		ExtendMethods.SafeSetActive(btns.btn_leisure, ZeusSDK.IsShowLeisureGameSubject());
	}

	/// <summary>
	/// Runs slow motion, then restores speed and calls onComplete. Time.deltaTime is scaled by 0.2
	/// here, so 0.2 s of game time takes about 1 s of real time.
	/// </summary>
	private IEnumerator gameOver(Action onComplete)
	{
		float tmpTime = 0;
		slowDownTimer();
		float allTime = 0.2f;
		while(tmpTime <= allTime) {
			tmpTime += Time.deltaTime;
			yield return null;
		}
		speedUpTimer();
		onComplete();
	}
}
