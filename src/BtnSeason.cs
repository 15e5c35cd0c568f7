/*
 * Offers a rewarded video ad that restores one player stat, picked by the owning notice, to 70.
 * Awake ties the button click to an ad request tagged with a per-instance random number, and the
 * shared ad-watched event comes back with that tag; only a matching tag applies the reward and
 * closes the notice panel. Update greys the button out while no ad is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnSeason : MonoBehaviour {
    /// <summary>
    /// Label text is set from the language flag in UpdateLang, so inspector text is overwritten on
    /// Awake.
    /// </summary>
    [SerializeField]private Text txtVideo;

    Button button;
    btnGray gray;

    int Params;

    NoticeExeType mType;

	void Awake () {
        button = GetComponent<Button>();
        gray = GetComponent<btnGray>();
        // Tag in 60000–69999 lets several live instances share one ad event, each acting only on
        // its own ad.
        Params = Random.Range(60000, 70000);
        UpdateLang();

        button.onClick.AddListener(OnClickSeason);
        AdsManager.Instance.eventVideoAdsWatchedWithParam.AddListener(WatchedVideoAds);
    }

    void Update() {
        gray.CustomInteract = AdsManager.Instance.isVideoAdsReady;
    }

    void OnDestroy() {
        // Unsubscribing stops a destroyed button from handling later ads.
        AdsManager.Instance.eventVideoAdsWatchedWithParam.RemoveListener(WatchedVideoAds);
    }

    /// <summary>
    /// Must be called before an ad finishes, or mType keeps its default value.
    /// </summary>
    public void InitWithExeType(NoticeExeType type) {
        mType = type;
    }

    void UpdateLang() {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtVideo.text = isChinese ? "Free 恢复到70" : "Free Resume to 70";
    }

    void OnClickSeason() { 
        AdsManager.Instance.ShowVideoAds(Params);
    }

    void WatchedVideoAds(int param) {
        // For an ad type outside the three cases, no stat changes, but the notice panel still
        // closes.
        if (param == Params) { 
            switch (mType)
            {
                case NoticeExeType.RecoverHappiness:
                    PlayerData.GetInstance().UpdateHappiness(70, true);
                    break;
                case NoticeExeType.RecoverHealth:
                    PlayerData.GetInstance().UpdateHealth(70, true);
                    break;
                case NoticeExeType.RecoverRelate:
                    PlayerData.GetInstance().UpdateRelate(70, true);
                    break;
            }
            Singleton<noticePanel>.Instance.CloseNoticePanel(true);
        }
    }
}
