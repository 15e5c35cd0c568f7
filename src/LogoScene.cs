/*
 * Waits two seconds after the scene starts, through a coroutine launched in Start, and then loads
 * the start scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LogoScene : MonoBehaviour {

    // Use this for initialization
    void Start () {
        StartCoroutine(GoToStartScene());
	}

    IEnumerator GoToStartScene()
    {
        yield return new WaitForSeconds(2.0f);
        SceneManager.LoadScene("Scenes/StartScene");
    }
}
