/*
 * Builds and drives the scrollable list where the player picks a home, job, diet, lesson, relation
 * or vehicle. InitSelect stores the category and creates one row per catalog entry through
 * InitItem, which adds up row heights into _height. AdjustHeight then sizes the content and
 * records its position, and JumpToItem offsets it so the player's current entry is in view.
 * itemList keeps the rows so Refresh can ask each to rebuild. ShutDown destroys the panel,
 * including when a row sends it the ShutDown message.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
public class careerSelectPanel : Singleton<careerSelectPanel> {
    public GameObject CSProty;
    public GameObject workProty;
    public GameObject BoostProty;
    public GameObject SpecialProty;

    public Transform CSScroll;

    public ScrollRect CSScrollRect;
    public Text txtTitle;
    private CareerType _type;
    /// <summary>
    /// _height accumulates row heights plus spacing during one build; _width is the content width
    /// that every row is stretched to.
    /// </summary>
    private float _height;
    private float _width;
    /// <summary>
    /// Base content position that JumpToItem offsets from. Start records it, and AdjustHeight
    /// overwrites it after each build.
    /// </summary>
    private Vector3 _oldPos;

    /// <summary>
    /// Every row created, in list order, so Refresh can reach them.
    /// </summary>
    private List<GameObject> itemList = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        _oldPos = CSScroll.transform.position;
        //这里是后面加上的适配IPX的一个不太适合的方式，后面可以用视频里面的方式写
        if ((float)Screen.height / Screen.width > 1.9f)
        {
            // Runs only on screens taller than 1.9 times their width; a 2436 by 1125 screen gives
            // about 2.17.
            AdJustForIPX();
        }
    }

    /// <summary>
    /// Rows are added to CSScroll and itemList without clearing any created earlier. The title is
    /// set after the list is built.
    /// </summary>
    public void InitSelect(CareerType type)
    {
        _type = type;
        string strTitle = string.Empty;
        switch (type) {
            case CareerType.HomeType:
                InitHomeList();
                strTitle = Tools.GetLang(4);
                break;
            case CareerType.WorkType:
                InitWorkList();
                strTitle = Tools.GetLang(1);
                break;
            case CareerType.DietType:
                InitDietList();
                strTitle = Tools.GetLang(2);
                break;
            case CareerType.LessonType:
                InitLessonList();
                strTitle = Tools.GetLang(3);
                break;
            case CareerType.RelateType:
                InitRelateList();
                strTitle = Tools.GetLang(5);
                break;
            case CareerType.VehicleType:
                InitVehicleList();
                strTitle = Tools.GetLang(6);
                break;
        }
        txtTitle.text = strTitle;
    }

    /// <summary>
    /// The list builders share one pattern. Each resets _height, creates a row per dictionary entry
    /// and notes the position and height of the player's current entry, then sizes the content and
    /// jumps to it. If the current entry is absent, curIndex stays 0 and the list stays at the top.
    /// </summary>
    void InitHomeList()
    {
        var dict = GameSaveTool.GetInstance()._homeDict;
        _width = CSScroll.GetComponent<RectTransform>().rect.width;
        _height = 0;
        int index = 0;
        int curIndex = 0;
        float curHeight = 0;
        foreach(var kv in dict)
        {
            var go = InitItem(kv.Value.id);
            if(kv.Value.id == PlayerData.GetInstance()._curHomeID)
            {
                 curHeight = go.GetComponent<RectTransform>().rect.height;
                 curIndex = index;
            }
            index++;
        }
        AdjustHeight();
        JumpToItem(curIndex, curHeight);
    }

    void InitWorkList()
    {
        var dict = GameSaveTool.GetInstance()._workDict;
        _width = CSScroll.GetComponent<RectTransform>().rect.width;
        _height = 0;
        int index = 0;
        int curIndex = 0;
        float curHeight = 0;
        foreach (var kv in dict)
        {
            var go = InitItem(kv.Value.id);
            if (kv.Value.id == PlayerData.GetInstance()._curWorkID)
            {
                curHeight = go.GetComponent<RectTransform>().rect.height;
                curIndex = index;
            }
            index++;
        }
        AdjustHeight();
        JumpToItem(curIndex, curHeight);
    }

    void InitDietList()
    {
        var dict = GameSaveTool.GetInstance()._dietDict;
        _width = CSScroll.GetComponent<RectTransform>().rect.width;
        _height = 0;
        int index = 0;
        int curIndex = 0;
        float curHeight = 0;
        foreach (var kv in dict)
        {
            var go = InitItem(kv.Value.id);
            if (kv.Value.id == PlayerData.GetInstance()._curDietID)
            {
                curHeight = go.GetComponent<RectTransform>().rect.height;
                curIndex = index;
            }
            index++;
        }
        AdjustHeight();
        JumpToItem(curIndex, curHeight);
    }

    void InitRelateList()
    {
        var dict = GameSaveTool.GetInstance()._relateDict;
        _width = CSScroll.GetComponent<RectTransform>().rect.width;
        _height = 0;
        int index = 0;
        int curIndex = 0;
        float curHeight = 0;
        foreach (var kv in dict)
        {
            var go = InitItem(kv.Value.id);
            if (kv.Value.id == PlayerData.GetInstance()._curRelateID)
            {
                curHeight = go.GetComponent<RectTransform>().rect.height;
                curIndex = index;
            }
            index++;
        }
        AdjustHeight();
        JumpToItem(curIndex, curHeight);
    }

    void InitLessonList()
    {
        var dict = GameSaveTool.GetInstance()._lessonDict;
        _width = CSScroll.GetComponent<RectTransform>().rect.width;
        _height = 0;
        int index = 0;
        int curIndex = 0;
        float curHeight = 0;
        foreach (var kv in dict)
        {
            var go = InitItem(kv.Value.id);
            // Uses the same fallback as careerProty.InitLesson: with no lesson in progress, the
            // last learned lesson counts as current, so the list jumps to the row shown as
            // selected.
            int tmpId = PlayerData.GetInstance()._curLessonID;
            if (tmpId == 0 && PlayerData.GetInstance()._lessonLearned.Count > 0)
                tmpId = PlayerData.GetInstance()._lessonLearned[PlayerData.GetInstance()._lessonLearned.Count - 1];
            if (kv.Value.id == tmpId)
            {
                curHeight = go.GetComponent<RectTransform>().rect.height;
                curIndex = index;
            }
            index++;
        }
        AdjustHeight();
        JumpToItem(curIndex, curHeight);
    }

    void InitVehicleList()
    {
        var dict = GameSaveTool.GetInstance()._vehicleDict;
        _width = CSScroll.GetComponent<RectTransform>().rect.width;
        _height = 0;
        int index = 0;
        int curIndex = 0;
        float curHeight = 0;
        foreach (var kv in dict)
        {
            // Vehicles flagged as shop goods are left out. Since index counts only listed rows,
            // the jump position matches the visible order.
            if (kv.Value.isShopGoods != 0)
                continue;
            var go = InitItem(kv.Value.id);
            if (kv.Value.id == PlayerData.GetInstance()._curVehicleID)
            {
                curHeight = go.GetComponent<RectTransform>().rect.height;
                curIndex = index;
            }
            index++;
        }
        AdjustHeight();
        JumpToItem(curIndex, curHeight);
    }

    /// <summary>
    /// Assumes every row above the current one has the current row's height. For index 3, height
    /// 200 and spacing 10, the content moves up by 630 from _oldPos.
    /// </summary>
    void JumpToItem(int index, float itemHeight)
    {
        float scrollSpacing = CSScroll.GetComponent<VerticalLayoutGroup>().spacing;
        float scrollVal = itemHeight * index + scrollSpacing * index;

        Vector3 newPos = new Vector3(_oldPos.x, _oldPos.y + scrollVal, _oldPos.z);
        CSScroll.GetComponent<RectTransform>().localPosition = newPos;
    }

    /// <summary>
    /// Picks the row prefab: work rows, boost rows, special rows for shop-linked vehicles and
    /// lesson id 15, and the generic careerProty otherwise. Each row is stretched to the content
    /// width while keeping its height, and that height plus one spacing is added to _height; 5 rows
    /// of 200 with spacing 10 give 1050.
    /// </summary>
    GameObject InitItem(int id, bool isBoost = false)
    {
        GameObject go;
        if (_type == CareerType.WorkType)
        {
            go = Instantiate(workProty, CSScroll);
            go.GetComponent<WorkProty>().init(id);
        }
        else if(isBoost)
        {
            go = Instantiate(BoostProty, CSScroll);
        }
        else if (_type == CareerType.VehicleType && GameSaveTool.GetInstance().GetVehicleInfo(id).isShopGoods != 0)
        {
            var info = GameSaveTool.GetInstance().GetVehicleInfo(id);
            go = Instantiate(SpecialProty, CSScroll);
            go.GetComponent<SpecialItemProty>().InitWithItemID(info.isShopGoods);
        }
        else if (_type == CareerType.LessonType && id == 15)
        {
            // 雅思
            go = Instantiate(SpecialProty, CSScroll);
            go.GetComponent<SpecialItemProty>().InitWithItemID(id);
        }
        else
        {
            go = Instantiate(CSProty, CSScroll);
            go.GetComponent<careerProty>().init(_type, id);
        }
        float goHeight = go.GetComponent<RectTransform>().rect.height;
        go.GetComponent<RectTransform>().sizeDelta = new Vector2(_width, goHeight);
        _height += goHeight + CSScroll.GetComponent<VerticalLayoutGroup>().spacing;
        itemList.Add(go);
        return go;
    }

    /// <summary>
    /// Must run after all rows are added and before JumpToItem, since it fixes the content size and
    /// the base position the jump is measured from.
    /// </summary>
    void AdjustHeight()
    {
        var rect = CSScroll.GetComponent<RectTransform>();
        rect.sizeDelta = new Vector2(_width, _height);
        _oldPos = rect.localPosition;
    }
    public void onClickBack()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        ShutDown();
    }

    /// <summary>
    /// Destroys the panel with all its rows; careerProty.ShutDown reaches this through SendMessage.
    /// </summary>
    public void ShutDown()
    {
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Special and boost rows have no careerProty and are skipped. On the work list every row is
    /// expected to carry WorkProty.
    /// </summary>
    public void Refresh()
    {
        foreach(var go in itemList)
        {
            if (_type == CareerType.WorkType)
            {
                go.GetComponent<WorkProty>().UpdateContent();
            }
            else
            {
                var c = go.GetComponent<careerProty>();
                if (c)
                    c.UpdateContent();
            }
        }
    }
    public void AdJustForIPX()
    {
        RectTransform notchT = this.gameObject.GetComponent<RectTransform>();
        notchT.offsetMax -= new Vector2(0, 0);
    }
}
