/*
 * Settings panel for sound, music and language that runs in one of two modes. With startScript
 * set, it reads and writes the start scene's audio state and only hides itself on close. Without
 * it, it uses SaveFileIndex and destroys itself. Start does nothing, so Init must be called to
 * sync the toggle icons and labels.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSetting : MonoBehaviour
{

    public Text txtTitle;
    public Text txtAudio;
    public Text txtMusic;
    public Text txtLang;

    public Button btnAudio;
    public Button btnMusic;

    public Image imgChinise;
    public Image imgEnglish;

    public startScene startScript;
    public Animator ImageAni;

    void Start()
    {

    }

    public void Init(){

        ImageAni.SetTrigger("Start");

        if (startScript)
        {
            ChangeAudioSetting(startScript._isAudioOn);
            ChangeMusicSetting(startScript._isMusicOn);
        }
        else
        {
            ChangeAudioSetting(SaveFileIndex.GetInstance()._isAudioOn);
            ChangeMusicSetting(SaveFileIndex.GetInstance()._isMusicOn);
        }

        UpdateLang();
    }

    /// <summary>
    /// With startScript set, the flag is SaveFileIndex's integer, where 1 means Chinese, and the
    /// start scene's own labels are refreshed first. Otherwise GameSaveTool's boolean is read.
    /// </summary>
    public void UpdateLang() {
        bool isChinese = true;
        if (startScript)
        {
            startScript.UpdateLang();
            isChinese = SaveFileIndex.GetInstance()._isChinese == 1;
        }
        else
        {
            isChinese = GameSaveTool.GetInstance()._isChinese;
        }

        if (isChinese) {
            txtTitle.text = "设置";
            txtAudio.text = "声音";
            txtMusic.text = "音乐";
            txtLang.text = "语言";
            imgChinise.gameObject.SetActive(true);
            imgEnglish.gameObject.SetActive(false);
        } else {
            txtTitle.text = "Setting";
            txtAudio.text = "Audio";
            txtMusic.text = "Music";
            txtLang.text = "Language";
            imgChinise.gameObject.SetActive(false);
            imgEnglish.gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Sets the toggle icon and stores the value through startScript or SaveFileIndex. Init calls
    /// it with the stored value so the icon and the setting agree.
    /// </summary>
    public void ChangeAudioSetting(bool isAudioOn){

        string picPath = isAudioOn ? "SettingScene/imgOn" : "SettingScene/imgOff";
        btnAudio.GetComponent<Image>().sprite = Resources.Load(picPath, typeof(Sprite)) as Sprite;

        if (startScript)
        {
            startScript.ChangeAudio(isAudioOn);
        }
        else{
            SaveFileIndex.GetInstance().SetAudioAble(isAudioOn);
        }
    }

    public void ChangeMusicSetting(bool isMusicOn)
    {

        string picPath = isMusicOn ? "SettingScene/imgOn" : "SettingScene/imgOff";
        btnMusic.GetComponent<Image>().sprite = Resources.Load(picPath, typeof(Sprite)) as Sprite;

        if (startScript)
        {
            startScript.ChangeMusic(isMusicOn);
        }
        else{
            SaveFileIndex.GetInstance().SetMusicAble(isMusicOn);
        }
    }

    #region Event
    /// <summary>
    /// Hidden rather than destroyed when startScript is set, so the same instance can be shown
    /// again and Init rerun.
    /// </summary>
    public void OnCloseBtnClick()
    {
        if (startScript)
        {
            gameObject.SetActive(false);
        }
        else {
            Destroy(gameObject);
        }

    }

    public void OnAudioBtnClick()
    {

        // Inverts the stored value, so repeated clicks alternate between on and off.
        bool isAudioOn = startScript ? !startScript._isAudioOn : !SaveFileIndex.GetInstance()._isAudioOn;
        ChangeAudioSetting(isAudioOn);

    }

    public void OnMusicBtnClick()
    {

        bool isMusicOn = startScript ? !startScript._isMusicOn : !SaveFileIndex.GetInstance()._isMusicOn;
        ChangeMusicSetting(isMusicOn);

    }

    public void OnChineseBtnClick()
    {
        // ResetLang gets true only when startScript is unset; UpdateLang then reads the new flag
        // back and relabels.
        GameSaveTool.GetInstance().ResetLang(true, startScript == null);
        UpdateLang();
    }

    public void OnEnglishBtnClick()
    {


        GameSaveTool.GetInstance().ResetLang(false, startScript == null);
        UpdateLang();
    }

    #endregion
}
