/*
 * Drives the main scene through its public members and UI, then checks the player's fields, the
 * panels' texts and the active scene. Most tests start with Play, set Player fields or call its
 * Update methods, and then move time in one of two ways. Running the host clock (PassDays,
 * RunToDay) lets days pass one by one. Jumping to the month's last day and adding one
 * (PassLastDay) settles that month at once. The helpers at the end find rows in the open career or
 * activity list, wait for the queued notice, and read the event log and the monthly report, newest
 * first. Every test ends with NoErrors.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// The main scene: the day clock and its panels, the month's settlement, the career and activity
    /// lists, the notices and the tutorial.
    /// </summary>
    public class MainSceneTests : TestGame
    {
        // Job 1 (Dishwasher) pays 3000; home 1 costs 300 and diet 1 200 a month.
        const long StarterNet = 3000 - 300 - 200;
        // One month worked at work type 1 costs each stat at full value 1/16 + N 0.6 + type/3.
        const double StarterLoss = 1 / 16.0 + 0.6 + 1 / 3.0;

        [Fact]
        public void DaysPassWhileNotPausedAndTheHudFollows()
        {
            Play();
            // Both panels are read again after each change, so each check sees what the game
            // pushed to the text.
            hudPanel hud = Find<hudPanel>("Canvas/HUD_PANEL_NAME");
            personPanel person = Find<personPanel>("Canvas/PanelPerson");
            // Right after a day has passed, so the next comes a whole interval later.
            PassDays(1);
            // The date is set just after a day boundary, so the 2.5 s that follow count from it.
            // From 10 March, two whole days give 12 March, and the half second left over is not
            // yet a third day.
            Player._curTime = new Date(2030, 3, 10);

            Host.Run(2.5f);
            Assert.Equal(new Date(2030, 3, 12), Player._curTime);
            // The date shows as day.month.two-digit year, and the same text is on both panels.
            Assert.Equal("12.03.30", hud._txtDate.text);
            Assert.Equal("12.03.30", person._txtDate.text);

            // While paused, 3 s of clock add no day. After resuming, one more day passes and the
            // HUD moves to the 13th.
            Player.PauseGame();
            Host.Run(3f);
            Assert.Equal(12, Player._curTime.day);
            Player.ResumeGame();
            PassDays(1);
            Assert.Equal("13.03.30", hud._txtDate.text);

            // Bars are filled as a fraction of 100: health 40 fills 0.4 and mood 25 fills 0.25.
            // Money is shown with comma thousands separators.
            Player.UpdateMoney(12345);
            Player.UpdateHealth(40);
            Player.UpdateHappiness(25);
            Assert.Equal("12,345", hud._txtMoney.text);
            Near(0.4, hud._healthUI._slider.fillAmount);
            Near(0.25, hud._happinessUI._slider.fillAmount);

            Player._name = "Bob";
            Player.UpateName();
            Assert.Equal("Bob", person._txtName.text);

            // A diet change writes the new diet's name into the event log's newest row.
            Player.UpdateDietID(2);
            Assert.Contains(GameSaveTool.GetInstance().GetDietInfo(2).name, LogLine(0));
            NoErrors();
        }

        [Fact]
        public void MonthEndPaysCostsReportsDecaysAndAges()
        {
            Play();
            personPanel person = Find<personPanel>("Canvas/PanelPerson");
            // From 30 April, with the month counter at 12, the next day starts May and settles
            // April. Age reaches 19 and the counter resets to 0.
            Player._curTime = new Date(2030, 4, 30);
            Player._curMonth = 12;

            Assert.True(RunUntil(() => Player._curTime.month == 5, 2f));
            // 10000 + StarterNet = 12500: the salary of 3000 comes in and 500 goes out.
            Assert.Equal(10000 + StarterNet, Player._curMoney);
            Assert.Equal(Tools.formatMoneyWithComma(10000 + StarterNet), Find<hudPanel>("Canvas/HUD_PANEL_NAME")._txtMoney.text);
            // The report's first four lines, newest first: the salary line at 3000, the total at
            // 500, then home 300 and diet 200, each formatted from a language string.
            Assert.Equal(new[]
            {
                string.Format(Tools.GetLang(9), 3000),
                string.Format(Tools.GetLang(10), 500),
                string.Format(Tools.GetLang(12), 300),
                string.Format(Tools.GetLang(13), 200),
            }, MonthlyLines().Take(4));
            // Both stats start full, so each loses StarterLoss = 0.0625 + 0.6 + 0.3333 ≈ 0.9958
            // and ends near 99.0042.
            Near(100 - StarterLoss, Player._healthPoint);
            Near(100 - StarterLoss, Player._happinessPoint);
            Assert.Equal(1, Player._workedMonth);
            Assert.Equal(0, Player._curMonth);
            Assert.Equal(19, Player._curAge);
            Assert.Equal(string.Format(Tools.GetLang(7), 19), person._txtAge.text);
            // Stats near 99 queue no notice, so the list stays empty.
            Assert.Empty(Player._pushList);
            NoErrors();
        }

        [Fact]
        public void LessonIsPaidUntilLearnedAndDroppedWhenMoneyIsShort()
        {
            Play();
            // Lesson 1 costs 200 a month over three months. The first settlement leaves 12500 -
            // 200 = 12300 and reports the fee and progress 1 of 3.
            Player.UpdateLessonID(1);
            PassLastDay();
            Assert.Equal(10000 + StarterNet - 200, Player._curMoney);
            Assert.Equal(1, Player._lessonedMonth);
            Assert.Contains(string.Format(Tools.GetLang(16), 200), MonthlyLines());
            Assert.Contains(string.Format(Tools.GetLang(18), 1, 3), MonthlyLines());

            // Two more month ends complete the three months. The lesson moves to _lessonLearned,
            // the current lesson and its month count go back to 0, and the log names it.
            PassLastDay();
            PassLastDay();
            Assert.Equal(new List<int> { 1 }, Player._lessonLearned);
            Assert.Equal(0, Player._curLessonID);
            Assert.Equal(0, Player._lessonedMonth);
            Assert.Contains(GameSaveTool.GetInstance().GetLessonInfo(1).name, LogLine(0));

            // Rent 3500 and food 200 are covered by 800 + 3000, the fee of 300 on top is not.
            Player.UpdateHomeID(3);
            Player.UpdateLessonID(2);
            Player.UpdateMoney(800);
            PassLastDay();
            // Money is set to 800. With the salary that is 3800, and rent 3500 and diet 200 leave
            // 100, short of lesson 2's fee of 300. The lesson is dropped and _isLessonStopped is
            // set, with no fee taken.
            Assert.Equal(100, Player._curMoney);
            Assert.Equal(0, Player._curLessonID);
            Assert.Equal(0, Player._lessonedMonth);
            Assert.True(Player._isLessonStopped);
            // The log shows the line without its leading mood tag.
            Assert.Contains(Tools.GetLang(32).Substring(3), LogLine(0));
            // This month's four lines come first, then the previous month's salary line. The total
            // reads 3700, rent plus diet only, because the dropped fee was never charged.
            Assert.Equal(new[]
            {
                string.Format(Tools.GetLang(9), 3000),
                string.Format(Tools.GetLang(10), 3700),
                string.Format(Tools.GetLang(12), 3500),
                string.Format(Tools.GetLang(13), 200),
                string.Format(Tools.GetLang(9), 3000),
            }, MonthlyLines().Take(5));
            NoErrors();
        }

        [Fact]
        public void FirstShortfallWarnsAPaidMonthForgivesAndTheSecondGoesBankrupt()
        {
            Play();
            // Home 4, vehicle 1 and partner 1 cost more than 1000 plus the 3000 salary. Money
            // stops at 0, and a first shortfall only warns, so home 4 is kept.
            Player.UpdateHomeID(4);
            Player.UpdateVehicleID(1);
            Player.UpdateRelateID(1);
            Player.UpdateMoney(1000);

            PassLastDay();
            Assert.Equal(0, Player._curMoney);
            Assert.True(Player._isGoingToBreakOut);
            Assert.Equal(4, Player._curHomeID);
            noticePanel warning = ShownNotice();
            Assert.Equal(Tools.GetLang(55), warning.txtContent.text);
            warning.OnClickClose();

            // With 20000 the month is paid: 20000 + 3000 - 9000 - 200 - 300 = 13500, and the
            // warning flag clears.
            Player.UpdateMoney(20000);
            PassLastDay();
            Assert.Equal(20000 + 3000 - 9000 - 200 - 300, Player._curMoney);
            Assert.False(Player._isGoingToBreakOut);

            // With money at 0 the warning comes back. A second shortfall in a row goes bankrupt.
            Player.UpdateMoney(0);
            PassLastDay();
            Assert.True(Player._isGoingToBreakOut);
            ShownNotice().OnClickClose();
            PassLastDay();
            Assert.False(Player._isGoingToBreakOut);
            Assert.Equal(0, Player._curMoney);
            // Bankruptcy resets home, diet and work to 1 and vehicle and partner to 0. It adds a
            // history entry of type 2.
            Assert.Equal(new[] { 1, 1, 1, 0, 0 }, new[] { Player._curHomeID, Player._curDietID, Player._curWorkID, Player._curVehicleID, Player._curRelateID });
            Assert.Equal(2, Player._history.Last().thatType);
            NoErrors();
        }

        [Fact]
        public void LifeEndsAtZeroHealthOrMoodAndAtAgeHundredBeforeTheMonthIsPaid()
        {
            Play();
            // Each ending only asks for the game-over scene; it loads at the end of the next frame.
            Player.UpdateHealth(0.5f);
            // The month's loss takes health 0.5 below zero, so the ending is HealthLack and
            // _isFinished becomes 1.
            PassLastDay();
            Assert.Equal(GameOverType.HealthLack, Player._curGameOverType);
            Assert.Equal(1, Player._isFinished);

            Player.UpdateHealth(100);
            Player.UpdateHappiness(0.5f);
            // With _isPersidentArchive set, running out of mood gives HappinessLackButWorth as the
            // ending type.
            Player._isPersidentArchive = true;
            PassLastDay();
            Assert.Equal(GameOverType.HappinessLackButWorth, Player._curGameOverType);

            Player.UpdateHappiness(100);
            Player._isPersidentArchive = false;
            // Age 99 with the counter at 12 turns 100 at this month end. LifeLack is decided
            // before the month is paid, so money is unchanged.
            Player._curAge = 99;
            Player._curMonth = 12;
            long money = Player._curMoney;
            PassLastDay();
            Assert.Equal(GameOverType.LifeLack, Player._curGameOverType);
            Assert.Equal(100, Player._curAge);
            Assert.Equal(money, Player._curMoney);
            // Two frames let the requested game-over scene load.
            Frames(2);
            Assert.Equal("Scenes/GameOver", Host.ActiveScene);
            NoErrors();
        }

        [Fact]
        public void StatsDecayMonthlyAndLowStatsQueueTheirNotices()
        {
            Play();
            Player.UpdateRelateID(1);
            Player.UpdateRelate(60);
            Player.UpdateHealth(45);
            Player.UpdateHappiness(25);
            PassLastDay();
            // Health 45 loses 100/45/16 + 0.6 + 1/3 ≈ 1.0722. Mood 25 loses 100/25/16 = 0.25, plus
            // (0.6 + 1/3) × 100/60 ≈ 1.5556 for love 60, a total of about 1.8056.
            Near(45 - (100 / 45.0 / 16 + 0.6 + 1 / 3.0), Player._healthPoint);
            Near(25 - (100 / 25.0 / 16 + 100 / 60.0 * (0.6 + 1 / 3.0)), Player._happinessPoint);
            // Both low stats queue a notice: mood first as a Select notice, then health as a plain
            // Notice. The mood text (language string 41) is the one shown first.
            Assert.Equal(new[] { (NoticeExeType.RecoverHappiness, NoticeType.Select), (NoticeExeType.RecoverHealth, NoticeType.Notice) },
                Player._pushList.Select(p => (p.noticeExeType, p.noticeType)));
            Assert.Equal(Tools.GetLang(41), ShownNotice().txtContent.text);

            // Love at 1 falls through 0: the partner leaves instead of a love notice.
            Player.UpdateHealth(100);
            Player.UpdateHappiness(100);
            Player.UpdateRelate(1);
            PassLastDay();
            // Love 1 drops past 0 at month end, so partner goes to 0 and no love notice is queued.
            // The log names the partner who left.
            Assert.Equal(0, Player._curRelateID);
            Assert.DoesNotContain(Player._pushList, p => p.noticeExeType == NoticeExeType.RecoverRelate);
            Assert.Contains(GameSaveTool.GetInstance().GetRelateInfo(1).name, LogLine(0));

            // After a breakup every loss of work type 1 is 1.3 times as large.
            Player.UpdateHealth(100);
            // Full health after the breakup loses (3/16 + 0.6 + 1/3) × 1.3 = 1.1208 × 1.3 ≈
            // 1.4571. The first term is 3/16 here, against 1/16 before.
            PassLastDay();
            Near(100 - (3 / 16.0 + 0.6 + 1 / 3.0) * 1.3, Player._healthPoint);
            NoErrors();
        }

        [Fact]
        public void WorkRequirementsReportEachUnmetCode()
        {
            Play();
            // Office clerk (8) asks home 2, diet 2, partner 1, lesson 3, vehicle 1, savings 8000, health 50, 3 months.
            Assert.Equal(new List<int> { 1, 2, 3, 4, 5, 8 }, Player.CheckWorkAvaliable(8));

            Player._curWorkID = 7;
            Player._workedMonth = 3;
            Player._curHomeID = 2;
            Player._curDietID = 2;
            Player._curRelateID = 1;
            Player._curVehicleID = 1;
            Player._lessonLearned.Add(3);
            Player._curMoney = 7999;
            Player._healthPoint = 49;
            // Each threshold is inclusive: 7999 saved and health 49 fail codes 6 and 7, while 8000
            // and 50 pass and the list comes back empty.
            Assert.Equal(new List<int> { 6, 7 }, Player.CheckWorkAvaliable(8));
            Player._curMoney = 8000;
            Player._healthPoint = 50;
            Assert.Empty(Player.CheckWorkAvaliable(8));

            // Salesperson (9) is one step too far even with partner 2, lesson 4 and 10000 saved.
            Player._curRelateID = 2;
            Player._lessonLearned.Add(4);
            Player._curMoney = 15000;
            // Only code 8 remains for salesperson while the current job is 7.
            Assert.Equal(new List<int> { 8 }, Player.CheckWorkAvaliable(9));

            // Customer service lead (10) asks a vehicle of value 2: the bicycle is worth 1.
            Player._curWorkID = 9;
            // At job 9 only code 5 fails until vehicle 2 is held.
            Assert.Equal(new List<int> { 5 }, Player.CheckWorkAvaliable(10));
            Player._curVehicleID = 2;
            Assert.Empty(Player.CheckWorkAvaliable(10));
            NoErrors();
        }

        [Fact]
        public void TakingTheNextChoiceChangesItShowsItAndRestsThatType()
        {
            Play();
            selectPanel select = Find<selectPanel>("Canvas/PanelSelect");

            select.onClickHome();
            careerProty current = Row<careerProty>(0), next = Row<careerProty>(1), beyond = Row<careerProty>(2);
            // Row 0 is the current home: it is marked and has no accept button. Row 1 is the next
            // home, priced 1200, and row 2 cannot be taken yet.
            Assert.True(current.imgSelect.gameObject.activeSelf);
            Assert.False(current.btnAccept.gameObject.activeSelf);
            Assert.Equal(string.Format(Tools.GetLang(25), 1200), next.txtPrice.text);
            Assert.False(beyond.btnAccept.interactable);
            Take(next.btnAccept, "imgHouse/2");
            Assert.Equal(2, Player._curHomeID);

            select.onClickVehicle();
            Take(Row<careerProty>(0).btnAccept, "imgVehicle/1");
            Assert.Equal(1, Player._curVehicleID);
            // Taking home 2 took no money, while vehicle 1 takes 800 at once.
            Assert.Equal(10000 - 800, Player._curMoney);

            select.onClickDiet();
            Take(Row<careerProty>(1).btnAccept, "imgDiet/2");
            select.onClickRelate();
            Take(Row<careerProty>(0).btnAccept, "imgRelate/relate1");
            select.onClickLesson();
            Take(Row<careerProty>(0).btnAccept, "imgLesson/1");
            // Diet row 1, partner row 0 and lesson row 0 give diet 2, partner 1 and lesson 1.
            Assert.Equal(new[] { 2, 1, 1 }, new[] { Player._curDietID, Player._curRelateID, Player._curLessonID });
            foreach (CareerType type in new[] { CareerType.HomeType, CareerType.VehicleType, CareerType.DietType, CareerType.RelateType, CareerType.LessonType })
            {
                // After these picks, IsSelectCoolDown reports false for each of the five types.
                Assert.False(SelectCDManager.GetInstance().IsSelectCoolDown(type));
            }

            // Delivery rider needs two months in the job: the row marks it and cannot be taken.
            select.onClickWork();
            WorkProty rider = Row<WorkProty>(1);
            WorkCDProty months = rider.CDScroll.GetComponentInChildren<WorkCDProty>();
            // Row 1 of the work list is delivery rider. While _workedMonth is below 2 its button
            // is dead, and its condition row shows the deny mark and the months text.
            Assert.False(rider.btnAccept.interactable);
            Assert.True(months.imgDeny.gameObject.activeSelf);
            Assert.EndsWith(string.Format(Tools.GetLang(64), 2), months.txtCondition.text);
            careerSelectPanel.Instance.onClickBack();
            Frames(1);

            // Two worked months unlock the row, and taking it makes work 2 current.
            Player._workedMonth = 2;
            select.onClickWork();
            Take(Row<WorkProty>(1).btnAccept, "imgWork/2");
            Assert.Equal(2, Player._curWorkID);
            NoErrors();
        }

        [Fact]
        public void ThePresidencyEndsTheLifeHappily()
        {
            Play();
            // All that President (38) asks, as Vice president (37).
            Player._curWorkID = 37;
            Player._workedMonth = 6;
            Player._curHomeID = 6;
            Player._curDietID = 5;
            Player._curRelateID = 10;
            Player._curVehicleID = 5;
            Player._lessonLearned.Add(14);
            Player._curMoney = 5000000;

            Find<selectPanel>("Canvas/PanelSelect").onClickWork();
            // Row 37 of the work list is work 38. Taking it sets HappyEnd and loads the game-over
            // scene within two frames, with _isFinished and _persidentArcheveTime still 0.
            Tap(Row<WorkProty>(37).btnAccept);
            Frames(2);
            Assert.Equal(38, Player._curWorkID);
            Assert.Equal(GameOverType.HappyEnd, Player._curGameOverType);
            Assert.Equal(0, Player._isFinished);
            Assert.Equal(0, Player._persidentArcheveTime);
            Assert.Equal("Scenes/GameOver", Host.ActiveScene);
            NoErrors();
        }

        [Fact]
        public void APickRestsItsTypeSevenGameDaysAcrossMonthsAndReloads()
        {
            Play();
            // The clock is paused so that only the AddADay calls below move the date.
            Player.PauseGame();
            selectPanel select = Find<selectPanel>("Canvas/PanelSelect");
            Player._curTime = new Date(2030, 1, 28);
            select.onClickHome();
            // A home picked on 28 January rests homes until 4 February; diets are free.
            Take(Row<careerProty>(1).btnAccept, "imgHouse/2");

            select.onClickDiet();
            Assert.True(Row<careerProty>(1).btnAccept.interactable);
            careerSelectPanel.Instance.onClickBack();
            Frames(1);

            // Six days from 28 January 2030 reach 3 February.
            for (int i = 0; i < 6; i++)
            {
                Player.AddADay();
            }
            // Saving and reading back keeps both the date and the home rest, so row 2 is still
            // closed.
            Player.SaveGameData();
            Player.ReadSavedData();
            Assert.Equal(new Date(2030, 2, 3), Player._curTime);
            select.onClickHome();
            Assert.False(Row<careerProty>(2).btnAccept.interactable);
            careerSelectPanel.Instance.onClickBack();
            Frames(1);

            // The seventh day, 4 February, ends the rest and row 2 opens.
            Player.AddADay();
            select.onClickHome();
            Assert.True(Row<careerProty>(2).btnAccept.interactable);
            NoErrors();
        }

        [Fact]
        public void AnActivityCostsItsPriceRaisesItsStatAndLogsIt()
        {
            Play();
            hudPanel hud = Find<hudPanel>("Canvas/HUD_PANEL_NAME");
            // Sports row 2 costs more than the 1000 coins held.
            Player.UpdateHealth(50);
            Player.UpdateMoney(1000);

            hud.onClickSports();
            Assert.False(ActiveRow(2).btnAccept.interactable);
            Tap(ActiveRow(1).btnAccept);
            Frames(1);
            // Row 1 costs 300 and adds 5 health, and the log names it by activity id 2.
            Assert.Equal(700, Player._curMoney);
            Assert.Equal(55, Player._healthPoint);
            Assert.Contains(GameSaveTool.GetInstance().GetActiveInfo(ActiveType.SportsAc, 2).name, LogLine(0));
            // Taking an activity closes the list.
            Assert.False(GameObject.Find("Canvas/STRING_ACTIVE_SELECT_PANEL"));

            // Row 1 costs 300 and 700 is left, so its dead button comes from the rest, not from
            // money. Row 0 stays open.
            hud.onClickSports();
            Assert.False(ActiveRow(1).btnAccept.interactable);
            Assert.True(ActiveRow(0).btnAccept.interactable);
            NoErrors();
        }

        [Fact]
        public void AnActivityRestsThreeDaysAndOnlyThatOne()
        {
            Play();
            hudPanel hud = Find<hudPanel>("Canvas/HUD_PANEL_NAME");
            hud.onClickSports();
            Tap(ActiveRow(0).btnAccept);
            // The day counter at the time of use is the base for the rest.
            int used = Player._currentDay;
            Frames(1);

            // Entertainment row 0 is open, so the sports rest does not touch other types.
            hud.onClickEntertain();
            Assert.True(ActiveRow(0).btnAccept.interactable);
            Find<activeSelectPanel>("Canvas/STRING_ACTIVE_SELECT_PANEL").OnClickBack();
            Frames(1);

            hud.onClickSports();
            // Two days after use the row is still closed, and on the third it opens.
            RunToDay(used + 2);
            Assert.False(ActiveRow(0).btnAccept.interactable);
            RunToDay(used + 3);
            Assert.True(ActiveRow(0).btnAccept.interactable);
            NoErrors();
        }

        [Fact]
        public void NoticesShowOneAtATimeAndTheirButtonsLeadOn()
        {
            Play();
            // Home 4 with no money makes a shortfall, and mood 40 and health 20 each queue a
            // notice. The three then show one at a time: shortfall, mood, health.
            Player.UpdateHomeID(4);
            Player.UpdateMoney(0);
            Player.UpdateHappiness(40);
            Player.UpdateHealth(20);
            PassLastDay();
            // Enough for the fun list.
            Player.UpdateMoney(1000);

            // The shortfall comes first; its Buy opens the shop over it.
            noticePanel notice = ShownNotice();
            Assert.Equal(Tools.GetLang(55), notice.txtContent.text);
            // Only one notice panel is a child of the canvas at a time, and the game stays paused
            // while it is up.
            Assert.Single(GameObject.Find("Canvas").transform.Cast<Transform>(), t => t.GetComponent<noticePanel>());
            Assert.True(Player._isGamePause);
            Tap(notice.btnVideo);
            Frames(1);
            Find<shopPanel>("Canvas/PanelShop(Clone)").OnClickBack();
            notice.OnClickClose();

            // The mood notice leads to the fun list; doing one lets the health notice show.
            notice = ShownNotice();
            Assert.Equal(Tools.GetLang(42), notice.txtContent.text);
            // Confirming the mood notice closes it and opens the entertainment list, still paused.
            // Taking row 0 there lets the health notice come up.
            notice.OnConfirmClick();
            Frames(2);
            Assert.False(noticePanel.Instance);
            Assert.True(Player._isGamePause);
            Assert.Equal(GameSaveTool.GetInstance().GetActiveInfo(ActiveType.EnterAc, 1).name, ActiveRow(0).txtName.text);
            Tap(ActiveRow(0).btnAccept);

            notice = ShownNotice();
            Assert.Equal(Tools.GetLang(43), notice.txtContent.text);
            notice.OnClickClose();
            Frames(1);
            // Closing the last notice empties the queue and resumes the clock, which the passing
            // day then shows.
            Assert.Empty(Player._pushList);
            Assert.False(Player._isGamePause);
            PassDays(1);
            NoErrors();
        }

        [Fact]
        public void TutorialWalksHomeWorkDietFunMonthSportsInOrder()
        {
            NewLife();
            // A fresh life shows the tutorial panel within 4 s, paused, with home, work and diet
            // all at 0.
            Assert.True(RunUntil(() => GameObject.Find("Canvas/TUTORIAL_PANEL") != null, 4f));
            Assert.True(Player._isTutorialing);
            Assert.True(Player._isGamePause);
            Assert.Equal(new[] { 0, 0, 0 }, new[] { Player._curHomeID, Player._curWorkID, Player._curDietID });
            Date start = Player._curTime;
            var steps = new List<int>();

            // For each of the six steps, the panel is tapped. If a career list opened, its row 1
            // must be locked and row 0 is taken. If an activity list opened, its row 0 is taken.
            for (int i = 0; i < 6; i++)
            {
                TutorialProty step = Find<TutorialProty>("Canvas/TUTORIAL_PANEL");
                steps.Add(step.Index);
                step.OnClickPanel();
                if (careerSelectPanel.Instance)
                {
                    Assert.False(Accept(1).interactable);
                    Tap(Accept(0));
                }
                else if (GameObject.Find("Canvas/STRING_ACTIVE_SELECT_PANEL"))
                {
                    Tap(ActiveRow(0).btnAccept);
                }
                Frames(1);
            }

            // Steps 1 to 6 pass with no day gone and no money spent. They end with
            // _tutorialArcheved at 6 and home, work and diet at 1.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6 }, steps);
            Assert.Equal(start, Player._curTime);
            Assert.Equal(10000, Player._curMoney);
            Assert.False(GameObject.Find("Canvas/TUTORIAL_PANEL"));
            Assert.False(Player._isTutorialing);
            Assert.False(Player._isGamePause);
            Assert.Equal(6, Player._tutorialArcheved);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { Player._curHomeID, Player._curWorkID, Player._curDietID });
            PassDays(1);
            NoErrors();
        }

        [Fact]
        public void PartnerStepComesWhenTheNextJobFirstNeedsAPartner()
        {
            Play();
            // The first block done; after Courier (5) comes Taxi driver, the first job asking a partner.
            Player._tutorialArcheved = 6;
            Player.UpdateWorkID(5);
            // The month end after taking job 5 brings step 7, paused.
            PassLastDay();
            Frames(1);
            TutorialProty step = Find<TutorialProty>("Canvas/TUTORIAL_PANEL");
            Assert.Equal(7, step.Index);
            Assert.True(Player._isTutorialing);
            Assert.True(Player._isGamePause);

            // Tapping step 7 opens the partner list, where row 0 sets partner 1. Steps 8 and 9
            // then close the tutorial, and job 5 is kept.
            step.OnClickPanel();
            Tap(Row<careerProty>(0).btnAccept);
            Frames(1);
            Assert.Equal(1, Player._curRelateID);
            for (int index = 8; index <= 9; index++)
            {
                step = Find<TutorialProty>("Canvas/TUTORIAL_PANEL");
                Assert.Equal(index, step.Index);
                step.OnClickPanel();
                Frames(1);
            }
            Assert.False(GameObject.Find("Canvas/TUTORIAL_PANEL"));
            Assert.False(Player._isTutorialing);
            Assert.Equal(5, Player._curWorkID);
            NoErrors();
        }

        [Fact]
        public void SkipEndsTheTutorialWithTheStarterLifeAndNoPartnerStep()
        {
            NewLife();
            Assert.True(RunUntil(() => GameObject.Find("Canvas/TUTORIAL_PANEL") != null, 4f));
            // Skip closes the panel at once, unpauses, and leaves home, work and diet at 1.
            Find<TutorialProty>("Canvas/TUTORIAL_PANEL").OnClickSkip();
            Frames(1);
            Assert.False(GameObject.Find("Canvas/TUTORIAL_PANEL"));
            Assert.False(Player._isTutorialing);
            Assert.False(Player._isGamePause);
            Assert.Equal(new[] { 1, 1, 1 }, new[] { Player._curHomeID, Player._curWorkID, Player._curDietID });

            // After a skip, taking job 5 brings no partner step at the next month end.
            Player.UpdateWorkID(5);
            PassLastDay();
            Frames(1);
            Assert.False(GameObject.Find("Canvas/TUTORIAL_PANEL"));
            Assert.False(Player._isTutorialing);
            NoErrors();
        }

        /// <summary>The month's last day passes.</summary>
        static void PassLastDay()
        {
            // Moving to the month's last day makes the next AddADay cross into the next month,
            // which settles at once without running the clock. For example, 10 February 2030
            // becomes 28 February, then 1 March.
            Player._curTime.day = Tools.getMaxDayOfTheMonth(Player._curTime);
            Player.AddADay();
        }

        static void PassDays(int days)
        {
            // _currentDay counts the days passed, so the target is that many days ahead.
            RunToDay(Player._currentDay + days);
        }

        /// <summary>Runs the clock until that many days have passed in this scene.</summary>
        static void RunToDay(int day)
        {
            // The limit is the days still to go plus one. For example, from day 4 to day 6 the
            // limit is 3.
            Assert.True(RunUntil(() => Player._currentDay >= day, day - Player._currentDay + 1f));
        }

        /// <summary>Takes a career row: the item shows and the list closes.</summary>
        static void Take(Button accept, string shown)
        {
            Tap(accept);
            Frames(1);
            // Transform.Find also returns an inactive child, unlike GameObject.Find, so a hidden
            // panel fails the activeSelf check rather than giving null.
            PanelShowItem item = GameObject.Find("Canvas").transform.Find("PanelShowItem").GetComponent<PanelShowItem>();
            Assert.True(item.gameObject.activeSelf);
            // The sprite must be the same object that Resources.Load returns for that path.
            Assert.Same(Resources.Load(shown, typeof(Sprite)), item.ImgItem.sprite);
            // The list's Instance tests false once the list has closed.
            Assert.False(careerSelectPanel.Instance);
        }

        static T Row<T>(int index) where T : Component
        {
            // Rows are the scroll content's children in order, so index 0 is the first row shown.
            return careerSelectPanel.Instance.CSScroll.GetChild(index).GetComponent<T>();
        }

        static Button Accept(int index)
        {
            careerProty row = Row<careerProty>(index);
            // Career lists carry careerProty rows and the work list carries WorkProty rows. When
            // the row has no careerProty, its WorkProty button is used.
            return row ? row.btnAccept : Row<WorkProty>(index).btnAccept;
        }

        static activeProty ActiveRow(int index)
        {
            return Find<activeSelectPanel>("Canvas/STRING_ACTIVE_SELECT_PANEL").ASScroll.GetChild(index).GetComponent<activeProty>();
        }

        /// <summary>The notice on screen once the queued one has come up.</summary>
        static noticePanel ShownNotice()
        {
            // One frame passes first, then it waits up to 1 s for the panel to appear.
            Frames(1);
            Assert.True(RunUntil(() => GameObject.Find("Canvas/NOTICE_PANEL") != null, 1f));
            return Find<noticePanel>("Canvas/NOTICE_PANEL");
        }

        /// <summary>The event log's line at that place, newest first.</summary>
        static string LogLine(int index)
        {
            return Find<eventPanel>("Canvas/PanelEvent").txtScroll.GetChild(index).GetComponent<Text>().text;
        }

        /// <summary>The monthly report's lines, newest month first.</summary>
        static string[] MonthlyLines()
        {
            Transform lines = Find<monthlyPanel>("Canvas/Panel/PanelMonthly").txtScroll;
            // Every child text of the report's scroll is read in order, so Take(n) gives the
            // newest lines.
            return Enumerable.Range(0, lines.childCount).Select(i => lines.GetChild(i).GetComponent<Text>().text).ToArray();
        }

        static void Near(double expected, double actual)
        {
            // A band of ±0.001 covers float rounding in the stats. For example, 100 - StarterLoss
            // ≈ 99.0042 accepts 99.0032 to 99.0052.
            Assert.InRange(actual, expected - 0.001, expected + 0.001);
        }
    }
}
