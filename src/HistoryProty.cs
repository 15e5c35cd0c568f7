/*
 * Fills one history entry's layout: a fixed work, date and age block plus optional home, diet,
 * relation and vehicle rows, each made of a value text, a title text and an icon. InitHistory
 * hides every optional row whose ID is 0, counts them, and raises each later visible row by that
 * count times TXT_INTER so no gaps remain. After forcing a canvas rebuild it measures the widest
 * title, shifts the detail column by that width less 95, and shortens the whole panel by one row
 * step per hidden row. All moves are added to current positions, so InitHistory is meant to run
 * once per instance.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class HistoryProty : MonoBehaviour
{
    public Text txtWork;
    public Text txtDate;
    public Text txtAge;
    public Text txtMoney;
    public Text txtHome;
    public Text txtDiet;
    public Text txtRelate;
    public Text txtVehicle;

    //title
    public Text titleWork;
    public Text titleDate;
    public Text titleAge;
    public Text titleMoney;
    public Text titleHome;
    public Text titleDiet;
    public Text titleRelate;
    public Text titleVehicle;

    //Image
    public Image imgWork;
    public Image imgDate;
    public Image imgAge;
    public Image imgMoney;
    public Image imgHome;
    public Image imgDiet;
    public Image imgRelate;
    public Image imgVehicle;

    public Transform TitleTrans;
    public Transform DetailTrans;
    public Text txtBankrupt;   //破产重启

    /// <summary>
    /// Vertical step in local units between rows; it closes the gaps left by hidden rows, shrinks
    /// the panel height, and makes room for the bankruptcy line.
    /// </summary>
    public float TXT_INTER;


    public void InitHistory(History history)
    {
        bool isCN = GameSaveTool.GetInstance()._isChinese;
        // A bankruptcy entry shows an extra line, so the title and detail columns both drop by one
        // row step to make room for it.
        if(history.thatType == (int)HistoryType.Bankrupt)
        {
            txtBankrupt.text = isCN ? "破产了！！！" : "Bankrupted!!!";
            txtBankrupt.gameObject.SetActive(true);
            RectTransform rt_title = TitleTrans.GetComponent<RectTransform>();
            rt_title.localPosition = rt_title.localPosition + new Vector3(0,-TXT_INTER);
            RectTransform rt_detail = DetailTrans.GetComponent<RectTransform>();
            rt_detail.localPosition = rt_detail.localPosition + new Vector3(0,-TXT_INTER);
        }

        // Number of optional rows hidden so far; each visible row below is raised by lostCount *
        // TXT_INTER, and the final total shrinks the panel.
        int lostCount = 0;
        // Work, date and age have no empty case and are always filled; the work name and the work
        // icon both come from thatWorkID.
        txtWork.text = GameSaveTool.GetInstance().GetWorkInfo(history.thatWorkID).name;
        titleWork.text = Tools.GetLang(1) + ":";
        imgWork.sprite = Tools.LoadSprite("imgWork/" + history.thatWorkID);
        txtDate.text = Tools.formatDate(history.thatDay);
        titleDate.text = (isCN ? "日期" : "Date") + ":";

        txtAge.text = "" + history.thatAge;
        titleAge.text = (isCN ? "年龄" : "Age") + ":";

        //破产时不显示金币
        if(history.thatType == (int)HistoryType.Bankrupt)
        {
            txtMoney.gameObject.SetActive(false);
            titleMoney.gameObject.SetActive(false);
            imgMoney.gameObject.SetActive(false);
        }
        else
        {
            txtMoney.text = Tools.formatMoneyWithComma(history.thatMoney);
            titleMoney.text = (isCN ? "金币" : "Coin") + ":";
        }

        //没有房子
        if (history.thatHomeID == 0)
        {
            txtHome.gameObject.SetActive(false);
            titleHome.gameObject.SetActive(false);
            imgHome.gameObject.SetActive(false);

            lostCount++;
        }
        else
        {
            txtHome.text = GameSaveTool.GetInstance().GetHomeInfo(history.thatHomeID).name;
            titleHome.text = Tools.GetLang(4) + ":";
            imgHome.sprite = Tools.LoadSprite("imgHouse/" + history.thatHomeID);

            RectTransform homeRect = txtHome.GetComponent<RectTransform>();
            // Positive y moves up; home is the first optional row and nothing above it increments
            // lostCount, so the shift here is always 0.
            homeRect.localPosition = homeRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform titleHomeRect = titleHome.GetComponent<RectTransform>();
            titleHomeRect.localPosition = titleHomeRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform imgHomeRect = imgHome.GetComponent<RectTransform>();
            imgHomeRect.localPosition = imgHomeRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);

        }

        //没有饮食
        if (history.thatDietID == 0)
        {
            txtDiet.gameObject.SetActive(false);
            titleDiet.gameObject.SetActive(false);
            imgDiet.gameObject.SetActive(false);

            lostCount++;
        }
        else
        {
            txtDiet.text = GameSaveTool.GetInstance().GetDietInfo(history.thatDietID).name;
            titleDiet.text = Tools.GetLang(2) +":";
            imgDiet.sprite = Tools.LoadSprite("imgDiet/" + history.thatDietID);

            RectTransform dietRect = txtDiet.GetComponent<RectTransform>();
            // If home was hidden, lostCount is 1 and the diet row rises one step, e.g. 40 units
            // with TXT_INTER 40, into the home row's slot.
            dietRect.localPosition = dietRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform titleDietRect = titleDiet.GetComponent<RectTransform>();
            titleDietRect.localPosition = titleDietRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform imgDietRect = imgDiet.GetComponent<RectTransform>();
            imgDietRect.localPosition = imgDietRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);

        }

        //没有感情
        if (history.thatRelateID == 0)
        {
            txtRelate.gameObject.SetActive(false);
            titleRelate.gameObject.SetActive(false);
            imgRelate.gameObject.SetActive(false);

            lostCount++;
        }
        else
        {
            txtRelate.text = GameSaveTool.GetInstance().GetRelateInfo(history.thatRelateID).name;
            titleRelate.text = Tools.GetLang(5) +":";
            // Relation IDs above 8 share icon 8; for example ID 11 loads imgRelate/icon/8, while
            // the name text still comes from ID 11.
            int relateID = history.thatRelateID > 8 ? 8 : history.thatRelateID;  // 8 + others
            imgRelate.sprite = Tools.LoadSprite("imgRelate/icon/" + relateID);

            RectTransform relateRect = txtRelate.GetComponent<RectTransform>();
            relateRect.localPosition = relateRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform titleRelateRect = titleRelate.GetComponent<RectTransform>();
            titleRelateRect.localPosition = titleRelateRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform imgRelateRect = imgRelate.GetComponent<RectTransform>();
            imgRelateRect.localPosition = imgRelateRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
        }

        //没有交通
        if (history.thatVehicleID == 0)
        {
            txtVehicle.gameObject.SetActive(false);
            titleVehicle.gameObject.SetActive(false);
            imgVehicle.gameObject.SetActive(false);

            lostCount++;
        }
        else
        {
            txtVehicle.text = GameSaveTool.GetInstance().GetVehicleInfo(history.thatVehicleID).name;
            titleVehicle.text = Tools.GetLang(6) +":";
            imgVehicle.sprite = Tools.LoadSprite("imgVehicle/" + history.thatVehicleID);

            RectTransform vehicleRect = txtVehicle.GetComponent<RectTransform>();
            // Vehicle is the last row, so it rises by up to three steps when home, diet and
            // relation are all hidden.
            vehicleRect.localPosition = vehicleRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform titleVehicleRect = titleVehicle.GetComponent<RectTransform>();
            titleVehicleRect.localPosition = titleVehicleRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
            RectTransform imgVehicleRect = imgVehicle.GetComponent<RectTransform>();
            imgVehicleRect.localPosition = imgVehicleRect.localPosition + new Vector3(0, lostCount * TXT_INTER, 0);
        }

        // Rebuilds the layout now so the title texts' rect widths reflect the strings just
        // assigned before GetMaxSize reads them.
        Canvas.ForceUpdateCanvases();

        AdjustText(GetMaxSize());

        //更新大小
        AdjustContentSize(lostCount);
    }
    /// <summary>
    /// 调整文字内容到固定的允许位置
    /// </summary>
    void AdjustText(float maxSize)
    {
        // Example: a widest title of 120 moves the detail column 25 units right; a widest title of
        // 80 moves it 15 units left.
        DetailTrans.localPosition += new Vector3(maxSize - 95, 0);
    }

    /// <summary>
    /// 略掉空的属性 ，调整Poroty的整体大小
    /// </summary>
    private void AdjustContentSize(int count)
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Keeps the width and lowers the height by one step per hidden row, e.g. 3 hidden rows
        // with TXT_INTER 40 remove 120 units; the canvas is rebuilt again so parents see the new
        // size.
        rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, rectTransform.rect.height - count * TXT_INTER);
        Canvas.ForceUpdateCanvases();
    }

    float GetMaxSize()
    {
        // Returns the largest rect width among the eight title texts and TitleTrans, hidden titles
        // included; it starts at 0, so it never returns a negative value.
        float maxSize = 0;
        List<RectTransform> widthList = new List<RectTransform>();
        widthList.Add(titleAge.GetComponent<RectTransform>());
        widthList.Add(titleDate.GetComponent<RectTransform>());
        widthList.Add(titleDiet.GetComponent<RectTransform>());
        widthList.Add(titleHome.GetComponent<RectTransform>());
        widthList.Add(titleWork.GetComponent<RectTransform>());
        widthList.Add(titleMoney.GetComponent<RectTransform>());
        widthList.Add(titleRelate.GetComponent<RectTransform>());
        widthList.Add(titleVehicle.GetComponent<RectTransform>());
        widthList.Add(TitleTrans.GetComponent<RectTransform>());


        foreach (RectTransform item in widthList)
        {
            if(item.rect.width>maxSize)
                maxSize = item.rect.width;
        }

        return maxSize;

    }
}
