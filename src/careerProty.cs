/*
 * Renders one row of the career selection list and commits the player's choice for it. init picks
 * a per-category setup that reads the catalog entry from GameSaveTool and fills the name, price
 * and picture. That setup then decides whether the accept button is hidden, greyed or clickable by
 * comparing the entry with the player's current choice in PlayerData. Lessons add a countdown and
 * a boost button, work adds requirement lines, and relations swap in family images. The stored
 * type and id let UpdateContent rebuild the row and let onAcceptClick apply the choice, start the
 * cooldown and close the enclosing panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class careerProty : MonoBehaviour {

	public Text txtName;
    public Text txtPrice;
	public Button btnAccept;
    public GameObject workCondition;
    public GameObject txtCondition;

    public Image imgContent;
    public Image imgSelect;
    //桥人物专用
    public Image imgRelate;
    public GameObject goMuilt;          //三个person ui + CPUParticle 关系文案
    public Image imgRelateMuilt;
    public Image imgSon;
    public Image imgDoughter;
    public Image imgGrandson;

    /// <summary>
    /// Moved up 30 units while the lesson countdown is visible and back down when it hides; txtName
    /// moves by 15 at the same times.
    /// </summary>
    public RectTransform imgMoneyLine;

    public GameObject CountDown;
    public Text txtCountDown;

    public Text txtBoost;
    public GameObject btnBoost;
    /// <summary>
    /// Activated only from InitLesson, for the lesson in progress or the one after it, when that
    /// lesson is not yet learned and PlayerData reports it boostable; it receives that lesson id.
    /// </summary>
    [SerializeField] private SpecialVideoButton btnVideoBoost;

    /// <summary>
    /// Set by each Init* method from the catalog entry. UpdateContent feeds it back to init, and
    /// onAcceptClick passes it to the item panel and PlayerData.
    /// </summary>
    private int _selectID = 0;
    private CareerType _selectType = CareerType.HomeType;
	// Use this for initialization
	public void init (CareerType type, int id) {
        _selectType = type;
        switch(type)
        {
            case CareerType.DietType:
                InitDiet(id);
                break;
            case CareerType.HomeType:
                InitHome(id);
                break;
            case CareerType.LessonType:
                InitLesson(id);
                break;
            case CareerType.RelateType:
                InitRelate(id);
                break;
            case CareerType.VehicleType:
                InitVehicle(id);
                break;
            case CareerType.WorkType:
                InitWork(id);
                break;
        }
	}

    void InitHome(int id)
    {
        // Home and diet rows follow the same path: catalog entry, then localized price string,
        // then button state against the player's current id for that category, then the picture by
        // id.
        HomeCell info = GameSaveTool.GetInstance().GetHomeInfo(id);
        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(25), info.price);
        _selectID = info.id;
        CheckNormalAvialible(PlayerData.GetInstance()._curHomeID, info.id, info.price);

        string fileName = "imgHouse/" + id;
        UpdateImage(fileName);
    }

    void InitDiet(int id)
    {
        DietCell info = GameSaveTool.GetInstance().GetDietInfo(id);
        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(25), info.price);
        _selectID = info.id;
        CheckNormalAvialible(PlayerData.GetInstance()._curDietID, info.id, info.price);

        string fileName = "imgDiet/" + id;
        UpdateImage(fileName);
    }

    void InitLesson(int id)
    {
        LessonCell info = GameSaveTool.GetInstance().GetLessonInfo(id);
        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(62), info.price, info.costTime);
        _selectID = info.id;

        // With no lesson in progress, the last entry of the learned list is used as current. For
        // learned [1,2,3], curID becomes 3 and lesson 4 is treated as the next one.
        int curID = PlayerData.GetInstance()._curLessonID;
        if (curID == 0 && PlayerData.GetInstance()._lessonLearned.Count > 0)
            curID = PlayerData.GetInstance()._lessonLearned[PlayerData.GetInstance()._lessonLearned.Count - 1];
        //check btnBoost
        if (curID == _selectID - 1 || curID == _selectID)
        {
            if (!PlayerData.GetInstance().IsLessonLearned(_selectID) && PlayerData.GetInstance().IsLessonBoostable(_selectID))
            {
                btnVideoBoost.gameObject.SetActive(true);
                btnVideoBoost.lessonID = _selectID;
            }
        }
        // Runs before ShowExtraLesson, so that method can override the accept and selected state
        // for the current lesson row.
        CheckNormalAvialible(curID, info.id, info.price);

        string fileName = "imgLesson/" + id;
        UpdateImage(fileName);
        ShowExtraLesson(curID, info);
    }

    /// <summary>
    /// Only the row whose id equals curID is changed. While a lesson is running, the row shows the
    /// remaining months: costTime 6 with 2 months spent reads 4/Month. Otherwise a learned lesson
    /// row is marked selected.
    /// </summary>
    void ShowExtraLesson(int curID, LessonCell info)
    {
        bool _isChinese = GameSaveTool.GetInstance()._isChinese;
        if (curID == info.id)
        {
            // 学习相关
            if (PlayerData.GetInstance()._curLessonID != 0)
            {
                // The offset is applied only while the countdown is still hidden, so rebuilding
                // the row through UpdateContent does not push the labels up a second time.
                if (!CountDown.activeSelf)
                {
                    RectTransform txtNameRect = txtName.GetComponent<RectTransform>();
                    txtNameRect.localPosition += new Vector3(0, 15, 0);
                    RectTransform moenyRect = imgMoneyLine;
                    moenyRect.localPosition += new Vector3(0, 30, 0);
                }
                int all = info.costTime;
                int spend = PlayerData.GetInstance()._lessonedMonth;
                string month = _isChinese ? "/月" : "/Month";
                CountDown.SetActive(true);
                txtCountDown.text = (all - spend) + month;

                //公跳的时候
                if (PlayerData.GetInstance()._isLessonStopped)
                {
                    // When the lesson is halted, the row shows a disabled accept button instead of
                    // the selected mark. ResetLearnExtra then undoes the label offset and hides
                    // the countdown that was just shown.
                    imgSelect.gameObject.SetActive(false);
                    btnAccept.gameObject.SetActive(true);
                    btnAccept.GetComponent<btnGray>().Disable();
                    btnAccept.interactable = false;

                    ResetLearnExtra();
                }
                else
                {
                    imgSelect.gameObject.SetActive(true);
                    btnAccept.gameObject.SetActive(false);
                }
            }
            else
            {
                // No lesson is in progress, so any countdown left from an earlier build is removed
                // before checking whether this lesson was learned.
                ResetLearnExtra();
                bool isFound = false;
                foreach (var learned in PlayerData.GetInstance()._lessonLearned)
                {
                    if (learned == info.id)
                    {
                        isFound = true;
                        break;
                    }
                }
                if (isFound)
                {
                    imgSelect.gameObject.SetActive(true);
                    btnAccept.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Mirrors the shift in ShowExtraLesson. The activeSelf guard subtracts the offsets only when
    /// they were added, which keeps the labels at their layout position.
    /// </summary>
    void ResetLearnExtra()
    {
        if(CountDown.activeSelf == true)
        {
            RectTransform txtNameRect = txtName.GetComponent<RectTransform>();
            txtNameRect.localPosition -= new Vector3(0, 15, 0);
            RectTransform moenyRect = imgMoneyLine;
            moenyRect.localPosition -= new Vector3(0, 30, 0);

            CountDown.SetActive(false);
        }
    }

    void InitRelate(int id)
    {
        RelateCell info = GameSaveTool.GetInstance().GetRelateInfo(id);
        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(25), info.price);
        _selectID = info.id;
        CheckNormalAvialible(PlayerData.GetInstance()._curRelateID, info.id, info.price);

        InitRelateImgWithID(id);
    }

    void InitRelateImgWithID(int id)
    {
        // Relation rows replace the generic picture. Ids up to 7 show one sprite at its native
        // size. Ids 8, 9 and 10 show the group frame with one, two or three family images turned
        // on cumulatively.
        imgContent.gameObject.SetActive(false);
        //前七单一选人，后面是选家庭游戏结束
        if (id <= 7)
        {
            string path = "imgRelate/relate" + id;
            Sprite s = Resources.Load(path, typeof(Sprite)) as Sprite;
            imgRelate.sprite = s;
            imgRelate.GetComponent<RectTransform>().sizeDelta = new Vector2(s.rect.width, s.rect.height);
            imgRelate.gameObject.SetActive(true);
        }
        else
        {
            goMuilt.SetActive(true);
            imgRelateMuilt.gameObject.SetActive(true);

            if (id == 8)
                imgSon.gameObject.SetActive(true);
            else if (id == 9)
            {
                imgSon.gameObject.SetActive(true);
                imgDoughter.gameObject.SetActive(true);
            }
            else if (id == 10)
            {
                imgSon.gameObject.SetActive(true);
                imgDoughter.gameObject.SetActive(true);
                imgGrandson.gameObject.SetActive(true);
            }
        }
    }

    void InitVehicle(int id)
    {
        VehicleCell info = GameSaveTool.GetInstance().GetVehicleInfo(id);
        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(63), info.price, info.monthlyPayment);
        _selectID = info.id;
        // Vehicles are ranked by their value field rather than by id, so CheckNormalAvialible is
        // not used here.
        CheckVehicleAvialible();

        string fileName = "imgVehicle/" + id;
        UpdateImage(fileName);
    }

    /// <summary>
    /// curValue is 0 when the player has no vehicle. A row with a value at or below the current one
    /// hides accept. A row exactly one step above is clickable if the player can pay and
    /// SelectCDManager allows the category. Rows further above are shown greyed: with current value
    /// 2, value 3 is buyable and value 5 is greyed. The tutorial check of CheckNormalAvialible is
    /// not applied here.
    /// </summary>
    void CheckVehicleAvialible()
    {
        int curValue = 0;
        if (PlayerData.GetInstance()._curVehicleID != 0)
        {
            curValue = GameSaveTool.GetInstance().GetVehicleInfo(PlayerData.GetInstance()._curVehicleID).value;
            //交通工具面板
            if (PlayerData.GetInstance()._curVehicleID == _selectID)
            {
                imgSelect.gameObject.SetActive(true);
            }
        }

        VehicleCell info = GameSaveTool.GetInstance().GetVehicleInfo(_selectID);
        if (info.value <= curValue)
        {
            btnAccept.gameObject.SetActive(false);
        }
        else if (info.value == curValue + 1)
        {
            btnAccept.gameObject.SetActive(true);
            btnAccept.interactable = (PlayerData.GetInstance()._curMoney >= info.price 
                && SelectCDManager.GetInstance().IsSelectCoolDown(_selectType));
        }
        else
        {
            btnAccept.gameObject.SetActive(true);
            btnAccept.interactable = false;
        }

        string strAccept = GameSaveTool.GetInstance()._isChinese ? "接受" : "Accept";
        btnAccept.GetComponentInChildren<Text>().text = strAccept;
    }

    void InitWork(int id)
    {
        WorkCell info = GameSaveTool.GetInstance().GetWorkInfo(id);
        txtName.text = info.name;
        txtPrice.text = string.Format(Tools.GetLang(25), info.price);
        _selectID = info.id;
        CheckNormalAvialible(PlayerData.GetInstance()._curWorkID, info.id, info.price);

        InitWorkConditon(info);

        string fileName = "imgWork/" + id;
        UpdateImage(fileName);
    }

    /// <summary>
    /// The sprite is assigned even when loading fails, but the rect is resized to the sprite's own
    /// size only when one was found.
    /// </summary>
    void UpdateImage(string path)
    {
        Sprite s = Resources.Load(path, typeof(Sprite)) as Sprite;
        imgContent.sprite = s;
        if(s)
            imgContent.GetComponent<RectTransform>().sizeDelta = new Vector2(s.rect.width, s.rect.height);
    }

    /// <summary>
    /// Treats ids as an ordered ladder. The current id shows selected, lower ids hide accept, the
    /// next id (curID+1) is clickable and anything further is greyed. With curID 3, row 4 is
    /// clickable, row 6 is greyed and row 2 is hidden. The later checks only grey or hide the
    /// button, so they cannot re-enable it.
    /// </summary>
    void CheckNormalAvialible(int curID, int id, int price)
    {
        if (id == curID)
        {
            btnAccept.gameObject.SetActive(false);
            imgSelect.gameObject.SetActive(true);
        }
        else if (id < curID)
        {
            btnAccept.gameObject.SetActive(false);
            if (_selectType == CareerType.LessonType)
                imgSelect.gameObject.SetActive(true);
        }
        else if (id > curID + 1)
        {
            btnAccept.interactable = false;
        }
        else
        {
            btnAccept.interactable = true;
        }

        // Because && binds tighter than ||, this greys the button in two cases. One is when the
        // price exceeds the player's money on a non-work row. The other is whenever
        // SelectCDManager does not report the category available, whatever the type. Work rows
        // skip the money test.
        if (price > PlayerData.GetInstance()._curMoney && _selectType != CareerType.WorkType
            || !SelectCDManager.GetInstance().IsSelectCoolDown(_selectType))
             btnAccept.interactable = false;
        //桥的时候,如果是学过 不出现
        if (_selectType == CareerType.LessonType)
        {
            // A learned lesson never offers accept, and no lesson can be accepted while another
            // one is running.
            foreach (var learned in PlayerData.GetInstance()._lessonLearned)
            {
                if (learned == id)
                {
                    btnAccept.gameObject.SetActive(false);
                    break;
                }
            }
            if (PlayerData.GetInstance()._curLessonID != 0)
                btnAccept.interactable = false;
        }

        string strAccept = GameSaveTool.GetInstance()._isChinese ? "接受" : "Accept";
        btnAccept.GetComponentInChildren<Text>().text = strAccept;

        //Tutorial
        if (PlayerData.GetInstance()._isTutorialing && _selectID != 1)
            btnAccept.interactable = false;
    }

    /// <summary>
    /// Adds one text line per non-zero requirement of the job and records it by WorkFailedType, so
    /// failed requirements can be coloured red below. Runs after CheckNormalAvialible and can only
    /// further grey or hide accept.
    /// </summary>
    void InitWorkConditon(WorkCell info)
    {
        // Lines from an earlier init are removed so UpdateContent does not repeat them.
        foreach (Transform old in workCondition.transform)
        {
            Destroy(old.gameObject);
        }
        // Each requirement adds its own key at most once, so Add never meets a duplicate within
        // one call.
        var dict = new Dictionary<WorkFailedType, GameObject>();
        if (info.homeCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(65) + GameSaveTool.GetInstance().GetHomeInfo(info.homeCD).name;
            dict.Add(WorkFailedType.HOME_CONDITON, goTmp);
        }

        if (info.dietCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(65) + GameSaveTool.GetInstance().GetDietInfo(info.dietCD).name;
            dict.Add(WorkFailedType.DIET_CONDITION, goTmp);
        }
        if(info.relateCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(65) + GameSaveTool.GetInstance().GetRelateInfo(info.relateCD).name;
            dict.Add(WorkFailedType.RELATE_CONDITION, goTmp);
        }
        if (info.lessonCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(65) + GameSaveTool.GetInstance().GetLessonInfo(info.lessonCD).name;
            dict.Add(WorkFailedType.LESSON_CONDITION, goTmp);
        }
        if(info.vehicleCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(65) + GameSaveTool.GetInstance().GetVehicleInfo(info.vehicleCD).name;
            dict.Add(WorkFailedType.VEHICLE_CONDITION, goTmp);
        }
        if(info.savingCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(66) + info.savingCD;
            dict.Add(WorkFailedType.SAVING_CONDITON, goTmp);
        }
        if(info.healthCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = Tools.GetLang(67) + info.healthCD;
            dict.Add(WorkFailedType.HEALTH_CONDITON, goTmp);
        }
        if (info.workMCD != 0)
        {
            GameObject goTmp = Instantiate(txtCondition);
            goTmp.transform.SetParent(workCondition.transform);
            goTmp.GetComponent<Text>().text = string.Format(Tools.GetLang(64), info.workMCD);
            dict.Add(WorkFailedType.WORKMONTH_CONDITON, goTmp);
        }

        // Jobs above the current one are checked against PlayerData. The current job and lower
        // ones simply hide accept.
        if (info.id > PlayerData.GetInstance()._curWorkID)
        {
            List<int> list = PlayerData.GetInstance().CheckWorkAvaliable(info.id);
            // Work stays greyed unless every requirement is met and it is exactly the next job;
            // CheckNormalAvialible has already greyed it for the cooldown and the tutorial.
            if (list.Count != 0 || info.id != PlayerData.GetInstance()._curWorkID + 1)
            {
                btnAccept.interactable = false;
            }
            foreach (var i in list)
            {
                // Each id returned by CheckWorkAvaliable must be one of the requirement types
                // added above, because the dictionary indexer throws KeyNotFoundException for a
                // missing key.
                GameObject go = dict[(WorkFailedType)i];
                go.GetComponent<Text>().color = Color.red;
            }
        }
        else
        {
            btnAccept.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Buys a fixed shop entry through PlayerData and does not change this row's state directly.
    /// </summary>
    public void OnBoostClick()
    {
        ShopGoodsCell shopGoods = GameSaveTool.GetInstance().GetShopGoodsInfo(12); //12是加速事务所完成的id
        PlayerData.GetInstance().BuyShopItem(shopGoods, false);
    }
	/// <summary>
	/// In the tutorial, the tutorial panel is told to finish. For every category except relations,
	/// the selection panel then closes without writing the choice to PlayerData or starting a
	/// cooldown. Otherwise the item panel is shown, the matching PlayerData update runs, the
	/// category cooldown starts and the panel closes.
	/// </summary>
	public void onAcceptClick()
	{
        Tools.GetAudioSystem().PlayAcceptAudio();
        if (PlayerData.GetInstance()._isTutorialing)
        {
            GameObject goTutorial = GameObject.Find("Canvas/TUTORIAL_PANEL");
            if (goTutorial)
            {
                goTutorial.GetComponent<TutorialProty>().OnFinishPanel();
            }
            if(_selectType != CareerType.RelateType)
            {
                ShutDown();
                return;
            }
        }

		GameObject goGame = GameObject.Find("GameSystem");
        if (goGame)
        {
            goGame.GetComponent<GameSystem>().ShowItemPanel(_selectType, _selectID);
        }

        switch(_selectType)
        {
            case CareerType.DietType:
                PlayerData.GetInstance().UpdateDietID(_selectID);
                break;
            case CareerType.HomeType:
                PlayerData.GetInstance().UpdateHomeID(_selectID);
                break;
            case CareerType.LessonType:
                PlayerData.GetInstance().UpdateLessonID(_selectID);
                break;
            case CareerType.RelateType:
                PlayerData.GetInstance().UpdateRelateID(_selectID);
                break;
            case CareerType.VehicleType:
                PlayerData.GetInstance().UpdateVehicleID(_selectID);
                break;
            case CareerType.WorkType:
                PlayerData.GetInstance().UpdateWorkID(_selectID, false);
                break;
        }
        // Started after the update, so CheckNormalAvialible and CheckVehicleAvialible grey this
        // category's careerProty rows until SelectCDManager reports it available again.
        SelectCDManager.GetInstance().SetSelectCoolDown(_selectType);

        ShutDown();
    }

    public void UpdateContent()
    {
        // Rebuilds the row from the stored type and id. Called from careerSelectPanel.Refresh.
        init(_selectType, _selectID);
    }

    void ShutDown()
    {
        // Looks up the selection panel by name under Canvas and sends it ShutDown, which in
        // careerSelectPanel destroys the whole panel along with this row. Nothing is sent if the
        // panel is not found there.
        GameObject goCanvas = GameObject.Find("Canvas");
        Transform select = goCanvas.transform.Find("STRING_CAREER_SELECT_PANEL");
        if (select)
        {
            select.gameObject.SendMessage("ShutDown");
        }
    }
}
