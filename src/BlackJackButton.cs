/*
 * Labels the blackjack entry button by language. On click it keeps the GameSystem object alive
 * through the load of the blackjack scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class BlackJackButton : MonoBehaviour {

    [SerializeField] Text txtTitle;
	
	void Start () {
        bool cn = GameSaveTool.GetInstance()._isChinese;

        txtTitle.text = cn ? "黑杰克" : "BlackJack";
        txtTitle.fontSize = cn ? 48 : 36;
    }

    public void OnClickButton()
    {
        Tools.GetAudioSystem().PlayMenuAudio();

        GameObject gs = GameObject.Find("GameSystem");
        // Without this, GameSystem would be destroyed along with the current scene.
        if (gs)
            DontDestroyOnLoad(gs);

        SceneManager.LoadScene("Scenes/BlackScene");
    }
}
