/*
 * Shows a park event, and while it exists PlayerData's _isParking is true. Start lays out the
 * header art for the screen shape, sets the title, and types out the event description one
 * character every 0.05 s. When typing ends, ShowResult reveals a notice with the effect's icon and
 * amount. Both steps look the event up by PlayerData's _ParkEventID.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ParkPanel : MonoBehaviour {

    public Image ImageUp;
    public Image ImageDown;
    public Text txtTitle;
    public Text txtContent;

    // show event txt
    private string _showText;

    //IPX ADJUST
    public RectTransform imgTitle;
    public RectTransform imgBack;

    //Notice
    public GameObject GONotice;
    public Image imgType;
    public Text txtDesc;

    void Awake()
    {
        PlayerData.GetInstance()._isParking = true;
    }

    void Start()
    {
        UpdateScreen();
        UpdateLang();

        UpdateEvent();

        GONotice.SetActive(false);
    }

    void OnDestroy()
    {
        PlayerData.GetInstance()._isParking = false;
    }

    public void UpdateScreen() {

        string upImagePath;
        // Ratios above 1.9 use the tall header and raise the content text 40 units. Other screens
        // use the small header and raise the back and title images 20 units. Both images get the
        // same sprite at native size.
        if ((float)Screen.height / Screen.width > 1.9f)
        {
            upImagePath = "Park/imgUp";
            var trans = txtContent.GetComponent<RectTransform>();
            trans.localPosition = trans.localPosition + new Vector3(0, 40, 0);
        }
        else
        {
            upImagePath = "Park/imgUpLitter";
            imgBack.localPosition = imgBack.localPosition + new Vector3(0, 20, 0);
            imgTitle.localPosition = imgTitle.localPosition + new Vector3(0, 20, 0);
        }

        Sprite spUp = Resources.Load(upImagePath, typeof(Sprite)) as Sprite;
        var vec = new Vector2(spUp.rect.width, spUp.rect.height);
        ImageUp.sprite = spUp;
        ImageUp.GetComponent<RectTransform>().sizeDelta = vec;

        ImageDown.sprite = spUp;
        ImageDown.GetComponent<RectTransform>().sizeDelta = vec;
    }

    public void UpdateEvent()
    {

        ParkEventCell info = GameSaveTool.GetInstance().GetParkEventInfo(PlayerData.GetInstance()._ParkEventID);

        string eventContent = info.desc;

        //判断是不是有颜色加亮
        bool isRich = eventContent.Contains("<h>");
        bool isShow = eventContent.Contains("<s>");

        if (isRich || isShow)
        {
            eventContent = eventContent.Substring(3);
        }

        _showText = eventContent;
        txtContent.text = string.Empty;
        StartCoroutine(ShowTextOneByOne());

    }

    /// <summary>
    /// Only one colour span is supported: the text between the first '&gt;' and the last '&lt;' is
    /// typed inside a fixed opening and closing tag, so no half-written tag appears. For "Lost
    /// &lt;color=#F00&gt;50&lt;/color&gt; coins", startPos is 5, firstPos 16, secondPos 19 and
    /// endPos 26. That gives strModel "&lt;color=#F00&gt;{0}&lt;/color&gt;" and strMoney "50".
    /// </summary>
    IEnumerator ShowTextOneByOne()
    {

        int index = 0;
        string s = string.Empty;

        string tempRich = string.Empty;

        //判断是不是有颜色加亮
        bool isRich = _showText.Contains("<color");
        int startPos = _showText.IndexOf('<');
        int endPos = _showText.LastIndexOf('>');
        int firstPos = _showText.IndexOf('>');
        int secondPos = _showText.LastIndexOf('<');

        string strModel = string.Empty;
        string strMoney = string.Empty;

        if (isRich)
        {

            string before = _showText.Substring(startPos, firstPos - startPos + 1);
            string after = _showText.Substring(secondPos, endPos - secondPos + 1);
            strModel = before + "{0}" + after;
            strMoney = _showText.Substring(firstPos + 1, secondPos - firstPos - 1);
        }

        while (index < _showText.Length)
        {
            yield return new WaitForSeconds(0.05f);

            if (isRich)
            {
                if (index == startPos)
                {
                    // After index++ typing resumes at firstPos, which skips the opening tag.
                    index = firstPos - 1;
                }
                else if (index >= firstPos && index < endPos)
                {

                    // At 16 and 17, '5' and then '0' are shown coloured. At 18 the whole span is
                    // appended to s and index jumps to endPos, so typing continues after the
                    // closing tag.
                    if (index - firstPos < strMoney.Length)
                    {
                        tempRich += strMoney[index - firstPos];
                        string tempFmt = string.Format(strModel, tempRich);
                        txtContent.text = s + tempFmt;
                    }
                    else
                    {
                        s += string.Format(strModel, strMoney);
                        index = endPos;
                    }

                }
                else
                {
                    s += _showText[index];
                    txtContent.text = s;
                }
            }
            else {
                s += _showText[index];
                txtContent.text = s;
            }

            index++;
        }

        ShowResult();

    }

    /// <summary>
    /// Builds the effect line; with amount 30 in English these are white "-30Coin" for a loss,
    /// "+30Coin" for a gain, and "Health+30" or "Mood+30". Any other type leaves the path "Park/"
    /// and the text empty.
    /// </summary>
    public void ShowResult(){

        ParkEventCell info = GameSaveTool.GetInstance().GetParkEventInfo(PlayerData.GetInstance()._ParkEventID);

        GONotice.SetActive(true);
        GONotice.GetComponent<Animator>().SetTrigger("start");

        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        string picPath = "Park/";
        string desc = string.Empty;
        string filed = string.Empty;

        if (info.effectType == (int)ParkEffectType.MoneyLast)
        {
            filed = isChinese ? "金币" : "Coin";
			picPath += "parkCoin";
            desc = "<color=#FFFFFF>-" + info.effectAmount + filed + "</color>";
        }

        else if (info.effectType == (int)ParkEffectType.MoneyGet){
            filed = isChinese ? "金币" : "Coin";
			picPath += "parkCoin";
            desc = "+" + info.effectAmount + filed;
        }
			
        else if (info.effectType == (int)ParkEffectType.HealthGet)
        {
            filed = isChinese ? "健康" : "Health";
			picPath += "parkHealth";
            desc = filed + "+" + info.effectAmount;
        }
			
        else if (info.effectType == (int)ParkEffectType.HappinessGet)
        {
            filed = isChinese ? "心情" : "Mood";
			picPath += "parkMood";
            desc = filed + "+" + info.effectAmount;
        }

        imgType.sprite = Resources.Load(picPath, typeof(Sprite)) as Sprite;
		txtDesc.text = desc;
    }

    public void UpdateLang() {

        bool isChinese = GameSaveTool.GetInstance()._isChinese;

        txtTitle.text = isChinese ? "公园" : "Park";

    }

    public void OnClickClose() {
        Tools.GetAudioSystem().PlayMenuAudio();
        Destroy(gameObject);
    }

}
