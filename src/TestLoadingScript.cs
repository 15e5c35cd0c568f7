/*
 * Starts reading config when the scene starts, then polls each frame until the home dictionary has
 * entries. At that point it marks the image green and lets the button load the main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class TestLoadingScript : MonoBehaviour
{
    private bool _isReadOver;

    public Image _image;

    // Use this for initialization
    void Start()
    {
        GameSaveTool.GetInstance().ReadConfig();
    }

    // Update is called once per frame
    void Update()
    {
        // The flag makes the color change happen once, and stops further checks after the config
        // is seen.
        if (!_isReadOver && GameSaveTool.GetInstance()._homeDict.Count > 0)
        {
            _isReadOver = true;
            _image.color = Color.green;
        }
    }

    public void onNextSceneClick()
    {
        // Clicks made before loading finishes do nothing.
        if (_isReadOver)
            SceneManager.LoadScene("Scenes/MainScene");
    }
}
