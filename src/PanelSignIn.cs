/*
 * Sign-in popup. It marks PlayerData as showing it and sets the logo and button text by language.
 * On a choice it destroys itself and asks PlayerData for the reward, passing true only on the
 * video path.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSignIn : Singleton<PanelSignIn>{

    //Text
    public GameObject LogoCN;
    public GameObject LogoEN;
    public Animator AniBack;
    public Text TxtReceive;

    void Start()
    {
        PlayerData.GetInstance()._isShowingSignIn = true;
        AniBack.SetTrigger("Start");

        UpdateLang();
    }

    void UpdateLang() {

        bool isChinese = GameSaveTool.GetInstance()._isChinese;

        //Logo
        LogoCN.SetActive(isChinese);
        LogoEN.SetActive(!isChinese);

        TxtReceive.text = isChinese ? "领取" : "Receive";

    }

    #region Event

    public void OnClickBack()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        Destroy(gameObject);
    }

    public void OnClickGetReward()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        // Destroy takes effect at frame end, so the reward call after it still runs.
        Destroy(gameObject);
        PlayerData.GetInstance().GetSignInReward(false);
    }

    public void GetRewardWithVideo(){

        Destroy(gameObject);

        PlayerData.GetInstance().GetSignInReward(true);
    }

    #endregion

}
