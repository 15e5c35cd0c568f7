/*
 * Decides at startup whether a seasonal event is running, by comparing today with an inspector end
 * date. It keeps itself across scene loads. When the season is active, it loads seasonal sign-in
 * entries keyed by day for lookup.
 */
using System.Collections.Generic;
using UnityEngine;

public class SeasonManager : Singleton<SeasonManager> {
    [SerializeField] private Date EndDate;

    Dictionary<int, SignInCell> seasonSignDict = new Dictionary<int, SignInCell>();
    public bool isSeason { get; private set; }

    void Start() {
        gameObject.name = "SeasonManager";
        DontDestroyOnLoad(gameObject);
        CheckSeason();
    }

    /// <summary>
    /// End date is inclusive. With end month 3 and day 10 in the same year, day 10 counts and day
    /// 11 does not. Any earlier month or year counts.
    /// </summary>
    void CheckSeason() {
        isSeason = false;
        Date date = Tools.timeStampToTime();
        if (date.year < EndDate.year) {
            isSeason = true;
        } else if (date.year == EndDate.year) {
            if (date.month < EndDate.month) {
                isSeason = true;
            } else if (date.month == EndDate.month && date.day <= EndDate.day) {
                isSeason = true;
            }
        }
        if (isSeason) {
            ReadSeasonSignInConfig();
        }
    }

    void ReadSeasonSignInConfig() {
        string content = Tools.ReadFile(Tools.getJsonConfigPath("SignInSeason", true), false);
        SignData signData = JsonUtility.FromJson<SignData>(content);
        foreach (SignInCell m in signData.data)
        {
            // Add throws if two entries share a day.
            seasonSignDict.Add(m.day, m);
        }
    }

    /// <summary>
    /// Throws for a missing day; the dictionary stays empty when no season is active.
    /// </summary>
    public SignInCell GetSeasonSignInfo(int id) {
        return seasonSignDict[id];
    }
}
