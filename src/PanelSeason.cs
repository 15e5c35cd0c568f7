/*
 * Restyles this panel in red when SeasonManager reports an active season. Start checks the flag
 * once, so a season change later is not applied.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelSeason : MonoBehaviour {
    [SerializeField] Image ImgLantern;
    [SerializeField] Image[] Buttons;
    [SerializeField] Image[] Frames;
    [SerializeField] Text[] ButtonText;
    [SerializeField] Text[] DownText;

    [SerializeField] Sprite RedButtons;
    [SerializeField] Sprite RedFrame;
    [SerializeField] Sprite ImageBlackJack;
    [SerializeField] Sprite ImageStock;
    [SerializeField] Color ColorText;
    [SerializeField] Image ButtonBlackJack;
    [SerializeField] Image ButtonStock;

    void Start() {
        // Reads isSeason once; if SeasonManager's Start has not run yet, the flag is still false.
        if (Singleton<SeasonManager>.Instance.isSeason) { 
            ChangeSeasonType();
        }
    }

    void ChangeSeasonType() { 
        foreach (Image image in Buttons)
        {
            image.sprite = RedButtons;
        }
        foreach (Image image in Frames)
        {
            image.sprite = RedFrame;
        }
        foreach(Text text in ButtonText) { 
            text.color = ColorText;
            // Each ButtonText entry needs an Outline component, or this line throws.
            text.GetComponent<Outline>().enabled = false;
        }
        foreach (Text text in DownText)
        {
            text.color = ColorText;
        }
        ButtonBlackJack.sprite = ImageBlackJack;
        ButtonStock.sprite = ImageStock;
        // The lantern is shown only in season, so it should start inactive.
        ImgLantern.gameObject.SetActive(true);
    }
}
