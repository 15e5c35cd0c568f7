using UnityEngine;
using UnityEngine.UI;
using System;
  
/// <summary>
/// Renders one row of the ability upgrade panel for a single BuffType. The row shows the current
/// loss reduction and the next stage's value, plus two buttons that buy a stage with 2000 money or
/// a rewarded video. Once InitWithInfo has run, Update refreshes everything each frame from
/// PlayerData. A random videoParam tags this row's video request, so the shared watched-video event
/// upgrades only the row that asked.
/// </summary>
public class BuffProty : MonoBehaviour {

    [SerializeField] Image ImgIcon;
    [SerializeField] Text txtTitle;
    [SerializeField] Text txtCurrent;
    [SerializeField] Text txtAfter;
    [SerializeField] btnGray btnCoin;
    [SerializeField] btnGray btnVideo;
    [SerializeField] Text txtCoin;
    [SerializeField] Text txtVideo;
    BuffType mType;
    bool isReady = false;
    bool isVideoReady = false;
    int videoParam;
    public void InitWithInfo(BuffType type)
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        // Range is 10000 to 19999, since the maximum of Random.Range is exclusive for ints.
        videoParam = UnityEngine.Random.Range(10000, 20000);

        mType = type;
        Sprite icon = Tools.LoadSprite(GetImgIconPath());
        ImgIcon.sprite = icon;
        ImgIcon.GetComponent<RectTransform>().sizeDelta = icon.rect.size;
        txtTitle.text = GetTitle();
        txtTitle.fontSize = isChinese ? 48 : 36;

        // Gates Update, so nothing is read before mType and the visuals are set.
        isReady = true;

        AdsManager.Instance.eventVideoAdsWatchedWithParam.AddListener(OnWatchedVideo);
    }
    void OnDestroy()
    {
        AdsManager.Instance.eventVideoAdsWatchedWithParam.RemoveListener(OnWatchedVideo);
    }

    void Update()
    {
        if (isReady)
        {
            UpdateStats();
        }
    }
    void UpdateStats()
    {
        PlayerData data = PlayerData.GetInstance();
        int stage = 0;
        isVideoReady = AdsManager.Instance.isVideoAdsReady;
        switch (mType)
        {
            case BuffType.HealthBuff:
                stage = data.mHealthBuffStage;
                break;
            case BuffType.HappnessBuff:
                stage = data.mHappnessBuffStage;
                break;
            case BuffType.RelateBuff:
                stage = data.mRelateBuffStage;
                break;
        }

        // Each stage is worth 0.5%. Stage 12 shows 6% now and 6.5% after the next upgrade.
        float buffPerStage = 0.5f;
        bool bMax = false;
        bool isChinese = GameSaveTool.GetInstance()._isChinese;

        txtCurrent.text = string.Format(GetDescPattern(false), buffPerStage * stage);
        // The cap is 40 stages, or 20%. At the cap the next-value box is hidden and both buttons
        // are disabled.
        if (stage < 40)
        {
            txtAfter.text = string.Format(GetDescPattern(true), buffPerStage * (stage + 1));
            txtAfter.gameObject.SetActive(true);
            txtAfter.transform.parent.gameObject.SetActive(true);
        }
        else
        {
            bMax = true;
            txtAfter.gameObject.SetActive(false);
            txtAfter.transform.parent.gameObject.SetActive(false);
        }

        // Buying with coin needs a stage below the cap, coin attempts left above 0, and at least
        // 2000 money.
        if (bMax || data.mBuffCoinWatchTime <= 0 || data._curMoney < 2000)
        {
            btnCoin.Disable();
        }
        else
        {
            btnCoin.Enable();
        }

        if (bMax || data.mBuffVideoWatchTime <= 0 || !isVideoReady)
        {
            btnVideo.Disable();
        }
        else
        {
            btnVideo.Enable();
        }

        string patternCoin = "2000  <color=#393947>(</color>{0}<color=#393947>/{1}</color>)";
        string patternVideo = "Free  <color=#393947>(</color>{0}<color=#393947>/{1}</color>)";

        // Remaining attempts are shown over fixed totals of 10 for coin and 3 for video.
        txtCoin.text = string.Format(patternCoin, data.mBuffCoinWatchTime, 10);
        txtVideo.text = string.Format(patternVideo, data.mBuffVideoWatchTime, 3);
    }
    public void OnClickCoin()
    {
        PlayerData data = PlayerData.GetInstance();
        // The actual upgrade and any deduction happen inside PlayerData for this row's type.
        if (data._curMoney >= 2000 && data.mBuffCoinWatchTime >= 0)
        {
            data.BuffedWithCoin(mType);
        }
    }
    public void OnClickVideo()
    {
        PlayerData data = PlayerData.GetInstance();
        if (data.mBuffVideoWatchTime >= 0)
        {
            AdsManager.Instance.ShowVideoAds(videoParam);
        }
    }
    void OnWatchedVideo(int param)
    {
        // Events carrying another row's tag are ignored.
        if (param == videoParam)
        {
            PlayerData.GetInstance().BufferWithVideo(mType);
        }
    }
    string GetImgIconPath()
    {
        // Any unmatched type leaves the bare "Buff/" folder path.
        string path = "Buff/";
        switch (mType)
        {
            case BuffType.HealthBuff:
                path += "imgHealth";
                break;
            case BuffType.HappnessBuff:
                path += "imgHappness";
                break;
            case BuffType.RelateBuff:
                path += "imgRelate";
                break;
        }
        return path;
    }
    string GetTitle()
    {
        string title = string.Empty;
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        switch (mType)
        {
            case BuffType.HealthBuff:
                title = isChinese ? "健康损耗减少" : "Health loss reduction";
                break;
            case BuffType.HappnessBuff:
                title = isChinese ? "心情损耗减少" : "Happiness loss reduction";
                break;
            case BuffType.RelateBuff:
                title = isChinese ? "甜蜜损耗减少" : "Sweet value loss reduction";
                break;
        }
        return title;
    }
    string GetDescPattern(bool bAfter)
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        string before = isChinese ? "减少{0}%" : "loss reduction {0}%";
        // The after-value is only coloured; the before-value carries the descriptive text.
        string after = "<color=#187539>{0}%</color>";
        return bAfter ? after : before;
    }
    
}
