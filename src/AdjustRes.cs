/*
 * On tall screens, where height divided by width exceeds 1.9, Start moves the line image, title
 * and back button down and the bet areas and roll button up by fixed local offsets, once.
 */
using UnityEngine;

public class AdjustRes : MonoBehaviour
{
    public RectTransform imgDamnLine;

    public RectTransform imgTitle;
    public RectTransform btnBack;
    public RectTransform[] btnBets;

    public RectTransform btnRoll;
    // Start is called before the first frame update
    void Start()
    {
        // The float cast avoids integer division. A 1125×2436 screen gives about 2.17 and is
        // adjusted; 1080×1920 gives about 1.78 and is left alone.
        if ((float)Screen.height/Screen.width > 1.9f)
        {
            AdJustForIPX();
        }
    }

    private void AdJustForIPX()
    {
        imgDamnLine.localPosition -= new Vector3(0, 79, 0);
        imgTitle.localPosition -= new Vector3(0, 114, 0);
        btnBack.localPosition -= new Vector3(0, 99, 0);

        foreach (RectTransform betarea in btnBets)
        {
            betarea.localPosition += new Vector3(0, 60, 0);
        }

        btnRoll.localPosition += new Vector3(0, 62, 0);
    }
}
