/*
 * Gives each of two children half of this panel's height, so 900 gives 450 each, with both using
 * the upper child's width.
 */
using UnityEngine;

public class PanelSizeAdjust : MonoBehaviour {

    public RectTransform UpChild;
    public RectTransform DownChild;

    public void ResetChildSize(){

        var height = gameObject.GetComponent<RectTransform>().rect.height;

        UpChild.sizeDelta = new Vector2(UpChild.rect.width, height / 2);
        DownChild.sizeDelta = new Vector2(UpChild.rect.width, height / 2);

    }

}
