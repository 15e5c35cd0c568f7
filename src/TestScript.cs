/*
 * Holds test helpers: pressing Q saves a screenshot to the persistent data folder, and OnAddCD
 * adds one text item to a scroll list.
 */
using UnityEngine;
using UnityEngine.UI;
public class TestScript : MonoBehaviour
{
    public Transform CDScroll;

    public GameObject CDProty;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Q))
        {
            // The file name is fixed, so each capture overwrites the previous ScreenShot.png.
            ScreenCapture.CaptureScreenshot(Application.persistentDataPath + "/ScreenShot.png");
        }
    }

    public void OnAddCD()
    {
        float toatalHeight = 0;
        GameObject item = Instantiate(CDProty, CDScroll);
            item.GetComponent<Text>().text = "What the park?";
            toatalHeight += item.GetComponent<RectTransform>().rect.height + CDScroll.GetComponent<VerticalLayoutGroup>().spacing * 2;
    } 
}
