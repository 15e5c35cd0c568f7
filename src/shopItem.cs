/*
 * Shows one regular shop entry. Init names it by type from the language table, sets the price in
 * the local currency and sizes the image natively. Money packs then show their amount with a coin,
 * and other goods show a description from language entry 22. Start sets the currency mark, and
 * OnClickBuy passes the item to PlayerData.BuyShopItem as a non-vehicle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class shopItem : MonoBehaviour
{

    public Text txtName;
    public Text txtAmount;
    public Text txtPrice;
    public Text txtDesc;
    public Text txtMoneySysbol;

    public Image imgItem;
    public Image imgCoin;

    private ShopGoodsCell _info;

    // Use this for initialization
    void Start()
    {
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        txtMoneySysbol.text = isCn ? "￥" : "$";
    }

    public void Init(ShopGoodsCell info){
        _info = info;
        string name = string.Empty;
        // Types 1 and 2 get language entries 19 and 20, and any other type gets an empty name.
        switch (info.type)
        {
            case 1:
                name = Tools.GetLang(19);
                break;
            case 2:
                name = Tools.GetLang(20);
                break;
            default:
                break;
        }
        this.txtName.text = name;
        // Chinese shows price and English shows usdPrice.
        this.txtPrice.text = string.Empty + (GameSaveTool.GetInstance()._isChinese ? _info.price : _info.usdPrice);
        Sprite sp = Resources.Load(info.path, typeof(Sprite)) as Sprite;
        imgItem.sprite = sp;
        imgItem.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width, sp.rect.height);
        // Money packs show effectNum through formatMoneyWithComma next to the coin image and hide
        // the description.
        if (info.type==(int)ShopGoodsType.MoneyType) {
            txtAmount.text = Tools.formatMoneyWithComma(info.effectNum,3);
            imgCoin.gameObject.SetActive(true);
            txtDesc.gameObject.SetActive(false);
        } else {
            imgCoin.gameObject.SetActive(false);
            txtDesc.gameObject.SetActive(true);
            // Other goods insert effectNum into language entry 22.
            txtDesc.text = string.Format( Tools.GetLang(22), info.effectNum);

        }
    }

    public void OnClickBuy(){
        Tools.GetAudioSystem().PlayMenuAudio();
        PlayerData.GetInstance().BuyShopItem(_info, false);
    }
}
