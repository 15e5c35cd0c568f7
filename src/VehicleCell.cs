using System;

/// <summary>
/// One vehicle: one-off price, monthly payment and its rank (value).
/// </summary>
[Serializable]
public class VehicleCell
{
    public int id;
    public string name;
    public int price;
    public int monthlyPayment;
    public int value;
    public int isShopGoods;
}
