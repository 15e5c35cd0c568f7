using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VideoButton : MonoBehaviour {
    public btnGray btnVideo;
    public Text txtBtn;
    public Text txtBackTips;

    public GameObject PromotionProty;
    public Image imgSell;
    public Text txtSell;
    public Text txtMark;

    public bool isSupport = false;

    public bool isAnimate = false;
    AdsType _adsType;

    void Start() {
        _isVideoPaused = false;
        txtBackTips.gameObject.SetActive(false);
        _adsType = AdsType.None;
        string adUnitId = "YOUR_ADMOB_APP_ID";
        RequestRewardBasedVideo();
        InitUnityAdsListener();
        ReadConfig();
        UpdateLang();
        StartCoroutine(ShowTips());
    }


    private void HandlerOnClosed(object sender, EventArgs args) {
        if (_isVideoPaused) {
            PlayerData.GetInstance().ResumeGame();
        }
        GetReward();
    }
    void OnDestroy() {
        RemoveUnityAdsListener();
    }

    void UpdateLang() {
        txtBtn.text = GameSaveTool.GetInstance()._isChinese ? "观看视频\n获得金钱" : "Watch Ad\nGet Money";
    }


    string GetConfigPath() {
        return Application.persistentDataPath + "/JSON_SAVE_ADMOB_DATA.json";
    }

    void ReadConfig() {
        string _filePath = GetConfigPath();
        if (System.IO.File.Exists(_filePath)) {
            string dataAsJson = Tools.ReadFile(_filePath, true);
            AdmobData info =  JsonUtility.FromJson<AdmobData>(dataAsJson);
            _admobData = info;
            if (_admobData.LastWatchDate != Tools.timeStructToInt(Tools.timeStampToTime())) {
                _admobData.WatchedTimes = 0;
            }
        }
        else {
            _admobData = new AdmobData() {
                LastWatchDate = 0,
                WatchedTimes = 0
            };
        }
        UpdateConfig();
    }

    void UpdateConfig() {
        string _filePath = GetConfigPath();
        string json = JsonUtility.ToJson(_admobData, true);
        System.IO.File.WriteAllText(_filePath, json);
    }

    int GetRewardMoney(int times) {
        int money = 0;
        if (times == 1) {
            money = 1000;
        } else if (times == 2) {
            money = 800;
        } else if (times == 3) {
            money = 500;
        } else if (times == 4) {
            money = 200;
        }else {
            money = 100;
        }
        int workID = PlayerData.GetInstance()._curWorkID;
        if (workID != 0) {
            int workType = GameSaveTool.GetInstance().GetWorkInfo(workID).type;
            float rate = 1;
            switch (workType) {
                case 1: {
                    rate = 1f;
                    break;
                }
                case 2: {
                    rate = 1.5f;
                    break;
                }
                case 3: {
                    rate = 2f;
                    break;
                }
                case 4: {
                    rate = 2.5f;
                    break;
                }
                case 5: {
                    rate = 3f;
                    break;
                }
            }
            money = (int)(money * rate);
        }
        return money;
    }

    void GetReward() {

        if (isSupport) {
            return;
        }



        ReadConfig();
        _admobData.LastWatchDate = Tools.timeStructToInt(Tools.timeStampToTime()); 
        int money = 0;

        _admobData.WatchedTimes += 1;
        money = GetRewardMoney(_admobData.WatchedTimes);

        PlayerData.GetInstance().AddMoney(money, false);
        UpdateConfig();
    }

    void Update() {
        if (_isFlaped) {
            btnVideo.Enable();
            return;
        }
        bool isReady = AdsManager.Instance.isVideoAdsReady;
        if (isReady) {
            btnVideo.Enable();
            return;
        }
        btnVideo.Disable();
    }

    IEnumerator ShowTips() {
        yield return new WaitForSeconds(10);
        if (isAnimate) {
            this.GetComponent<Animator>().SetTrigger("Flap");
            _isFlaped = true;
        }
    }

    IEnumerator ShowFront(float waitTime) {
        yield return new WaitForSeconds(waitTime);
        if (isAnimate) {
            this.GetComponent<Animator>().SetTrigger("Back");
            _isFlaped = false;
            imgSell.gameObject.SetActive(false);
        }
    }

    public void RequestRewardBasedVideo() {

        StartCoroutine(RequestVideo());
    }

    IEnumerator RequestVideo() {
        yield return new WaitForSeconds(2);
#if UNITY_EDITOR
        string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
#elif UNITY_IPHONE
        string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
#elif UNITY_ANDROID
        string adUnitId = "YOUR_ADMOB_AD_UNIT_ID";
#else
        string adUnitId = "unexpected_platform";
#endif
    }


    public void HandleRewardBasedVideoLoaded(object sender, EventArgs args) {
        this._isAdLoaded = true;
    }

    public void HandleRewardBasedVideoOpened(object sender, EventArgs args) {

    }

    public void HandleRewardBasedVideoStarted(object sender, EventArgs args) {

    }

    public void HandleRewardBasedVideoClosed(object sender, EventArgs args) {
        if (_isVideoPaused) {
            PlayerData.GetInstance().ResumeGame();
        }
        RequestRewardBasedVideo();
    }

    public void HandleRewardBasedVideoLeftApplication(object sender, EventArgs args) {

    }
    bool _isAdLoaded;
    AdmobData _admobData;
    bool _isVideoPaused;

    int _promotionID;
    bool _isFlaped;
    float _countDown;
    public void OnClickShowVideo() {
        Tools.GetAudioSystem().PlayMenuAudio();
        if (_isFlaped) {
            return;
        }
        if (PlayerData.GetInstance()._isGamePause) {
            _isVideoPaused = false;
        }else {
            _isVideoPaused = true;
            PlayerData.GetInstance().PauseGame();
        }
        AdsManager.Instance.ShowVideoAds(0);
    }

    void ShowPromotionPanel(int id) {
        ShopGoodsCell shopGoodsCell = GameSaveTool.GetInstance().GetShopGoodsInfo(id);
        GameObject canvas = GameObject.Find("Canvas");
        GameObject promotionPanel = Instantiate(PromotionProty, canvas.transform);
        PanelPromotion panelPromotion = promotionPanel.GetComponent<PanelPromotion>();
        panelPromotion.InitWithInfo(shopGoodsCell);

    }


    public void ShowBackTips() {
        txtBtn.gameObject.SetActive(false);
        txtBackTips.gameObject.SetActive(true);
        PlayerData data = PlayerData.GetInstance();
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        string ret = string.Empty;
        float waitTime = 2f;
        if (data._happinessPoint < 70) {
                ret = isChinese ? "娱乐可以放松心情" : "Entertainment can relax your mood";
        } else if (data._healthPoint < 70) {
                ret = isChinese ? "运动有益健康" : "Exercise is good for health";
        } else if (data._relatePoint < 70 && data._curRelateID != 0) {
                ret = isChinese ? "去陪她约会吧" : "Go out with her";
        }else {
            _promotionID = GameSaveTool.GetInstance().GetPromotionSells(0);
           
            ReadConfig();
            string str = isChinese ? "观看视频获得\n{0}金币" : "Watch Ads Get\n{0} Money";
            int money = GetRewardMoney(_admobData.WatchedTimes + 1);
            string color = string.Format("<color=#a82517>{0}</color>", money);
            ret = string.Format(str, color);
        }
        txtBackTips.text = ret;
        StartCoroutine(ShowFront(waitTime));
    }
    public void HideBackTips() {
        txtBtn.gameObject.SetActive(true);
        txtBackTips.gameObject.SetActive(false);
        StartCoroutine(ShowTips());
    }


    public void HandleUnityAdsFinished(object sender, EventArgs args) {
        if (_isVideoPaused) {
            PlayerData.GetInstance().ResumeGame();
        }
        GetReward();
    }

    public void HandleUnityAdsSkippedOrFailed(object sender, EventArgs args) {
        if (_isVideoPaused) {
            PlayerData.GetInstance().ResumeGame();
        }
    }

    void InitUnityAdsListener() {
        UnityAdsManager unityAdsManager = Tools.GetUnityAdsManager();
        if (unityAdsManager) {
            unityAdsManager.onFinished += HandleUnityAdsFinished;
            unityAdsManager.onSkipped += HandleUnityAdsSkippedOrFailed;
            unityAdsManager.onFailed += HandleUnityAdsSkippedOrFailed;
        }
    }
    void RemoveUnityAdsListener() {
        UnityAdsManager unityAdsManager = Tools.GetUnityAdsManager();
        if (unityAdsManager) {
            unityAdsManager.onFinished -= HandleUnityAdsFinished;
            unityAdsManager.onSkipped -= HandleUnityAdsSkippedOrFailed;
            unityAdsManager.onFailed -= HandleUnityAdsSkippedOrFailed;
        }
    }
}
