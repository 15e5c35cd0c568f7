/*
 * Displays one special shop item, either a vehicle or the futures trading skill. InitWithItemID
 * loads its entry from the shop goods table. After that, Update redraws it every frame from that
 * entry and the player's state, so the owned/buy state and the language stay current. OnClickShop
 * hands the item to PlayerData.BuyShopItem and flags whether it is a vehicle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpecialItemProty : MonoBehaviour
{

    public Image imgContent;
    public Text txtName;
    public Text txtDesc;

    public GameObject imgMoney;
    public Text txtMoney;

    public GameObject imgApply;
    public GameObject btnShop;
    public Text txtPrice;
    public Text txtMark;

    private ShopGoodsCell _info;

    public void InitWithItemID(int id){
        _info = GameSaveTool.GetInstance().GetShopGoodsInfo(id);
        UpdateInfo();
    }

    /// <summary>
    /// Runs only once an item is set. Redrawing every frame lets a purchase made elsewhere swap the
    /// buy button for the applied badge, at the cost of reloading the sprite each frame.
    /// </summary>
    private void Update()
    {
        if (_info != null) {
            UpdateInfo();
        }
    }

    public void UpdateInfo(){
        bool isCn = GameSaveTool.GetInstance()._isChinese;
        Sprite sp = Resources.Load(_info.path, typeof(Sprite)) as Sprite;
        imgContent.sprite = sp;
        // Matches the image size to the sprite's native pixel size.
        imgContent.GetComponent<RectTransform>().sizeDelta = new Vector2(sp.rect.width, sp.rect.height);
        string desc = _info.desc;
        // For vehicles, effectNum is the vehicle id and serves both the name lookup and the
        // ownership check.
        if (_info.type == (int)ShopGoodsType.VehicleType) {
            VehicleCell info = GameSaveTool.GetInstance().GetVehicleInfo(_info.effectNum);
            txtName.text = info.name;
            imgMoney.SetActive(true);
            txtMoney.text= info.monthlyPayment + (isCn ? "/月" : "/Month");
            bool isHave = PlayerData.GetInstance().IsVehicleBuyed(_info.effectNum);
            imgApply.SetActive(isHave);
            btnShop.SetActive(!isHave);
        } else if (_info.type == (int)ShopGoodsType.StockSkillType) {
            // The skill has no monthly cost, so the money row is hidden.
            txtName.text = isCn ? "期货交易技能" : "Futures exchange skills";
            bool isHave = PlayerData.GetInstance()._isLearnStockSkill;
            imgMoney.SetActive(false);
            imgApply.SetActive(isHave);
            btnShop.SetActive(!isHave);
        }
        // Chinese shows price with a yuan mark, and English shows usdPrice with a dollar mark.
        txtPrice.text = isCn ? string.Empty + _info.price : string.Empty + _info.usdPrice;
        txtMark.text = isCn ? "￥" : "$";
        txtDesc.text = desc;
        // Description text uses size 32 for Chinese and 26 for English.
        txtDesc.fontSize = isCn ? 32 : 26;
    }

    public void OnClickShop(){
        bool isCar = _info.type == (int)ShopGoodsType.VehicleType;
        PlayerData.GetInstance().BuyShopItem(_info,isCar);
    }
}
