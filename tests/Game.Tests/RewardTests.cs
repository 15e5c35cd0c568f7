/*
 * Tests the game's shop, purchase, rewarded-video, daily sign-in, share, rating and notification
 * paths. Each test starts a game with Play, drives panels by taps or direct handler calls,
 * advances frames, and then checks the Player's in-memory values against the JSON save files in
 * Application.persistentDataPath. Native requests are observed in AndroidBridge.Calls, and its
 * PayPurchases and LeaveComment flags decide whether a purchase pays and whether a rating ends in
 * a comment. Once-a-real-day limits are tested by rewriting a record's date to yesterday with
 * SetRecord, or by moving a timestamp back with Stamp. HoldClock runs before money checks so that
 * no month settlement shifts the values.
 */
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The shop and its purchases, rewarded videos, the daily sign-in, sharing, the rating prompt
    /// and the monthly notifications, with their once-a-real-day limits.
    /// </summary>
    public class RewardTests : TestGame
    {
        /// <summary>
        /// Instance-only binding with NonPublic included, so private fields such as imgSell or
        /// _lastSignInTime and the private CheckSeason method can be reached. Private members
        /// declared on a base class are not returned by these flags.
        /// </summary>
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Stops the day clock so no month settlement moves the money under test.</summary>
        static void HoldClock()
        {
            Player.PauseGame();
        }

        /// <summary>
        /// Fails the test if no video ad is ready within the 2f limit passed to RunUntil. It then
        /// gives one frame for the video button to react to the ready ad.
        /// </summary>
        static void WaitForAd()
        {
            Assert.True(RunUntil(() => AdsManager.Instance.isVideoAdsReady, 2f));
            Frames(1);
        }

        /// <summary>Watches the video behind `button` to its end.</summary>
        static void Watch(Button button)
        {
            WaitForAd();
            Tap(button);
            Frames(1);
        }

        /// <summary>
        /// Type.GetField returns null for an unknown name, so a misspelt field throws
        /// NullReferenceException at GetValue. A wrong T throws InvalidCastException at the cast.
        /// </summary>
        static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, Fields).GetValue(owner);
        }

        static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, Fields).SetValue(owner, value);
        }

        /// <summary>
        /// Searches only the direct children of the object named "Canvas" and returns the first one
        /// carrying T, or null. Unity's bool conversion treats a destroyed component as missing,
        /// which is why tests can assert False on this to prove a panel closed.
        /// </summary>
        static T OnCanvas<T>() where T : Component
        {
            Transform canvas = GameObject.Find("Canvas").transform;
            foreach (Transform child in canvas)
            {
                T found = child.GetComponent<T>();
                if (found) return found;
            }
            return null;
        }

        /// <summary>
        /// Reads the current slot's save from disk on every call, so assertions see what was
        /// actually written rather than memory; slot ID 0 reads JSON_SAVE_FILE0.json.
        /// </summary>
        static SaveCell Saved()
        {
            string path = Path.Combine(Application.persistentDataPath, "JSON_SAVE_FILE" + GameSaveTool.GetInstance()._curFileID + ".json");
            return JsonUtility.FromJson<SaveCell>(File.ReadAllText(path));
        }

        /// <summary>Seconds since 1970 in local time, as Tools counts them, at noon of `day`.</summary>
        static int Stamp(DateTime day)
        {
            // Subtracts the seconds between now and noon of `day` from Tools' current stamp. At
            // 15:00, Stamp(today) is the current stamp minus 10800, and a day earlier lies a
            // further 86400 back. Before noon, Stamp(today) lies in the future.
            return Tools.GetCurrentTimeStamp() - (int)(DateTime.Now - day.Date.AddHours(12)).TotalSeconds;
        }

        static int Yesterday()
        {
            DateTime d = DateTime.Today.AddDays(-1);
            // Packs the date as year*10000 + month*100 + day, so month 3, day 5 adds 305 to the
            // year times 10000; the record files are rewritten with this encoding.
            return d.Year * 10000 + d.Month * 100 + d.Day;
        }

        /// <summary>Rewrites one int of a record file in the save folder, as an older day left it.</summary>
        static void SetRecord(string file, string field, int value)
        {
            string path = Path.Combine(Application.persistentDataPath, file);
            string json = File.ReadAllText(path);
            // Matches the quoted field name, a colon, any spaces and an optionally negative
            // integer, and replaces every such match. If the field is absent or already holds
            // exactly that text, the NotEqual check below fails the test instead of writing an
            // unchanged file.
            string edited = Regex.Replace(json, "\"" + field + "\": *-?\\d+", "\"" + field + "\": " + value);
            Assert.NotEqual(json, edited);
            File.WriteAllText(path, edited);
        }

        static void SignedInOn(DateTime day)
        {
            // Sets the Player's private last sign-in time to noon of `day`, in memory only.
            SetField(Player, "_lastSignInTime", Stamp(day));
        }

        /// <summary>The main scene starts again (as after the stock scene or a relaunch) and shows the sign-in if due.</summary>
        static PanelSignIn ReopenMain()
        {
            // Two frames let the reloaded scene start and decide whether to show the sign-in
            // panel. The returned Instance is falsy when the panel was not shown.
            Load("Scenes/MainScene");
            Frames(2);
            return PanelSignIn.Instance;
        }

        #region Shop
        [Fact]
        public void BankruptNoticeBuyOpensShopAndOnlyAPaidPurchaseGrants()
        {
            Play();
            // Home 6 with no money makes the month end raise the notice, which pauses the game.
            Player.UpdateHomeID(6);
            Player.UpdateMoney(0);
            EndMonth();
            noticePanel notice = noticePanel.Instance;
            Assert.True(notice);
            Assert.True(Player._isGamePause);

            Tap(notice.btnVideo);
            Frames(1);
            shopPanel shop = OnCanvas<shopPanel>();
            Assert.True(shop);
            shopItem coins = shop.MoneyListContent.GetChild(0).GetComponent<shopItem>();
            shopItem card = shop.CardListContent.GetChild(0).GetComponent<shopItem>();

            // PayPurchases is still false here: the purchase request reaches the bridge but grants
            // nothing, yet the notice closes and the pause lifts anyway.
            coins.OnClickBuy();
            Assert.Contains("AndroidPurchase|item.coins", AndroidBridge.Calls);
            Frames(2);
            Assert.Equal(0, Player._curMoney);
            Assert.False(noticePanel.Instance);
            Assert.False(Player._isGamePause);

            // From here purchases pay. The coin pack gives 100000 and the card gives 3 uses, and
            // both must also reach the save file.
            AndroidBridge.PayPurchases = true;
            coins.OnClickBuy();
            Frames(2);
            card.OnClickBuy();
            Frames(2);
            Assert.Equal(100000, Player._curMoney);
            Assert.Equal(3, Player._doubleCardRemainTime);
            Assert.Equal(100000, Saved().money);
            Assert.Equal(3, Saved().DoubleCardRemainTime);

            // Leaving the shop must not leave the game paused.
            shop.OnClickBack();
            Frames(1);
            Assert.False(OnCanvas<shopPanel>());
            Assert.False(Player._isGamePause);
            NoErrors();
        }

        [Fact]
        public void ShopGoodsOutsideTheShopPauseUntilAnsweredAndGrantOnlyWhenPaid()
        {
            Play();
            selectPanel select = Find<selectPanel>("Canvas/PanelSelect");

            // The futures skill row of the lesson list, left unpaid: paused while asked, then nothing.
            select.onClickLesson();
            Frames(1);
            Transform rows = careerSelectPanel.Instance.CSScroll;
            // Child 14 of the lesson scroll is the futures skill row, and child 5 below is the
            // lesson row with a boost card; both indices depend on the list's row order.
            SpecialItemProty skill = rows.GetChild(14).GetComponent<SpecialItemProty>();
            skill.OnClickShop();
            Assert.True(Player._isGamePause);
            // Two frames let the unpaid answer return, which lifts the pause without teaching the
            // skill.
            Frames(2);
            Assert.False(Player._isGamePause);
            Assert.False(Player._isLearnStockSkill);

            // Paid: the skill, then the lesson row's boost card.
            AndroidBridge.PayPurchases = true;
            skill.OnClickShop();
            Frames(2);
            Assert.True(Player._isLearnStockSkill);
            // A paid skill hides its shop button.
            Assert.False(skill.btnShop.activeSelf);
            rows.GetChild(5).GetComponent<careerProty>().OnBoostClick();
            Frames(2);
            Assert.Equal(12, Player._learnBoostRemainTime);
            Assert.False(Player._isGamePause);

            // A low-health notice's Buy restores health to 70.
            careerSelectPanel.Instance.onClickBack();
            // Health 25 makes the month-end notice a low-health one, whose btnVideo is the Buy
            // button.
            Player.UpdateHealth(25);
            EndMonth();
            Tap(noticePanel.Instance.btnVideo);
            Frames(2);
            Assert.Equal(70, Player._healthPoint);
            Assert.False(noticePanel.Instance);
            Assert.False(Player._isGamePause);

            // The skill flag is saved as the int 1.
            SaveCell saved = Saved();
            Assert.Equal(1, saved.isLearnStockSkill);
            Assert.Equal(12, saved.learnBoostRemainTime);
            Assert.Equal(70, saved.healthPoint);
            NoErrors();
        }

        [Fact]
        public void TodaysSpecialSellsOnceARealDay()
        {
            Play();
            HoldClock();
            NewVideoButton video = Find<NewVideoButton>("Canvas/BtnVideo");
            Animator animator = video.GetComponent<Animator>();
            // Ten seconds in, the button flips to its back and shows the day's sale.
            Assert.True(RunUntil(() => animator.lastTrigger == "Flap", 12f));
            Assert.True(Field<Image>(video, "imgSell").gameObject.activeSelf);
            Tap(video);
            Frames(1);
            PanelPromotion promotion = OnCanvas<PanelPromotion>();
            Assert.True(promotion);

            AndroidBridge.PayPurchases = true;
            // A paid special grants 12 double-card uses and drops today's remaining sells to 0.
            promotion.OnClickBuy();
            Frames(2);
            Assert.Equal(12, Player._doubleCardRemainTime);
            Assert.Equal(0, GameSaveTool.GetInstance().GetPromotionSells());

            // The next flip shows no sale, and a tap on the back opens nothing.
            Assert.True(RunUntil(() => animator.lastTrigger == "Back", 5f));
            Assert.True(RunUntil(() => animator.lastTrigger == "Flap", 11f));
            Assert.False(Field<Image>(video, "imgSell").gameObject.activeSelf);
            Tap(video);
            Frames(1);
            Assert.False(OnCanvas<PanelPromotion>());

            // Read straight after the promotion date is rewritten to yesterday, the remaining
            // sells return to 6.
            SetRecord("JSON_SAVE_RECORD_DATA.json", "promotionDate", Yesterday());
            Assert.Equal(6, GameSaveTool.GetInstance().GetPromotionSells());
            NoErrors();
        }
        #endregion

        #region Rewarded videos
        [Fact]
        public void VideoCoinsFallWithEachWatchAndRefillOnANewRealDay()
        {
            Play();
            HoldClock();
            Button button = Find<Button>("Canvas/BtnVideo");
            // The six watches of one day pay 1000, 800, 500, 200, 100 and 100 in turn, each
            // checked against the money just before it.
            int[] tiers = { 1000, 800, 500, 200, 100, 100 };
            foreach (int reward in tiers)
            {
                long before = Player._curMoney;
                Watch(button);
                Assert.Equal(before + reward, Player._curMoney);
            }
            // The ad record counts 6 watches and holds today's date in Tools' integer form.
            AdmobData data = JsonUtility.FromJson<AdmobData>(File.ReadAllText(Path.Combine(Application.persistentDataPath, "JSON_SAVE_ADMOB_DATA.json")));
            Assert.Equal(6, data.WatchedTimes);
            Assert.Equal(Tools.timeStructToInt(Tools.timeStampToTime()), data.LastWatchDate);

            // With the last watch dated yesterday, the seventh watch pays the first tier of 1000
            // again.
            SetRecord("JSON_SAVE_ADMOB_DATA.json", "LastWatchDate", Yesterday());
            long money = Player._curMoney;
            Watch(button);
            Assert.Equal(money + 1000, Player._curMoney);
            NoErrors();
        }

        [Fact]
        public void LessonBoostVideoAddsTwoMonthsThreeTimesALesson()
        {
            Play();
            HoldClock();
            // Lessons 1 to 5 done; lesson 6 (24 months) is taken from the list.
            Player._lessonLearned.AddRange(new[] { 1, 2, 3, 4, 5 });
            selectPanel select = Find<selectPanel>("Canvas/PanelSelect");
            select.onClickLesson();
            Frames(1);
            Tap(careerSelectPanel.Instance.CSScroll.GetChild(5).GetComponent<careerProty>().btnAccept);
            Frames(1);
            Assert.Equal(6, Player._curLessonID);
            // Reopening the list builds a fresh row, which now shows the boost video for the
            // current lesson.
            select.onClickLesson();
            Frames(1);
            careerProty row = careerSelectPanel.Instance.CSScroll.GetChild(5).GetComponent<careerProty>();
            SpecialVideoButton boost = Field<SpecialVideoButton>(row, "btnVideoBoost");
            Button button = Field<Button>(boost, "btnVideo");

            // Each watch adds 2 lesson months: 2 after one watch and 6 after three, after which
            // the boost button hides.
            Watch(button);
            Assert.Equal(2, Player._lessonedMonth);
            Assert.Equal(2, Saved().lessonedMonth);
            Watch(button);
            Watch(button);
            Assert.Equal(6, Player._lessonedMonth);
            Frames(1);
            Assert.False(boost.gameObject.activeSelf);
            NoErrors();
        }

        [Fact]
        public void StockVideoRaisesTheRiseChanceFiveTimesARealDay()
        {
            Play();
            Find<eventPanel>("Canvas/PanelEvent").OnClickGamb();
            // The gamble button loads the stock scene, which must be active within 2.
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StockScene", 2f));
            Frames(2);
            Button button = Find<Button>("Canvas/PanelStock/btnVideoStock");

            Watch(button);
            // One watch adds between 10 and 15 to the rise chance and leaves 4 of 5 uses. After
            // five watches the total lies between 50 and 75.
            Assert.InRange(Player.mCurrentStockPlus, 10, 15);
            Assert.Equal(4, Player.mStockRemainTime);
            for (int i = 0; i < 4; i++)
            {
                Watch(button);
            }
            Assert.InRange(Player.mCurrentStockPlus, 50, 75);
            Assert.Equal(0, Saved().stockRemainTime);
            // Waiting for a ready ad ensures the button is disabled by the spent uses rather than
            // by a missing ad.
            WaitForAd();
            Assert.False(button.interactable);

            // Moving the slot's last play time to yesterday's noon makes AddADay see a new real
            // day, which restores 5 uses and clears the bonus.
            SaveFileIndex.GetInstance()._fileIndex[GameSaveTool.GetInstance()._curFileID].lastPlayTime = Stamp(DateTime.Today.AddDays(-1));
            Player.AddADay();
            Assert.Equal(5, Player.mStockRemainTime);
            Assert.Equal(0, Player.mCurrentStockPlus);
            NoErrors();
        }

        [Fact]
        public void SeasonButtonOnALowHealthNoticeRestoresHealthTo70()
        {
            Play();
            // Today inside the season window, as a season build's end date puts it.
            SeasonManager season = SeasonManager.Instance;
            DateTime end = DateTime.Today.AddDays(1);
            // An end date of tomorrow, followed by the private CheckSeason, puts today inside the
            // season window.
            SetField(season, "EndDate", new Date(end.Year, end.Month, end.Day));
            typeof(SeasonManager).GetMethod("CheckSeason", Fields).Invoke(season, null);
            Assert.True(season.isSeason);

            Player.UpdateHealth(25);
            EndMonth();
            noticePanel notice = noticePanel.Instance;
            Button button = Field<GameObject>(notice, "BtnSeason").GetComponent<Button>();
            Watch(button);
            Assert.Equal(70, Player._healthPoint);
            Frames(1);
            Assert.False(noticePanel.Instance);
            Assert.False(Player._isGamePause);
            NoErrors();
        }
        #endregion

        #region Daily sign-in
        [Fact]
        public void SignInGrantsTheDaysRewardOnceARealDayAndOneAndAHalfByVideo()
        {
            Play();
            HoldClock();
            PanelSignIn panel = ReopenMain();
            Assert.True(panel);
            long money = Player._curMoney;
            // Day 1 of the streak pays 500 and saves a count of 1.
            panel.OnClickGetReward();
            Frames(1);
            Assert.Equal(money + 500, Player._curMoney);
            Assert.Equal(1, Saved().signInCount);

            // The same real day, a reopened main scene shows no sign-in.
            Assert.False(ReopenMain());

            // With the last sign-in yesterday, day 1 shows as taken and day 2 as current, and
            // claiming by video pays 1200 and saves a count of 2.
            SignedInOn(DateTime.Today.AddDays(-1));
            panel = ReopenMain();
            Assert.True(panel);
            Assert.True(panel.transform.Find("Days/day1").GetComponent<SignInItem>().imgSelect.activeSelf);
            Assert.True(panel.transform.Find("Days/day2").GetComponent<SignInItem>().imgCurrent.activeSelf);
            money = Player._curMoney;
            Watch(panel.transform.Find("btnVideo").GetComponent<Button>());
            Assert.Equal(money + 1200, Player._curMoney);
            Assert.Equal(2, Saved().signInCount);
            Frames(1);
            Assert.False(PanelSignIn.Instance);
            NoErrors();
        }

        [Fact]
        public void SignInStreakGoesOnOnlyFromYesterday()
        {
            DateTime today = DateTime.Today;
            DateTime yesterday = today.AddDays(-1);
            DateTime[] days =
            {
                yesterday, today.AddDays(-2), new DateTime(today.Year, today.Month, 1).AddDays(-1),
                new DateTime(today.Year - 1, 12, 31), yesterday.AddMonths(-1), yesterday.AddYears(-1),
            };
            // A sign-in stamped today is no event. Only yesterday continues the streak; two days
            // back, the last day of last month, last year's final day, and yesterday a month or a
            // year back all break it. On the first of a month the last day of last month equals
            // yesterday, and the ternary then expects Normal for it too.
            Assert.Equal(SignType.NotEvent, Tools.GetCurrentSignDay(Stamp(today)));
            foreach (DateTime day in days)
            {
                Assert.Equal(day == yesterday ? SignType.Normal : SignType.BreakSerial, Tools.GetCurrentSignDay(Stamp(day)));
            }

            Play();
            HoldClock();
            // A missed day: the streak starts again at day 1.
            Player._signInCount = 3;
            SignedInOn(today.AddDays(-2));
            long money = Player._curMoney;
            ReopenMain().OnClickGetReward();
            Frames(1);
            Assert.Equal(1, Player._signInCount);
            Assert.Equal(money + 500, Player._curMoney);

            // After day 7 the cycle comes back to day 1.
            Player._signInCount = 7;
            SignedInOn(yesterday);
            money = Player._curMoney;
            ReopenMain().OnClickGetReward();
            Frames(1);
            Assert.Equal(1, Player._signInCount);
            Assert.Equal(money + 500, Player._curMoney);
            NoErrors();
        }
        #endregion

        #region Share, rating, notifications, reports
        [Fact]
        public void SharePausesUntilAnsweredRatingIsAskedAndMonthsAndTheEndAreReported()
        {
            Play();
            Tap(GameObject.Find("Canvas/PanelPerson/btnHistory"));
            Frames(1);
            Tap(Find<Button>("Canvas/History/btnShare"));
            // The share request pauses the game until the answer returns a frame later.
            Assert.True(Player._isGamePause);
            Assert.Contains("FaceBookShare|经过不断的挑战与努力学习，我目前的职位是洗碗工,月薪达到了3000，我的人生目标是当上总统。你也可以来试一试哦|btnShare", AndroidBridge.Calls);
            Frames(1);
            Assert.False(Player._isGamePause);
            Tap(GameObject.Find("Canvas/History/btnBack"));
            Frames(1);

            // From day 420 the running clock asks for a rating and waits for the answer; the
            // stand-in refuses, which pays nothing and holds the prompt for today.
            Player._currentDay = 420;
            long money = Player._curMoney;
            Assert.True(RunUntil(() => AndroidBridge.Calls.Contains("ShowComment|如果您喜欢这个游戏，请留下你们的意见。|现在去评论（500金币）|残忍地拒绝"), 3f));
            Assert.True(Player._isGamePause);
            Frames(1);
            Assert.False(Player._isGamePause);
            Assert.True(GameSaveTool.GetInstance().IsTodayCommented());
            Assert.Equal(money, Player._curMoney);

            // Each month end sends the two notification texts to the native side.
            HoldClock();
            EndMonth();
            Assert.Contains("PushNotices|未来的总统阁下，你的幕僚长正在等候着你的全程安排。|未来的总统阁下，选举资金很是吃紧，快点去筹备点资金吧。", AndroidBridge.Calls);
            // Relation 1 changes the first notification text; the second text stays the same.
            Player.UpdateRelateID(1);
            EndMonth();
            Assert.Contains("PushNotices|相亲对象正在合租房焦急地等待着你，请你在半小时内赶到。|未来的总统阁下，选举资金很是吃紧，快点去筹备点资金吧。", AndroidBridge.Calls);

            // A life's end reports its money.
            Player._healthPoint = 0.5f;
            EndMonth();
            Assert.Contains("Report|" + Player._curMoney, AndroidBridge.Calls);
            NoErrors();
        }

        [Fact]
        public void RefusedRatingIsAskedAgainOnTheNextRealDayAndACommentPaysOnce()
        {
            Play();
            HoldClock();
            Player._currentDay = 420;
            // Day 420 with the clock held asks for a rating once, which is refused.
            Player.AddADay();
            Frames(1);
            Assert.True(GameSaveTool.GetInstance().IsTodayCommented());
            // A refusal dated yesterday no longer counts as today's answer.
            SetRecord("JSON_SAVE_RECORD_DATA.json", "refuseDate", Yesterday());
            Assert.False(GameSaveTool.GetInstance().IsTodayCommented());

            // The next day's prompt now ends in a comment, which pays 500.
            AndroidBridge.LeaveComment = true;
            long money = Player._curMoney;
            Player.AddADay();
            Frames(1);
            Assert.Equal(money + 500, Player._curMoney);
            // Yesterday's refusal stays on record, yet the comment stops the prompt for good.
            Assert.True(GameSaveTool.GetInstance().IsTodayCommented());
            NoErrors();
        }
        #endregion
    }
}
