/*
 * Starts the tutorial on scene load when fewer than six steps are recorded as done. After two
 * seconds it hides the banner and instantiates, under the canvas, the step prefab for the saved
 * index. Calling NextTutorial with an index past the last prefab marks the tutorial finished
 * instead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Tutorial : MonoBehaviour {
    public GameObject[] TutorialProtys;

    public Transform TransformCanvas;

    public GameObject PanelShadow;

	// Use this for initialization
	void Start () {
        if (PlayerData.GetInstance()._tutorialArcheved < 6) {
            PlayerData.GetInstance().StartTutorial();
            StartCoroutine(StartTutorial());
        }
	}

	// Update is called once per frame
	void Update () {
        // The shadow is shown exactly while PlayerData reports a tutorial in progress.
        PanelShadow.SetActive(PlayerData.GetInstance()._isTutorialing);
    }

    IEnumerator StartTutorial() {
        yield return new WaitForSeconds(2.0f);
        AdsManager.Instance.HideBannerAds();
        NextTutorial(PlayerData.GetInstance()._tutorialArcheved);
    }

    public void NextTutorial(int index) {
        // Index equal to the array length, e.g. 10 with 10 prefabs, ends the tutorial.
        if (index >= TutorialProtys.Length) {
            PlayerData.GetInstance().FinishedTutorial();
            return;
        }

        GameObject tutorialGo = GameObject.Instantiate(TutorialProtys[index], TransformCanvas);
    }

    public int GetAllTutorialCount() {
        return TutorialProtys.Length;
    }
}
