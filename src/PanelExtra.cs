/*
 * Menu overlay with Setting and Exit buttons; the player's parking flag is raised in Awake and
 * cleared in OnDestroy, so it holds exactly while the panel exists. Start localizes the labels and
 * moves the panel last among its siblings so it draws on top. Each button plays the menu sound,
 * does its action, then destroys the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelExtra : MonoBehaviour {
    public Text txtBtnSetting;
    public Text txtBtnExit;

    public GameObject _panelSetting;
    private void Awake()
    {
        PlayerData.GetInstance()._isParking = true;
    }

    // Use this for initialization
    void Start () {
        UpdateLang();
        transform.SetAsLastSibling();
    }

    private void OnDestroy()
    {
        PlayerData.GetInstance()._isParking = false;
    }

    public void UpdateLang()
    {
        bool isZN = GameSaveTool.GetInstance()._isChinese;
        txtBtnSetting.text = isZN ? "设置" : "Setting";
        txtBtnExit.text = isZN ? "退出" : "Exit";
    }

    public void OnClickSetting()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        // The settings panel is created under the same parent as this one, so it survives this
        // panel's destruction.
        GameObject panelS = GameObject.Instantiate(_panelSetting, gameObject.transform.parent);
        panelS.GetComponent<PanelSetting>().Init();
        OnClickBack();
    }

    public void OnClickExit()
    {
        Tools.GetAudioSystem().PlayMenuAudio();
        AdsManager.Instance.HideBannerAds();
        PlayerData.GetInstance().BackToStartScene();
        OnClickBack();
    }

    public void OnClickBack()
    {
        GameObject.Destroy(this.gameObject);
    }
}
