/*
 * Models the dice table without UI. BetArea turns one config cell into a win rule and tests three
 * dice against it. Casino loads every cell from the 'casino' JSON config into a dictionary keyed
 * by id, and can roll three dice. The win rules are written the same way as those in UIBetArea.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class BetArea
{
    private CasinoBetCell _data;

    /// <summary>
    /// These are the sums that win when _atariDice is 0; zero entries from the config string are
    /// dropped.
    /// </summary>
    private List<int> _atariNum;
    private int _atariDice;


    public BetArea(CasinoBetCell data)
    {
        _data = data;
        InitAtari();
    }

    /// <summary>
    /// '4|5|0' yields {4, 5}. A non-numeric field makes int.Parse throw.
    /// </summary>
    private void InitAtari()
    {
        _atariDice = _data.atariDice;
        _atariNum = new List<int>();

        string[] nums = _data.atariNum.Split('|');

        foreach (string num in nums)
        {
            int numInt = int.Parse(num);
            if (numInt != 0)
            {
                _atariNum.Add(numInt);
            }
        }
    }

    /// <summary>
    /// _atariDice 1 to 9 wins if any die shows that face. A value of 10 or more wins on a triple of
    /// face _atariDice % 10: 13 needs three 3s, and 10 accepts any triple. A value of 0 wins if the
    /// dice sum is in _atariNum.
    /// </summary>
    public bool IsAtari(List<int> dices)
    {
        if(_atariDice != 0)
        {
            if (_atariDice < 10)
            {
                int count = GetSoloAtariCount(dices);
                return (count > 0);
            }
            else
            {
                return GetIsAllSameDice(dices);
            }
        }
        else
        {
            return GetIsContaiDice(dices);
        }
    }

    /// <summary>
    /// 清一色的获取条件
    /// </summary>
    /// <param name="resultDices">结果的骰子点</param>
    /// <returns></returns>
    private int GetSoloAtariCount(List<int> dices)
    {
        int count = 0;
        foreach (int dice in dices)
        {
            if (this._atariDice == dice)
            {
                count++;
            }
        }

        return count;
    }

    /// <summary>
    /// 全骰的获取条件
    /// </summary>
    /// <param name="dices"></param>
    /// <returns></returns>
    private bool GetIsAllSameDice(List<int> dices)
    {
        int dice = this._atariDice % 10;
        // Reads indices 0 to 2, so the list must hold at least three dice.
        if (dices[0] == dices[1] && dices[1] == dices[2])
        {
            return dices[0] == dice || dice == 0;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// dice之和
    /// </summary>
    /// <param name="dices"></param>
    /// <returns></returns>
    private bool GetIsContaiDice(List<int> dices)
    {
        int nums = 0;
        foreach (int dice in dices)
        {
            nums += dice;
        }
        foreach (int num in this._atariNum)
        {
            if (nums == num)
            {
                return true;
            }
        }
        return false;


    }


}

public class Casino
{
    private Dictionary<int, BetArea> _betAreas;

    public Casino()
    {
        _betAreas = new Dictionary<int, BetArea>();

        string json = Tools.ReadFile(Tools.getJsonConfigPath("casino", true), false);

        CasinoBetData allData = JsonUtility.FromJson<CasinoBetData>(json);

        foreach(CasinoBetCell data in allData.data)
        {
            BetArea betarea = new BetArea(data);
            // Add throws if two config cells share an id.
            _betAreas.Add(data.id, betarea);
        }

    }

    public List<int> Dice()
    {
        List<int> dices = new List<int>();

        for(int i = 0; i < 3; ++i)
        {
            // Unity's int Range excludes 7, giving faces 1 to 6.
            int dice = UnityEngine.Random.Range(1, 7);

            dices.Add(dice);
        }

        return dices;
    }

    
}
