/*
 * Shows one day's tile in the sign-in calendar. Start loads the entry for Days, and init sets the
 * icon and marks the day's state against the player's sign-in count. The label and reward text
 * then follow the saved language.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SignInItem : MonoBehaviour
{
    public Text txtCount;
    public Text txtAmount;
    public GameObject imgCurrent;
    public GameObject imgSelect;
    public Image imgIcon;

    private SignInCell _info;
    public Color GrayColor;
    public int Days = 1;

    // Use this for initialization
    void Start()
    {
        SignInCell info = GameSaveTool.GetInstance().GetSignInfo(Days);
        init(info);
    }

    public void init(SignInCell info){
        _info = info;
        Sprite sp = Resources.Load(info.iconPath, typeof(Sprite)) as Sprite;
        imgIcon.sprite = sp;
        // Sizes the icon to the sprite's native pixel size.
        imgIcon.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width, sp.rect.height);
        // Only the day after the current count is highlighted. For example, with a count of 2, day
        // 3 is current and days 1, 2, 4 and later are grayed.
        if (info.day != PlayerData.GetInstance()._signInCount + 1){
            imgIcon.color = GrayColor;
            imgSelect.GetComponent<Image>().color = GrayColor;
        } else {
            imgCurrent.SetActive(true);
        }
        // Days up to the count are already claimed, so their check mark shows, tinted gray.
        if (info.day <= PlayerData.GetInstance()._signInCount) {
            imgSelect.SetActive(true);
        }
        UpdateLang();
    }

    void UpdateLang(){
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        txtAmount.text = Tools.GetSignInDesc( Tools.DecodeSignReward(_info.rewardList));
        if (isCn) {
            txtCount.text = string.Format("第{0}天", _info.day );
        }else{
            // English labels are indexed by day - 1, so only days 1 to 7 have a name.
            string[] strs = new string[]{ "First day", "Second day", "Third day", "Fourth day", "Fifth day", "Sixth day", "Seventh day" };
            txtCount.text = strs[_info.day - 1];
        }
    }

    /// <summary>
    /// Clears the flag that marks the sign-in view as showing when this tile is destroyed.
    /// </summary>
    void OnDestroy(){
        PlayerData.GetInstance()._isShowingSignIn = false;
    }
}
