/*
 * Builds the career review screen. Start pauses the game, shows the player's home and family
 * portrait, fills a list with one entry per saved history record and sets the labels' language.
 * Destroying the panel resumes the game. The screenshot button reads the rendered frame in a
 * coroutine, writes it as a PNG and passes the path to the Android activity.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PanelHistory : MonoBehaviour {

    public GameObject HisProty;
    public Transform Content;

    //Player Data
    public GameObject FloksSon;
    public GameObject FloksDoughter;
    public GameObject FloksGrandson;

    public PlayerFaces PlayerFace;
    public PlayerFaces SingleFace;
    public PlayerFaces MuiltFace;

    public Text txtTitle;
    public Text txtShare;
    public Text txtShot;
    public Image PresentHome;

    public RectTransform ImageBack;
    public GameObject ImgShadow;

    private string _savedShot = string.Empty;

    private void Start()
    {
        gameObject.name = "History";

        // Paired with ResumeGame in OnDestroy, so every close that destroys this object restores
        // play.
        PlayerData.GetInstance().PauseGame();
        ShowPresent();
        AddHistories();

        UpdateLang();

        // A height-to-width ratio above 1.9 counts as a tall screen: 2340x1080 gives 2.17 and is
        // adjusted, while 1920x1080 gives 1.78 and is not. The cast stops integer division.
        if ((float)Screen.height / Screen.width > 1.9f) {
            AdJustForIPX();
        }
    }

    private void UpdateLang()
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtTitle.text = isChinese ? "职业历程" : "Career review";
        txtShare.text = isChinese ? "分享" : "Share";
        txtShot.text = isChinese ? "截图" : "Shot";
        txtTitle.fontSize = isChinese ? 60 : 48;
    }

    private void OnDestroy()
    {
        PlayerData.GetInstance().ResumeGame();
    }

    /// <summary>
    /// Visibility follows the current relation id. An id of 0 hides every companion, and any other
    /// id up to 7 shows the single face. Ids 8, 9 and 10 show the group face with the son, then
    /// also the daughter, then also the grandson. Ids above 10 show the group face but leave the
    /// three children as they were.
    /// </summary>
    private void ShowPresent()
    {
        PlayerFace.UpdatePlayer();
        int relateID = PlayerData.GetInstance()._curRelateID;
        PresentHome.sprite = Tools.LoadSprite("imgHome/imgHome" + PlayerData.GetInstance()._curHomeID);
        if (relateID == 0) {
            SingleFace.gameObject.SetActive(false);
            MuiltFace.gameObject.SetActive(false);
            FloksSon.SetActive(false);
            FloksDoughter.SetActive(false);
            FloksGrandson.SetActive(false);
        } else {
            RelateCell info = GameSaveTool.GetInstance().GetRelateInfo(relateID);
            if (relateID <= 7) {
                SingleFace.gameObject.SetActive(true);
                SingleFace.UpdatePlayer();
                MuiltFace.gameObject.SetActive(false);
                FloksSon.SetActive(false);
                FloksDoughter.SetActive(false);
                FloksGrandson.SetActive(false);
            } else {
                SingleFace.gameObject.SetActive(false);
                MuiltFace.gameObject.SetActive(true);

                if (relateID == 8) {
                    FloksSon.SetActive(true);
                    FloksDoughter.SetActive(false);
                    FloksGrandson.SetActive(false);
                } else if (relateID == 9) {
                    FloksSon.SetActive(true);
                    FloksDoughter.SetActive(true);
                    FloksGrandson.SetActive(false);
                } else if (relateID == 10) {
                    FloksSon.SetActive(true);
                    FloksDoughter.SetActive(true);
                    FloksGrandson.SetActive(true);
                }

            }
        }
    }

    /// <summary>
    /// Sorts PlayerData's own list in place, newest thatDay first, so the stored order changes too.
    /// It then sizes Content to the sum of entry heights plus one spacing per entry: three 200-high
    /// entries with spacing 10 give 630. An empty list gives 0.
    /// </summary>
    public void AddHistories()
    {
        float totalHeight = 0;
        List<History> histories = PlayerData.GetInstance()._history;

        //Sort with time
        histories.Sort((History h1, History h2) => { return h2.thatDay.CompareTo(h1.thatDay); });

        foreach (History his in histories) {
            GameObject obj = Instantiate(HisProty, Content);
            obj.GetComponent<HistoryProty>().InitHistory(his);
            // The height is read right after InitHistory, before the layout group rebuilds, so
            // entries must already have their final height here.
            totalHeight += obj.GetComponent<RectTransform>().rect.height + Content.GetComponent<VerticalLayoutGroup>().spacing;
        }

        RectTransform rt = Content.GetComponent<RectTransform>();
        rt.sizeDelta = new Vector2(rt.rect.width, totalHeight);

    }

    public void OnClickBack()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        Destroy(gameObject);
    }

    public void OnClickShare(){

        Tools.GetAudioSystem().PlayMenuAudio();

        FaceBookShare(string.Empty);

    }

    public void AdJustForIPX(){

        // back image
        this.ImageBack.offsetMax = this.ImageBack.offsetMax - new Vector2(0, 0);
    }

    public void SetNoHead(){

        this.ImageBack.offsetMax = new Vector2(0, 0);
    }

    /// <summary>
    /// The button uses the frame-reading capture in CutImage, not ScreenShot.
    /// </summary>
    public void OnClickScreenShot() {
        Tools.GetAudioSystem().PlayMenuAudio();
        ScreenShotAndroid();
    }

    public void ScreenShot(){
        
        Debug.Log("ScreenShot");

        var currentDate = Tools.FormatDateForFile();
        var screenshot = string.Empty;

        screenshot = Application.persistentDataPath + "/ScreenShot_" + currentDate + ".png";

        ScreenCapture.CaptureScreenshot(screenshot);

        _savedShot = Application.persistentDataPath + "/" + screenshot;

        StartCoroutine(SaveScreenShot());

    }

    void ScreenShotAndroid(){

        var currentDate = Tools.FormatDateForFile();

        StartCoroutine(CutImage(currentDate));
    }


    IEnumerator CutImage(string name)
    {
        Texture2D tex = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24,true);

        // ReadPixels must run after WaitForEndOfFrame so the whole frame has been rendered.
        yield return new WaitForEndOfFrame();

        tex.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, true);
        tex.Apply();

        // Yielding a plain object makes Unity resume the coroutine on the next frame.
        yield return tex;

        byte[] byt = tex.EncodeToPNG();
        Destroy(tex);

        // Everything before the first "Android" in the persistent data path is kept as the storage
        // root. A path without it makes IndexOf return -1 and Substring throw.
        string path = Application.persistentDataPath.Substring(0, Application.persistentDataPath.IndexOf("Android"));
        // The file name is the formatted date, so two captures with the same formatted date
        // overwrite each other.
        string savePath = path + "/DCIM/Camera/"+ name + ".png";
        System.IO.File.WriteAllBytes(savePath, byt);
        SendBroadCast(savePath);
    }

    /// <summary>
    /// Calls a Java method named SendBroadCast on the current Unity activity with the saved path,
    /// so the activity must define that method.
    /// </summary>
    void SendBroadCast(string path)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        activity.Call("SendBroadCast", new object[] { path });
    }

    /// <summary>
    /// Shows the shadow overlay; SaveScreenSuccess is what hides it.
    /// </summary>
    public IEnumerator SaveScreenShot() {
        ImgShadow.SetActive(true);
        yield return new WaitForSeconds(0.5f);
    }

    public void SaveScreenSuccess(string content) {
        ImgShadow.SetActive(false);
    }

    public void FaceBookShare(string content) {
    }
}
