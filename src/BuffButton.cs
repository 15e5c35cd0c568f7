/*
 * Shows the ability upgrade button only once the player's current work id reaches UnLock_WorkID,
 * rechecking every second, and opens the upgrade panel under Parent when clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuffButton : MonoBehaviour {
    [SerializeField] GameObject Panel;
    [SerializeField] Transform Parent;
    [SerializeField] Text txtTitle;

    readonly int UnLock_WorkID = 14;
	// Use this for initialization
	void Start () {
        UpdateLang();

        InvokeRepeating("CheckShow", 0, 1);
	}
    void CheckShow()
    {
        gameObject.SetActive(PlayerData.GetInstance()._curWorkID >= UnLock_WorkID);
    }
    void UpdateLang()
    {
        txtTitle.text = GameSaveTool.GetInstance()._isChinese ? "属性增益" : "Ability \nupgrade";
    }
    public void OnClickButton()
    {
        Instantiate(Panel, Parent);
    }
}
