/*
 * On iPhone X layouts, moves the title panel down and lowers the game panel's top edge by 180
 * units.
 */
using UnityEngine;

public class BlackIPX : MonoBehaviour
{
    [SerializeField] RectTransform PanelTitle;
    [SerializeField] RectTransform PanelGame;

    void Start()
    {
        if (Tools.IsIphoneX())
        {
            Adjust();
        }
    }
    
    void Adjust()
    {
        PanelTitle.anchoredPosition = new Vector2(0, -120);

        PanelGame.offsetMax -= new Vector2(0,180);
    }
}
