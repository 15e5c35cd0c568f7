/*
 * Drives the title screen. At start it arranges the new-game and continue buttons by whether any
 * save exists, restores the music and sound toggles, and hides the social and ranking buttons. A
 * new game asks for a name and loads a save under the next file id, while continue opens the
 * file-select scene. The WeChat and Facebook buttons call into the Android activity, and the
 * callbacks OnWeixinBack and OnFaceBookBack load a save with the returned name and login type.
 * Toggles swap their sprite and persist immediately.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class startScene : MonoBehaviour {
    public Button btnStart;
    public Button btnRead;

    public Button btnWeinxin;
    public Button btnFaceBook;
    public Button btnTwitter;
    public Button btnSetting;

    public Button btnAudio;
    public Button btnMusic;
    public Button btnRank;

    public Text txtStartGame;
    public Text txtReadGame;

    public GameObject enterNamePanel;
    public InputField inputName;
    public PanelSetting panelSetting;

    [HideInInspector]
    public bool _isMusicOn = true;
    [HideInInspector]
    public bool _isAudioOn = true;

    void Start() {
        Dictionary<int, FileCell> files = SaveFileIndex.GetInstance()._fileIndex;


        // With no saves, continue is greyed out; otherwise the two buttons swap positions so
        // continue sits where new game was.
        if (files.Count == 0) {
            btnRead.GetComponent<btnGray>().Disable();
        }
        else {
            Vector3 vec = btnStart.transform.position;
            btnStart.transform.position = btnRead.transform.position;
            btnRead.transform.position = vec;
        }

        // ChangeAudio and ChangeMusic, called with these stored values, also set the button
        // sprites and write the same values back.
        _isMusicOn = SaveFileIndex.GetInstance()._isMusicOn;
        _isAudioOn = SaveFileIndex.GetInstance()._isAudioOn;

        ChangeAudio(_isAudioOn);
        ChangeMusic(_isMusicOn);

        enterNamePanel.gameObject.SetActive(false);

        UpdateLang();
        HideWeChat();
    }

    public void HideWeChat() {
        btnWeinxin.gameObject.SetActive(false);
        // Facebook is moved to x = 0 and then hidden as well; HideRanking then rearranges the
        // sound buttons.
        RectTransform rectTransform = btnFaceBook.GetComponent<RectTransform>();
        rectTransform.localPosition = new Vector3(0, rectTransform.localPosition.y, rectTransform.localPosition.z);
        btnFaceBook.gameObject.SetActive(false);
        HideRanking();
    }

    private void HideRanking() {
        btnRank.gameObject.SetActive(false);
        // Order matters: audio copies music's position before music moves into the hidden rank
        // slot, so both shift one place.
        btnAudio.GetComponent<RectTransform>().localPosition = btnMusic.GetComponent<RectTransform>().localPosition;
        btnMusic.GetComponent<RectTransform>().localPosition = btnRank.GetComponent<RectTransform>().localPosition;
    }

    public void UpdateLang() {
        // The language flag here is an int, and 1 selects the Chinese labels.
        if (SaveFileIndex.GetInstance()._isChinese == 1) {
            txtStartGame.text = "新建游戏";
            txtReadGame.text = "继续游戏";
        }
        else {
            txtStartGame.text = "Start Game";
            txtReadGame.text = "Continue Game";
        }
    }

    public void onStartClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        enterNamePanel.gameObject.SetActive(true);
    }

    public void OnBackClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        enterNamePanel.gameObject.SetActive(false);
        // Clears the typed name so reopening the panel starts empty.
        inputName.text = string.Empty;
    }


    public void onReadClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        SceneManager.LoadScene("Scenes/FileSelectScene");
    }

    public void onEnterGameClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        string fileName = inputName.text;
        // An empty name does nothing; otherwise the save index's id counter is used as the new
        // file id.
        if (string.IsNullOrEmpty(fileName))
            return;
        GameSaveTool.GetInstance().ReadFileWithID(SaveFileIndex.GetInstance()._fileIDCount, fileName, LoginType.Local);
    }

    /// <summary>
    /// Fetches the current Android activity through UnityPlayer; this resolves only on an Android
    /// player.
    /// </summary>
    AndroidJavaObject GetJo() {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        return unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
    }

    /// <summary>
    /// Passes this object's name and a method name so the native side can report back to
    /// OnWeixinBack; the Facebook button works the same way.
    /// </summary>
    public void OnWeixinClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        string param = this.gameObject.name; //接收回调的物体名
        string funcName = "OnWeixinBack"; //回调方法名
        GetJo().Call("OnWeixinClick", param, funcName);
    }

    public void OnFaceBookClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        string param = this.gameObject.name; //接收回调的物体名
        string funcName = "OnFaceBookBack"; //回调方法名
        GetJo().Call("OnFaceBookClick", param, funcName);
    }


    public void OnTwitterClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
    }

    /// <summary>
    /// app 微信授权成功后返回
    /// </summary>
    /// <param name="name"></param>
    public void OnWeixinBack(string name) {
        // Same load as onEnterGameClick, with the received name in place of the typed one and the
        // login type set to WeChat.
        GameSaveTool.GetInstance().ReadFileWithID(SaveFileIndex.GetInstance()._fileIDCount, name, LoginType.WeChat);
    }

    /// <summary>
    /// app facebook授权成功后返回
    /// </summary>
    /// <param name="name"></param>
    public void OnFaceBookBack(string name) {
        GameSaveTool.GetInstance().ReadFileWithID(SaveFileIndex.GetInstance()._fileIDCount, name, LoginType.FaceBook);
    }

    public void OnTwitterBack(string code) {
    }

    /// <summary>
    /// 获取玩家名后反馈
    /// </summary>
    /// <param name="playerName"></param>
    public void GetLocalPlayerName(string playerName) {
        // Only fills the input field; the player still confirms with onEnterGameClick.
        inputName.text = playerName;
    }

    public void OnRankClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
    }

    public void OnMusicClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        ChangeMusic(!_isMusicOn);
    }

    public void OnAudioClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        ChangeAudio(!_isAudioOn);
    }

    public void OnSettingClick() {
        Tools.GetAudioSystem().PlayMenuAudio();
        panelSetting.gameObject.SetActive(true);
        panelSetting.Init();
        panelSetting.UpdateLang();
    }

    /// <summary>
    /// Shared by start-up and the click toggle: stores the flag, picks the on or off sprite path
    /// and saves the setting.
    /// </summary>
    public void ChangeMusic(bool isMusicOn) {
        _isMusicOn = isMusicOn;
        string path = isMusicOn ? "loginScene/btnMusicOn" : "loginScene/btnMusicOff";
        btnMusic.GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        SaveFileIndex.GetInstance().SetMusicAble(_isMusicOn);
    }


    public void ChangeAudio(bool isAudioOn) {
        _isAudioOn = isAudioOn;
        string path = isAudioOn ? "loginScene/btnAudioOn" : "loginScene/btnAudioOff";
        btnAudio.GetComponent<Image>().sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
        SaveFileIndex.GetInstance().SetAudioAble(_isAudioOn);
    }

    public void OnClickTestButton() {
        GameObject payment = GameObject.Find("PlatformShop");
        if (payment) {
            // Calls the shop's report with a fixed 99, only when a PlatformShop object is found.
            payment.GetComponent<PlatformShop>().ReportWhenPrSuc(99);
        }
    }
}
