/*
 * Popup for a career event. It pauses the game while open, unless something had already paused it,
 * and resumes only a pause it caused. The get button stays enabled only while a video ad is ready.
 * A watched ad reports back through AdsManager with a parameter. Only this panel's parameter
 * claims the reward from CareerEventManager and closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelCareerEvent : MonoBehaviour
{
    [SerializeField]
    Button btnClose;
    [SerializeField]
    Button btnGet;

    [SerializeField]
    Text txtTitle;
    [SerializeField]
    Text txtContent;
    [SerializeField]
    Image imgIcon;
    [SerializeField]
    Sprite[] SpriteIcons;

    private bool isTipsPause = false;
    /// <summary>
    /// Tags this panel's ad request, so OnWatchedVideo ignores other ad completions.
    /// </summary>
    private int VideoParam = 200001;

    // Start is called before the first frame update
    void Start()
    {
        SafePause();

        btnClose.onClick.AddListener(OnClickClose);
        btnGet.onClick.AddListener(OnClickGet);
        // Removed in OnDestroy; otherwise the listener would outlive the panel.
        AdsManager.Instance.eventVideoAdsWatchedWithParam.AddListener(OnWatchedVideo);
    }

    private void OnDestroy()
    {
        SafeResume();
        AdsManager.Instance.eventVideoAdsWatchedWithParam.RemoveListener(OnWatchedVideo);
    }

    void Update()
    {
        btnGet.GetComponent<btnGray>().CustomInteract = AdsManager.Instance.isVideoAdsReady;
    }

    public void InitWithInfo(CareerEventData.EventData eventData)
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtTitle.text = isChinese ? "突发事件" : "Tips";
        txtContent.text = isChinese ? eventData.descCN : eventData.descEN;
        btnGet.GetComponentInChildren<Text>().text = isChinese ? "观看视频免费领取" : "Watch ads to get it";
        //设置icon，调整icon宽高
        Sprite icon = SpriteIcons[eventData.iconID];
        imgIcon.sprite = icon;
        imgIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(icon.rect.size.x,icon.rect.size.y);
    }

    void OnClickClose()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        Destroy(gameObject);
    }

    void OnClickGet()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        AdsManager.Instance.ShowVideoAds(VideoParam);
    }

    void OnWatchedVideo(int param)
    {
        if (param == VideoParam)
        {
            CareerEventManager.Instance.GetReward();
            // Destroying the panel runs OnDestroy, which resumes the game if this panel paused it.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// 返回游戏前若已经为暂停则不做操作，否则强制暂停
    /// </summary>
    private void SafePause()
    {
        if (PlayerData.GetInstance()._isGamePause)
        {
            isTipsPause = false;
        }
        else
        {
            isTipsPause = true;
            PlayerData.GetInstance().PauseGame();
        }
    }

    /// <summary>
    /// 返回游戏前若是本面板暂停的游戏，则恢复游戏
    /// </summary>
    private void SafeResume()
    {
        if (isTipsPause)
        {
            isTipsPause = false;
            PlayerData.GetInstance().ResumeGame();
        }
    }
}
