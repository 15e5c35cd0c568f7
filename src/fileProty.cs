/*
 * Shows one saved file as a row in the file list and handles its buttons. init copies the file's
 * name, age, money and date into labels, spawns the character prefab for its work type and marks
 * finished files, whose Go button is swapped for View. Deleting asks for confirmation through a
 * tips panel before it removes the index entry and the row.
 */
using UnityEngine;
using UnityEngine.UI;

public class fileProty : MonoBehaviour
{
	public Image imgPlayer;
	public Text txtName;
	public Text txtAge;
	public Text txtMoney;
	public Text txtDate;

	public Button btnGo;
	public Button btnView;

	private int _fileID;
	private FileCell _info;

	public Text txtInit;
	public Text txtView;

	private bool _readable;

    public GameObject GoPlayer;
    public GameObject[] ProtyPlayers;

    public GameObject IconPersident;
    public GameObject IconDead;

	[SerializeField]
	private GameObject DeleteTipsProty;

	// Use this for initialization
	void Start()
	{

	}

	public void init(FileCell info)
	{
		_fileID = info.fileID;
		_info = info;

		txtName.text = info.name;
		txtAge.text = string.Format(Tools.GetLang(7), info.age);
        txtMoney.text = Tools.formatMoneyWithComma(info.money, 3);
		txtDate.text = Tools.formatDate(info.time);

		txtInit.text = Tools.GetLang(58);

		txtView.text = GameSaveTool.GetInstance()._isChinese ? "观看" : "View";

		// A file can be played only while isFinish is 0; any other value shows the dead icon and
		// the View button.
		_readable = info.isFinish == 0;

		imgPlayer.gameObject.SetActive(false);

        // workType counts from 1, so work type 1 uses ProtyPlayers[0].
        GameObject.Instantiate(ProtyPlayers[info.workType - 1],GoPlayer.transform);

		if (!_readable)
		{
			btnGo.gameObject.SetActive(false);
			btnView.gameObject.SetActive(true);
            IconDead.SetActive(true);
		}

		if(info.isPersident != 0){
			IconPersident.SetActive(true);
		}

	}

	public void onClickGo()
	{
		Tools.GetAudioSystem().PlayMenuAudio();

		if (!_readable)
		{
			return;
		}
		GameSaveTool.GetInstance().ReadFileWithID(_fileID, _info.name, (LoginType)_info.loginType);
	}

	public void OnClickView()
	{
		Tools.GetAudioSystem().PlayMenuAudio();
		GameSaveTool.GetInstance()._curFileID = _info.fileID;
		PlayerData.GetInstance().ReadSavedData();

		var fileManager = GameObject.Find("FileSceneManager");
		if (fileManager)
		{
			fileManager.GetComponent<FileSceneManager>().ShowHistory();
		}
	}

	public void onClickDel()
	{
		Tools.GetAudioSystem().PlayMenuAudio();
		
		var canvas = GameObject.Find("Canvas");
		var tipsPanel = GameObject.Instantiate(DeleteTipsProty, canvas.transform);
        
        tipsPanel.GetComponent<DeleteTips>().eventOnClickDelete.AddListener(ConfirmDel);
	}

    void ConfirmDel(bool isConfirm){
		// Only a true reply from the tips panel deletes; false leaves both the index entry and the
		// row in place.
		if(isConfirm){
	        SaveFileIndex.GetInstance().DelFileIndex(_fileID);
            Destroy(gameObject);
		}
    }
}
