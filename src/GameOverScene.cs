/*
 * Shows a game-over picture and caption for the ending stored in PlayerData. Start loads a sprite
 * named after the ending's integer value, sizes the image to it and lifts it for the happy ending.
 * UpdateLang then fills in the captions and plays a sound. Endings other than the happy end and
 * old age get a speech bubble placed per ending, while those two show their own text panels
 * instead.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverScene : MonoBehaviour
{
	public Image image;
	public Image imgContent;
	public Text txtContent;

	public GameObject GOLifeLack;

	public GameObject PersidentFlower;
	public Text txtLife;
	public Text txtLife2;
	public Text txtRegret;
	public Text txtCondition;
	public Text txtHappyEndTips;
	public GameObject btnShare;

	public Image[] imgResults;

	private const float PresidentAdjustSize = 250f;

	public Text txtFinish;
	public Text txtContinue;

	// Use this for initialization
	void Start()
	{
		var overIndex = PlayerData.GetInstance()._curGameOverType;

		var path = "GameOver/" + (int)overIndex;
		// The path is built from the enum's integer, so an ending whose value is 3 loads
		// Resources/GameOver/3 as a Sprite.
		var sp = Resources.Load(path, typeof(Sprite)) as Sprite;
		image.sprite = sp;

		// Sizes the image to the sprite's pixel rectangle so it is shown at its native size.
		image.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width, sp.rect.height);

		if (overIndex == GameOverType.HappyEnd)
		{
			//adjust position
			var rect = image.GetComponent<RectTransform>();
			rect.localPosition = rect.localPosition + new Vector3(0,PresidentAdjustSize);
		}

		UpdateLang(overIndex);
	}

	public void OnBtnClick()
	{
		Tools.GetAudioSystem().PlayMenuAudio();

		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/StartScene");
	}

	public void UpdateLang(GameOverType overIndex)
	{
		var isChinese = GameSaveTool.GetInstance()._isChinese;
		if (overIndex != GameOverType.HappyEnd && overIndex != GameOverType.LifeLack)
		{
			txtHappyEndTips.gameObject.SetActive(false);
			imgContent.gameObject.SetActive(true);

			string content = string.Empty;
			// Chinese captions use a larger font, 42 against 36 for English.
			int fontsize = isChinese ? 42 : 36;
			Vector3 pos = new Vector3(0,0,0);
			switch (overIndex)
			{
				case GameOverType.HappinessLack:
					content = isChinese ? "你已经抑郁自杀了" : "You've been hanged";
					pos.x = -260;
					pos.y = -495;
					break;
				case GameOverType.HealthLack:
					content = isChinese ? "你已经病死在床上了" : "You are sick and dead";
					pos.x = 240;
					pos.y = 300;
					break;
				// Money shortage keeps the bubble at the origin, with an empty Chinese caption or
				// a single space in English; any other type falls through with empty text at the
				// origin.
				case GameOverType.MoneyLack:
					content = isChinese ? string.Empty : " ";
					break;
				default:
					break;
			}
			txtContent.text = content;
			txtContent.fontSize = fontsize;

			var contentRect = imgContent.GetComponent<RectTransform>();
			contentRect.localPosition = pos;
		}
		else
		{

			imgContent.gameObject.SetActive(false);
			if (overIndex == GameOverType.HappyEnd)
			{
				InitHappyEnd(isChinese);
			}
			else if (overIndex == GameOverType.LifeLack)
			{
				InitLifeLackTips(isChinese);

			}
		}


		// The president sound plays only for the happy ending; every other ending, old age
		// included, plays the failure sound.
		if (overIndex != GameOverType.HappyEnd)
		{
			Tools.GetAudioSystem().PlayFailedAudio();
		}
		else
		{
			Tools.GetAudioSystem().PlayPersidentAudio();
		}
	}

	void InitLifeLackTips(bool isChinese)
	{
		GOLifeLack.SetActive(true);
		txtLife.text = isChinese ? "您已经活到100岁" : "You're already 100 years old";
		txtLife2.text = isChinese ? "老死了！" : "and Dead!";
		txtRegret.text = isChinese ? "很遗憾！" : "Sorry to say";
		txtCondition.text = isChinese ? "您没能成为总统..." : "You failed to become president...";
	}

	void InitHappyEnd(bool isChinese)
	{
		txtHappyEndTips.gameObject.SetActive(true);
		txtHappyEndTips.text = isChinese ? "祝贺你成为<color=#fae13c>总统</color>！" : "Congratulations！you becoming <color=#fae13c>President</color>";

		PersidentFlower.SetActive(true);

		txtContinue.text = isChinese ? "继续挑战" : "Continue";
		txtFinish.text = isChinese ? "结束挑战" : "Finish";
	}

	public void OnClickContinue()
	{
		Tools.GetAudioSystem().PlayMenuAudio();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/MainScene");
	}

	public void OnClickFinish()
	{
		Tools.GetAudioSystem().PlayMenuAudio();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/StartScene");
	}
}
