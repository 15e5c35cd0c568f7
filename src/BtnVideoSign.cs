/*
 * Rewarded-video button on the sign-in panel: once its own video has been watched, it asks
 * PanelSignIn for the video reward. Its request carries a random tag, so only its own finished
 * video, out of all listeners on AdsManager's int event, grants the reward. Each frame the button
 * is interactable only while a video is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class BtnVideoSign : MonoBehaviour {
    [SerializeField]btnGray btn;
    [SerializeField]Text txtVideo;

    bool isVideoReady;
    int videoParam;

    // Use this for initialization
    void Start () {
        // Range(20000, 30000) gives a value from 20000 to 29999, which is never 0, so AdsManager
        // raises the int event rather than the bool one.
        videoParam = UnityEngine.Random.Range(20000, 30000);
        AdsManager.Instance.eventVideoAdsWatchedWithParam.AddListener(OnWatchedVideo);

        UpdateLang();

		gameObject.GetComponent<Button>().onClick.AddListener(OnClickShowVideo);
    }

    void UpdateLang() {
        bool bIsChinese = GameSaveTool.GetInstance()._isChinese;
        txtVideo.text = bIsChinese ? "观看视频领\n取奖励1.5倍" : "Watch Ad Get \nMoney 1.5x";
        txtVideo.fontSize = bIsChinese ? 42 : 36;
    }

	// Update is called once per frame
	void Update () {
        isVideoReady = AdsManager.Instance.isVideoAdsReady;
        btn.CustomInteract = isVideoReady;
	}

    private void OnDestroy() {
        AdsManager.Instance.eventVideoAdsWatchedWithParam.RemoveListener(OnWatchedVideo);
    }

    void OnClickShowVideo() {
        AdsManager.Instance.ShowVideoAds(videoParam);
    }

    void OnWatchedVideo(int param) {
        if (param == videoParam) {
            PanelSignIn.Instance.GetRewardWithVideo();
        }
    }
}
