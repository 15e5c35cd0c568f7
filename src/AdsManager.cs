/*
 * Connects game code to an Android activity that shows banner, interstitial and rewarded video
 * ads, and turns the activity's callbacks into Unity events. On Awake it names its object so the
 * name-based Instance lookup can find it, keeps it across scenes, asks the activity to set up
 * video ads, and then polls once a second until VideoAdsReady marks a video as available.
 * ShowVideoAds stores a caller parameter and clears the ready flag. When VideoAdsComplete arrives,
 * the bool event fires if the stored parameter is 0, otherwise the int event fires with it, and
 * the parameter is reset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// 视频加载事件
/// </summary>
/// 
[System.Serializable]
public class EventVideoAdsLoad : UnityEvent<bool>
{

}

/// <summary>
/// 观看视频事件
/// </summary>
/// 
[System.Serializable]
public class EventVideoAdsWatched : UnityEvent<bool>
{

}

/// <summary>
/// Carries the int that was passed to ShowVideoAds, so each listener can check whether the finished
/// video was the one it asked for.
/// </summary>
[System.Serializable]
public class EventVideoAdsWatchedWithParam: UnityEvent<int>
{

}

public class AdsManager : MonoBehaviour
{
    void OnDestroy()
    {
    }

    public enum AdsType
    {
        AdmobAds,
        Applovin,
        UnityAds,
    }

    private static AdsManager instance;
    /// <summary>
    /// Instance is never assigned directly; it is found by the object name set in Awake, and it
    /// stays null if no such object with an AdsManager exists.
    /// </summary>
    public static AdsManager Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = GameObject.Find("ADS_MANAGER");
                if (go)
                {
                    instance = go.GetComponent<AdsManager>();
                }
            }
            return instance;
        }

    }

    public EventVideoAdsWatched     eventVideoAdsWatched;           //视频观看完成事件
    public EventVideoAdsWatchedWithParam eventVideoAdsWatchedWithParam; //视频观看事件，带参数

    //Video Param
    int _videoParam = 0;
    //Video Callback If Need
    bool _isVideoAwardAble = false;

    //When Show Video , Pause Game
    bool isVideoPaused = false;

    void Awake()
    {
        // Without this name, the Instance getter's GameObject.Find could not locate the manager.
        this.name = "ADS_MANAGER";
        DontDestroyOnLoad(this.gameObject);
        InitSDK();
    }

    private void InitSDK()
    {
        InitVideoAds();
        // Starts at once and repeats every second; CheckVideoAdsReady queries the activity only
        // while no video is marked ready.
        InvokeRepeating("CheckVideoAdsReady", 0, 1.0f);
    }

    #region VideoAds public func
    //Show Banner
    public void ShowBannerAds()
    {
        ShowBannerAdsAndroid();
    }

   //Hide Banner
    public void HideBannerAds()
    {
        HideBannerAdsAndroid();
    }

    //Show Interstitial
    public void ShowIntersialAds()
    {
        ShowInterAdsAndroid();
    }

    //Show Video
    public void ShowVideoAds(int videoParam = 0)
    {
        _videoParam = videoParam;
        // Clearing the flag makes the repeating check ask the activity for the next video again.
        isVideoAdsReady = false;
        ShowVideoAdsAndroid();
    }
#endregion

    //Check isVideoAdsReady
    public bool isVideoAdsReady { get; private set; }
    //当外围接口检测视频有内容可以播放时，更新视频状态
    public void VideoAdsReady(string s) {
        isVideoAdsReady = true;
    }
    //当外围接口视频播放完成时调用该方法
    public void VideoAdsComplete(string s) {
        VideoAdsFinish(true);
    }


    //Video Complete Finish
    void VideoAdsFinish(bool withClose = true)
    {
        // VideoAdsComplete always passes true; false would only mark the reward as pending without
        // firing any event.
        if (withClose)
        {
            GetVideoAward();
        }
        else
        {
            _isVideoAwardAble = true;
        }
    }

    void GetVideoAward()
    {
        //Get Award
        if (_videoParam == 0)
        {
            eventVideoAdsWatched.Invoke(true);
        }
        else
        {
            eventVideoAdsWatchedWithParam.Invoke(_videoParam);
        }

        // The reset keeps the next parameterless video from reusing an old parameter.
        _videoParam = 0;
        _isVideoAwardAble = false;
    }

    /// <summary>
    /// Pauses only when the game is not already paused and records that in isVideoPaused, so
    /// ResumeGame undoes only a pause this class made.
    /// </summary>
    void StopGame()
    {
        if (PlayerData.GetInstance()._isGamePause)
        {
            isVideoPaused = false;
        }
        else
        {
            isVideoPaused = true;
            PlayerData.GetInstance().PauseGame();
        }
    }

    void ResumeGame()
    {
        if (isVideoPaused)
        {
            PlayerData.GetInstance().ResumeGame();
        }
    }

    #region Android
    /// <summary>
    /// Each call wraps UnityPlayer.currentActivity again; every Android method below calls a named,
    /// argument-free method on that activity.
    /// </summary>
    AndroidJavaObject GetJo()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return jo;
    }

    void ShowFlashAdsAndroid()
    {
        GetJo().Call("ShowFlashAds");
    }

    void InitVideoAds() {
        GetJo().Call("InitVideoAds");
    }

    void CheckVideoAdsReady() {
        if (isVideoAdsReady) {
            return;
        }
        GetJo().Call("CheckVideoAds");
    }

    void ShowBannerAdsAndroid()
    {
        GetJo().Call("ShowBannerAds");
    }

    void HideBannerAdsAndroid()
    {
        GetJo().Call("HideBannerAds");
    }

    void ShowInterAdsAndroid()
    {
        GetJo().Call("ShowInterAds");
    }

    void ShowVideoAdsAndroid()
    {
        GetJo().Call("ShowVideoAds");
    }
    #endregion
}
