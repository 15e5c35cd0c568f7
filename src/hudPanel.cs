/*
 * HUD showing health, happiness and relation bars plus money and date, each read from PlayerData
 * by its own public Update method so callers can refresh one value after it changes. Start renames
 * the object, hides the shop and add-money buttons, and pulls every value once. The Show methods
 * spawn an activity selection panel as a sibling of the HUD and set it to one activity type; the
 * click handlers add the menu sound first. AdJustForIPX reshapes the layout for a taller header.
 */
using UnityEngine;
using UnityEngine.UI;

public class hudPanel : MonoBehaviour
{
    public uiSlider _healthUI;
    public uiSlider _happinessUI;
    public uiSlider _relateUI;
    public Transform _tfMoney;
    public Text _txtMoney;
    public Text _txtDate;
    public GameObject _activeScroll;
    public GameObject _PanelExtra;
    public RectTransform RectDate; //文字日期

    public GameObject btnShop;
    public GameObject btnAddMonty;

    void Start()
    {
        // noticePanel finds this HUD by the path Canvas/HUD_PANEL_NAME, so this name must match
        // that lookup.
        gameObject.name = "HUD_PANEL_NAME";
        btnShop.SetActive(false);
        btnAddMonty.SetActive(false);
        UpdateHealth();
        UpdateHappiness();
        UpdateRelate();
        UpdateDate();
        UpdateMoney();
    }

    public void UpdateHealth()
    {
        _healthUI.updateAmount(PlayerData.GetInstance()._healthPoint);
    }
    public void UpdateHappiness()
    {
        _happinessUI.updateAmount(PlayerData.GetInstance()._happinessPoint);
    }
    public void UpdateRelate()
    {
        _relateUI.updateAmount(PlayerData.GetInstance()._relatePoint);
    }
    public void UpdateMoney()
    {
        _txtMoney.text = Tools.formatMoneyWithComma(PlayerData.GetInstance()._curMoney);
    }
    public void UpdateDate()
    {
        _txtDate.text = Tools.formatDate(PlayerData.GetInstance()._curTime);
    }
    #region ///<btn>
    public void onClickSports()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSports();
    }
    /// <summary>
    /// withDes is forwarded to SetWithDes; the button handler leaves it false, while noticePanel
    /// passes true when it sends the player here.
    /// </summary>
    public void ShowSports(bool withDes = false)
    {
        // Spawned under the HUD's parent, so the panel is a sibling of the HUD rather than a child
        // of it.
        GameObject panel = GameObject.Instantiate(_activeScroll, transform.parent);
        activeSelectPanel panelSelection = panel.GetComponent<activeSelectPanel>();
        // If the prefab lacks activeSelectPanel, the object is still created and renamed but never
        // initialized.
        if (panelSelection)
        {
            panelSelection.InitSelection(ActiveType.SportsAc);
            panelSelection.SetWithDes(withDes);
        }
        // The same name is used for every activity type, so several open selection panels cannot
        // be told apart by name.
        panel.name = "STRING_ACTIVE_SELECT_PANEL";
    }

    public void onClickEntertain()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowEntertain();
    }
    public void ShowEntertain(bool withDes = false)
    {
        GameObject panel = GameObject.Instantiate(_activeScroll, transform.parent);
        activeSelectPanel panelSelection = panel.GetComponent<activeSelectPanel>();
        if (panelSelection)
        {
            panelSelection.InitSelection(ActiveType.EnterAc);
            panelSelection.SetWithDes(withDes);
        }
        panel.name = "STRING_ACTIVE_SELECT_PANEL";
    }

    public void onClickSocial()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        ShowSocial();
    }
    public void ShowSocial(bool withDes = false)
    {
        GameObject panel = GameObject.Instantiate(_activeScroll, transform.parent);
        activeSelectPanel panelSelection = panel.GetComponent<activeSelectPanel>();
        if (panelSelection)
        {
            panelSelection.InitSelection(ActiveType.SocialAc);
            panelSelection.SetWithDes(withDes);
        }
        panel.name = "STRING_ACTIVE_SELECT_PANEL";
    }

    public void onClickMenu()
    {
        // Spawned without the menu sound; PanelExtra then moves itself last among the siblings.
        GameObject.Instantiate(_PanelExtra, transform.parent);
    }

    public void OnClickShop()
    {
    }
    #endregion

    public void EnableDate()
    {
        _txtDate.gameObject.SetActive(true);
    }

    public void AdJustForIPX()
    {
        RectTransform rectTransform = GetComponent<RectTransform>();
        // Keeps the current width and fixes the height at 230.
        rectTransform.sizeDelta = new Vector2(rectTransform.rect.width, 230);

        //hudTran
        RectTransform hudTran = _healthUI.GetComponent<RectTransform>();
        // Subtracting a negative y raises the health bar and the money block by 10 units.
        hudTran.localPosition = hudTran.localPosition - new Vector3(0, -10);
        RectTransform hudMone = _tfMoney.GetComponent<RectTransform>();
        hudMone.localPosition = hudMone.localPosition - new Vector3(0, -10);

        RectTransform relTran = _relateUI.GetComponent<RectTransform>();
        // Relation, happiness and date each drop by 24 units; offsets add to current positions, so
        // a second call moves everything again.
        relTran.localPosition = relTran.localPosition - new Vector3(0, 24);
        RectTransform happTran = _happinessUI.GetComponent<RectTransform>();
        happTran.localPosition = happTran.localPosition - new Vector3(0, 24);

        RectTransform dateTran = RectDate;
        dateTran.localPosition = dateTran.localPosition - new Vector3(0, 24);

    }
}
