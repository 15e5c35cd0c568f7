using System;

/// <summary>
/// One shop item; type is a ShopGoodsType, price is in yuan and usdPrice in dollars.
/// </summary>
[Serializable]
public class ShopGoodsCell
{
    public int id;
    public int type;
    public string desc;
    public string path;
    public int price;
    public float usdPrice;
    public int effectNum;
    public string iosID;
    public int isPromotion;
}
