/*
 * Update adds real time each frame and asks PlayerData for one more day whenever DayInterval
 * seconds have built up, unless PlayerData is paused or the clock was stopped. PublishEvent maps
 * numeric event ids to refresh calls on the serialized panels, and ids 14 and 15 turn the clock
 * flag off and on, so events also steer Update. Notices, reward pop-ups, the shop and sign-in are
 * new prefab copies placed under the object named Canvas, and notices queue behind one another
 * through a coroutine.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Main scene controller: runs the day clock, routes PlayerData's events to the panels and opens
/// the notice, item, shop and sign-in panels. Carried to the stock and blackjack scenes, where its
/// main scene panels are destroyed.
/// </summary>
public class GameSystem : MonoBehaviour
{
    [SerializeField] noticePanel NoticeProty;
    [SerializeField] ShowGetItem GetItemProty;
    [SerializeField] shopPanel ShopProty;
    [SerializeField] PanelSignIn SignInProty;

    [SerializeField] PanelShowItem ItemPanel;
    [SerializeField] hudPanel Hud;
    [SerializeField] personPanel Person;
    [SerializeField] selectPanel Select;
    [SerializeField] eventPanel EventLog;

    // Real seconds per game day.
    [SerializeField] float DayInterval = 1f;

    /// <summary>
    /// Seconds gathered toward the next day; subtracting DayInterval keeps the remainder, so with
    /// DayInterval 1 and frames of 0.4 s it runs 0.4, 0.8, 1.2, a day passes, and 0.2 carries over.
    /// </summary>
    float _dayTime;
    /// <summary>
    /// Turned off by event 14 and on by event 15; this is separate from PlayerData's pause, and
    /// either one stops the clock.
    /// </summary>
    bool _isClockRunning = true;

    void Start()
    {
        StartCoroutine(CheckSignIn());
    }

    /// <summary>
    /// Waits one frame so Tutorial.Start has set _isTutorialing first.
    /// </summary>
    IEnumerator CheckSignIn()
    {
        yield return 0;
        PlayerData.GetInstance().ShallShowSignIn();
    }

    void Update()
    {
        // While stopped no time builds up, so resuming never brings a burst of days to catch up.
        if (!_isClockRunning || PlayerData.GetInstance()._isGamePause)
        {
            return;
        }
        _dayTime += Time.deltaTime;
        // At most one day per frame: a 3 s frame with DayInterval 1 adds one day and leaves 2 s,
        // which add one day on each of the next two frames.
        if (_dayTime >= DayInterval)
        {
            _dayTime -= DayInterval;
            PlayerData.GetInstance().AddADay();
        }
    }

    public void PublishEvent(EventMessage m)
    {
        // Ids not listed here do nothing.
        switch (m.eventID)
        {
            case 1:
                // Unity's bool test on an Object is false once it is destroyed, so panels that
                // have gone are skipped and not called.
                if (Hud) Hud.UpdateDate();
                if (Person) Person.UpdateDate();
                break;
            case 2:
                if (Select) Select.UpdateHome();
                if (Person) Person.UpdateHouse();
                break;
            case 3:
                if (Select) Select.UpdateWork();
                if (Person) Person.UpdatePlayer();
                break;
            case 4:
                if (Hud) Hud.UpdateMoney();
                break;
            case 6:
                if (Person) Person.updateAge();
                break;
            case 7:
                if (Select) Select.UpdateDiet();
                break;
            case 8:
                if (Hud) Hud.UpdateRelate();
                break;
            case 9:
                if (Select) Select.UpdateVehicle();
                break;
            case 10:
                if (Select) Select.UpdateLesson();
                break;
            case 11:
                if (Hud) Hud.UpdateHealth();
                break;
            case 12:
                if (Hud) Hud.UpdateHappiness();
                break;
            case 13:
                if (careerSelectPanel.Instance) careerSelectPanel.Instance.Refresh();
                break;
            case 14:
                _isClockRunning = false;
                break;
            case 15:
                _isClockRunning = true;
                break;
            case 16:
                if (EventLog) EventLog.updateEvent(m.eventStr);
                break;
            case 17:
                if (Select) Select.UpdateRelate();
                if (Person) Person.UpdateRelate();
                break;
            case 18:
                if (Person) Person.updateName();
                break;
            case 20:
                // Needs an active object named Canvas in the scene; it becomes the parent of the
                // new copy.
                Instantiate(ShopProty, GameObject.Find("Canvas").transform);
                break;
            case 23:
                GameObject activePanel = GameObject.Find("Canvas/STRING_ACTIVE_SELECT_PANEL");
                if (activePanel) activePanel.GetComponent<activeSelectPanel>().Refresh();
                break;
            case 25:
                Instantiate(SignInProty, GameObject.Find("Canvas").transform);
                break;
        }
    }

    /// <summary>
    /// Pauses the game until the notice is finished. A notice closed this frame is destroyed only
    /// at its end, and a second noticePanel would destroy itself in Awake, so the next one waits.
    /// </summary>
    public void ShowNoticePanel(NoticeParamer p)
    {
        PlayerData.GetInstance().PauseGame();
        StartCoroutine(ShowNotice(p));
    }

    IEnumerator ShowNotice(NoticeParamer p)
    {
        // Checked once per frame, so several queued notices open one after another in the order
        // their coroutines resume.
        while (noticePanel.Instance)
        {
            yield return 0;
        }
        noticePanel notice = Instantiate(NoticeProty, GameObject.Find("Canvas").transform);
        notice.Init(p);
    }

    public void ShowItemPanel(CareerType t, int id)
    {
        // Without an ItemPanel in the scene the call does nothing.
        if (ItemPanel) ItemPanel.ShowItem(t, id);
    }

    public void ShowGetItem(string path, string text)
    {
        ShowGetItem item = Instantiate(GetItemProty, GameObject.Find("Canvas").transform);
        item.InitWithInfo(path, text);
    }

    public void SetHudPanel(hudPanel h)
    {
        // Swaps the panel that later date, money, health, mood and love events refresh.
        Hud = h;
    }

    public void SetHudPanel(hudPanel h, RectTransform line)
    {
        Hud = h;
    }
}
