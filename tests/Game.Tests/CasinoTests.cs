using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The dice table of the stock scene and the blackjack table: stakes, payouts, refunds, the
    /// blackjack tutorial, help and results list.
    /// </summary>
    public class CasinoTests : TestGame
    {
        /// <summary>A new life with its main tutorial skipped, the day clock stopped so no month settles at the table.</summary>
        static void StartLife()
        {
            Play();
            Player.PauseGame();
        }

        /// <summary>The event panel's "Future market", the stock tutorial done before; waits for the bet areas to register.</summary>
        static CasinoManager EnterDiceTable()
        {
            StartLife();
            Player._stockTutorialArcheved = 1;
            Find<eventPanel>("Canvas/PanelEvent").OnClickGamb();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StockScene", 2f));
            Frames(10);
            return Find<CasinoManager>("CasinoManager");
        }

        /// <summary>The main scene's blackjack button.</summary>
        static BlackJackManager EnterBlackjack()
        {
            Tap("Canvas/BtnBlackJack");
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/BlackScene", 2f));
            Frames(3);
            return Find<BlackJackManager>("BlackJackManager");
        }

        static void Tap(string path)
        {
            Tap(GameObject.Find(path));
        }

        static List<int> Dice(params int[] faces)
        {
            return faces.ToList();
        }

        /// <summary>The blackjack results list, top row first.</summary>
        static List<string> Results()
        {
            Transform list = GameObject.Find("Canvas/PanelGame/History").transform;
            List<string> rows = new List<string>();
            foreach (Transform row in list)
            {
                if (row.name == "txtHistory(Clone)")
                {
                    rows.Add(row.GetComponent<Text>().text);
                }
            }
            return rows;
        }

        [Fact]
        public void StakesGoDownARollPaysTheWinningAreasAndUnrolledStakesComeBack()
        {
            CasinoManager casino = EnterDiceTable();
            Assert.False(casino.btnBet.interactable);

            // The 100 chip on Small, Big and Any triple.
            long money = Player._curMoney;
            Tap("Canvas/PanelCasino/chip2");
            Tap("Canvas/PanelCasino/area1");
            Tap("Canvas/PanelCasino/area2");
            Tap("Canvas/PanelCasino/area9");
            Assert.Equal(money - 300, Player._curMoney);
            Frames(1);

            // Whatever the dice show, each winning area pays odds x 100 + 100 when the cup lifts.
            Tap(casino.btnBet.gameObject);
            int[] dice = casino.ImgDices.Select(d => int.Parse(d.sprite.name.Substring("dice".Length))).ToArray();
            int sum = dice.Sum();
            int paid = (sum >= 4 && sum <= 10 ? 200 : 0) + (sum >= 11 && sum <= 17 ? 200 : 0) + (dice.Distinct().Count() == 1 ? 2500 : 0);
            Host.Run(1.9f);
            Assert.Equal(money - 300, Player._curMoney);
            Host.Run(0.2f);
            Assert.Equal(money - 300 + paid, Player._curMoney);

            // The next round opens 3 s later, showing the net gain; a stake left unrolled comes back
            // on leaving.
            Host.Run(3f);
            Assert.Equal(paid - 300, int.Parse(casino.txtLastBet.text.Replace(",", "")));
            money = Player._curMoney;
            Tap("Canvas/PanelCasino/chip0");
            Tap("Canvas/PanelCasino/area5");
            Assert.Equal(money - 10, Player._curMoney);
            Tap("Canvas/PanelCasino/btnBack");
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 2f));
            Assert.Equal(money, Player._curMoney);
            NoErrors();
        }

        [Fact]
        public void EachKindOfAreaPaysItsOddsOrLosesItsStake()
        {
            CasinoManager casino = EnterDiceTable();
            // A chip above the money stakes nothing.
            Player.UpdateMoney(40);
            Tap("Canvas/PanelCasino/chip1");
            Tap("Canvas/PanelCasino/area1");
            Assert.Equal(40, Player._curMoney);
            Frames(1);
            Assert.False(casino.btnBet.interactable);

            // 50 on each area, read back as the roll reads it for given dice.
            Player.UpdateMoney(10000);
            UIBetArea Area(int id)
            {
                Tap("Canvas/PanelCasino/area" + id);
                return Find<UIBetArea>("Canvas/PanelCasino/area" + id);
            }

            // Small: sums 4-10, odds 1.
            UIBetArea small = Area(1);
            Assert.Equal(100, small.GetReward(Dice(1, 2, 3), true));
            Assert.Equal(-50, small.GetReward(Dice(4, 5, 6), true));
            // Sum 4, odds 50.
            UIBetArea four = Area(16);
            Assert.Equal(2550, four.GetReward(Dice(1, 1, 2), true));
            Assert.Equal(-50, four.GetReward(Dice(1, 2, 2), true));
            // Face 3 on any die, odds 1, once however many show it.
            UIBetArea face = Area(5);
            Assert.Equal(100, face.GetReward(Dice(6, 3, 5), true));
            Assert.Equal(100, face.GetReward(Dice(3, 3, 3), true));
            Assert.Equal(-50, face.GetReward(Dice(1, 2, 4), true));
            // Any triple, odds 24.
            UIBetArea triple = Area(9);
            Assert.Equal(1250, triple.GetReward(Dice(4, 4, 4), true));
            Assert.Equal(-50, triple.GetReward(Dice(4, 4, 5), true));
            // Triple 3, odds 150.
            UIBetArea threes = Area(12);
            Assert.Equal(7550, threes.GetReward(Dice(3, 3, 3), true));
            Assert.Equal(-50, threes.GetReward(Dice(2, 2, 2), true));
            Assert.Equal(10000 - 250, Player._curMoney);
            NoErrors();
        }

        [Fact]
        public void FirstBlackjackVisitRunsTheTutorialRoundAndPaysItsBlackjackThreeTimes()
        {
            StartLife();
            EnterBlackjack();
            BlackJackTutorial tutorial = Find<BlackJackTutorial>("BlackJackTutorial");
            Assert.True(tutorial.isTutorialling);
            long money = Player._curMoney;

            // Step 1 is a copy of the 10 chip, step 2 a copy of Deal.
            Assert.True(RunUntil(() => GameObject.Find("Canvas/PanelTutorial/chip0(Clone)"), 1f));
            Tap("Canvas/PanelTutorial/chip0(Clone)");
            Assert.Equal(money - 10, Player._curMoney);
            Frames(1);
            Tap("Canvas/PanelTutorial/btnDeal(Clone)");

            // Its cards give the player ace and queen; the bank draws to 20 and loses.
            Assert.True(RunUntil(() => !tutorial.isTutorialling, 10f));
            Assert.True(Player.isBlackJackTutorial);
            Assert.True(RunUntil(() => BetChipManager.Instance.currentBetMoney == 0, 4f));
            Assert.Equal(money + 20, Player._curMoney);
            Assert.Equal("<color=#4dda96>+20</color>", Results()[0]);

            // Help opens and its close button removes it.
            Tap("Canvas/PanelTitle/btnHelp");
            Frames(1);
            BlackJackHelp help = Find<BlackJackHelp>("Canvas/PanelHelp(Clone)");
            Tap(help.GetComponentInChildren<Button>().gameObject);
            Frames(1);
            Assert.False(help);
            NoErrors();
        }

        [Fact]
        public void BetsStayUnderTheSalaryAndHalfTheMoneyAndComeBackOnLeaving()
        {
            StartLife();
            Player.SetBlackJackTutorialFinish();
            Player.UpdateMoney(10000);
            BlackJackManager manager = EnterBlackjack();

            // Job 1 pays 3000: two 1000 chips leave 1000 of room, which a third does not fit under.
            for (int i = 0; i < 3; i++)
            {
                manager.OnClickBet(3);
            }
            Assert.Equal(2000, BetChipManager.Instance.currentBetMoney);
            Assert.Equal(8000, Player._curMoney);
            Frames(4);
            Assert.False(GameObject.Find("Canvas/PanelGame/chip3").GetComponent<Button>().interactable);
            Assert.True(GameObject.Find("Canvas/PanelGame/chip2").GetComponent<Button>().interactable);

            // Leaving before the deal gives the stake back.
            Tap("Canvas/PanelTitle/btnClose");
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 2f));
            Assert.Equal(10000, Player._curMoney);
            Frames(3);

            // With 1500 coins the 1000 chip is refused, and 100s fit until the stake is 500: the
            // 1000 coins left halve to 500, leaving no room.
            Player.UpdateMoney(1500);
            manager = EnterBlackjack();
            manager.OnClickBet(3);
            Assert.Equal(0, BetChipManager.Instance.currentBetMoney);
            for (int i = 0; i < 7; i++)
            {
                manager.OnClickBet(2);
            }
            Assert.Equal(500, BetChipManager.Instance.currentBetMoney);
            Assert.Equal(1000, Player._curMoney);
            NoErrors();
        }

        [Fact]
        public void RoundsSettleWinsBlackjacksBankBlackjacksDrawsSurrendersAndBustsAndListTheLastFive()
        {
            StartLife();
            Player.SetBlackJackTutorialFinish();
            BlackJackManager manager = EnterBlackjack();
            List<Card> deck = (List<Card>)typeof(BlackJackManager).GetField("_pokerCards", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(manager);

            // Each draw finds only the given card in the manager's deck (Card(n): number n % 13 + 1).
            void Draw(params int[] cards)
            {
                foreach (int card in cards)
                {
                    deck.Clear();
                    deck.Add(new Card(card));
                    Assert.True(RunUntil(() => deck.Count == 0, 3f), "card " + card + " not drawn");
                }
            }
            // A round at a stake of 100: the deal, then the player's taps; returns the money won.
            long Round(int[] player, int[] bank, Action play)
            {
                long money = Player._curMoney;
                Tap("Canvas/PanelGame/chip2");
                Frames(4);
                Tap("Canvas/PanelGame/btnDeal");
                Frames(1);
                Draw(player[0], player[1], bank[0], bank[1]);
                Frames(4);
                play();
                Assert.True(RunUntil(() => BetChipManager.Instance.currentBetMoney == 0, 15f));
                return Player._curMoney - money;
            }

            // 10+K stands on 20; the bank's 10+2 draws 2, 2 and 3 and stops on 19.
            Assert.Equal(100, Round(new[] { 9, 12 }, new[] { 9, 1 }, () =>
            {
                Tap("Canvas/PanelGame/btnStand");
                Draw(1, 1, 2);
            }));
            // Ace+K is a blackjack: 3x back. The bank's 19 stands.
            Assert.Equal(200, Round(new[] { 0, 12 }, new[] { 9, 8 }, () => { }));
            // 10+6 hits 5 and stands on 21, which the bank's ace+K beats for a second stake.
            Assert.Equal(-200, Round(new[] { 9, 5 }, new[] { 0, 12 }, () =>
            {
                Tap("Canvas/PanelGame/btnHit");
                Draw(4);
                Frames(4);
                Tap("Canvas/PanelGame/btnStand");
            }));
            // 19 against 19 gives the stake back.
            Assert.Equal(0, Round(new[] { 9, 8 }, new[] { 9, 8 }, () => Tap("Canvas/PanelGame/btnStand")));
            // Surrender on 16 keeps half, and Hit, Stand and Surrender go dead at once.
            Assert.Equal(-50, Round(new[] { 9, 5 }, new[] { 9, 7 }, () =>
            {
                Tap("Canvas/PanelGame/btnSurrend");
                Frames(5);
                Assert.False(Find<Button>("Canvas/PanelGame/btnStand").interactable || Find<Button>("Canvas/PanelGame/btnHit").interactable || Find<Button>("Canvas/PanelGame/btnSurrend").interactable);
            }));
            // A hit of K on 16 busts.
            Assert.Equal(-100, Round(new[] { 9, 5 }, new[] { 9, 7 }, () =>
            {
                Tap("Canvas/PanelGame/btnHit");
                Draw(12);
            }));
            // Two aces and a hit of 10 make 12, not a bust; the bank's 16 busts on K.
            Assert.Equal(100, Round(new[] { 0, 13 }, new[] { 9, 5 }, () =>
            {
                Tap("Canvas/PanelGame/btnHit");
                Draw(9);
                Frames(4);
                Tap("Canvas/PanelGame/btnStand");
                Draw(12);
            }));

            // The newest five, newest first: the first wins have dropped off.
            Assert.Equal(new[] { "<color=#4dda96>+100</color>", "-100", "-50", "0", "-200" }, Results());
            // Leaving while a blackjack's win is shown still pays it.
            Assert.Equal(200, Round(new[] { 0, 12 }, new[] { 9, 8 }, () =>
            {
                Assert.True(RunUntil(() => GameObject.Find("Canvas/PanelGame/Player/ImgResult/ImgResult"), 5f));
                Tap("Canvas/PanelTitle/btnClose");
            }));
            NoErrors();
        }
    }
}
