using System;

/// <summary>
/// One row of stock.json: the names and the start price.
/// </summary>
[Serializable]
public class StockCell
{
    public int id;
    public string stockName;
    public string stockNameEn;
    public float price;
}
