using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The stock market of the stock scene: its first-visit tutorial, buying and selling within the
    /// limits, daily prices and the holdings kept in the save.
    /// </summary>
    public class StockTests : TestGame
    {
        /// <summary>
        /// A new life, its main tutorial skipped, then the event panel's "Future market". With
        /// `tutorialDone` the player has done the stock tutorial before.
        /// </summary>
        static void EnterMarket(bool tutorialDone)
        {
            Play();
            // The first of the month, so no month settles while a test trades.
            Player._curTime.day = 1;
            if (tutorialDone)
            {
                Player._stockTutorialArcheved = 1;
            }
            Find<eventPanel>("Canvas/PanelEvent").OnClickGamb();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StockScene", 2f));
            Frames(3);
        }

        /// <summary>The live descendant of `root` with this name, or null.</summary>
        static GameObject Under(Transform root, string name)
        {
            foreach (Transform child in root)
            {
                if (child.name == name && child.gameObject.activeInHierarchy)
                {
                    return child.gameObject;
                }
                GameObject found = Under(child, name);
                if (found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>A stock row's Buy or Sell tap; returns the panel it opens.</summary>
        static PanelPurchaseStock Open(int stockID, bool buy)
        {
            Tap(GameObject.Find("Canvas/PanelStock/stock" + stockID + (buy ? "/btnBuy" : "/btnSell")));
            return Find<PanelPurchaseStock>("Canvas/PanelPurchaseStock(Clone)");
        }

        /// <summary>Waits for the panel's tutorial copy of a button and taps it.</summary>
        static void TapTutorial(PanelPurchaseStock panel, string name)
        {
            Assert.True(RunUntil(() => Under(panel.transform, name), 2f), name + " not shown");
            Tap(Under(panel.transform, name));
        }

        static StockFile Stock(int id)
        {
            return StockSaves.GetInstance().GetVeryStockInfo(id);
        }

        static SaveCell ReadSave()
        {
            string path = Path.Combine(Application.persistentDataPath, "JSON_SAVE_FILE" + GameSaveTool.GetInstance()._curFileID + ".json");
            return JsonUtility.FromJson<SaveCell>(File.ReadAllText(path));
        }

        [Fact]
        public void FirstVisitTutorialBuysAndSellsThenTradesAreSaved()
        {
            EnterMarket(false);
            NewStockTutorial tutorial = Find<NewStockTutorial>("NewStockTutorial");
            Assert.True(RunUntil(() => tutorial.isTutorialling, 2f));
            Assert.True(Player._isGamePause);

            // The tutorial's copy of the first row, then the Buy it points at: Plus takes 10.
            Tap(Under(GameObject.Find("Canvas/ImageShadow").transform, "stock1(Clone)"));
            PanelPurchaseStock buy = Open(1, true);
            TapTutorial(buy, "btnPlus(Clone)");
            long money = Player._curMoney;
            float price = Stock(1).currentPrice;
            TapTutorial(buy, "btnConfirm(Clone)");
            Assert.Equal(money - (int)(10 * price), Player._curMoney);
            Assert.Equal(10, Stock(1).purchaseAmount);
            // The buy step passes a day, which moves the price.
            Assert.NotEqual(price, Stock(1).currentPrice);
            Frames(1);

            // Then the Sell it points at: Max sells the 10.
            PanelPurchaseStock sell = Open(1, false);
            TapTutorial(sell, "btnMax(Clone)");
            money = Player._curMoney;
            price = Stock(1).currentPrice;
            TapTutorial(sell, "btnConfirm(Clone)");
            Assert.Equal(money + (int)(10 * price), Player._curMoney);
            Assert.Equal(0, Stock(1).purchaseAmount);
            Assert.False(tutorial.isTutorialling);
            Assert.Equal(1, ReadSave().stockTutorialArcheved);
            Frames(1);
            Assert.False(Player._isGamePause);

            // The clock runs again and each day moves the prices.
            price = Stock(2).currentPrice;
            Assert.True(RunUntil(() => Stock(2).currentPrice != price, 1.5f));

            // An ordinary buy: Plus twice from 1 makes 3, kept in the save.
            PanelPurchaseStock again = Open(2, true);
            again.OnClickPlus();
            again.OnClickPlus();
            money = Player._curMoney;
            price = Stock(2).currentPrice;
            again.OnClickConfirm();
            Assert.Equal(money - (int)(3 * price), Player._curMoney);
            Assert.Equal(3, ReadSave().stockFile.Find(s => s.id == 2).purchaseAmount);
            Assert.Equal(Player._curMoney, ReadSave().money);
            Frames(2);
            NoErrors();
        }

        [Fact]
        public void BuyingStopsAtTheSalaryTheMoneyAndTenThousandHeld()
        {
            EnterMarket(true);
            // At a price of 10, Max buys the least of salary / 10, money / 10 and 10000 - held.
            int BuyMax()
            {
                Stock(1).currentPrice = 10f;
                int held = Stock(1).purchaseAmount;
                PanelPurchaseStock panel = Open(1, true);
                panel.OnClickMax();
                panel.OnClickConfirm();
                Frames(1);
                return Stock(1).purchaseAmount - held;
            }

            // Job 1 pays 3000: 300 shares.
            Player.UpdateMoney(10000);
            Assert.Equal(300, BuyMax());
            Assert.Equal(7000, Player._curMoney);

            // 1234 coins: 123 shares.
            Player.UpdateMoney(1234);
            Assert.Equal(123, BuyMax());
            Assert.Equal(4, Player._curMoney);

            // 9950 held: 50 more.
            Player.UpdateMoney(10000);
            Stock(1).purchaseAmount = 9950;
            Assert.Equal(50, BuyMax());
            Assert.Equal(10000, Stock(1).purchaseAmount);
            Assert.Equal(9500, Player._curMoney);

            // The market itself refuses past 10000 held, past the money, and nothing.
            StockSaves.GetInstance().PurchaseStock(1, 1);
            Stock(2).currentPrice = 10f;
            StockSaves.GetInstance().PurchaseStock(2, 951);
            StockSaves.GetInstance().PurchaseStock(2, 0);
            Assert.Equal(10000, Stock(1).purchaseAmount);
            Assert.Equal(0, Stock(2).purchaseAmount);
            Assert.Equal(9500, Player._curMoney);
            NoErrors();
        }

        [Fact]
        public void SellingTakesOnlyWhatIsHeld()
        {
            EnterMarket(true);
            Stock(1).currentPrice = 10f;
            Stock(1).purchaseAmount = 5;
            long money = Player._curMoney;

            // Plus stops at the 5 held.
            PanelPurchaseStock panel = Open(1, false);
            for (int i = 0; i < 8; i++)
            {
                panel.OnClickPlus();
            }
            panel.OnClickConfirm();
            Assert.Equal(0, Stock(1).purchaseAmount);
            Assert.Equal(money + 50, Player._curMoney);
            Frames(1);

            // Asked for 7 with 2 held, the market sells and pays for 2.
            Stock(1).currentPrice = 10f;
            Stock(1).purchaseAmount = 2;
            money = Player._curMoney;
            StockSaves.GetInstance().SellOutStock(1, 7);
            Assert.Equal(0, Stock(1).purchaseAmount);
            Assert.Equal(money + 20, Player._curMoney);
            NoErrors();
        }

        [Fact]
        public void DailyPricesFollowTheRiseChanceAndStayAboveZero()
        {
            EnterMarket(true);
            Player.PauseGame();
            // The video's rise bonus, in tenths of a percent, set so far that every step goes one way.
            void RiseChanceBonus(int tenths)
            {
                typeof(PlayerData).GetProperty("mCurrentStockPlus").SetValue(Player, tenths);
            }

            // Every price falls 1-10 % a day, but not below 0.1.
            RiseChanceBonus(-1000);
            Stock(1).currentPrice = 0.1f;
            float price = Stock(2).currentPrice;
            Player.AddADay();
            Assert.Equal(0.1f, Stock(1).currentPrice);
            Assert.InRange(Stock(2).currentPrice, price * 0.899f, price * 0.991f);

            // Every price rises 1-10 % a day.
            RiseChanceBonus(1000);
            price = Stock(2).currentPrice;
            Player.AddADay();
            Assert.InRange(Stock(2).currentPrice, price * 1.009f, price * 1.101f);

            // The stock video, once an ad is ready, adds 1-1.5 % to the rise chance, five times a day.
            RiseChanceBonus(0);
            GameObject video = GameObject.Find("Canvas/PanelStock/btnVideoStock");
            Assert.True(RunUntil(() => video.GetComponent<Button>().interactable, 2f));
            Tap(video);
            Frames(2);
            Assert.InRange(Player.mCurrentStockPlus, 10, 15);
            Assert.Equal(4, Player.mStockRemainTime);
            NoErrors();
        }

        [Fact]
        public void HoldingsSurviveARelaunchAndAReload()
        {
            EnterMarket(true);
            PanelPurchaseStock panel = Open(3, true);
            panel.OnClickPlus();
            panel.OnClickConfirm();
            Frames(1);
            Tap(GameObject.Find("Canvas/PanelCasino/btnBack"));
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 2f));
            Frames(30);

            // A relaunch, then Continue and the life's Go in the saves list.
            float price = Stock(3).currentPrice;
            Restart();
            Boot();
            Find<startScene>("StartScene").onReadClick();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/FileSelectScene", 2f));
            Frames(2);
            Find<fileProty>("Canvas/PanelFiles/Scroll/Content/fileProty(Clone)").onClickGo();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 2f));
            Assert.Equal(2, Stock(3).purchaseAmount);
            Assert.Equal(price, Stock(3).currentPrice);
            NoErrors();
        }
    }
}
