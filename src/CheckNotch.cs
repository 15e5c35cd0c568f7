using UnityEngine;

/// <summary>
/// Singleton that asks the Android activity at startup whether the screen has a notch and stores
/// the answer in IsNotch, keeping itself and another camera object across scenes. The activity
/// replies through DoHaveNotch or DontKnowHasNotchOrNot.
/// </summary>
public class CheckNotch : Singleton<CheckNotch> {
    [SerializeField]
    GameObject OtherCamera;

    public bool IsNotch { get; private set; }

    // Use this for initialization
    void Start () {
        DontDestroyOnLoad(OtherCamera);
        DontDestroyOnLoad(this.gameObject);
        IsNotch = false;
        CheckNotchAble();
	}
	
    AndroidJavaObject GetJo()
    {
        AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
        return jo;
    }

    void CheckNotchAble() {
        GetJo().Call("CheckNotch");
    }

    public void DoHaveNotch(string name) {
        IsNotch = true;
    }

    public void DontKnowHasNotchOrNot(string name) {
        // When the activity cannot tell, a tall aspect ratio counts as notched; for example,
        // 2280/1080 ≈ 2.11 is above 1.9.
        if ((float)Screen.height / Screen.width > 1.9f) {
            IsNotch = true;
        }
    }
}
