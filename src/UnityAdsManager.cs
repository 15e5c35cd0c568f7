/*
 * Declares finished, skipped and failed events that VideoButton subscribes to, plus a placement id
 * string; as written, GetReady returns false and ShowAd does nothing.
 */
using UnityEngine;

public class UnityAdsManager: MonoBehaviour {

    public event System.EventHandler<System.EventArgs> onFinished;
    public event System.EventHandler<System.EventArgs> onSkipped;
    public event System.EventHandler<System.EventArgs> onFailed;

    string placementId = "rewardedVideo";


    void Start() {
    }

    /// <summary>
    /// 广告是否准备好
    /// </summary>
    /// <returns></returns>
    public bool GetReady() {
        return false;
    }

    public void ShowAd() {

    }
}
