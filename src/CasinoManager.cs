/*
 * Runs the dice betting table. Start loads the bet cells from the 'casino' config. Each UIBetArea
 * registers itself shortly after and receives its cell. Clicking an area stakes the selected chip
 * and takes the money from the player at once. Roll picks the dice and plays the cup animation. It
 * then gives the outcome to every area, credits the winnings and reopens betting three seconds
 * later. Stakes still unsettled when the scene is destroyed are returned to the player.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// 以游戏的方式监控盘面是否可以下注
/// </summary>
public class CasinoManager : MonoBehaviour
{
    public Button btnBet;

    public Image[] betSelects;
    private Image LastSelects;

    public Image[] ImgDices;
    public Text txtTotalBet;
    public Text txtLastBet;

    public Transform Canvas;

    public GameObject hudPanel;

    public Image imgDown;

    public Image imgCup;
    public Image aniCup;

    /// <summary>
    /// _totalBet is the money staked this round and not yet settled. _lastBet is the net result of
    /// the previous round, shown in the status bar.
    /// </summary>
    private int _totalBet;
    private int _lastBet;

    private Dictionary<int, UIBetArea> _betAreas;
    private Dictionary<int, CasinoBetCell> _betData;
    /// <summary>
    /// These are the areas that received a stake this round. The roll button check and the reroll
    /// loop read only these.
    /// </summary>
    private HashSet<UIBetArea> _betedAreas;

    public GameObject txtEnglish;
    public GameObject txtChinese;

    public Text txtBtnRoll;

    public AudioSource ASRoll;
    public AudioSource ASChip;
    /// <summary>
    /// False from Roll until NextRound finishes; while false, new stakes and the roll button are
    /// blocked.
    /// </summary>
    private bool _canBetting;

    private int _curBetChipIndex;
    private int _curBetMoney = 100;
    /// <summary>
    /// Chip values by index. The same index selects the betSelects highlight and the imgCasino/bet
    /// sprite in UIBetArea.
    /// </summary>
    private int[] betMoney = new int[] { 10, 50, 100, 1000 };

    // Start is called before the first frame update
    void Start()
    {
        _canBetting = true;
        _betAreas = new Dictionary<int, UIBetArea>();
        _betedAreas = new HashSet<UIBetArea>();

        // Must fill _betData before any UIBetArea's delayed registration looks it up.
        InitBetAreas();
        UpdateLang();
        UpdateLastBet();
        UpdateTotalBet();

        //默认显示骰盅
        imgCup.gameObject.SetActive(true);
        aniCup.gameObject.SetActive(false);

        // Selects the first chip, worth 10, which replaces the initial _curBetMoney of 100.
        OnClickBetChip(0);

        //生成hud
        GameObject hudIns = Instantiate(hudPanel, Canvas);
        hudIns.GetComponent<hudPanel>().EnableDate();
        GameObject sys = GameObject.Find("GameSystem");
        if (sys)
        {
            // SendMessage hands the HUD to a GameSystem object, if the scene has one.
            sys.SendMessage("SetHudPanel", hudIns.GetComponent<hudPanel>());
        }
    }

    private void Update()
    {
        // Checked every frame: roll is enabled only when at least one area holds a stake and
        // betting is open.
        bool canClick = (_betedAreas.Count > 0) ? true : false;
        if(canClick && _canBetting)
        {
            btnBet.GetComponent<btnGray>().Enable();
        }
        else
        {
            btnBet.GetComponent<btnGray>().Disable();
        }
    }

    /// <summary>
    /// 刷新状态栏  上局赢得钱数
    /// </summary>
    public void UpdateLastBet()
    {
        txtLastBet.text = Tools.formatMoneyWithComma(_lastBet, 3);
    }

    /// <summary>
    /// 刷新状态栏 投入未开奖的钱数
    /// </summary>
    public void UpdateTotalBet()
    {
        txtTotalBet.text = Tools.formatMoneyWithComma(_totalBet, 3);
    }

    public void RegisterBetArea(UIBetArea betArea)
    {
        // Areas whose Identity has no config cell are ignored and cannot be bet on.
        if (_betData.ContainsKey(betArea.Identity))
        {
            CasinoBetCell data = _betData[betArea.Identity];
            betArea.InitData(data);
            // Add throws if two areas share an Identity.
            _betAreas.Add(betArea.Identity, betArea);
        }

    }

    #region 下注区域与骰子
    /// <summary>
    /// 生成下注区域的配置字典
    /// </summary>
    private void InitBetAreas()
    {
        _betData = new Dictionary<int, CasinoBetCell>();
        string json = Tools.ReadFile(Tools.getJsonConfigPath("casino", true), false);

        CasinoBetData allData = JsonUtility.FromJson<CasinoBetData>(json);

        foreach (CasinoBetCell data in allData.data)
        {
            // Add throws if two config cells share an id.
            _betData.Add(data.id, data);
        }
    }

    /// <summary>
    /// 摇骰子
    /// </summary>
    /// <returns></returns>
    private List<int> Dice()
    {
        List<int> dices = new List<int>();

        for (int i = 0; i < 3; ++i)
        {
            int dice = UnityEngine.Random.Range(1, 7);

            dices.Add(dice);
        }

        return dices;
    }
    #endregion

    #region button click
    public void OnClickBetChip(int chipID)
    {

        // chipID must be 0 to 3 to index both betMoney and betSelects.
        _curBetMoney = betMoney[chipID];
        _curBetChipIndex = chipID;

        // Hides the previous highlight so only one chip shows as selected.
        if (LastSelects)
        {
            LastSelects.gameObject.SetActive(false);
        }

        betSelects[chipID].gameObject.SetActive(true);
        LastSelects = betSelects[chipID];
    }

    
    /// <summary>
    /// 押注方式通过区域编号添加
    /// </summary>
    /// <param name="areaID"></param>
    public void OnClickBetArea(int areaID)
    {
        if(!_canBetting)
        {
            return;
        }
        //下注限制
        if(_betAreas.ContainsKey(areaID) && _curBetMoney <= PlayerData.GetInstance()._curMoney)
        {
            _totalBet += _curBetMoney;
            UpdateTotalBet();

            //押注方式有破坏性，不可修改
            UIBetArea betArea = _betAreas[areaID];
            betArea.BetMoney(_curBetMoney, _curBetChipIndex);
            _betedAreas.Add(betArea);

            //金币表现
            PlayerData.GetInstance().UpdateMoney(PlayerData.GetInstance()._curMoney - _curBetMoney);
            PlayerChipSound();
        }

    }

    /// <summary>
    /// 按下开始按钮，开始开奖并计算奖励
    /// </summary>
    public void OnClickRandomResult()
    {
        _canBetting = false;
        // Range(1, 100) yields 1 to 99, so giveRich is true on 65 of the 99 values.
        bool giveRich = (UnityEngine.Random.Range(1, 100) < 66) ? true : false;

        List<int> dices = new List<int>();
        int n = 0;
        int resultMoney = 0;
        int lastWin = 0;
        // Rerolls until the win/lose balance fits giveRich. With giveRich it stops when winnings
        // do not exceed losses; otherwise it stops when winnings are at least the losses. n caps
        // the loop at 31 rolls, after which the last roll stands.
        while (true)
        {
            n++;

            dices = Dice();
            int winSum = 0;
            int loseSum = 0;

            foreach(UIBetArea betArea in _betedAreas)
            {
                // isCheck true makes a losing area return its stake negated instead of 0.
                int money = betArea.GetReward(dices, true);
                if(money > 0)
                {
                    winSum += money;
                }
                else
                {
                    loseSum += Mathf.Abs(money);
                }
            }
            // A winning area's return includes its stake. With 100 winning at odds 1 and 100 lost
            // elsewhere, winSum is 200, loseSum 100 and the net is 0.
            resultMoney = winSum;
            // This is the net for the round. Staking 50 on an area with odds 5 that wins gives
            // winSum 300 and lastWin 250.
            lastWin = winSum - _totalBet;

            if(giveRich)
            {
                if(winSum <= loseSum)
                {
                    break;
                }
            }
            else
            {
                if(winSum >= loseSum)
                {
                    break;
                }
            }

            if (n > 30)
            {
                break;
            }
        }


        //播放动画
        imgCup.gameObject.SetActive(false);

        for(int i = 0; i< 3; ++i)
        {
            string path = "imgCasino/dice" + dices[i];
            // The face value picks the sprite, for example dice4 for a 4.
            ImgDices[i].sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        }
        
        StartCoroutine(ShowResult(resultMoney, lastWin, dices));
    }


    /// <summary>
    /// 计算当前的 TotalMonet 和 lastWin
    /// 返回值：参数传递上局赚取的 money 数额 和 当前此段下注的返回值
    /// </summary>
    /// <returns></returns>
    private IEnumerator ShowResult(int resultMoney,int lastWin, List<int> dices)
    {
        
        aniCup.gameObject.SetActive(true);
        aniCup.GetComponent<Animator>().SetTrigger("Start");
        PlayRollSound();

        yield return new WaitForSeconds(2);

        //表现动画
        imgCup.gameObject.SetActive(true);
        aniCup.GetComponent<Animator>().SetTrigger("End");
        aniCup.gameObject.SetActive(false);

        // Every registered area gets the dice, not just staked ones, so each area clears its chips
        // and stake after its own delay.
        foreach(KeyValuePair<int, UIBetArea> pair in _betAreas)
        {
            pair.Value.GetResult(dices);
        }

        _lastBet = lastWin;
        // NextRound clears _totalBet before its wait. Once the payout below is credited, OnDestroy
        // no longer refunds this round's stake.
        StartCoroutine(NextRound());

        // Pays winSum, which already includes the winning stakes.
        PlayerData.GetInstance().UpdateMoney(PlayerData.GetInstance()._curMoney + resultMoney);
    }

    public void OnClickBack()
    {
        SceneManager.LoadScene("Scenes/MainScene");
    }

    private void OnDestroy()
    {
        //注销Hud
        GameObject sys = GameObject.Find("GameSystem");
        if (sys)
        {
            // Removes the GameSystem object that received the HUD in Start.
            Destroy(sys);
        }

        //将本回合下的钱退给用户
        PlayerData.GetInstance().UpdateMoney(PlayerData.GetInstance()._curMoney + _totalBet);

    }
    #endregion

    IEnumerator NextRound()
    {
        // Cleared at once so the next round starts empty; the status bar and betting reopen only
        // after 3 seconds.
        _betedAreas.Clear();
        _totalBet = 0;
        yield return new WaitForSeconds(3);

        UpdateTotalBet();
        UpdateLastBet();
        _canBetting = true;
    }

    public void UpdateLang()
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;

        txtChinese.gameObject.SetActive(isChinese);
        txtEnglish.gameObject.SetActive(!isChinese);

        txtBtnRoll.text = isChinese ? "开始" : "Roll";
        

        // Uses the same tall-screen test as AdjustRes: a height / width ratio above 1.9 loads the
        // IPX bottom image.
        bool isIPX = ((float)Screen.height / Screen.width > 1.9f) ? true : false;
        string imgDownPath = (isIPX) ?
            "imgCasino/imgDownIPX" : "imgCasino/imgDown";
        Sprite mImgDown = Resources.Load(imgDownPath, typeof(Sprite)) as Sprite;
        imgDown.sprite = mImgDown;

        // Sizes the image to the sprite's own pixel size.
        imgDown.GetComponent<RectTransform>().sizeDelta = new Vector2(mImgDown.rect.width, mImgDown.rect.height);
    }

    public void PlayRollSound()
    {
        // Mute follows the saved audio switch each time the sound plays.
        ASRoll.mute = !SaveFileIndex.GetInstance()._isAudioOn;

        ASRoll.Play();
    }

    public void PlayerChipSound()
    {
        ASChip.mute = !SaveFileIndex.GetInstance()._isAudioOn;

        ASChip.Play();
    }
}
