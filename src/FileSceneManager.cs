/*
 * Drives the save-file screen: Start fills the title from language entry 57, and ShowHistory
 * spawns a history panel under NoticeParent with its header turned off. Rows in the file list find
 * this object by name and call ShowHistory when their View button is clicked.
 */
using UnityEngine;
using UnityEngine.UI;

public class FileSceneManager : MonoBehaviour {

    public Transform NoticeParent;
    public GameObject NoticePanel;

    public Text TxtTitle;
    public GameObject History;
    // Use this for initialization
    void Start () {
        TxtTitle.text = Tools.GetLang(57);
	}
	
	// Update is called once per frame
	void Update () {
	}

    void ShowFileModified(){
        var detailPanel = GameObject.Instantiate(NoticePanel, NoticeParent);
        NoticeParamer paramer = new NoticeParamer(){
            content = string.Empty,
            title = string.Empty,
            titlePath = string.Empty,
            noticeType = NoticeType.Notice,
            noticeExeType = NoticeExeType.None
        };
        detailPanel.GetComponent<noticePanel>().Init(paramer);
    }

    public void ShowHistory(){
        var panel = GameObject.Instantiate(History, NoticeParent);
		panel.GetComponent<PanelHistory>().SetNoHead();
    }

	
}
