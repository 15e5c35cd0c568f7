using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds the config tables, the UI language and the id of the open save file.
/// </summary>
public class GameSaveTool
{
    /// <summary>
    /// Rating and promotion records: rated for good, the day of the last refusal, and the
    /// promoted goods bought on promotionDate (days are yyyymmdd).
    /// </summary>
    [Serializable]
    class RecordData
    {
        public int isCommented;
        public int refuseDate;
        public int promotionDate;
        public List<int> promotionSold = new List<int>();
    }

    static GameSaveTool _instance;
    public int _curFileID;
    public bool _isChinese;
    public Dictionary<int, WorkCell> _workDict = new Dictionary<int, WorkCell>();
    public Dictionary<int, HomeCell> _homeDict = new Dictionary<int, HomeCell>();
    public Dictionary<int, DietCell> _dietDict = new Dictionary<int, DietCell>();
    public Dictionary<int, RelateCell> _relateDict = new Dictionary<int, RelateCell>();
    public Dictionary<int, VehicleCell> _vehicleDict = new Dictionary<int, VehicleCell>();
    public Dictionary<int, LessonCell> _lessonDict = new Dictionary<int, LessonCell>();
    public Dictionary<int, ActiveCell> _sportsDict = new Dictionary<int, ActiveCell>();
    public Dictionary<int, ActiveCell> _enterDict = new Dictionary<int, ActiveCell>();
    public Dictionary<int, ActiveCell> _socialDict = new Dictionary<int, ActiveCell>();
    public Dictionary<int, ShopGoodsCell> _shopGoodsDict = new Dictionary<int, ShopGoodsCell>();
    public Dictionary<int, ParkEventCell> _parkEventDict = new Dictionary<int, ParkEventCell>();
    public Dictionary<int, int> _parkEventChanceDict = new Dictionary<int, int>();
    public Dictionary<int, SignInCell> _signIdDict = new Dictionary<int, SignInCell>();
    public Dictionary<int, StockCell> _stockDict = new Dictionary<int, StockCell>();
    Dictionary<int, string> _langDict = new Dictionary<int, string>();
    Dictionary<int, string> _tutorialDict = new Dictionary<int, string>();
    bool _isConfigRead;
    bool _isConfigChinese;

    GameSaveTool()
    {
        _isChinese = SaveFileIndex.GetInstance()._isChinese == 1;
        ReadConfig();
    }

    public static GameSaveTool GetInstance()
    {
        if (_instance == null)
        {
            _instance = new GameSaveTool();
        }

        return _instance;
    }

    #region Config
    List<T> ReadTable<T>(string name, bool isChinese)
    {
        string json = Tools.ReadFile(Tools.getJsonConfigPath(name, isChinese), false);
        return JsonUtility.FromJson<ConfigTable<T>>(json).data;
    }

    /// <summary>
    /// Loads every table in file order. The dictionaries are refilled in place, and only when the
    /// language differs from the last read.
    /// </summary>
    public void ReadConfig()
    {
        if (_isConfigRead && _isConfigChinese == _isChinese)
        {
            return;
        }
        _isConfigRead = true;
        _isConfigChinese = _isChinese;

        Fill(_workDict, "work", _isChinese, cell => cell.id);
        Fill(_homeDict, "home", _isChinese, cell => cell.id);
        Fill(_dietDict, "diet", _isChinese, cell => cell.id);
        Fill(_relateDict, "relate", _isChinese, cell => cell.id);
        Fill(_vehicleDict, "vehicle", _isChinese, cell => cell.id);
        Fill(_lessonDict, "lesson", _isChinese, cell => cell.id);
        Fill(_sportsDict, "sports", _isChinese, cell => cell.id);
        Fill(_enterDict, "enter", _isChinese, cell => cell.id);
        Fill(_socialDict, "social", _isChinese, cell => cell.id);
        Fill(_shopGoodsDict, "shopGoods", _isChinese, cell => cell.id);
        Fill(_parkEventDict, "parkEvent", _isChinese, cell => cell.id);
        Fill(_signIdDict, "signIn", true, cell => cell.day);
        Fill(_stockDict, "stock", true, cell => cell.id);
        _parkEventChanceDict.Clear();
        foreach (ParkChanceCell cell in ReadTable<ParkChanceCell>("parkEventChance", true))
        {
            _parkEventChanceDict.Add(cell.groupIndex, cell.chance);
        }
        ReadTexts(_langDict, "lang");
        ReadTexts(_tutorialDict, "tutorial");
    }

    /// <summary>
    /// Refills dict in place, in file order, keyed as the table's rows are looked up.
    /// </summary>
    void Fill<T>(Dictionary<int, T> dict, string name, bool isChinese, Func<T, int> key)
    {
        dict.Clear();
        foreach (T cell in ReadTable<T>(name, isChinese))
        {
            dict.Add(key(cell), cell);
        }
    }

    void ReadTexts(Dictionary<int, string> dict, string name)
    {
        dict.Clear();
        foreach (LangCell cell in ReadTable<LangCell>(name, _isChinese))
        {
            dict.Add(cell.id, cell.text);
        }
    }

    /// <summary>
    /// The start scene reads the language only from SaveFileIndex, so it is stored there too.
    /// </summary>
    public void ResetLang(bool isChinese, bool inGame)
    {
        _isChinese = isChinese;
        SaveFileIndex.GetInstance()._isChinese = isChinese ? 1 : 0;
        SaveFileIndex.GetInstance().Save();
        ReadConfig();
    }
    #endregion

    /// <summary>
    /// Opens save file fileID (a new life when it does not exist) and goes to the main scene. An
    /// edited save shows the file-modified notice and stays.
    /// </summary>
    public void ReadFileWithID(int fileID, string name, LoginType t)
    {
        _curFileID = fileID;
        PlayerData.GetInstance()._name = name;
        PlayerData.GetInstance()._loginType = (int)t;
        ReadConfig();

        if (PlayerData.GetInstance().ReadSavedData())
        {
            SceneManager.LoadScene("Scenes/MainScene");
        }
        else
        {
            var fileManager = GameObject.Find("FileSceneManager");
            if (fileManager)
            {
                fileManager.SendMessage("ShowFileModified");
            }
        }
    }

    #region Lookups
    public string GetLang(int code)
    {
        string text;
        return _langDict.TryGetValue(code, out text) ? text : string.Empty;
    }

    public string GetTutorialString(int i)
    {
        return _tutorialDict[i];
    }

    /// <summary>
    /// Id 0 is no job yet (the tutorial): a built-in row named after the work title.
    /// </summary>
    public WorkCell GetWorkInfo(int id)
    {
        if (id == 0)
        {
            return new WorkCell() { id = 0, name = GetLang(1), price = 0, type = 1 };
        }
        return _workDict[id];
    }

    /// <summary>
    /// Null at the top job.
    /// </summary>
    public WorkCell GetNextWorkInfo(int id)
    {
        WorkCell cell;
        return _workDict.TryGetValue(id + 1, out cell) ? cell : null;
    }

    public HomeCell GetHomeInfo(int id)
    {
        return _homeDict[id];
    }

    public DietCell GetDietInfo(int id)
    {
        return _dietDict[id];
    }

    /// <summary>
    /// Id 0 is no partner: a blank row.
    /// </summary>
    public RelateCell GetRelateInfo(int id)
    {
        if (id == 0)
        {
            return new RelateCell() { id = 0, name = string.Empty, price = 0 };
        }
        return _relateDict[id];
    }

    public VehicleCell GetVehicleInfo(int id)
    {
        return _vehicleDict[id];
    }

    public LessonCell GetLessonInfo(int id)
    {
        return _lessonDict[id];
    }

    public ActiveCell GetActiveInfo(ActiveType type, int id)
    {
        switch (type)
        {
            case ActiveType.SportsAc:
                return _sportsDict[id];
            case ActiveType.EnterAc:
                return _enterDict[id];
            default:
                return _socialDict[id];
        }
    }

    public ShopGoodsCell GetShopGoodsInfo(int id)
    {
        return _shopGoodsDict[id];
    }

    public ParkEventCell GetParkEventInfo(int id)
    {
        return _parkEventDict[id];
    }

    public SignInCell GetSignInfo(int day)
    {
        return _signIdDict[day];
    }

    public StockCell GetStockInfo(int id)
    {
        return _stockDict[id];
    }
    #endregion

    #region Comment & Promotion
    string GetRecordPath()
    {
        return Application.persistentDataPath + "/JSON_SAVE_RECORD_DATA.json";
    }

    RecordData ReadRecord()
    {
        string strPath = GetRecordPath();
        if (File.Exists(strPath))
        {
            return JsonUtility.FromJson<RecordData>(Tools.ReadFile(strPath, true));
        }
        return new RecordData();
    }

    void UpdateRecord(RecordData record)
    {
        File.WriteAllText(GetRecordPath(), JsonUtility.ToJson(record, true));
    }

    int GetToday()
    {
        return Tools.timeStructToInt(Tools.timeStampToTime());
    }

    /// <summary>
    /// The first promoted goods not bought today, or 0.
    /// </summary>
    public int GetPromotionSells(int unused = 0)
    {
        RecordData record = ReadRecord();
        foreach (ShopGoodsCell cell in _shopGoodsDict.Values)
        {
            if (cell.isPromotion == 1 && !(record.promotionDate == GetToday() && record.promotionSold.Contains(cell.id)))
            {
                return cell.id;
            }
        }
        return 0;
    }

    public void UpdatePromotionSells(int id)
    {
        RecordData record = ReadRecord();
        if (record.promotionDate != GetToday())
        {
            record.promotionDate = GetToday();
            record.promotionSold.Clear();
        }
        record.promotionSold.Add(id);
        UpdateRecord(record);
    }

    /// <summary>
    /// True once rated, or when the rating was refused today.
    /// </summary>
    public bool IsTodayCommented()
    {
        RecordData record = ReadRecord();
        return record.isCommented == 1 || record.refuseDate == GetToday();
    }

    public void SetCommented()
    {
        RecordData record = ReadRecord();
        record.isCommented = 1;
        UpdateRecord(record);
    }

    public void SetRefuseCommented()
    {
        RecordData record = ReadRecord();
        record.refuseDate = GetToday();
        UpdateRecord(record);
    }
    #endregion
}
