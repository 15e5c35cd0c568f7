/*
 * Keeps a scrolling log of game events and hosts the stock-market and park buttons. updateEvent
 * adds each new line at the top of the scroll, trims the log to twenty entries and resizes the
 * scroll content so the layout can scroll through them. Start creates the list, records the layout
 * spacing and sets the button captions. A delayed coroutine then asks PlayerData to show saved
 * events.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class eventPanel : MonoBehaviour
{

	public GameObject txtProty;
	public GameObject txtEmpty;
	public Transform txtScroll;

	public Text txtGambling;
	public Text txtParking;

	public GameObject ParkProty;
	private List<GameObject> _listEvent;
	public RectTransform Parent;
	private float _currentHeight;
	private float _originSpacing;
	private bool _isChangedSpacing;

	private GameObject _currentEmpty;


	void Start()
	{
		_listEvent = new List<GameObject>();
		_currentEmpty = null;
		_originSpacing = txtScroll.GetComponent<VerticalLayoutGroup>().spacing;

		UpdateLang();

		StartCoroutine(ShowSaved());
	}

	IEnumerator  ShowSaved() {
		yield return new WaitForSeconds(0.5f);

		PlayerData.GetInstance().ShowSavedEvent();
	}

	public void UpdateContentSize()
	{
		// Recomputes the content height from scratch as each live entry's height plus one spacing,
		// so three 60-unit lines with spacing 10 give 210; the current width is kept.
		int count = _listEvent.Count;
		float spacing = txtScroll.GetComponent<VerticalLayoutGroup>().spacing;
		float width = txtScroll.GetComponent<RectTransform>().rect.width;
		float height = 0f;

		foreach (var v in _listEvent)
		{
			height += v.GetComponent<RectTransform>().rect.height + txtScroll.GetComponent<VerticalLayoutGroup>().spacing;
		}

		if (_currentEmpty)
		{
			height += _currentEmpty.GetComponent<RectTransform>().rect.height + txtScroll.GetComponent<VerticalLayoutGroup>().spacing;
		}

		txtScroll.GetComponent<RectTransform>().sizeDelta = new Vector2(width, height);
	}

	public void updateEvent(string content)
	{
		if (_currentEmpty)
		{
			_currentEmpty = null;
		}

		bool happy = content.Contains("<h>");
		bool sad = content.Contains("<s>");
		var txt = GameObject.Instantiate(txtProty, txtScroll);
		var cell = txt.transform.GetChild(0);

		if (happy || sad)
		{
			// Drops the first three characters, the length of the tag, and indents the rest past
			// the icon, so "<h>Won" becomes a tab and two spaces followed by "Won".
			content = content.Substring(3);
			content = "\t  " + content;

			var iconName = happy ? "emotion/emHappy" : "emotion/emSad";
			cell.GetComponent<Image>().sprite = Resources.Load(iconName, typeof(Sprite)) as Sprite;
		}
		else
		{
			cell.gameObject.SetActive(false);
		}

		txt.GetComponent<Text>().text = content;

		// New entries go to the top of the layout while the list keeps the oldest at index 0, so
		// trimming removes the bottom lines.
		txt.transform.SetAsFirstSibling();

		_currentHeight += txt.GetComponent<RectTransform>().rect.height + txtScroll.GetComponent<VerticalLayoutGroup>().spacing;
		_listEvent.Add(txt);

		if (_listEvent.Count > 20)
		{
			RemoveUselessEvent();
		}
		// Forces a layout pass so the new text's rect height is current before UpdateContentSize
		// adds up the heights.
		Canvas.ForceUpdateCanvases();

		UpdateContentSize();
	}

	void RemoveUselessEvent()
	{
		while (_listEvent.Count > 20)
		{
			var obj = _listEvent[0];
			_listEvent.RemoveAt(0);

			_currentHeight -= obj.GetComponent<RectTransform>().rect.height + txtScroll.GetComponent<VerticalLayoutGroup>().spacing;
			Destroy(obj.gameObject);
		}

	}

	public void OnClickGamb()
	{
		Tools.GetAudioSystem().PlayMenuAudio();

		//regist Gamesystem data
		var gameControl = GameObject.Find("GameSystem");
		if (gameControl)
		{
			// Keeps the GameSystem object alive while the stock scene loads; if none is found, the
			// scene still loads.
			DontDestroyOnLoad(gameControl);
		}


		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/StockScene");
	}

	public void OnClickPark()
	{
		Tools.GetAudioSystem().PlayMenuAudio();
		PlayerData.GetInstance().RandomParkEvent();
		Instantiate(ParkProty, GameObject.Find("Canvas").transform);
	}

	void UpdateLang(){
		if(GameSaveTool.GetInstance()._isChinese){
			txtGambling.text = "期货市场";
			txtParking.text = "去公园看看";
			txtGambling.fontSize = 48;
		}else{
			txtGambling.text = "Future market";
			txtParking.text = "Go To Park";
			txtGambling.fontSize = 36;
		}
	}
}
