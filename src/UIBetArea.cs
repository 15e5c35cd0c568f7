/*
 * One clickable area of the dice table in the UI. After Start it registers with CasinoManager,
 * which hands it its config cell if its Identity is known. From then on, BetMoney adds stakes and
 * drops a chip at a random spot inside the area. On a roll, GetReward reports winnings for
 * settlement. GetResult plays the win animation and flies chips to GoCoinPos; three seconds later
 * it clears the chips and the stake. Its win rules are written the same way as Casino's BetArea.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 以界面的方式监控盘面是否可以下注
/// </summary>
public class UIBetArea : MonoBehaviour
{
    //Inspector
    public int Identity;

    public CasinoManager manager;

    public GameObject GoCoinPos;
    public GameObject chipProty;
    /// <summary>
    /// Chip objects placed this round; ReStart destroys and clears them.
    /// </summary>
    private List<GameObject> chips;

    private CasinoBetCell _data;
    private List<int> _atariNum;
    private int _atariDice;


    private Image image;
    private float originAlpha;

    //代表当前下注区域的下注筹码价值
    private int betMoney;

    private Animator animator;
    /// <summary>
    /// Set only when the win animation starts, so ReStart sends End only to an animator that
    /// received Start.
    /// </summary>
    private bool _isAnimated;

    // Start is called before the first frame update
    void Start()
    {
        image = GetComponent<Image>();
        originAlpha = image.color.a;
        chips = new List<GameObject>();

        animator = GetComponent<Animator>();

        StartCoroutine(RegisterToManager());
    }

    IEnumerator RegisterToManager()
    {
        // The short delay lets CasinoManager.Start build its config dictionary before the lookup.
        yield return new WaitForSeconds(.2f);
        manager.RegisterBetArea(this);
    }

    /// <summary>
    /// 设置下注区域的配置
    /// </summary>
    /// <param name="data"></param>
    public void InitData(CasinoBetCell data)
    {
        _data = data;
        InitAtari();
    }

    /// <summary>
    /// 获得中奖结果，开始摇奖
    /// </summary>
    public void GetResult(List<int> dices)
    {
        if(IsAtari(dices))
        {
            Atari();
        }

        // Runs whether or not the area won, so every area is reset.
        StartCoroutine(ReStart());
    }

    private void Atari()
    {
        _isAnimated = true;
        animator.SetTrigger("Start");

        foreach(GameObject chip in chips)
        {
            StartCoroutine(MoveAtariChips(chip));
        }
    }

    private IEnumerator MoveAtariChips(GameObject chip)
    {
        Vector3 desPos = GoCoinPos.transform.position;
        // Repeats MoveTo every frame until the chip sits on the target or ReStart destroys it. Each
        // tween waits 1 s, then moves for 1 s.
        while (chip && chip.transform.position != GoCoinPos.transform.position)
        {
            Hashtable hashtable = new Hashtable();
            hashtable.Add("time", 1f);
            hashtable.Add("delay", 1f);
            hashtable.Add("easeType", iTween.EaseType.easeOutQuint);
            hashtable.Add("x", desPos.x);
            hashtable.Add("y", desPos.y);
            hashtable.Add("z", desPos.z);
            iTween.MoveTo(chip, hashtable);

            yield return 0;
        }
    }

    /// <summary>
    /// 刷新下注数据
    /// </summary>
    /// <returns></returns>
    private IEnumerator ReStart()
    {
        yield return new WaitForSeconds(3);
        if (_isAnimated)
        {
            animator.SetTrigger("End");
        }
        _isAnimated = false;

        betMoney = 0;

        foreach (GameObject chip in chips)
        {
            Destroy(chip);
        }
        chips.Clear();
    }

    private void InitAtari()
    {
        _atariDice = _data.atariDice;
        _atariNum = new List<int>();

        // Zero entries are dropped, so a '0' field adds no winning sum.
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
    /// 1 to 9 needs any die of that face. 10 and up needs a triple of face _atariDice % 10, or any
    /// triple when that is 0. A value of 0 needs the sum in _atariNum; for example, 5, 4 and 2 give
    /// 11.
    /// </summary>
    public bool IsAtari(List<int> dices)
    {
        if (_atariDice != 0)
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


    /// <summary>
    /// 处理在赌桌上的下注方式
    /// </summary>
    /// <param name="money"></param>
    public void BetMoney(int money, int index)
    {
        // Stakes add up: three 100 chips make betMoney 300 and show three chips.
        betMoney += money;
        ShowChips(index);
    }

    private void ShowChips(int index)
    {
        GameObject chipIns = Instantiate(chipProty, transform);
        string path = "imgCasino/bet" + index;
        chipIns.GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;

        Rect rect = GetComponent<RectTransform>().rect;
        // A 200-wide area with a 60-wide chip gives rectRadius 170, so the chip's x lands within
        // ±85 of its start.
        float chipWidth = chipIns.GetComponent<RectTransform>().rect.width / 2;
        float rectRadius = rect.width - chipWidth;
        float rectHeight = rect.height - chipWidth;
        //随机位置
        chipIns.transform.localPosition = chipIns.transform.localPosition + new Vector3(
            UnityEngine.Random.Range(-rectRadius / 2f, rectRadius / 2f),
            UnityEngine.Random.Range(-rectHeight / 2f, rectHeight / 2f),
            0);

        chips.Add(chipIns);
    }

    /// <summary>
    /// 计算在当前区域是否为中奖区域，返回值为区域下注筹码返回数
    /// 赢 为正数
    /// 输 为负数
    /// 中立 为0
    /// </summary>
    /// <param name="dices">区域的骰子</param>
    /// <param name="isCheck">是否不计算中立</param>
    /// <returns></returns>
    public int GetReward(List<int> dices, bool isCheck = false)
    {
        if (IsAtari(dices))
        {
            // Returns the stake plus odds times the stake: 10 at odds 8 returns 90.
            return _data.odds * betMoney + betMoney;
        }
        else if (isCheck)
        {
            // A losing area returns its stake negated only when isCheck is set; otherwise it
            // returns 0.
            return -betMoney;
        }

        return 0;
    }

}
