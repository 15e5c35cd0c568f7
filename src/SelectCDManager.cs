using System;
using System.Collections.Generic;

/// <summary>
/// Select cooldown per CareerType: the game date (yyyymmdd) of the last pick, or 0 for none.
/// </summary>
public class SelectCDManager
{
    static SelectCDManager _instance;

    const int COOL_DOWN_DAYS = 7;

    List<int> _lastSelect = new List<int> { 0, 0, 0, 0, 0, 0 };

    public static SelectCDManager GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SelectCDManager();
        }
        return _instance;
    }

    public void ResetCoolDown()
    {
        for (int i = 0; i < _lastSelect.Count; i++)
        {
            _lastSelect[i] = 0;
        }
    }

    public List<int> GetSaveFile()
    {
        return new List<int>(_lastSelect);
    }

    /// <summary>
    /// Saves from before the cooldown have no list, or a shorter one; the missing types stay 0.
    /// </summary>
    public void StartWithSaveFile(List<int> saved)
    {
        ResetCoolDown();
        if (saved == null)
        {
            return;
        }
        for (int i = 0; i < saved.Count && i < _lastSelect.Count; i++)
        {
            _lastSelect[i] = saved[i];
        }
    }

    /// <summary>
    /// True when picking is allowed: nothing picked yet, or COOL_DOWN_DAYS game days since the last pick.
    /// </summary>
    public bool IsSelectCoolDown(CareerType type)
    {
        int last = _lastSelect[(int)type];
        if (last == 0)
        {
            return true;
        }
        return (ToDateTime(Tools.timeStructToInt(PlayerData.GetInstance()._curTime)) - ToDateTime(last)).Days >= COOL_DOWN_DAYS;
    }

    public void SetSelectCoolDown(CareerType type)
    {
        _lastSelect[(int)type] = Tools.timeStructToInt(PlayerData.GetInstance()._curTime);
    }

    DateTime ToDateTime(int time)
    {
        Date date = Tools.timeIntToStruct(time);
        return new DateTime(date.year, date.month, date.day);
    }
}
