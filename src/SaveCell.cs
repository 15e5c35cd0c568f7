/*
 * Holds one player's saved state as public fields that JsonUtility writes and reads: stats, money,
 * the chosen ids, month counters, buff and boost timers, and lists of vehicles, lessons, history,
 * stocks and select cooldowns.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// The content of one save file (JSON_SAVE_FILE&lt;id&gt;.json).
/// </summary>
[Serializable]
public class SaveCell
{
    public string name;
    public float healthPoint;
    public float happinessPoint;
    public float relatePoint;
    public long money;
    public int homeID;
    public int workID;
    public int dietID;
    public int relateID;
    public int vehicleID;
    public int lessonID;
    public int workedMonth;
    public int livedMonth;
    public int lessonedMonth;
    public int lastMonthLiveID;
    public int lastMonthWorkID;
    public int time;
    public int month;
    public int age;
    public int DoubleCardRemainTime;
    public int learnBoostRemainTime;
    public int isLearnStockSkill;
    /// <summary>
    /// The lists start empty, so a new SaveCell never holds null for them.
    /// </summary>
    public List<int> PurchaseVehicles = new List<int>();
    public List<int> lessonLearned = new List<int>();
    public int tutorialArcheved;
    public int stockTutorialArcheved;
    public int persidentArcheveTime;
    public int currentDay;
    public List<History> history = new List<History>();
    /// <summary>
    /// StockSaves.SetStockSaves keeps its table defaults when this list is empty.
    /// </summary>
    public List<StockFile> stockFile = new List<StockFile>();
    public int signInCount;
    public int lastSignInTime;
    public int buffCoinWatchTime;
    public int buffVideoWatchTime;
    public int healthBuffStage;
    public int happnessBuffStage;
    public int relateBuffStage;
    public int lotteryCoinTime;
    public int lotteryVideoTime;
    public int bStartStockPlus;
    public int currentStockPlus;
    public int stockRemainTime;
    public int remainBoostTime;
    public int blackJackTutorial;
    /// <summary>
    /// Filled from SelectCDManager.GetSaveFile; StartWithSaveFile accepts this list when it is null
    /// or shorter than the number of types.
    /// </summary>
    public List<int> selectCoolDown = new List<int>();
}
