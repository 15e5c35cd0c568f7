/*
 * Keeps one StockFile per row of GameSaveTool's stock table in a singleton that is created on
 * first use. The list starts at the table's start prices and can be replaced by a save. Each
 * UpdateStockMoney call moves every price at random. Buying and selling move money and holdings
 * together and save the game. GetCurrentStockSaves hands out the live list, not a copy.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Prices and holdings of the stock market: one StockFile per row of the "stock" table.
/// </summary>
public class StockSaves
{
    static StockSaves _instance;
    List<StockFile> _stockFiles;

    StockSaves()
    {
        // Defaults are read from GameSaveTool's stock table when GetInstance is first called.
        _stockFiles = GetDefaultStockSaves();
    }

    public static StockSaves GetInstance()
    {
        if (_instance == null)
        {
            _instance = new StockSaves();
        }

        return _instance;
    }

    public void ResetLatestStock()
    {
        _stockFiles = GetDefaultStockSaves();
    }

    public List<StockFile> GetDefaultStockSaves()
    {
        List<StockFile> stockFiles = new List<StockFile>();
        foreach (StockCell cell in GameSaveTool.GetInstance()._stockDict.Values)
        {
            stockFiles.Add(new StockFile { id = cell.id, currentPrice = cell.price, purchaseAmount = 0 });
        }
        return stockFiles;
    }

    public void SetStockSaves(List<StockFile> stockFiles)
    {
        // An empty list keeps the current defaults.
        if (stockFiles.Count == 0)
        {
            return;
        }

        // The caller's list is adopted as it is, so the caller and this class share it.
        _stockFiles = stockFiles;
        // Stocks added to the table after the save was written start at their default.
        foreach (StockFile stock in GetDefaultStockSaves())
        {
            // For example, a save holding ids 1 and 2 against a table of 1, 2 and 3 gets stock 3
            // appended at its start price with no holdings.
            if (!_stockFiles.Exists(file => file.id == stock.id))
            {
                _stockFiles.Add(stock);
            }
        }
    }

    public List<StockFile> GetCurrentStockSaves()
    {
        return _stockFiles;
    }

    public StockFile GetVeryStockInfo(int id)
    {
        return _stockFiles.Find(file => file.id == id);
    }

    public void UpdateStockMoney()
    {
        PlayerData pd = PlayerData.GetInstance();
        // Rise chance in percent; mCurrentStockPlus is in tenths of a percent.
        float riseChance = 50f + pd.mCurrentStockPlus * 0.1f;
        if (pd._isLearnStockSkill)
        {
            riseChance += 10f;
        }

        foreach (StockFile stock in _stockFiles)
        {
            // The step is 1 to 10 percent of the current price. A price of 20 moves by 0.2 to 2. A
            // rise of 10 percent followed by a fall of 10 percent leaves 0.99 of the start.
            float step = stock.currentPrice * Random.Range(0.01f, 0.1f);
            if (Random.Range(0f, 100f) < riseChance)
            {
                stock.currentPrice += step;
            }
            else
            {
                stock.currentPrice -= step;
            }
            // Because each step is proportional to the price, a price of 0 could never move again.
            // The floor keeps every stock able to recover.
            if (stock.currentPrice < 0.1f)
            {
                stock.currentPrice = 0.1f;
            }
        }
    }

    public void PurchaseStock(int id, int amount)
    {
        PlayerData pd = PlayerData.GetInstance();
        StockFile stock = GetVeryStockInfo(id);
        // The cost is truncated: 3 shares at 12.7 cost 38.1, which becomes 38.
        int cost = (int)(amount * stock.currentPrice);
        // A rejected buy returns silently, with no money or holding changed. Holding 9990 and
        // buying 11 gives 10001, so it is refused.
        if (amount <= 0 || cost > pd._curMoney || stock.purchaseAmount + amount > 10000)
        {
            return;
        }

        pd.MinusMoney(cost);
        stock.purchaseAmount += amount;
        // The save runs after both the money and the holding have changed, so the file holds both.
        pd.SaveGameData();

        NewStockTutorial tutorial = Singleton<NewStockTutorial>.Instance;
        if (tutorial && tutorial.isTutorialling)
        {
            tutorial.OnBuyVeryStockSuccess();
        }
    }

    public void SellOutStock(int id, int amount)
    {
        PlayerData pd = PlayerData.GetInstance();
        StockFile stock = GetVeryStockInfo(id);
        // The amount is clamped to between 0 and the holding: asking for 50 with 30 held sells 30.
        // A negative amount sells nothing but still saves and reports to the tutorial.
        if (amount > stock.purchaseAmount)
        {
            amount = stock.purchaseAmount;
        }
        if (amount < 0)
        {
            amount = 0;
        }

        // Proceeds are truncated: 30 shares at 4.55 give 136.5, which becomes 136.
        pd.AddMoney((int)(amount * stock.currentPrice));
        stock.purchaseAmount -= amount;
        pd.SaveGameData();

        NewStockTutorial tutorial = Singleton<NewStockTutorial>.Instance;
        if (tutorial && tutorial.isTutorialling)
        {
            tutorial.OnSellStockSuccess();
        }
    }

    public bool IsPurchased()
    {
        return _stockFiles.Exists(file => file.purchaseAmount > 0);
    }
}
