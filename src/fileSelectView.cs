/*
 * Fills the file selection list from the save index, newest first, and sizes the scroll content to
 * fit the rows.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class fileSelectView : MonoBehaviour
{

	public GameObject fileProty;
	public Transform fileScroll;

	// Use this for initialization
	void Start()
	{
		initSelections();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void initSelections()
	{
		var indexDic = SaveFileIndex.GetInstance()._fileIndex;

		float lenghth = 0;

		var fileList = new List<FileCell>();
		foreach (var v in indexDic)
		{
			fileList.Add(v.Value);
		}
		// Sorts by lastPlayTime in descending order, so with play times 5 and 9 the file at 9 is
		// listed first.
		fileList.Sort((f1,f2)=>f2.lastPlayTime.CompareTo(f1.lastPlayTime));

		foreach (var v in fileList)
		{
			var obj = GameObject.Instantiate(fileProty, fileScroll);
			obj.GetComponent<fileProty>().init(v);
			lenghth += obj.GetComponent<RectTransform>().rect.height + fileScroll.GetComponent<VerticalLayoutGroup>().spacing;
		}

		if (indexDic.Count == 0)
		{
			// With no saved files the list is skipped and file 0 opens straight away as a local
			// player named Player, which leaves the content size unset.
			GameSaveTool.GetInstance().ReadFileWithID(0, "Player",LoginType.Local);
		}
		else
		{
			var rect = fileScroll.GetComponent<RectTransform>();
			rect.sizeDelta = new Vector2(rect.rect.width, lenghth);
		}
	}

	public void onBtnBackClick()
	{
		Tools.GetAudioSystem().PlayMenuAudio();
		UnityEngine.SceneManagement.SceneManager.LoadScene("Scenes/StartScene");
	}



}
