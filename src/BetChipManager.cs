/*
 * Tracks the chips wagered in the current blackjack round and settles them against the player's
 * money in PlayerData. A bet is deducted as soon as it is placed. Each outcome method then pays
 * some amount back, clears currentBetMoney and reports the net change to the BlackJackManager
 * scene object. ResetTurn zeroes the bet without any refund.
 */
using UnityEngine;
using System;

public class BetChipManager
{
    public int currentBetMoney { get; private set; }

    #region 单例模式
    private static BetChipManager _instance;
    public static BetChipManager Instance
    {
        get
        {
            if (_instance == null) {
                _instance = new BetChipManager();
            }
            return _instance;
        }
    }
    #endregion

    #region 每回合重置
    public void ResetTurn()
    {
        currentBetMoney = 0;
    }

    // 下注
    public bool TryBetMoney(int betChip)
    {
        bool bResult = true;

        // The comparison is strictly greater, so a bet equal to the limit is refused.
        bResult = GetMaxBetMoney() > betChip;
        if (bResult) {
            MinusMoney(betChip);
            currentBetMoney += betChip;
        }

        return bResult;
    }


    public int GetMaxBetMoney()
    {
        // Math.Min(month_salary-bet_money, player_money/2-bet_money)
        int cur_salary = GetCurrentMonthSalary();
        int max_1 = cur_salary - currentBetMoney;

        int max_2 = (int)PlayerData.GetInstance()._curMoney / 2 - currentBetMoney;

        // Example: with salary 500, money 600 and nothing bet yet, the limit is min(500, 300) =
        // 300; placed bets are already deducted from money, so both terms shrink as bets grow.
        return max_1 < max_2 ? max_1 : max_2;
    }
    #endregion

    #region 游戏结果
    // 平局
    public void DrawGame()
    {
        AddMoney(currentBetMoney);
        currentBetMoney = 0;

        AddRecord(0);
    }

    // 庄家胜利
    public void BankWin(bool bWithBJ)
    {
        int record = currentBetMoney;
        if (bWithBJ) {
            // With a banker blackjack the bet is taken a second time, so a 100 bet records -200.
            MinusMoney(currentBetMoney);
            record += currentBetMoney;
        }

        currentBetMoney = 0;
        AddRecord(-record);
    }

    // 玩家胜利
    public void PlayerWin(bool bWithBJ)
    {
        // player_money += bet_money*2 ; player_money += bet_money
        int winMoney = currentBetMoney * 2;
        if (bWithBJ) {
            // Example: a bet of 100 pays 200, or 300 with blackjack, and records +100 or +200.
            winMoney += currentBetMoney;
        }

        AddMoney(winMoney);
        AddRecord(winMoney - currentBetMoney);

        currentBetMoney = 0;
    }

    // 玩家投降
    public void PlayerSurrend(bool bWithBankBJ)
    {
        int backMoney = currentBetMoney;
        if (bWithBankBJ) {
        } else {
            // Without a banker blackjack, integer division keeps the larger half for the player: a
            // bet of 5 returns 3 and records -2. With a banker blackjack nothing comes back.
            backMoney /= 2;
        }

        AddMoney(currentBetMoney - backMoney);
        currentBetMoney = 0;
        AddRecord(-backMoney);
    }

    private void AddRecord(int money)
    {
        // If no object with this name is in the scene, the record is skipped.
        GameObject bjm = GameObject.Find("BlackJackManager");
        if (bjm)
        {
            bjm.GetComponent<BlackJackManager>().AddReacord(money);
        }
    }

    private void AddMoney(int money)
    {
        PlayerData.GetInstance().AddMoney(money, false);
    }

    private void MinusMoney(int money)
    {
        PlayerData.GetInstance().MinusMoney(money);
    }
    #endregion

    // 获取玩家金额
    public int GetPlayerMoney()
    {
        return (int)PlayerData.GetInstance()._curMoney;
    }

    private int GetCurrentMonthSalary()
    {
        int work_id = PlayerData.GetInstance()._curWorkID;

        WorkCell workInfo = GameSaveTool.GetInstance().GetWorkInfo(work_id);

        return workInfo.price;
    }
}
