using UnityEngine;

/// <summary>
/// The stock market of StockScene: opens the buy and sell panel and shows the tutorial stock's price.
/// </summary>
public class StockManager : MonoBehaviour
{
    [SerializeField] Transform Canvas;
    [SerializeField] PanelPurchaseStock PurchaseProty;

    int _tutorialStockID;
    float _tutorialPrice;

    void Update()
    {
        if (_tutorialStockID == 0 || !Singleton<NewStockTutorial>.Instance.isTutorialling)
        {
            return;
        }

        float price = StockSaves.GetInstance().GetVeryStockInfo(_tutorialStockID).currentPrice;
        if (price != _tutorialPrice)
        {
            _tutorialPrice = price;
            // The chart runs from 0 to twice the start price.
            float percent = price / (GameSaveTool.GetInstance().GetStockInfo(_tutorialStockID).price * 2f);
            percent = percent > 1f ? 1f : percent;
            Singleton<NewStockTutorial>.Instance.AddPush(percent, price);
        }
    }

    public void OnClickBuy(int stockID)
    {
        // The stock bought in the tutorial is the one whose price is shown.
        if (Singleton<NewStockTutorial>.Instance.isTutorialling)
        {
            _tutorialStockID = stockID;
            _tutorialPrice = StockSaves.GetInstance().GetVeryStockInfo(stockID).currentPrice;
        }
        Instantiate(PurchaseProty, Canvas).InitWithStockID(stockID, true);
    }

    public void OnClickSell(int stockID)
    {
        Instantiate(PurchaseProty, Canvas).InitWithStockID(stockID, false);
    }
}
