/*
 * Keeps a scrolling log of monthly money lines cloned from the txtProty prefab into txtScroll.
 * UpdateEvent adds one month's rows to _listEvent in creation order, then reorders siblings so the
 * newest block sits on top in a fixed order: income, outgo, house, diet, relation, vehicle,
 * lesson, lesson progress. The list is trimmed to 20 rows by dropping the earliest added, the
 * content height is recomputed, and the texts are handed to PlayerData. ShowAllSavedEvent rebuilds
 * rows from those saved strings. Start creates the list, so it must run before either call.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class monthlyPanel : MonoBehaviour
{
    public GameObject txtProty;
    public GameObject txtEmpty;
    public Transform txtScroll;
    public RectTransform Parent;

    //save history
    private List<GameObject> _listEvent;

    void Start()
    {
        _listEvent = new List<GameObject>();
    }

    public void UpdateEvent(long inCome, long outCome,long houseRent, long dietRent, long relateRent, long vehicleRent,long lessonRent,int lessonID,int lessonedMonth)
    {
        GameObject eventMIn = Instantiate(txtProty, txtScroll);
        _listEvent.Add(eventMIn);
        eventMIn.GetComponent<Text>().text = string.Format(Tools.GetLang(9), inCome);

        GameObject eventMOut = Instantiate(txtProty, txtScroll);
        _listEvent.Add(eventMOut);
        // The outgoing total adds lessonRent on top of outCome, e.g. 500 and 200 show 700.
        eventMOut.GetComponent<Text>().text = string.Format(Tools.GetLang(10), outCome+ lessonRent);

        GameObject eventMRH = Instantiate(txtProty, txtScroll);
        _listEvent.Add(eventMRH);
        eventMRH.GetComponent<Text>().text = string.Format(Tools.GetLang(12), houseRent);

        // Income, outgo and house rows are always written even when zero; the remaining rows
        // appear only for a positive amount.
        if(lessonRent>0)
        {
            GameObject eventLesson = Instantiate(txtProty, txtScroll);
            _listEvent.Add(eventLesson);
            eventLesson.GetComponent<Text>().text = string.Format(Tools.GetLang(16), lessonRent);


            LessonCell lessonCell = GameSaveTool.GetInstance().GetLessonInfo(lessonID);
            GameObject eventLessonMany = Instantiate(txtProty, txtScroll);
            _listEvent.Add(eventLessonMany);
            // Shows months already taken against the lesson's costTime, both from lessonID's
            // record.
            eventLessonMany.GetComponent<Text>().text = string.Format(Tools.GetLang(18), lessonedMonth,lessonCell.costTime);

           
            // Each SetAsFirstSibling moves a row to the top, so rows moved later end up higher;
            // moving progress before lesson leaves lesson above its progress line.
            eventLessonMany.transform.SetAsFirstSibling();
            eventLesson.transform.SetAsFirstSibling();
        }

        if(vehicleRent>0)
        {
            GameObject eventMRV = Instantiate(txtProty, txtScroll);
            _listEvent.Add(eventMRV);
            eventMRV.GetComponent<Text>().text = string.Format(Tools.GetLang(15), vehicleRent);
            eventMRV.transform.SetAsFirstSibling();
        }

        if(relateRent>0)
        {
            GameObject eventMRR = Instantiate(txtProty, txtScroll);
            _listEvent.Add(eventMRR);
            eventMRR.GetComponent<Text>().text = string.Format(Tools.GetLang(14), relateRent);
            eventMRR.transform.SetAsFirstSibling();
        }

        if(dietRent>0)
        {
            GameObject eventMRD = Instantiate(txtProty, txtScroll);
            _listEvent.Add(eventMRD);
            eventMRD.GetComponent<Text>().text = string.Format(Tools.GetLang(13), dietRent);
            eventMRD.transform.SetAsFirstSibling();
        }




        // House, outgo and income are moved last, so income becomes the topmost row, then outgo,
        // then house.
        eventMRH.transform.SetAsFirstSibling();
        
        eventMOut.transform.SetAsFirstSibling();
        eventMIn.transform.SetAsFirstSibling();

        //remove exceed event
        if(_listEvent.Count > 20)
        {
            // Example: 23 rows trigger the trim, and the three earliest added rows are destroyed.
            RemoveUserlessEvent();
        }
        Canvas.ForceUpdateCanvases();
        UpdateContentSize();
    }

    void UpdateContentSize()
    {
        int count = _listEvent.Count;
        float vspace = txtScroll.GetComponent<VerticalLayoutGroup>().spacing;

        float width = txtScroll.GetComponent<RectTransform>().rect.width;
        float height = 0;
        foreach (GameObject item in _listEvent)
        {
            // Height is the sum of row height plus spacing, e.g. three 30-unit rows with spacing 5
            // give 105.
            height += (item.GetComponent<RectTransform>().rect.height + vspace);
        }

        txtScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
        RectTransform tranTest = txtScroll.GetComponent<RectTransform>();
        // Every call lowers the scroll content by another 10 units.
        tranTest.localPosition = tranTest.localPosition - new Vector3(0, 10);
        SaveCurrentEvent();

    }

   void RemoveUserlessEvent()
   {
        // Index 0 is the earliest added row, not necessarily the topmost one shown.
        while (_listEvent.Count > 20)
        {
            GameObject temItem = _listEvent[0];
            _listEvent.RemoveAt(0);
            GameObject.Destroy(temItem.gameObject);
        }
   }

    /// <summary>
    /// 保存收入信息 存本地
    /// </summary>
    public void SaveCurrentEvent()
    {
        // Strings are saved in _listEvent order; a row without a Text component is skipped.
        List<string> _savedEvent = new List<string>();
        foreach (GameObject gameo in _listEvent)
        {
            Text txtEvent = gameo.GetComponent<Text>();
            if (txtEvent)
            {
                string eventIn = txtEvent.text;
                _savedEvent.Add(eventIn);
            }
        }
        PlayerData.GetInstance().AddMonthlyEventList(_savedEvent);
    }

    //读取月状态
    public void ShowAllSavedEvent(List<string> vs)
    {
       
        // Each saved string is placed on top in turn, so the last string in vs ends up first.
        foreach(string item in vs)
        {
            GameObject eventMIn = Instantiate(txtProty, txtScroll);
            eventMIn.GetComponent<Text>().text = item;
            eventMIn.transform.SetAsFirstSibling();
            _listEvent.Add(eventMIn);
        }
        if (_listEvent.Count > 20)
        {
            RemoveUserlessEvent();
        }
        // This also calls SaveCurrentEvent, so the rebuilt list is passed back to PlayerData.
        UpdateContentSize();

    }

}
