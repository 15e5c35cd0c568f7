using System;

/// <summary>
/// The saved state of one stock: its price now and how many the player holds.
/// </summary>
[Serializable]
public class StockFile
{
    public int id;
    public float currentPrice;
    public int purchaseAmount;
}
