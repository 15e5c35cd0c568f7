/*
 * Shows a career event on a randomly chosen day of the current month and pays its reward on
 * request. ShowEvent stores the event and starts a coroutine. The coroutine waits frame by frame
 * for the game date to reach the chosen day, then places the event panel under the Canvas. The
 * panel calls GetReward after an ad is watched. Only the most recent event is kept, and the object
 * survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CareerEventManager : Singleton<CareerEventManager>
{
    [SerializeField]
    GameObject PanelEventProty;

    CareerEventData.EventData mEventData;

    // Start is called before the first frame update
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ShowEvent(CareerEventData.EventData eventData)
    {
        mEventData = eventData;
        StartCoroutine(WaitToShow());
    }

    IEnumerator WaitToShow()
    {
        PlayerData Player = PlayerData.GetInstance();
        int curDay = Player._curTime.day;
        // The int Range excludes its max, so the day runs from today up to one less than
        // getMaxDayOfTheMonth's result.
        int selectDay = UnityEngine.Random.Range(curDay, Tools.getMaxDayOfTheMonth(Player._curTime));

        while (true)
        {
            yield return new WaitForEndOfFrame();
            if (selectDay == Player._curTime.day)
                break;
        }

        ShowEventPanel();
    }

    Transform GetParent()
    {
        // Looks the parent up by name on every call, so the current scene needs an object named
        // Canvas.
        GameObject parent = GameObject.Find("Canvas");
        return parent.transform;
    }

    void ShowEventPanel()
    {
        GameObject eventIns = Instantiate(PanelEventProty, GetParent());
        eventIns.GetComponent<PanelCareerEvent>().InitWithInfo(mEventData);
    }

    public void GetReward()
    {
        string[] reward = mEventData.reward.Split('|');
        int rewardID = int.Parse(reward[0]);
        int rewardNum = 0;

        if (reward.Length > 2)
        {
            int low = int.Parse(reward[1]);
            int high = int.Parse(reward[2]);
            rewardNum = UnityEngine.Random.Range(low, high);
            // Integer division cuts the amount down to whole hundreds: 1234 becomes 1200.
            rewardNum = rewardNum / 100 * 100;
        }
        else
        {
            rewardNum = int.Parse(reward[1]);
        }

        PlayerData playerData = PlayerData.GetInstance();
        if(rewardID == CareerEventData.MoneyID)
        {
            playerData.AddMoney(rewardNum, true);
        }
        else if(rewardID == CareerEventData.DoubleID)
        {
            playerData.AddDoubleCard(rewardNum);
        }
        else if(rewardID == CareerEventData.BoostID)
        {
            playerData.AddBoostCard(rewardNum);
        }
    }
}
