/*
 * Fills a job detail card from the job table for one id: name, price, image, accept button state
 * and one row per hiring condition. init stores the id and calls InitWork, which first sets the
 * button from the player's current job and then calls InitWorkCodition. InitWorkCodition builds
 * the condition texts, prefixes unmet ones with "<>", and creates or reuses WorkCDProty rows.
 * Accepting changes the player's job and closes the career panel through a message.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class WorkProty : MonoBehaviour {

    public Text txtName;
    public Text txtPrice;
    public Button btnAccept;

    public Text txtConditionTitle;
    public Image imgContent;

    public Image imgSelect;

    public GameObject CDProty;
    public Transform CDScroll;

    /// <summary>
    /// Job id shown on this card; it is set only by init, and UpdateContent reuses it to refresh
    /// the card.
    /// </summary>
    int _selectID;


    /// <summary>
    /// Condition rows are created on the first InitWorkCodition call, and later calls update them
    /// in place by index.
    /// </summary>
    List<WorkCDProty> _conditions;

    private void Awake() {
        _conditions =new List<WorkCDProty>();
    }

    public void init(int id) {
        _selectID = id;
        InitWork();
    }

    public void InitWork() {

        WorkCell info = GameSaveTool.GetInstance().GetWorkInfo(_selectID);

        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(25), info.price);
        CheckNormalAvialible();
        InitWorkCodition(info);

        bool isTutorialWork = false;
        if (isTutorialWork) {
            btnAccept.gameObject.SetActive(true);
            btnAccept.interactable = true;
        }

        UpdateImage("imgWork/" +_selectID);
    }

    /// <summary>
    /// 检查寻常工作解锁条件
    /// </summary>
    public void CheckNormalAvialible() {
        // Compares this card's id to the held job. The same id hides accept and shows the selected
        // mark, a lower id hides accept, and an id two or more above disables it. The next id
        // (current + 1) is left unchanged here.
        int curWorkID = PlayerData.GetInstance()._curWorkID;
        if (_selectID == curWorkID) {
            btnAccept.gameObject.SetActive(false);
            imgSelect.gameObject.SetActive(true);
        }
        else if (_selectID < curWorkID) {
            btnAccept.gameObject.SetActive(false);
        }
        else if (_selectID > curWorkID + 1) {
            btnAccept.interactable = false;

        }
        string str = GameSaveTool.GetInstance()._isChinese ? "接受" : "Accept";
        btnAccept.GetComponentInChildren<Text>().text = str;
    }

    /// <summary>
    /// 检查工作是否满足条件
    /// </summary>
    public void InitWorkCodition(WorkCell info) {
        txtConditionTitle.text = Tools.GetLang(65);
        // During the tutorial, job 1 is always acceptable. Returning early skips building rows, so
        // that card has none.
        if (PlayerData.GetInstance()._isTutorialing && info.id == 1) {
            btnAccept.gameObject.SetActive(true);
            btnAccept.interactable = true;
            return;
        }
        // Unmet conditions get this marker; WorkCDProty detects and strips it, and the sort below
        // relies on it.
        string prefix = "<>{0}";
        // Keyed by failure type so the codes returned by CheckWorkAvaliable can find their text; a
        // zero requirement adds no entry.
        Dictionary<WorkFailedType, string> content = new Dictionary<WorkFailedType, string>();
        if (info.homeCD != 0) {
            string home = GameSaveTool.GetInstance().GetHomeInfo(info.homeCD).name;
            content.Add(WorkFailedType.HOME_CONDITON, home);
        }
        if (info.dietCD != 0) {
            string diet = GameSaveTool.GetInstance().GetDietInfo(info.dietCD).name;
            content.Add(WorkFailedType.DIET_CONDITION, diet);
        }
        if (info.relateCD != 0) {
            string relate = GameSaveTool.GetInstance().GetRelateInfo(info.relateCD).name;
            content.Add(WorkFailedType.RELATE_CONDITION, relate);
        }
        if (info.lessonCD != 0) {
            string lesson = GameSaveTool.GetInstance().GetLessonInfo(info.lessonCD).name;
            content.Add(WorkFailedType.LESSON_CONDITION, lesson);
        }
        if (info.vehicleCD != 0) {
            string vehicle = GameSaveTool.GetInstance().GetVehicleInfo(info.vehicleCD).name;
            content.Add(WorkFailedType.VEHICLE_CONDITION, vehicle);
        }
        if (info.savingCD != 0) {
            string saving = Tools.GetLang(66) + Tools.formatMoneyWithComma(info.savingCD, 3);
            content.Add(WorkFailedType.SAVING_CONDITON, saving);
        }
        if (info.healthCD != 0) {
            string health = Tools.GetLang(67) + info.healthCD;
            content.Add(WorkFailedType.HEALTH_CONDITON, health);
        }
        if (info.workMCD != 0) {
            string str = string.Format(Tools.GetLang(64), info.workMCD);
            content.Add(WorkFailedType.WORKMONTH_CONDITON, str);
        }

        int curWorkID = PlayerData.GetInstance()._curWorkID;
        // Only jobs above the held one are evaluated. Accept needs no failures and exactly the
        // next id: with current 3, id 4 and no failures enables it, while id 5 stays disabled even
        // with no failures.
        if (info.id > curWorkID) {
            List<int> failedCells = PlayerData.GetInstance().CheckWorkAvaliable(info.id);
            if (failedCells.Count == 0 && info.id == curWorkID + 1) {
                btnAccept.interactable = true;
            }else {

            btnAccept.interactable = false;
            }

            foreach (int cond in failedCells) {
                // Each returned code is cast to WorkFailedType and must match a key added above.
                string str = content[(WorkFailedType)cond];
                content[(WorkFailedType)cond] = string.Format(prefix, str);
            }
        }
        else {
            // The held job or a lower one can't be accepted again, so the button is hidden and no
            // rows are marked.
            btnAccept.gameObject.SetActive(false);
        }

        List<string> contentList = new List<string>();
        foreach(KeyValuePair<WorkFailedType, string> cont in content) {
            contentList.Add(cont.Value);
        }

        // Booleans order false before true, so met conditions come first and marked ones last.
        // List.Sort is not stable, so order within each group is not fixed.
        contentList.Sort(delegate (string x, string y) {
            return x.Contains("<>").CompareTo(y.Contains("<>"));
        });

        // Rows are built only once. The reuse branch indexes contentList by row count, so it
        // expects the same number of conditions each time.
        if (_conditions.Count <= 0) {
            float height = 0;
            foreach (string strCD in contentList) {
                GameObject cd = Instantiate(CDProty, CDScroll);
                WorkCDProty cdScrpt = cd.GetComponent<WorkCDProty>();
                Text txtCD = cd.GetComponent<Text>();
                txtCD.text = strCD;
                cdScrpt.UpdateContent(strCD);
                // Sums each row's rect height plus the layout spacing; the total becomes the
                // scroll content height below.
                height += cd.GetComponent<RectTransform>().rect.height + CDScroll.GetComponent<VerticalLayoutGroup>().spacing;
                _conditions.Add(cdScrpt);
            }
            // Forces a layout pass so the content rect's width is current before the new height is
            // applied.
            Canvas.ForceUpdateCanvases();
            RectTransform rect = CDScroll.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(rect.rect.width, height);
        }else {
            for (int i = 0; i < _conditions.Count; i++) {
                _conditions[i].UpdateContent(contentList[i]);
            }
        }

    }

    /// <summary>
    /// Adds one row every 0.05 seconds and then sizes the content; here each row counts the spacing
    /// twice, unlike the immediate build.
    /// </summary>
    public IEnumerator AddConditionTimeByTime(List<string> cdList) {
        float height = 0;
        foreach (string strCD in cdList) {
            GameObject cd = Instantiate(CDProty, CDScroll);
            WorkCDProty cdScrpt = cd.GetComponent<WorkCDProty>();
            cdScrpt.UpdateContent(strCD);
            height += cd.GetComponent<RectTransform>().rect.height + CDScroll.GetComponent<VerticalLayoutGroup>().spacing * 2;
            _conditions.Add(cdScrpt);
            yield return new WaitForSeconds(0.05f);
        }
        RectTransform rect = CDScroll.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(rect.rect.width, height);
    }

    public void UpdateImage(string path) {
        // When no sprite exists at the path, the image is cleared and its size is left unchanged.
        Sprite image = Resources.Load(path, typeof(Sprite)) as Sprite;
        imgContent.sprite = image;
        if (image) {
            imgContent.GetComponent<RectTransform>().sizeDelta = new Vector2(image.rect.width, image.rect.height);
        }

    }




    public void OnAcceptClick() {
        Tools.GetAudioSystem().PlayAcceptAudio();
        // In the tutorial, accepting only finishes the tutorial panel (if found) and closes; the
        // job id is not updated.
        if (PlayerData.GetInstance()._isTutorialing) {
            GameObject tutorial = GameObject.Find("Canvas/TUTORIAL_PANEL");
            if (tutorial) {
                tutorial.GetComponent<TutorialProty>().OnFinishPanel();
            }
            ShutDown();
            return;
        }
        GameObject gameSystem = GameObject.Find("GameSystem");
        if (gameSystem) {
            gameSystem.GetComponent<GameSystem>().ShowItemPanel(CareerType.WorkType, _selectID);
        }

        // The career item panel is shown before the new job id is stored.
        PlayerData.GetInstance().UpdateWorkID(_selectID, false);
        ShutDown();
    }

    /// <summary>
    /// Rebuilds the card for the stored id, reusing any existing condition rows.
    /// </summary>
    public void UpdateContent() {
        init(_selectID);
    }

    void ShutDown() {
        GameObject canvas = GameObject.Find("Canvas");
        // Closes by sending onClickBack to the career panel under Canvas; nothing is sent if that
        // child is absent.
        Transform panel = canvas.transform.Find("STRING_CAREER_SELECT_PANEL");
        if (panel) {
            panel.gameObject.SendMessage("onClickBack");
        }
    }
}
