/*
 * One tutorial step overlay. It finds the selection and HUD panels by path, fills localized text
 * for its Index, and moves its mask over the control the step points at, and for step 8 also a
 * plus marker. A click on the highlighted area calls the matching panel handler for steps 1–4, 6
 * and 7 and finishes the step directly for the rest. OnFinishPanel sets a default home, work or
 * diet ID for steps 1–3, tells TutorialManager to advance and destroys the overlay; Skip also
 * hands off to TutorialManager and destroys it.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialProty : MonoBehaviour {
    public Text txtSkip;
    public Text txtContent;
    public Text txtPlus;

    //引导序号
    public int Index;
    //跳转的panel
    selectPanel select;
    hudPanel hud;

    public RectTransform imgTips;
    public RectTransform imgMesk;
    public RectTransform imgPlus;

    public Text[] txtRanks;
    public Text txtButton;

    //遮罩的名称，用于根据名称查找具体的panel，适配ipx等不同机型的
    public bool IsHud;
    public string MeskName;

	// Use this for initialization
	void Start () {
        this.gameObject.name = "TUTORIAL_PANEL";
        // Both lookups expect Canvas/PanelSelect and Canvas/HUD_PANEL_NAME to exist; if either is
        // missing, GetComponent is called on null and Start throws.
        select = GameObject.Find("Canvas/PanelSelect").GetComponent<selectPanel>();
        hud = GameObject.Find("Canvas/HUD_PANEL_NAME").GetComponent<hudPanel>();
        UpdateLang();

        // Uses the same 1.9 height/width ratio as CheckNotch.
        if ((float)Screen.height / Screen.width > 1.9f) {
            AdJustForIPX();
        }

        // Runs after the tall-screen shift, so the fixed offsets only remain when the target
        // object is not found.
        AdjustMeskPosition();
    }

    void AdjustMeskPosition() {
        string parentPath = string.Empty;
        if (IsHud) {
            parentPath = "Canvas/HUD_PANEL_NAME/";
        }else {
            parentPath = "Canvas/PanelSelect/";
        }

        // The target path is the parent plus MeskName; for example, IsHud with MeskName "X" gives
        // "Canvas/HUD_PANEL_NAME/X".
        string clickPath = parentPath + MeskName;
        GameObject clickGo = GameObject.Find(clickPath);
        if (clickGo) {
            // Copies the world position so the mask lines up whatever the parent layouts are.
            Vector3 postion = clickGo.GetComponent<RectTransform>().position;
            imgMesk.position = postion;
        }

        //第八个需要特别适配，因为PersonManager是动态添加的，无法及时更新。
        if (Index == 8) {
            GameObject plusGo = GameObject.Find("Canvas/PanelPerson/imgHome/imgGFSingle");
            if (plusGo) {
                Vector3 postion = plusGo.GetComponent<RectTransform>().position;
                imgPlus.position = postion;
            }
        }
    }

    void AdJustForIPX() {
        // Subtracts fixed local y offsets per step; step 5 and any index outside 1–8 keep their
        // position.
        switch (Index) {
            case 1:
                imgMesk.localPosition -= new Vector3(0, 77, 0);
                break;
            case 2:
                imgMesk.localPosition -= new Vector3(0, 77, 0);
                break;
            case 3:
                imgMesk.localPosition -= new Vector3(0, 146, 0);
                break;
            case 4:
                imgMesk.localPosition -= new Vector3(0, 52, 0);
                break;
            case 5:
                break;
            case 6:
                imgMesk.localPosition -= new Vector3(0, 18, 0);
                break;
            case 7:
                imgMesk.localPosition -= new Vector3(0, 146, 0);
                break;
            case 8:
                imgPlus.localPosition -= new Vector3(0, 82, 0);
                break;
        }
    }

    public void UpdateLang() {
        bool bChinese = GameSaveTool.GetInstance()._isChinese;
        txtSkip.text = bChinese ? "跳过" : "Skip";

        //加号内容赋值
        switch (Index) {
            case 1:
                txtPlus.text = Tools.GetLang(4);
                break;
            case 2:
                txtPlus.text = Tools.GetLang(1);
                break;
            case 3:
                txtPlus.text = Tools.GetLang(2);
                break;
            case 7:
                txtPlus.text = Tools.GetLang(5);
                break;
        }
        //提示内容赋值
        string strContent = GameSaveTool.GetInstance().GetTutorialString(Index);

        //最后一个特殊，需要用到图片
        if (Index == 9) {
            // The step-9 string must hold placeholders {0} to {4} for the five quad tags, or
            // string.Format throws.
            string strFormat = string.Format(strContent
                , "<quad name=mainScene/btnHome size=30 width=1 />"
                , "<quad name=mainScene/btnDiet size=30 width=1 />"
                , "<quad name=mainScene/btnRelate size=30 width=1 />"
                , "<quad name=mainScene/btnLesson size=30 width=1 />"
                , "<quad name=mainScene/btnVehicle size=30 width=1 />"
                );
            UpdateContent(strFormat);
            UpdateWordForSpecial();
        }else {
            UpdateContent(strContent);     
        }
    }

    public void UpdateContent(string content) {
        txtContent.text = content;
    }

    public void UpdateWordForSpecial() {
        bool bChinese = GameSaveTool.GetInstance()._isChinese;
        txtButton.text = bChinese ? "知道了" : "OK";
        txtContent.fontSize = bChinese ? 32 : 31;

        //更新职位详情
        int[] arrRanks = {1, 38};
        // Fills the first two txtRanks with the names of work IDs 1 and 38, so at least two
        // entries are needed.
        for (int i = 0; i < 2; i++) {
            string rankName = GameSaveTool.GetInstance().GetWorkInfo(arrRanks[i]).name;
            txtRanks[i].text = rankName;
        }
    }

    //跳过教程，并引导新手跳转到首页
    public void OnClickSkip() {
        TutorialManager.GetInstance().SkipTutorial();
        Destroy(this.gameObject);
    }

    //跳转的时候
    public void OnClickPanel() {
        // Steps 1–3 and 7 go through selectPanel and steps 4 and 6 through the HUD; every other
        // index finishes at once.
        switch (Index) {
            case 1:
                select.onClickHome();
                break;
            case 2:
                select.onClickWork();
                break;
            case 3:
                select.onClickDiet();
                break;
            case 4:
                hud.onClickEntertain();
                break;
            case 6:
                hud.onClickSports();
                break;
            case 7:
                select.onClickRelate();
                break;
            default:
                OnFinishPanel();
                break;
        }
    }


    public void OnFinishPanel() {
        switch (Index) {
            case 1:
                //开始住房引导，修改选择的id
                PlayerData.GetInstance().UpdateHomeID(1);
                break;
            case 2:
                //开始工作引导，修改选择的id
                PlayerData.GetInstance().UpdateWorkID(1);
                break;
            case 3:
                //开始饮食引导，修改选择的id
                PlayerData.GetInstance().UpdateDietID(1);
                break;
        }

        // The manager advances the tutorial before this overlay is destroyed.
        TutorialManager.GetInstance().FinishCurTutorial();
        Destroy(this.gameObject);
    }
}
