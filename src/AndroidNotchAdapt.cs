/*
 * Shrinks the main camera's viewport at startup when CheckNotch reports a notched screen.
 */
using UnityEngine;

public class AndroidNotchAdapt : MonoBehaviour{
    [SerializeField]
    Camera MainCamera;

    void Awake() {
        if (CheckNotch.Instance && CheckNotch.Instance.IsNotch) {
            float height = 80.0f;
            // Example: at height 1600, 1 − 80/1600 = 0.95, which leaves the top 80 pixels
            // uncovered.
            float rectHeight = 1.0f - (height / Screen.height);
            MainCamera.rect = new Rect(0.0f, 0.0f, 1.0f, rectHeight);
        }         
    }
}
