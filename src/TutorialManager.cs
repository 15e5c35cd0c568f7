/*
 * Raises the player's tutorial counter by one per finished step and saves it each time. At 6 it
 * ends the tutorial; otherwise it asks the scene's Tutorial object to show that step. Skipping
 * sets the counter to the Tutorial's step count and ends the tutorial.
 */
using UnityEngine;

/// <summary>
/// Counts the finished tutorial steps and starts the next one; step 6 ends the first block.
/// </summary>
public class TutorialManager
{
    static TutorialManager _instance;

    public static TutorialManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new TutorialManager();
        }
        return _instance;
    }

    public void FinishCurTutorial()
    {
        PlayerData player = PlayerData.GetInstance();
        player._tutorialArcheved++;
        player.SaveGameData();
        if (player._tutorialArcheved == 6)
        {
            player.FinishedTutorial();
            return;
        }
        GameObject.Find("Tutorial").GetComponent<Tutorial>().NextTutorial(player._tutorialArcheved);
    }

    public void SkipTutorial()
    {
        PlayerData player = PlayerData.GetInstance();
        player._tutorialArcheved = GameObject.Find("Tutorial").GetComponent<Tutorial>().GetAllTutorialCount();
        player.SaveGameData();
        player.FinishedTutorial();
    }
}
