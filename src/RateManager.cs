/*
 * Runs the star rating popup. The player picks one to five stars: four or five open the app's
 * store page, while fewer switch the popup to a feedback form whose text is sent in a prefilled
 * e-mail. The saved rate status and last-rated level decide, through isCooledDown, when the popup
 * may appear again.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class RateManager : MonoBehaviour
{
	public Sprite emptyStar;

	public Sprite filledStar;

	private string review;

	public Transform starHolder;

	private int totalSelectedStars;

	public void CloseAndroidPopup()
	{
		SaveLoadManager.setRateStatus(1);
		setLastDate();
		GameManager.instance.uiManager.SwapRatePopupObjects(false);
	}

	public static bool isCooledDown()
	{
        int level = SaveLoadManager.getLevel();
        // Only levels 3, 10 and 20 qualify. A lastRateLevel of 0 always shows the popup. Status 1
        // or 2 shows it unless that level was already the last rated one, so level 10 with last
        // rate 3 returns true.
        if (level != 3 && level != 10 && level != 20)
        {
            return false;
        }

        int lastRateLevel = SaveLoadManager.getLastRate();

        if(lastRateLevel == 0) //from new create, always need to popup rate
        {
            return true;
        }

        if (SaveLoadManager.getRateStatus() == 2)
		{
			return lastRateLevel != SaveLoadManager.getLevel();
		}

		if (SaveLoadManager.getRateStatus() == 1)
		{
			return lastRateLevel != SaveLoadManager.getLevel();
		}

		if (SaveLoadManager.getRateStatus() == 0)
		{
			return false;
		}

        return false;
    }

	private static string MyEscapeURL(string url)
	{
		// EscapeURL turns spaces into '+', which a mailto subject or body would show literally, so
		// each becomes %20.
		return WWW.EscapeURL(url).Replace("+", "%20");
	}

	public void OnClickRateButton()
	{
		if (this.totalSelectedStars > 3)
		{			
			SaveLoadManager.setRateStatus(1);
			Application.OpenURL("market://details?id=" + Application.identifier);
		}
		else
		{
			SaveLoadManager.setRateStatus(0);
			GameManager.instance.uiManager.SwapRatePopupObjects(true);
		}
	}

	public void OnClickStarButton(Button button)
	{
		// The ninth character of the button name is the zero-based star index, so index 2 fills
		// stars 0 to 2 and empties 3 and 4; the parent must hold the five stars in order.
		this.totalSelectedStars = int.Parse(button.name.Substring(8, 1)) + 1;
		for (int i = 0; i < this.totalSelectedStars; i++)
		{
			button.transform.parent.GetChild(i).GetComponent<Image>().sprite = this.filledStar;
		}
		for (int i = this.totalSelectedStars; i < 5; i++)
		{
			button.transform.parent.GetChild(i).GetComponent<Image>().sprite = this.emptyStar;
		}
	}

	public void OnClickSubmitButton()
	{
		this.SendMail();
		GameManager.instance.uiManager.SwapRatePopupObjects(false);
	}

	public void OnInputChangeReview(InputField input)
	{
	}

	public void OnInputEndReview(InputField input)
	{
		this.review = input.text;
	}

	public void SendMail()
	{
		string mailTo = "support@studio.example";
		string subject = MyEscapeURL("Color Bump 3D Support Mail");
		// A null review, when the field was never finished, counts as empty in the concatenation,
		// so the device details are still sent.
		string body = MyEscapeURL(this.review + "\n\n\n" + SystemInfo.deviceModel + "\n" + SystemInfo.operatingSystem + "\n" +
			Application.systemLanguage + "\nv" + Application.version + "\n");
		Application.OpenURL("mailto:" + mailTo + "?subject=" + subject + "&body=" + body);
	}

	private static void setLastDate()
	{
        SaveLoadManager.setLastRate(SaveLoadManager.getLevel());
	}
}
