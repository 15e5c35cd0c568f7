/*
 * Rewarded-video button that flips to a back face showing a hint, a sale or the next reward, and
 * grants coins that shrink with each video watched in a day. Ten seconds after it starts, it fires
 * the "Flap" trigger. ShowBackTips fills the back face and schedules the "Back" trigger after 2 or
 * 4 seconds, and HideBackTips restores the front and restarts the 10-second timer. While flipped,
 * a click opens the chosen promotion if there is one; otherwise a click plays a video. The daily
 * watch count and last watch date are kept in a JSON file under persistentDataPath.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NewVideoButton : MonoBehaviour {
    [SerializeField]
    btnGray btnVideo;
    [SerializeField]
    Text txtBtn;
    [SerializeField]
    Text txtBackTips;

    [SerializeField]
    GameObject PromotionProty;
    [SerializeField]
    GameObject ChrismasProty;

    [SerializeField]
    Image imgSell; 
    [SerializeField]
    Text txtSell;
    [SerializeField]
    Text txtMark;

    //是否启用非特卖促销
    [SerializeField]
    bool isSupport;

    [SerializeField]
    bool isAnimate;

    [SerializeField]
    GameObject GoChrisMas;
    [SerializeField]
    Text txtChrismasSell;
    [SerializeField]
    Text txtChrismasMark;

    [SerializeField]
    Sprite SpriteNormal;
    [SerializeField]
    Sprite SpriteAfter;
    [SerializeField]
    Sprite SpriteChrismas;

    AdmobData admobData;
    int promotionID;
    /// <summary>
    /// True while the back face shows; it is set in ShowTips and cleared in ShowFront.
    /// </summary>
    bool isFlapped;
    float CountDown;
	// Use this for initialization
	void Start () {
        txtBackTips.gameObject.SetActive(false);
        UpdateLang();
        StartCoroutine(ShowTips());

        InitListener();
    }

    private void OnDestroy() {
        RemoveListener();
    }

    // Update is called once per frame
    void Update () {
        // While flipped, the button stays enabled even with no video ready, because a click then
        // opens a promotion instead of an ad.
        if (isFlapped) {
            btnVideo.Enable();
        }else {
            if (AdsManager.Instance.isVideoAdsReady) {
                btnVideo.Enable();
            }
            else {
                btnVideo.Disable();
            }
        }
    }

    void UpdateLang() {
        txtBtn.text = GameSaveTool.GetInstance()._isChinese ? "观看视频\n获得金钱" : "Watch Ad\nGet Money";
    }

    void InitListener() {
        // This is the parameterless event, so any video shown with parameter 0 reaches this
        // handler, whoever requested it.
        AdsManager.Instance.eventVideoAdsWatched.AddListener(HandlerVideoAdsWatched);
    }

    void RemoveListener() {
        AdsManager.Instance.eventVideoAdsWatched.RemoveListener(HandlerVideoAdsWatched);
    }

    void HandlerVideoAdsWatched(bool bFinish) {
        if (bFinish) {
            GetReward();
        }
    }

    IEnumerator ShowTips() {
        yield return new WaitForSeconds(10.0f);
        // When isAnimate is false, isFlapped never becomes true and the button never leaves its
        // front face.
        if (isAnimate) {
            this.GetComponent<Animator>().SetTrigger("Flap");
            isFlapped = true;
        }
    }

    IEnumerator ShowFront(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        if (isAnimate) {
            this.GetComponent<Animator>().SetTrigger("Back");
            isFlapped = false;
            imgSell.gameObject.SetActive(false);
            GoChrisMas.SetActive(false);
        }
    }

    public void OnClickShowVideo() {
        Tools.GetAudioSystem().PlayMenuAudio();
        if (isFlapped) {
            // promotionID is nonzero only after ShowBackTips picked a sale; otherwise a click on
            // the flipped button does nothing.
            if (promotionID != 0) {
                ShowPromotionPanel(promotionID);
            }
            return;
        }
        //播放广告
        AdsManager.Instance.ShowVideoAds();
    }

    void ShowPromotionPanel(int id) {
        GameObject goCanvas = GameObject.Find("Canvas");
        // Assumes an object named "Canvas" exists to parent the panel under.
        ShopGoodsCell cell = GameSaveTool.GetInstance().GetShopGoodsInfo(id);

        GameObject goPanel = Instantiate(PromotionProty, goCanvas.transform);
        goPanel.GetComponent<PanelPromotion>().InitWithInfo(cell);
    }

    public void ShowBackTips() {
        this.GetComponent<Image>().sprite = SpriteAfter;
        txtBtn.gameObject.SetActive(false);
        txtBackTips.gameObject.SetActive(true);

        PlayerData data = PlayerData.GetInstance();
        bool bChinese = GameSaveTool.GetInstance()._isChinese;
        string strContent = string.Empty;
        float nWaitTime = 2.0f;
        // Cleared first so a sale picked on an earlier flip cannot be opened again.
        promotionID = 0;
        
        // The first unmet need wins, in order: happiness, health, relationship (only with a
        // partner set), then a sale, then the reward preview. Example: happiness 80 and health 60
        // show the exercise hint.
        if (data._happinessPoint < 70) {
            strContent = bChinese ? "娱乐可以放松心情" : "Entertainment can relax your mood";
        }
        else if(data._healthPoint < 70) {
            strContent = bChinese ? "运动有益健康" : "Exercise is good for health";
        }
        else if(data._relatePoint < 70 && data._curRelateID != 0) {
            strContent = bChinese ? "去陪她约会吧" : "Go out with her";
        }
        else {
            promotionID = GameSaveTool.GetInstance().GetPromotionSells();
            if (promotionID != 0) {
                txtSell.text = bChinese ? "今日优\n惠促销" : "Today\nSpecial";
                txtMark.text = bChinese ? "折扣" : "SALE";
                // A sale stays on the back face for 4 seconds instead of 2.
                nWaitTime = 4.0f;
                imgSell.gameObject.SetActive(true);
            }
            else {
                ReadConfig();
                string strMoneyContent = bChinese ? "观看视频获得\n{0}金币" : "Watch Ads Get\n{0} Money";
                // Previews the next video's reward: with WatchedTimes at 2, GetRewardMoney(3)
                // gives 500.
                int money = GetRewardMoney(admobData.WatchedTimes + 1);
                string strMoney = string.Format("<color=#a82517>{0}</color>", money);
                strContent = string.Format(strMoneyContent, strMoney);
            }
        }
        txtBackTips.text = strContent;
        StartCoroutine(ShowFront(nWaitTime));
    }

    public void HideBackTips() {
        this.GetComponent<Image>().sprite = SpriteNormal;
        txtBtn.gameObject.SetActive(true);
        txtBackTips.gameObject.SetActive(false);
        StartCoroutine(ShowTips());
    }

    string GetConfigPath() {
        return Application.persistentDataPath + "/JSON_SAVE_ADMOB_DATA.json";
    }

    void ReadConfig() {
        string strPath = GetConfigPath();
        if (System.IO.File.Exists(strPath)) {
            string json = Tools.ReadFile(strPath, true);

            AdmobData info = JsonUtility.FromJson<AdmobData>(json);
            admobData = info;

            // A stored date other than today resets the count, but LastWatchDate is only restamped
            // when a reward is granted.
            if (admobData.LastWatchDate != Tools.timeStructToInt(Tools.timeStampToTime())) {
                admobData.WatchedTimes = 0;
            }
        }else {
            admobData = new AdmobData();
            admobData.LastWatchDate = 0;
            admobData.WatchedTimes = 0;
        }
        // Always writes back, which creates the file on first use.
        UpdateConfig();
    }

    void UpdateConfig() {
        string strPath = GetConfigPath();
        string json = JsonUtility.ToJson(admobData, true);
        System.IO.File.WriteAllText(strPath, json);
    }

    /// <summary>
    /// Reward by watch number: 1st 1000, 2nd 800, 3rd 500, 4th 200, 5th and later 100; 0 or less
    /// also gives 100.
    /// </summary>
    int GetRewardMoney(int times) {
        int nMoney = 0;
        if (times == 1) {
            nMoney = 1000;
        }else if (times == 2) {
            nMoney = 800;
        }else if (times == 3) {
            nMoney = 500;
        }else if (times == 4) {
            nMoney = 200;
        }else {
            nMoney = 100;
        }
        return nMoney;
    }

    void GetReward() {
        // When isSupport is set, watching a video grants no coins here.
        if (isSupport) {
            return;
        }
        // Re-reading first applies the new-day reset; the date stamp and increment then price this
        // video. The first video of a day sets WatchedTimes to 1 and pays 1000.
        ReadConfig();
        admobData.LastWatchDate = Tools.timeStructToInt(Tools.timeStampToTime());
        int nReward = 0;
        admobData.WatchedTimes++;
        nReward = GetRewardMoney(admobData.WatchedTimes);

        PlayerData.GetInstance().AddMoney(nReward, true);

        UpdateConfig();
    }
}
