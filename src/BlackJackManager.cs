/*
 * Runs one blackjack table scene. The player stakes chips through the BetChipManager singleton,
 * presses deal, then hits, stands or surrenders, while coroutines animate each card flying from a
 * template image to its hand. A round runs StartTurn, StartTurnOverTime, the player's actions,
 * then Stand, which passes control to the bank hand's ExecuteAI. BankHit and BankStop are the
 * public entry points that draw a bank card and start Judgement, which leads to ShowEnd,
 * CalclateMoney and finally ResetTurn. The _can* flags gate the buttons; CheckButtonStatus polls
 * them every 0.1 s, and each action clears them before its first wait so a second click cannot
 * overlap it. During the tutorial, dealt cards come from a fixed list instead of the shuffled
 * pool.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BlackJackManager : MonoBehaviour
{
    [SerializeField] private Image PokerProty;
    [SerializeField] private BlackJackHand Bank;
    [SerializeField] private BlackJackHand Player;

    [SerializeField] private Text txtPlayerBet;
    [SerializeField] private Image imgPlayerBetProty;
    [SerializeField] private GameObject hudProty;
    [SerializeField] private Transform Canvas;
    [SerializeField] private RectTransform DamnLine;
    [SerializeField] private GameObject HelpProty;
    [HideInInspector]
    public static readonly int MAX_VALUE = 21;
    [HideInInspector]
    public static readonly float TIME_PER_CARD = 0.5f;

    /// <summary>
    /// Rebuilt with ids 0 to 51 at the start of every round and drawn without replacement, so no
    /// card repeats within a round.
    /// </summary>
    List<Card> _pokerCards = new List<Card>();
    /// <summary>
    /// Consumed from the front by GetCenteinCard, so the list order fixes who receives which
    /// tutorial card.
    /// </summary>
    List<Card> _tutorialCards = new List<Card>();
    bool _isPlaying = false;
    // The result on screen and not yet settled, if any.
    EndsType? _shownEnds = null;
    /// <summary>
    /// Paired with _shownEnds so that OnDestroy settles a surrendered round the same way ShowEnd
    /// would.
    /// </summary>
    bool _shownSurrend = false;

    bool _canSurrend = false;
    bool _canHit = false;
    bool _canStand = false;

    /// <summary>
    /// Matches the default hitTime of HitPoker, so the card value is added just as its flying clone
    /// arrives.
    /// </summary>
    readonly float TIME_HIT_POKER = 0.7f;
    readonly float TIME_START_POKER = 0.7f;


    private void Start()
    {
        InitHUD();
        InitHistory();

        ResetTurn();
        InitTutorialList();
        UpdateLang();
        AdsManager.Instance.HideBannerAds();

        // Starts at 0 s, so the buttons reflect the flags from the first frame onward.
        InvokeRepeating("CheckButtonStatus", 0f, 0.1f);
    }
    private void OnDestroy()
    {
        // Leaving while a result is shown settles that result; leaving earlier in the round settles
        // the stake as a surrender. Otherwise it is settled as a draw.
        if (_shownEnds != null)
        {
            CalclateMoney(_shownEnds.Value, _shownSurrend);
        }
        else if (_isPlaying)
        {
            BetChipManager.Instance.PlayerSurrend(Bank.IsBlackJack());
        }
        else
        {
            BetChipManager.Instance.DrawGame();            
        }

        //reset gamesystem with hud panel
        if (PlayerData.GetInstance().isKeepGameSystem)
        {
            PlayerData.GetInstance().isKeepGameSystem = false;
        }
        else
        {
            GameObject obj = GameObject.Find("GameSystem");
            if (obj)
            {
                Destroy(obj);
            }
        }
    }

    private void InitHUD()
    {
        // The HUD and DamnLine are handed to GameSystem only if an object with that exact name
        // exists; otherwise the HUD stays unconnected.
        GameObject hudObj = Instantiate(hudProty, Canvas);
        hudObj.GetComponent<hudPanel>().EnableDate();

        GameObject gameSystemObj = GameObject.Find("GameSystem");
        if (gameSystemObj)
        {
            gameSystemObj.GetComponent<GameSystem>().SetHudPanel(hudObj.GetComponent<hudPanel>(), DamnLine);
        }
    }
    private void UpdateLang()
    {
        // Button captions follow the saved language flag and are set once, at Start.
        bool isChinese = GameSaveTool.GetInstance()._isChinese;

        BtnDeal.GetComponentInChildren<Text>().text         = isChinese ? "发牌" : "DEAL";
        BtnHit.GetComponentInChildren<Text>().text          = isChinese ? "拿牌" : "HIT";
        BtnStand.GetComponentInChildren<Text>().text        = isChinese ? "停牌" : "STAND";
        BtnSurrend.GetComponentInChildren<Text>().text      = isChinese ? "投降" : "SURRENDER"; 
    }


    #region Tutorial
    void InitTutorialList()
    {
        _tutorialCards = BlackJackTutorial.Instance.GetTutorialCards();
    }
    #endregion
    #region PokerLogic

    /// <summary>
    /// Returns the table to the betting state. Because _isPlaying becomes false and _shownEnds
    /// becomes null, leaving the scene after this takes the DrawGame branch of OnDestroy. The chip
    /// set is also rebuilt for the new balance.
    /// </summary>
    void ResetTurn()
    {
        Bank.ResetHand();
        Player.ResetHand();
        _pokerCards.Clear();

        _isPlaying = false;
        _shownEnds = null;
        _canHit = false;
        _canSurrend = false;
        _canStand = false;

        notBetTimeCount = 0f;
        notDealTimeCount = 0f;

        UpdateChips();
        BetChipManager.Instance.ResetTurn();
        UpdateRecord();
    }
    void StartTurn()
    {
        _isPlaying = true;
        HideDealTips();

        StartCoroutine(StartTurnOverTime());
    }
    Card GetRandomCard()
    {
        // Random.Range with int bounds excludes the maximum. With 50 cards left, the index falls
        // in 0 to 49.
        int randomID = Random.Range(0, _pokerCards.Count);
        Card card = _pokerCards[randomID];
        _pokerCards.RemoveAt(randomID);
        return card;
    }
    Card GetCenteinCard()
    {
        // Always takes the first remaining tutorial card. With the list from GetTutorialCards, ids
        // 0 and 37 go to the player, 46 and 1 to the bank, and 22 to the bank's first hit.
        Card card = _tutorialCards[0];
        _tutorialCards.RemoveAt(0);
        return card;
    }
    List<int> cardNumberListTmp;
    Card GetBlackJackCard()
    {
        int cardNumber = cardNumberListTmp[0];
        cardNumberListTmp.RemoveAt(0);
        return new Card(cardNumber);
    }

    /// <summary>
    /// Waits for the end of the frame, fills the pool, then deals alternately in blocks: two cards
    /// to the player, then two to the bank. Each card's animation is started first and the card is
    /// added to the hand only after the wait, so a hand value changes only when its card lands.
    /// </summary>
    IEnumerator StartTurnOverTime()
    {
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < 52; i++)
        {
            Card card = new Card(i);
            _pokerCards.Add(card);
        }
        cardNumberListTmp = new List<int>();
        cardNumberListTmp.Add(0);
        cardNumberListTmp.Add(23);
        for (int i = 0; i < 2; i++)
        {
            HitPoker(false, TIME_START_POKER);
            yield return new WaitForSeconds(TIME_START_POKER);

            if (Singleton<BlackJackTutorial>.Instance.isTutorialling)
            {
                Player.AddCard(GetCenteinCard());
            }
            else
            {
                Player.AddCard(GetRandomCard());
            }
        }
        for (int i = 0; i < 2; i++)
        {
            HitPoker(true, TIME_START_POKER);
            yield return new WaitForSeconds(TIME_START_POKER);

            if (Singleton<BlackJackTutorial>.Instance.isTutorialling)
            {
                Bank.AddCard(GetCenteinCard());
            }
            else
            {
                Bank.AddCard(GetRandomCard());
            }

        }
        // A natural blackjack skips the player's turn and goes straight to the bank's play.
        if (Player.IsBlackJack())
        {
            StartCoroutine(Stand());
        }
        else
        {
            _canHit = true;
            _canSurrend = true;
            _canStand = true;
        }

    }
    /// <summary>
    /// Flags are cleared before the 0.5 s pause. The bSurrend flag makes CalclateMoney call
    /// PlayerSurrend instead of the normal BankWin payout.
    /// </summary>
    IEnumerator Surrend()
    {
        _canSurrend = false;
        _canHit = false;
        _canStand = false;

        yield return new WaitForSeconds(0.5f);
        StartCoroutine(ShowEnd(EndsType.BankWin, true));
    }
    // click hint
    IEnumerator Hint()
    {
        _canSurrend = false;
        _canHit = false;
        _canStand = false;

        HitPoker(false);
        yield return new WaitForSeconds(TIME_HIT_POKER);

        Player.AddCard(GetRandomCard());

        if (Player._value > MAX_VALUE)
        {
            StartCoroutine(ShowEnd(EndsType.BankWin));
        }
        else
        {
            _canHit = true;
            _canStand = true;
        }
    }
    /// <summary>
    /// Waits one frame, then passes the player's total to the bank hand's own logic.
    /// </summary>
    IEnumerator Stand()
    {
        _canSurrend = false;
        _canStand = false;
        _canHit = false;

        yield return new WaitForEndOfFrame();
        Bank.ExecuteAI(Player._value);
    }
    /// <summary>
    /// Reveals the bank hand, waits 1 s, then compares. A bank of 22 loses to any player total that
    /// reaches here. A bank of 18 against 20 loses, and a bank of 20 against 18 wins. On equal
    /// totals, a blackjack beats a plain 21; any other tie is a draw.
    /// </summary>
    IEnumerator Judgement()
    {
        Bank.ShowHand();
        yield return new WaitForSeconds(1f);

        if (Bank._value > MAX_VALUE || Bank._value < Player._value)
        {
            StartCoroutine(ShowEnd(EndsType.PlayerWin));
        }
        else if (Bank._value > Player._value)
        {
            StartCoroutine(ShowEnd(EndsType.BankWin));
        }
        else if (Bank._value == Player._value)
        {
            if (Bank.IsBlackJack() && !Player.IsBlackJack())
            {
                StartCoroutine(ShowEnd(EndsType.BankWin));
            }
            else if (!Bank.IsBlackJack() && Player.IsBlackJack())
            {
                StartCoroutine(ShowEnd(EndsType.PlayerWin));
            }
            else
            {
                StartCoroutine(ShowEnd(EndsType.Draw));
            }
        }
    }
    /// <summary>
    /// Records the result before the 3 s display so that leaving during it still settles the same
    /// outcome in OnDestroy. Destroying the manager stops this coroutine, so the result is not
    /// settled twice.
    /// </summary>
    IEnumerator ShowEnd(EndsType ends, bool bSurrend = false)
    {
        _shownEnds = ends;
        _shownSurrend = bSurrend;
        _canHit = false;
        _canSurrend = false;
        _canStand = false;

        Bank.ShowHand();
        Player.ShowEnd(ends);

        BlackAudio.Instance.PlayEndAudio();

        // ShowEnd drives the tutorial to its final step when a round finishes.
        if (Singleton<BlackJackTutorial>.Instance.isTutorialling)
        {
            Singleton<BlackJackTutorial>.Instance.NextStep();
        }

        yield return new WaitForSeconds(3f);
        CalclateMoney(ends, bSurrend);
        ResetTurn();
    }
    /// <summary>
    /// Clones the hidden PokerProty template under the same parent and at the same position, then
    /// animates it to the next free slot of the chosen hand. The clone is only a visual; the card
    /// value is added separately by the caller.
    /// </summary>
    GameObject HitPoker(bool isBank, float hitTime = 0.7f)
    {
        BlackAudio.Instance.PlayFapaiAudio();

        Vector3 desPos;
        if (isBank)
        {
            desPos = Bank.GetNextPokerWorldPosition();
        }
        else
        {
            desPos = Player.GetNextPokerWorldPosition();
        }

        Image proty = Instantiate(PokerProty, PokerProty.transform.parent);
        proty.transform.position = PokerProty.transform.position;
        proty.GetComponent<CardAni>().StartAni(desPos, hitTime);

        return proty.gameObject;
    }
    /// <summary>
    /// Public entry for the bank's own logic to draw one more card, with the same animate-then-add
    /// timing used for the player.
    /// </summary>
    public void BankHit()
    {
        StartCoroutine(ShowBankHit());
    }
    IEnumerator ShowBankHit()
    {
        HitPoker(true);
        yield return new WaitForSeconds(TIME_HIT_POKER);

        if (Singleton<BlackJackTutorial>.Instance.isTutorialling)
        {
            Bank.AddCard(GetCenteinCard());
        }
        else
        {
            Bank.AddCard(GetRandomCard());
        }
    }
    /// <summary>
    /// Public entry that ends the bank's play and starts the result comparison.
    /// </summary>
    public void BankStop()
    {
        StartCoroutine(Judgement());
    }


    public void OnClickClose()
    {
        SceneManager.LoadScene("Scenes/MainScene");
    }
    public void OnClickHelp()
    {
        Tools.GetAudioSystem().PlayMenuAudio();

        Instantiate(HelpProty, Canvas);
    }
    public void OnClickDeal()
    {
        // The click sound plays even when the deal is refused. Dealing needs an idle table and a
        // stake above zero.
        Tools.GetAudioSystem().PlayMenuAudio();

        if (_isPlaying)
            return;

        if (BetChipManager.Instance.currentBetMoney <= 0)
            return;

        StartTurn();
    }
    public void OnClickSurrend()
    {
        Tools.GetAudioSystem().PlayMenuAudio();

        if (!_canSurrend)
            return;

        StartCoroutine(Surrend());
    }
    public void OnClickHint()
    {
        Tools.GetAudioSystem().PlayMenuAudio();

        if (!_canHit)
            return;

        StartCoroutine(Hint());
    }
    public void OnClickStand()
    {
        Tools.GetAudioSystem().PlayMenuAudio();

        if (!_canStand)
            return;

        StartCoroutine(Stand());
    }

    #endregion

    #region BetLogic
    /// <summary>
    /// Indexed in step with chipList, which holds four values after UpdateChips, so at most four
    /// images can be assigned here.
    /// </summary>
    [SerializeField] private Image[] imgChips;
    List<int> chipList = new List<int>();
    /// <summary>
    /// Five denominations, of which UpdateChips offers four depending on the balance.
    /// </summary>
    readonly List<int> chipAmount = new List<int>() { 10, 50, 100, 1000, 10000 };
    List<Image> ImgChipList = new List<Image>();
    [SerializeField] private Text txtMoney;

    /// <summary>
    /// If the balance is above 100000 (ten times the largest chip), the 10 chip is dropped. For
    /// example, 150000 shows 50, 100, 1000 and 10000, while 5000 shows 10, 50, 100 and 1000.
    /// </summary>
    void UpdateChips()
    {
        txtPlayerBet.text = "0";
        chipList.Clear();

        foreach (int chip in chipAmount)
        {
            chipList.Add(chip);
        }
        int playerChipNumber = BetChipManager.Instance.GetPlayerMoney();
        if (playerChipNumber > chipAmount[4] * 10)
        {
            chipList.RemoveAt(0);
        }
        else
        {
            chipList.RemoveAt(4);
        }
        for (int i = 0; i < imgChips.Length; i++)
        {
            Image img = imgChips[i];
            img.sprite = Tools.LoadSprite("BlackJack/bet" + chipList[i]);
        }

        CleanAllBetUI();
        UpdateBetClick();
    }
    /// <summary>
    /// betID is the chip image index, so it maps through chipList to the denomination currently
    /// shown. BetChipManager decides whether the stake is accepted.
    /// </summary>
    public void OnClickBet(int betID)
    {
        if (_isPlaying)
            return;

        int betChip = chipList[betID];

        if (BetChipManager.Instance.TryBetMoney(betChip))
        {
            txtPlayerBet.text = BetChipManager.Instance.currentBetMoney.ToString();
            AddBetUI(betChip);
            UpdateBetClick();

            BlackAudio.Instance.PlayCoinAudio();

            HideBetTips();
        }
    }
    /// <summary>
    /// A chip is clickable only when it is strictly below the maximum bet and no round is running.
    /// With a maximum of 100, the 10 and 50 chips are enabled but 100 is not.
    /// </summary>
    void UpdateBetClick()
    {
        int betMax = BetChipManager.Instance.GetMaxBetMoney();
        for (int i = 0; i < imgChips.Length; i++)
        {
            imgChips[i].GetComponent<btnGray>().CustomInteract = (chipList[i] < betMax) && !_isPlaying;
        }
    }
    void AddBetUI(int betChip)
    {
        // Each placed chip is stacked 10 units above the previous one, scaled by screen scale; the
        // third chip sits 20 units up.
        float offsetY = ImgChipList.Count * 10;
        Image img = Instantiate(imgPlayerBetProty, imgPlayerBetProty.transform.parent);
        img.sprite = Tools.LoadSprite("BlackJack/bet" + betChip);
        img.transform.position = imgPlayerBetProty.transform.position;
        img.transform.position += new Vector3(0, offsetY * Tools.GetScreenScale());
        img.gameObject.SetActive(true);

        ImgChipList.Add(img);
    }
    void CleanAllBetUI()
    {
        foreach (Image img in ImgChipList)
        {
            Destroy(img.gameObject);
        }
        ImgChipList.Clear();
    }
    void CalclateMoney(EndsType ends, bool bSurrend)
    {
        // A surrender overrides the result type. The blackjack flags tell BetChipManager whether
        // the winning hand was a natural.
        if (bSurrend)
        {
            BetChipManager.Instance.PlayerSurrend(Bank.IsBlackJack());
        }
        else
        {
            switch (ends)
            {
                case EndsType.BankWin:
                    BetChipManager.Instance.BankWin(Bank.IsBlackJack());
                    break;
                case EndsType.Draw:
                    BetChipManager.Instance.DrawGame();
                    break;
                case EndsType.PlayerWin:
                    BetChipManager.Instance.PlayerWin(Player.IsBlackJack());
                    break;
            }
        }
    }
    #endregion

    #region Record
    [SerializeField] private Text txtHistoryTitle;
    [SerializeField] private Text txtHistoryProty;
    List<Text> txtHistoryList = new List<Text>();
    List<int> historyList = new List<int>();
    /// <summary>
    /// Five text rows, one per remembered result.
    /// </summary>
    readonly int MAX_HISTORY_LIST = 5;
    readonly float HISTORY_SPACE = 42f;

    /// <summary>
    /// Clones the template five times, each 42 units below the last, then hides the template
    /// itself.
    /// </summary>
    void InitHistory()
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtHistoryTitle.text = isChinese ? "输赢记录" : "History";

        txtHistoryList.Clear();
        historyList.Clear();

        for (int i = 0; i < MAX_HISTORY_LIST; i++)
        {
            Text txt = Instantiate(txtHistoryProty, txtHistoryProty.transform.parent);
            txt.text = string.Empty;
            txt.transform.position = txt.transform.position;
            txt.transform.localPosition += new Vector3(0, -i * HISTORY_SPACE);
            txtHistoryList.Add(txt);
        }
        txtHistoryProty.gameObject.SetActive(false);
    }
    /// <summary>
    /// Keeps only the newest five amounts, dropping the oldest. The rows are redrawn only on the
    /// next ResetTurn.
    /// </summary>
    public void AddReacord(int money)
    {
        historyList.Add(money);
        while (historyList.Count > MAX_HISTORY_LIST)
        {
            historyList.RemoveAt(0);
        }
    }
    /// <summary>
    /// Writes the newest amount into the top row. Positive amounts are shown green with a plus
    /// sign; zero and negative amounts are shown plain. The list never exceeds five entries, so the
    /// row index stays in range.
    /// </summary>
    void UpdateRecord()
    {
        int index = 0;
        foreach(Text txt in txtHistoryList)
        {
            txt.text = string.Empty;
        }

        for (int i = historyList.Count - 1; i >= 0; i-- )
        {
            int money = historyList[i];
            string t = string.Empty;
            if (money > 0)
            {
                t = string.Format("<color=#4dda96>+{0}</color>", money);
            }
            else
            {
                t = money.ToString();

            }
            txtHistoryList[index].text = t;
            index++;
        }

    }
#endregion

#region Button Include
    [SerializeField] btnGray BtnDeal;
    [SerializeField] btnGray BtnHit;
    [SerializeField] btnGray BtnStand;
    [SerializeField] btnGray BtnSurrend;

    void CheckButtonStatus()
    {
        // Deal is enabled by the same rule OnClickDeal checks: a positive stake and an idle table.
        BtnDeal.CustomInteract = (BetChipManager.Instance.currentBetMoney > 0) && !_isPlaying;
        BtnHit.CustomInteract = _canHit;
        BtnStand.CustomInteract = _canStand;
        BtnSurrend.CustomInteract = _canSurrend;

        UpdateBetClick();
    }
#endregion

#region Tips
    [SerializeField] private GameObject TipsProty;

    private float notBetTimeCount = 0f;
    private float notDealTimeCount = 0f;
    private GameObject CurrentTips = null;

    // Update is called once per frame
    void Update()
    {
        // No idle hints appear while the tutorial is running.
        if (Singleton<BlackJackTutorial>.Instance.isTutorialling)
            return;

        // With no stake, a chip hint is offered after more than 2 s. With a stake but no deal, a
        // deal hint is offered instead. Each timer restarts after firing, and ResetTurn zeroes
        // both timers.
        if (BetChipManager.Instance.currentBetMoney == 0)
        {
            notBetTimeCount += Time.deltaTime;
            if (notBetTimeCount > 2)
            {
                notBetTimeCount = 0;
                ShowBetTips();
            }
        }
        else if (!_isPlaying)
        {
            notDealTimeCount += Time.deltaTime;
            if (notDealTimeCount > 2)
            {
                notDealTimeCount = 0;
                ShowDealTips();
            }
        }
    }

    void ShowBetTips()
    {
        // The hint is anchored on the first chip, so it is only shown when that chip's button can
        // be pressed.
        if (imgChips[0].GetComponent<Button>().interactable)
        {
            ShowPlayerTips(false);
        }
    }
    void HideBetTips()
    {
        if (CurrentTips)
        {
            Destroy(CurrentTips);
            CurrentTips = null;
        }
    }
    void ShowPlayerTips(bool isBig)
    {
        // Only one hint exists at a time; a new one is created only after the current one is
        // destroyed.
        if (!CurrentTips)
        {
            Transform desParent = isBig ? BtnDeal.transform : imgChips[0].transform;
            // isBig anchors the hint to the deal button; otherwise it goes on the first chip.
            CurrentTips = Instantiate(TipsProty, desParent);
            CurrentTips.transform.localPosition = Vector3.zero;
            CurrentTips.GetComponent<AniTipsProty>().SetBig(isBig);
        }
    }
    void ShowDealTips()
    {
        ShowPlayerTips(true);
    }
    void HideDealTips()
    {
        // Clears whichever hint is showing, chip or deal, since both share CurrentTips.
        if (CurrentTips)
        {
            Destroy(CurrentTips);
            CurrentTips = null;
        }
    }
    #endregion

}
