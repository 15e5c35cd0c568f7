/*
 * Popup that shows one shop item and lets the player buy it or close it. The creator calls
 * InitWithInfo right after Instantiate, which fills the title, image, reward and price from a
 * ShopGoodsCell. Start plays the opening animation and pauses the game, and closing resumes it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PanelPromotion : MonoBehaviour {
    public Animator animator;

    public Text txtTitle;
    public Image ImgContent;

    public GameObject GOGold;
    public Text txtMoney;

    public Text txtCard;

    public Text txtPrice;
    public Text txtMark;

    ShopGoodsCell _info;

	// Use this for initialization
	void Start () {
        animator.SetTrigger("Start");
        PlayerData.GetInstance().PauseGame();
	}
	
    public void InitWithInfo(ShopGoodsCell info) {
        _info = info;
        bool bChinese = GameSaveTool.GetInstance()._isChinese;
        
        txtTitle.text = info.desc;

        // Loads the sprite from Resources by the item's path; a missing path leaves the image
        // without a sprite.
        Sprite sprite = Resources.Load(info.path, typeof(Sprite)) as Sprite;
        ImgContent.sprite = sprite;

        // Money items show the comma-formatted amount, card items show the number of months, and
        // other types leave both parts as they are in the prefab.
        if (info.type == (int)ShopGoodsType.MoneyType) {
            GOGold.SetActive(true);
            txtCard.gameObject.SetActive(false);
            txtMoney.text = Tools.formatMoneyWithComma(info.effectNum, 3);
        }
        else if(info.type == (int)ShopGoodsType.CardType) {
            GOGold.SetActive(false);
            txtCard.gameObject.SetActive(true);
            string strCard = bChinese ? "双倍工资卡{0}个月" : "Double wages card for {0} months";
            txtCard.text = string.Format(strCard, info.effectNum);
        }

        // The price follows the language: yuan sign with price in Chinese, dollar sign with
        // usdPrice otherwise.
        txtMark.text = bChinese ? "￥" : "$";

        txtPrice.text = bChinese ? "" + info.price : "" + info.usdPrice;
    }

    public void OnClickClose() {
        Tools.GetAudioSystem().PlayMenuAudio();
        PlayerData.GetInstance().ResumeGame();
        Destroy(this.gameObject);
    }

    public void OnClickBuy() {
        Tools.GetAudioSystem().PlayMenuAudio();
        // Passes the stored item to PlayerData and then removes the panel.
        PlayerData.GetInstance().BuyShopItem(_info);
        Destroy(this.gameObject);
    }
}
