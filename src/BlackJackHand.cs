/*
 * Holds one side's blackjack hand: the Card list plus one cloned Image per card, laid out from a
 * hidden prototype. The point label is refreshed after every change. For the banker, cards after
 * the first are drawn face down, and only the first card's points count until ShowHand flips them
 * and sets isStand. ExecuteAI then asks BlackJackManager for cards on a timer and finishes with
 * BankStop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BlackJackHand : MonoBehaviour {

    [SerializeField] Text txtPoint;
    [SerializeField] Image PokerProty;      // 卡片显示
    [SerializeField] Image ImgResult;       // 显示结果

    [SerializeField] public bool IsBanker;        // 是否庄家   

    [SerializeField] Color BustColor;       // 爆掉之后的颜色

    /// <summary>
    /// This is used only for the banker. While it is false, the label shows just the first card's
    /// points and later cards stay face down.
    /// </summary>
    private bool isStand = false;                        // 是否站立了(庄家使用)
    private List<Card> _cards = new List<Card>();        // 卡片数组
    private List<Image> _cardsUI = new List<Image>();    // 卡片UI
    /// <summary>
    /// Horizontal offset, in local units, between neighbouring card images.
    /// </summary>
    private readonly float CARD_SPACE = 44;              // 每张卡片间隔

    private void Start()
    {
        // The prototype only serves as the template that AddCard clones, so it stays hidden.
        PokerProty.gameObject.SetActive(false);     // 隐藏原型卡片
        ImgResult.gameObject.SetActive(false);      // 一旦开始消失
    }

    // ----------------------------------------------
    public int _value { get; private set; } // 最终值
    /// <summary>
    /// Recomputes the total and refreshes the label. With execute set on an unrevealed banker hand,
    /// it returns the full total early and leaves _value and the label on the first card only.
    /// </summary>
    private int UpdateHand(bool execute = false)
    {
        int _val = 0;

        if (this._cards.Count == 0) {
            _val = 0;
        } else if (IsBanker && !isStand) {  // 庄家的特殊处理
            Card card1 = _cards[0];
            int _number = card1._number;        // 获取卡牌点数
            if (_number == 1) {
                _val += 11;
            } else if (_number <= 10) {
                _val += _number;
            } else {
                _val += 10;
            }
            if (execute) {
                return GetNormalValue();
            }
        } else {
            _val = GetNormalValue();
        }

        _value = _val;

        if (_val != 0) {
            string strPoint = string.Empty;
            Color clrPoint;
            // The bust check comes first. A total of exactly MAX_VALUE on two cards shows
            // "BlackJack" in the smaller font.
            if (_val > BlackJackManager.MAX_VALUE) {
                strPoint = "Bust";
                clrPoint = BustColor;
            } else {
                strPoint = this.IsBlackJack() ? "BlackJack" : _value.ToString();
                clrPoint = Color.white;
            }
            txtPoint.text = strPoint;
            txtPoint.color = clrPoint;
            txtPoint.fontSize = IsBlackJack() ? 32 : 36;
            txtPoint.transform.parent.gameObject.SetActive(true);     // 显示value
        } else {
            txtPoint.text = string.Empty;
            txtPoint.transform.parent.gameObject.SetActive(false);      // 隐藏value
        }

        return _val;
    }

    // 获取普通情况下的最终值
    private int GetNormalValue()
    {
        int _val = 0;
        List<Card> aCards = new List<Card>();       // A卡牌
        foreach (Card card in _cards) {
            int _number = card._number;        // 获取卡牌点数
            if (_number == 1) {
                aCards.Add(card);
            } else if (_number <= 10) {
                _val += _number;
            } else {
                _val += 10;
            }
        }

        // Each ace takes 11 only if the total, with every other ace counted as 1, stays within
        // MAX_VALUE. For example, with MAX_VALUE 21, the hand A, A, 9 goes 9, then 20, then 21.
        foreach (Card card in aCards) {
            // Each other ace still adds at least 1.
            if (_val + 11 + aCards.Count - 1 <= BlackJackManager.MAX_VALUE) {
                _val += 11;
            } else {
                _val += 1;
            }
        }

        return _val;
    }

    // -----------------------------------------
    // 新增手牌
    public void AddCard(Card card)
    {
        // The card is added before GetCardImg runs, so the banker's second and later cards get the
        // back sprite.
        this._cards.Add(card);

        // 显示卡片 一次处理流程:新增一个UI卡片
        string cardSprite = GetCardImg(card);
        Image imgCard = Instantiate(PokerProty, PokerProty.transform.parent);       // 生成一张图片
        imgCard.gameObject.SetActive(true);      // 一定先显示出来才行
        imgCard.transform.localPosition = PokerProty.transform.localPosition;    // 先生成到固定位置
        imgCard.sprite = Tools.LoadSprite(cardSprite);
        // The n-th card sits n times CARD_SPACE to the right of the prototype: 0, 44, 88 and so
        // on.
        imgCard.transform.localPosition += new Vector3(CARD_SPACE * _cardsUI.Count, 0);     // 显示位置
        // 新增UI到末尾
        this._cardsUI.Add(imgCard);

        UpdateHand(false);
    }

    // 获取下一张卡牌显示的绝对位置
    public Vector3 GetNextPokerWorldPosition()
    {
        Vector3 vtPos = PokerProty.transform.position ;
        // Uses the same offset as AddCard, scaled by the screen scale because this is a world
        // position; it marks where the next card image will be placed.
        vtPos += new Vector3(CARD_SPACE * Tools.GetScreenScale() * this._cardsUI.Count, 0) ;

        return vtPos;
    }

    // 获取卡片贴图
    private string GetCardImg(Card card, bool hide = true)
    {
        string cardSprite = "BlackJack/Card/";
        if (IsBanker && _cards.Count > 1 && hide) { // 庄家发牌，只要两张以上都是背面
            cardSprite += "Back";
        } else {
            // The face sprite name is the suit name followed by the 1–13 number, for example
            // Heart12.
            cardSprite += card._color.ToString() + card._number.ToString();
        }

        return cardSprite;
    }

    public void ShowHand()
    {
        if (IsBanker) // 庄家特有
        {
            StartCoroutine(ShowHandByTime());
        }
    }

    IEnumerator ShowHandByTime()
    {
        // The loop starts at index 1 because the banker's first card was never hidden. One card is
        // flipped every 0.2 seconds.
        for (int i = 1; i < _cardsUI.Count; i++)
        {
            Card card = _cards[i];
            Image cardUI = _cardsUI[i];
            cardUI.sprite = Tools.LoadSprite(GetCardImg(card, false));

            yield return new WaitForSeconds(0.2f);
        }

        // Only after every card is face up does the label switch to the full total.
        isStand = true;
        UpdateHand(false);
    }

    // 重新设置
    public void ResetHand()
    {
        _cards.Clear();
        foreach (Image img in _cardsUI)
        {
            // Only the clones are destroyed; the prototype is never added to _cardsUI.
            Destroy(img.gameObject);
        }
        _cardsUI.Clear();

        ImgResult.gameObject.SetActive(false);
        isStand = false;

        UpdateHand(); // 更新牌
    }

    // 是否黑杰克
    public bool IsBlackJack()
    {
        // The check requires exactly two cards, so reaching MAX_VALUE with three cards counts as a
        // plain total.
        return this._value == BlackJackManager.MAX_VALUE && this._cards.Count == 2;
    }

    // 显示结果
    public void ShowEnd(EndsType ends)
    {
        bool bWin = ends == EndsType.PlayerWin;
        // Any result other than PlayerWin or Draw shows the lose image.
        string imgPath = bWin ? "BlackJack/imgWin": "BlackJack/imgLose";      // 图片地址
        if (ends == EndsType.Draw) {
            imgPath = "BlackJack/imgPush";
        }
        Sprite imgNew = Tools.LoadSprite(imgPath);
        ImgResult.sprite = imgNew;
        // Sizes the image to the sprite's native rect. SetAsLastSibling below then draws it above
        // the card images.
        ImgResult.GetComponent<RectTransform>().sizeDelta = imgNew.rect.size;    // 设置为一样大

        ImgResult.transform.SetAsLastSibling();
        ImgResult.gameObject.SetActive(true);
    }

    // ------------------------------------ 庄家 ------------------------
    public void ExecuteAI(int playerPoint)
    {
        StartCoroutine(ExecuteStepByStep(playerPoint));
    }

    IEnumerator ExecuteStepByStep(int playerPoint)
    {
        BlackJackManager manager = GameObject.Find("BlackJackManager").GetComponent<BlackJackManager>();
        // 给我一张牌，看我是否不爆掉
        while (true)
        {
            yield return new WaitForSeconds(1);

            // Decides on the full total, even while the label still shows only the first card.
            int value = UpdateHand(true);
            if (IsBlackJack()) // 庄家有黑杰克
            {
                break;
            } else if (value <= 11) // 不大于11
            {
                manager.BankHit();
            } else if (value <= 16)
            {
                manager.BankHit();
            } else if (value <= 17)
            {
                // At exactly 17 the banker hits when the roll is 51 to 99, which is 49 chances in
                // 100, and stands otherwise.
                bool bIsHit = Random.Range(0, 100) > 50;
                if (bIsHit) {
                    manager.BankHit();
                } else {
                    break;
                }
            } else
            {
                break;
            }
        }

        // 结束游戏
        manager.BankStop();
    }
}
