/*
 * Builds a scrolling list of activity rows for one activity type, taking the candidates from the
 * matching GameSaveTool dictionary and sizing the scroll content to fit them. Every created row is
 * kept so that Refresh can have each one recheck itself. ShutDown is reached from the back button
 * or from a row's SendMessage. It reports a finished notice when the panel was opened with the
 * notice flag, then destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class activeSelectPanel : MonoBehaviour {

    public GameObject ASProty;
    public Transform ASScroll;
    public ScrollRect ASScrollRect;
    public Text txtTitle;

    private ActiveType _type;

    //lobal维护刷新信息所需
    private List<GameObject> itemList;

    public Image PanelShadow;

    //bool表示从提示消息面板跳转，行为意义是完成提示，要在面板关闭的时候count++;
    [HideInInspector]
    public bool _isWithDes;

    void Awake()
    {
        itemList = new List<GameObject>();
    }
    // Use this for initialization
    void Start ()
    {
        Color color = PanelShadow.color;
        // The shadow is fully opaque during the tutorial and fully transparent otherwise.
        color.a = PlayerData.GetInstance()._isTutorialing ? 1 : 0;
        PanelShadow.color = color;

        if ((float)Screen.height / Screen.width > 1.9f)
        {
            AdJustForIPX();
        }
    }


    public void InitSelection(ActiveType type)
    {
        _type = type;

        Dictionary<int, ActiveCell> candidates = new Dictionary<int, ActiveCell>();

        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        string typeName = string.Empty;
        switch (type)
        {
            case ActiveType.SportsAc:
                candidates = GameSaveTool.GetInstance()._sportsDict;
                typeName = isChinese ? "健康" : "Health";
                break;
            case ActiveType.EnterAc:
                candidates = GameSaveTool.GetInstance()._enterDict;
                typeName = isChinese ? "心情" : "Mood";
                break;
            case ActiveType.SocialAc:
                candidates = GameSaveTool.GetInstance()._socialDict;
                typeName = isChinese? "甜蜜": "Sweet Value";
                break;
            default:
                break;
        }

        txtTitle.text = typeName;

        //如果为空就不做事
        if (candidates == null || candidates.Count == 0)
            return;

        //总高度
        float totalHeight = 0;

        float width = ASScroll.GetComponent<RectTransform>().rect.width;
        int i = 0;
        foreach (KeyValuePair<int, ActiveCell> item in candidates)
        {
            GameObject instance = Instantiate(ASProty, ASScroll);
            itemList.Add(instance);

            // Content height is each row's height plus the layout spacing, summed over all rows;
            // three rows 200 high with spacing 10 give 630.
            totalHeight += instance.GetComponent<RectTransform>().rect.height + ASScroll.GetComponent<VerticalLayoutGroup>().spacing;

            instance.GetComponent<activeProty>().init(_type, item.Value);
            i++;
        }

        // Resizing the content to the summed height lets the ScrollRect scroll over every row.
        ASScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(width, totalHeight);

    }

    public void SetWithDes(bool withDes)
    {
        _isWithDes = withDes;
    }

    public void OnClickBack()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        ShutDown();
    }

    public void ShutDown()
    {
        // The notice is reported before the panel is destroyed, so it counts once per close of a
        // panel opened with SetWithDes(true).
        if (_isWithDes)
        {
            PlayerData.GetInstance().FinishedNotice();
        }
        Destroy(this.gameObject);
    }

    public void Refresh()
    {
        foreach (var item in itemList)
        {
            item.GetComponent<activeProty>().Refresh();
        }
    }

    /// <summary>
    /// On screens taller than a 1.9 height-to-width ratio, lowers the panel's top edge by 30 units
    /// when an object named SpecialObject exists in the scene; otherwise the offset stays the same.
    /// </summary>
    public void AdJustForIPX()
    {
        RectTransform rect = this.gameObject.GetComponent<RectTransform>();

        if(GameObject.Find("SpecialObject"))
        {
            rect.offsetMax -= new Vector2(0,30);
        }
        else
        {
            rect.offsetMax -= new Vector2(0, 0);
        }
    }

}
