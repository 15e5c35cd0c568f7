/*
 * Rewarded-video button for either the stock trading bonus or lesson boosting, chosen in the
 * inspector. Start maps the type to a fixed parameter, 100001 or 100002, for ShowVideoAds, so the
 * int event reaches every listening button of the same type. Each frame, CheckStats makes the
 * button interactable only when days remain and a video is ready. After a watched video, stock
 * mode adds to the stock bonus and redraws its text, and boost mode boosts the lesson and
 * refreshes the career panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpecialVideoButton : MonoBehaviour {
    enum VideoType {
        Stock,
        Boost,
    }

    [SerializeField]
    VideoType mVideoType;
    [SerializeField]
    Button btnVideo;
    [SerializeField]
    Text txtContent;

    int videoParam;

    /// <summary>
    /// Set from outside; a boost button counts remaining time only when this equals the player's
    /// current lesson.
    /// </summary>
    public int lessonID { get; set; }

    // Use this for initialization
    void Start () {
        btnVideo.onClick.AddListener(OnClickVideo);

        switch (mVideoType) {
            case VideoType.Stock:
                videoParam = 100001;
                break;
            case VideoType.Boost:
                videoParam = 100002;
                break;
        }

        AdsManager.Instance.eventVideoAdsWatchedWithParam.AddListener(OnWatchVideo);

        InitContent();
    }

    void OnDestroy() {
        AdsManager.Instance.eventVideoAdsWatchedWithParam.RemoveListener(OnWatchVideo);
    }

    // Update is called once per frame
    void Update () {
        CheckStats();
    }

    void CheckStats() {
        int nRemainDays = 0;
        switch (mVideoType) {
            case VideoType.Stock:
                nRemainDays = PlayerData.GetInstance().mStockRemainTime;
                break;
            case VideoType.Boost:
                if (lessonID == PlayerData.GetInstance()._curLessonID) {
                    nRemainDays = PlayerData.GetInstance().mRemainBoostTime;
                    // The boost button of the current lesson hides itself once no boost time is
                    // left, and its Update stops while it is inactive.
                    if (nRemainDays <= 0) {
                        gameObject.SetActive(false);
                    }
                }else {
                    // A boost button for any other lesson stays non-interactable.
                    nRemainDays = 0;
                }
                break;
        }

        btnVideo.GetComponent<btnGray>().CustomInteract = (nRemainDays > 0 && AdsManager.Instance.isVideoAdsReady);
    }

    void InitContent() {
        // Stock text depends on the current bonus, so it is built by UpdateStockContent, which
        // also runs again after each reward.
        if (mVideoType == VideoType.Stock) {
            UpdateStockContent();
        }
        else {
            string strContent = string.Empty;
            int nFontSize = 36;
            bool bIsChinese = GameSaveTool.GetInstance()._isChinese;

            switch (mVideoType) {
                case VideoType.Stock:
                    strContent = bIsChinese ? "看视频提升交易技能\n+0%上涨几率" : "Watch ads to +0%\nincrease probability";
                    nFontSize = bIsChinese ? 32 : 30;
                    break;
                case VideoType.Boost:
                    strContent = bIsChinese ? "观看视频\n加速2个月" : "Free acceleration\nfor 2 months";
                    nFontSize = bIsChinese ? 36 : 28;
                    break;
            }

            txtContent.text = strContent;
            txtContent.fontSize = nFontSize;
        }
    }

    void UpdateStockContent() {
        bool bIsChinese = GameSaveTool.GetInstance()._isChinese;
        string strContent = string.Empty;
        int nFontSize = 36;

        strContent = bIsChinese ? "看视频提升交易技能\n{0}上涨几率" : "Watch ads to {0}\nincrease probability";
        nFontSize = bIsChinese ? 32 : 30;

        // Example: a bonus of 20 becomes 2, shown as "+2%" in red.
        float fPlus = PlayerData.GetInstance().mCurrentStockPlus * 0.1f;
        string strPlus = string.Format("<color=#CB2525>+{0}%</color>", fPlus);
        txtContent.text = string.Format(strContent, strPlus);
        txtContent.fontSize = nFontSize;
    }

    void OnClickVideo() {
        AdsManager.Instance.ShowVideoAds(videoParam);
    }

    void OnWatchVideo(int param) {
        // Ignores finished videos that other buttons requested.
        if (param == videoParam) {
            switch (mVideoType) {
                case VideoType.Stock:
                    PlayerData.GetInstance().AddStockPlus();
                    UpdateStockContent();
                    break;
                case VideoType.Boost:
                    PlayerData.GetInstance().BoostLesson();
                    careerSelectPanel.Instance.Refresh();
                    break;
            }
        }
    }
}
