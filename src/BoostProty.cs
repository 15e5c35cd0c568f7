/*
 * Shows a shop offer's name and its price in yuan or dollars, chosen by the saved language flag.
 * Every frame it shows or hides a countdown of the player's remaining boost months. Clicking buys
 * the offer through PlayerData.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoostProty : MonoBehaviour {
    public Text txtName;
    public Text txtShop;
    public Text txtMark;

    public GameObject imgCountDown;
    public Text txtRemain;


    private ShopGoodsCell _info;

	// Use this for initialization
	void Start ()
    {
        // _info is set only here, so a call to UpdateLang before Start would read a null _info.
        _info = GameSaveTool.GetInstance().GetShopGoodsInfo(12);
        UpdateLang();
	}
	
	// Update is called once per frame
	void Update ()
    {
        UpdateRemainTime();
	}

    public void UpdateLang()
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        txtName.text = _info.desc;
        txtShop.text = isChinese ? _info.price + "" : _info.usdPrice + "";
        txtMark.text = isChinese ? "￥" : "$";
    }

    private void UpdateRemainTime()
    {
        int month = PlayerData.GetInstance()._learnBoostRemainTime;
        if (month > 0)
        {
            string descFormat = GameSaveTool.GetInstance()._isChinese ? "剩余加速时间:{0}月" : "Last boost time:{0} months";
            imgCountDown.SetActive(true);
            txtRemain.text = string.Format(descFormat, month);
        }
        else
        {
            imgCountDown.SetActive(false);
        }

    }
    public void OnClickShop()
    {
        PlayerData.GetInstance().BuyShopItem(_info,false);
    }

}
