/*
 * Holds a fixed table of career events keyed by job ID and decides, on each check, whether the
 * player's current job triggers one. The lazily created singleton fills the table in its
 * constructor. CheckWorkEvent reads the job, the months worked and three stats from PlayerData,
 * then picks a chance. On a successful roll it passes the event to CareerEventManager, which shows
 * it and later pays the reward. Rewards and conditions are pipe-separated strings that are parsed
 * only when they are used.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CareerEventData
{
    private static CareerEventData instance;

    /// <summary>
    /// These are reward kind codes, matched against the first field of EventData.reward in
    /// CareerEventManager.GetReward.
    /// </summary>
    public static readonly int MoneyID = 0;
    public static readonly int DoubleID = 1;
    public static readonly int BoostID = 2;

    /// <summary>
    /// Holds one event per job. reward is either 'kind|amount' or 'kind|low|high'. condition holds
    /// three minimums compared with _healthPoint, _happinessPoint and _relatePoint, in that order.
    /// iconID indexes the panel's icon sprites.
    /// </summary>
    public class EventData
    {
        public int workID;
        /// <summary>
        /// This percent chance is used when the condition is not fully met; a fully met condition
        /// raises the chance to 100.
        /// </summary>
        public int defaultChance;
        public int iconID;
        public string reward;
        public string condition;
        public string descCN;
        public string descEN;
    }

    /// <summary>
    /// Keyed by workID. Dictionary.Add throws on a repeated key, so each job has at most one event
    /// and the table can be filled only once.
    /// </summary>
    Dictionary<int, EventData> eventDict = new Dictionary<int, EventData>();

    private CareerEventData()
    {
        ReadConfig();
    }

    public static CareerEventData Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new CareerEventData();
            }
            return instance;
        }
    }

    /// <summary>
    /// Builds six events in code; the private constructor calls it.
    /// </summary>
    public void ReadConfig()
    {
        List<EventData> list = new List<EventData>();
        EventData event0 = new EventData();
        event0.workID = 6;
        event0.defaultChance = 100;
        // '0|500|2000' pays money from 500 to 1999, rounded down to hundreds. The condition
        // '0|0|0' is met by any non-negative stats, so this event fires every time it is checked.
        event0.reward = "0|500|2000";
        event0.condition = "0|0|0";
        event0.iconID = 0;
        event0.descCN = "你在出租车上意外捡到了一个钱包并主动归还，失主对你表达了感激之情。";
        event0.descEN = "You picked up a wallet in the taxi accidentally and took the initiative to return it. The owner expressed his gratitude to you.";
        list.Add(event0);
        EventData event1 = new EventData();
        event1.workID = 11;
        event1.defaultChance = 50;
        event1.reward = "0|500|2000";
        event1.condition = "80|0|0";
        event1.iconID = 1;
        event1.descCN = "公司业绩蒸蒸日上，老板给全体员工表达了谢意并送上红包。";
        event1.descEN = "The company's performance is booming and the boss expressed his gratitude  and gave a red packet to every staff.";
        list.Add(event1);
        EventData event2 = new EventData();
        event2.workID = 18;
        event2.defaultChance = 50;
        // '1|1' gives a fixed count of 1 of kind 1 (AddDoubleCard). '2|5' below gives 5 of kind 2
        // (AddBoostCard).
        event2.reward = "1|1";
        event2.condition = "80|80|0";
        event2.iconID = 2;
        event2.descCN = "公司项目成功上线，公司决定给你本月双薪奖励。";
        event2.descEN = "The company's project was launched successfully so the company decided to give you a double salary award this month.";
        list.Add(event2);
        EventData event3 = new EventData();
        event3.workID = 25;
        event3.defaultChance = 40;
        event3.reward = "2|5";
        event3.condition = "80|80|0";
        event3.iconID = 3;
        event3.descCN = "律师协会为表彰你对捍卫正义,维护公平作出的突出贡献。给你送来了慰问奖品。";
        event3.descEN = "The Bar Association gave you a condolence prize to recognize your outstanding contribution to defending justice and maintaining fairness.";
        list.Add(event3);
        EventData event4 = new EventData();
        event4.workID = 32;
        event4.defaultChance = 30;
        event4.reward = "0|10000|50000";
        event4.condition = "80|80|0";
        event4.iconID = 4;
        event4.descCN = "环保研究机构认可你提出的环境保护参选建议，决定跟你签约一份赞助协议。";
        event4.descEN = "The Environmental Research Institute recognizes your proposed environmental protection campaign and decides to sign a sponsorship agreement with you.";
        list.Add(event4);
        EventData event5 = new EventData();
        event5.workID = 36;
        event5.defaultChance = 25;
        event5.reward = "0|50000|100000";
        event5.condition = "80|80|70";
        event5.iconID = 5;
        event5.descCN = "克洛菲财团愿意给你提供一大笔竞选资金，希望你执政后能给予其旗下企业一些免税政策。";
        event5.descEN = "The Clofi consortium is willing to provide you with a large amount of campaign funds and they hope that you can give some tax exemption policies to their subsidiaries after you are in power.";
        list.Add(event5);

        foreach (EventData data in list)
        {
            eventDict.Add(data.workID, data);
        }

    }

    /// <summary>
    /// An event fires only in the second worked month, at a job that has an event and that
    /// IsDoneThisWord does not report as done.
    /// </summary>
    public void CheckWorkEvent()
    {
        PlayerData playerData = PlayerData.GetInstance();
        int workID = playerData._curWorkID;
        int workedMonth = playerData._workedMonth;

        if (eventDict.ContainsKey(workID) && !PlayerData.GetInstance().IsDoneThisWord(workID)
            && workedMonth == 2)
        {
            EventData data = eventDict[workID];
            int chance = 0;

            // Condition fields are minimums. For example, '80|80|0' needs health and happiness of
            // at least 80, and any relate value of 0 or more.
            string[] condition = data.condition.Split('|');
            if (playerData._healthPoint >= int.Parse(condition[0])
                && playerData._happinessPoint >= int.Parse(condition[1])
                && playerData._relatePoint >= int.Parse(condition[2]))
            {
                chance = 100;
            }
            else
            {
                chance = data.defaultChance;
            }

            // Range(0, 100) yields 0 to 99, so a chance of 40 succeeds on 40 of the 100 values,
            // and a chance of 100 always succeeds.
            if (UnityEngine.Random.Range(0, 100) < chance)
            {
                CareerEventManager.Instance.ShowEvent(data);
            }

        }

    }


}
