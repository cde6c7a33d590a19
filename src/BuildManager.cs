/*
 * Drives a level-editing panel: toggling build mode shows it, and the level number field, arrow
 * buttons and input fields store a custom level in SaveLoadManager. SetLevel loads that level's
 * text asset from Resources into the static csvText, then calls levelGenerator.destroyLevel. The
 * camera speed input is stored on GameManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class BuildManager : MonoBehaviour
{
    public Text appVersionText;

    public Image buildButtonImg;
    public GameObject buildPanel;
    public static string csvText;

    public static bool isBuildModeActive;
    public LevelGenerator levelGenerator;
    public InputField levelNoInput;
    public Button nextLevelButton;
    public Button prevLevelButton;
    public static string themeno;

    public Button buildButton;

    private IEnumerator ApplyCSV(string url)
    {
        yield return new WWW(url);
    }

    public void ArrowButtonsOnClick(int value)
    {
        SetLevel(SaveLoadManager.getCustomLevel() + value);
        levelNoInput.text = SaveLoadManager.getCustomLevel().ToString();
    }

    public void BuildButtonOnClick()
    {
        isBuildModeActive = !isBuildModeActive;
        buildPanel.SetActive(isBuildModeActive);
        levelNoInput.text = SaveLoadManager.getCustomLevel().ToString();
        SetLevel(SaveLoadManager.getCustomLevel());
    }

    public void OnButtonClickNextLevel()
    {
        GameManager.instance.nextLevel();
    }

    public void OnButtonClickPrevLevel()
    {
        // Lowers the saved level twice before making the same nextLevel call that the next button
        // uses.
        SaveLoadManager.reduceLevel();
        SaveLoadManager.reduceLevel();
        GameManager.instance.nextLevel();
    }

    public void OnCameraSpeedInput(InputField input)
    {
        if (!string.IsNullOrEmpty(input.text))
        {
            // int.Parse throws on non-numeric text. Values at or below 0 become 1, and the speed
            // is the value divided by 100, so 250 gives 2.5.
            var num = int.Parse(input.text);
            num = num <= 0 ? 1 : num;
            input.text = num.ToString();

            GameManager.instance.buildModeCamSpeed = num / 100f;
        }
    }

    public void OnLevelNoInput(InputField input)
    {
        if (!string.IsNullOrEmpty(input.text))
        {
            // Parses like the camera speed field: 0 or a negative number is rewritten to 1 before
            // SetLevel.
            var num = int.Parse(input.text);
            num = num <= 0 ? 1 : num;
            input.text = num.ToString();
            SetLevel(num);
        }
    }

    public void OnSensitivityInput(InputField input)
    {
        input.text = "error";
    }

    public void SetLevel(int input)
    {
        SaveLoadManager.setCustomLevel(input);
        // Next is enabled only for levels up to 998 and previous only from 2 up, so level 1
        // disables previous and level 999 disables next.
        if (SaveLoadManager.getCustomLevel() > 998)
        {
            nextLevelButton.interactable = false;
        }
        if (SaveLoadManager.getCustomLevel() < 2)
        {
            prevLevelButton.interactable = false;
        }
        if (SaveLoadManager.getCustomLevel() < 999)
        {
            nextLevelButton.interactable = true;
        }
        if (SaveLoadManager.getCustomLevel() > 1)
        {
            prevLevelButton.interactable = true;
        }
        string themename = "_";

        // For level 5 this loads Levels/_5; if no such TextAsset exists, the cast yields null and
        // reading text throws.
        csvText = (Resources.Load("Levels/" + themename + SaveLoadManager.getCustomLevel(), typeof(TextAsset)) as TextAsset).text;

        levelGenerator.destroyLevel();
    }

    private void Start()
    {
        buildPanel.SetActive(isBuildModeActive);
        levelNoInput.text = SaveLoadManager.getCustomLevel().ToString();

        themeno = "0";

        if (SaveLoadManager.getCustomLevel() > 1)
        {
            prevLevelButton.interactable = true;
        }
        appVersionText.text = Application.version;
    }

    public void TestAdType0()
    {
    }

    public void TestAdType1()
    {
    }

    public void OnThemeNoInput(InputField input)
    {
        if (!string.IsNullOrEmpty(input.text))
        {
            var num = int.Parse(input.text);
            num = num <= 0 ? 1 : num;
            themeno = input.text;

        }
    }
}
