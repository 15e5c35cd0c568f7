using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene's lottery button: shown from the job that opens the lottery, it opens the
/// PanelLottery prefab.
/// </summary>
public class LotteryButton : MonoBehaviour {
    [SerializeField] GameObject Panel;
    [SerializeField] Transform Parent;
    [SerializeField] Text txtTitle;

	void Start () {
        UpdateLang();

        // Visibility is polled every second, as the buff button does.
        InvokeRepeating("CheckShow", 0, 1);
	}
    void CheckShow()
    {
        gameObject.SetActive(PlayerData.GetInstance()._curWorkID >= (int)LessonType.LotteryLesson);
    }
    void UpdateLang()
    {
        txtTitle.text = GameSaveTool.GetInstance()._isChinese ? "彩票" : "Lottery";
    }
    public void OnClickButton()
    {
        Instantiate(Panel, Parent);
    }
}
