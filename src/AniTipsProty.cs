/*
 * Resizes its RectTransform between a 245-unit square one unit below center and a 156-unit square
 * one unit above.
 */
using UnityEngine;
using UnityEngine.UI;

public class AniTipsProty : MonoBehaviour {
    public void SetBig(bool isBig) {
        Vector3 pos = isBig ? new Vector3(0, -1f) : new Vector3(0, 1f);
        Vector2 size = isBig ? new Vector2(245, 245) : new Vector2(156f, 156f);

        RectTransform rect = GetComponent<RectTransform>();
        rect.localPosition = pos;
        rect.sizeDelta = size;
    }
}
