/*
 * Fills in the game-over screen for whichever ending the player reached. Start reads the language
 * flag and the current game-over type from the shared singletons and turns on the matching result
 * object. It then calls one Init method, which writes Chinese or English text into that result's
 * labels. The happy ending also stops its particle effects after two seconds, and the two buttons
 * leave for the start scene or go back into the main game.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameOverManager : MonoBehaviour
{

	public GameObject[] GoResults;
	public Text TxTHealtLack;
	public Text TxTHappinessLack;
	public  Text TxTLifeLack1;
	public  Text TxTLifeLack2;
	public  Text TxTLifeLack3;
	public  Text TxTLifeLack4;
	public Text TxTHappyEnd;
	public Text TxTHappyEndFinish;
	public Text TxTHappyEndContinue;

	public ParticleSystem[] HappyEndParticles;



	public Text TxTLifeLackBut1;
	public  Text TxTLifeLackBut2;
	public Text TxTLifeLackButFinish;
	public Text TxTHealthLackBut;
	public Text TxTHealthLackButFinish;
	public Text TxTHappinessLackBut;
	public Text TxTHappinessLackButFinish;

	/// <summary>
	/// Read once in Start before any Init method runs; each Init picks its Chinese or English
	/// string from it.
	/// </summary>
	bool isChinese;


	// Use this for initialization
	void Start()
	{
		isChinese = GameSaveTool.GetInstance()._isChinese;

		var overIndext = PlayerData.GetInstance()._curGameOverType;
		var index = (int)overIndext;
		// Result objects are indexed two below the enum's integer value, so a type whose value is
		// 2 activates GoResults[0].
		GoResults[index - 2].SetActive(true);


		switch (overIndext)
		{
			case GameOverType.HealthLack:
				InitHealthLack();
				break;
			case GameOverType.HappinessLack:
				InitHappinessLack();
				break;
			case GameOverType.LifeLack:
				InitLifeLack();
				break;
			case GameOverType.HappyEnd:
				InitHappyEnd();
				break;
			case GameOverType.LifeLackButWorth:
				InitLifeLackBut();
				break;
			case GameOverType.HealthLackButWorth:
				InitHealthLackBut();
				break;
			case GameOverType.HappinessLackButWorth:
				InitHappinessLackBut();
				break;
		}
	}

	void InitHealthLack()
	{
		TxTHealtLack.text = isChinese ? "你已经病死在床上了" : "You are sick and dead";
	}

	void InitHappinessLack()
	{
		TxTHappinessLack.text = isChinese ? "你已经抑郁自杀了" : "You've been hanged";
	}

	void InitLifeLack()
	{
		TxTLifeLack1.text =  isChinese ? "您已经活到100岁" : "You're already 100 years old";
		TxTLifeLack2.text =  isChinese ? "老死了！" : "and Dead!";
		TxTLifeLack3.text = isChinese ? "很遗憾！" : "Sorry to say";
		TxTLifeLack4.text = isChinese ? "您没能成为总统..." : "You failed to become president...";
	}

	void InitHappyEnd()
	{
		TxTHappyEnd.text = isChinese ? "祝贺你成为<color=#fae13c>总统</color>！" : "Congratulations！you becoming <color=#fae13c>President</color>";
		TxTHappyEndFinish.text = isChinese ? "结束挑战" : "Finish";
		TxTHappyEndContinue.text = isChinese ? "继续挑战" : "Continue";


		// Particles play for two seconds after the happy ending appears; the coroutine then stops
		// every system in HappyEndParticles.
		StartCoroutine(StopParticle());
	}

	IEnumerator StopParticle(){
		yield return new WaitForSeconds(2f);
		foreach(var v in HappyEndParticles){
			v.Stop();
		}
	}

	void InitLifeLackBut()
	{
		TxTLifeLackBut1.text = isChinese ? "您已经活到100岁" : "You're already 100 years old";
		TxTLifeLackBut2.text = isChinese ? "老死了！" : "and Dead!";
		TxTLifeLackButFinish.text = isChinese ? "游戏结束" : "Game Over";
	}

	void InitHealthLackBut()
	{
		TxTHealthLackBut.text = isChinese ? "你已经病死在床上了" : "You are sick and dead";
		TxTHealthLackButFinish.text = isChinese ? "游戏结束" : "Game Over";
	}

	void InitHappinessLackBut()
	{
		TxTHappinessLackBut.text = isChinese ? "你已经抑郁自杀了" : "You've been hanged";
		TxTHappinessLackButFinish.text = isChinese ? "游戏结束" : "Game Over";
	}

	public void OnClickFinish()
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/StartScene");
	}

	public void OnClickContinue()
	{
		// Continue loads the main game scene rather than the start scene, so play can go on after
		// the happy ending.
		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/MainScene");

	}
}
