using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// New game, the saves list, settings and language, game over and the career history.
    /// </summary>
    public class SaveTests : TestGame
    {
        static string SavePath(int fileID)
        {
            // One save file per file ID; IDs are never reused, so each path belongs to one life.
            return Path.Combine(Application.persistentDataPath, "JSON_SAVE_FILE" + fileID + ".json");
        }

        /// <summary>The components of a list's rows, top to bottom.</summary>
        static List<T> Rows<T>(Transform content) where T : Component
        {
            // Children without a T, such as spacers or templates, are dropped, so the indexes
            // follow real rows only.
            return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).GetComponent<T>()).Where(c => c).ToList();
        }

        /// <summary>From the start menu, a new life with this name, its tutorial skipped.</summary>
        static void EnterLife(string name)
        {
            startScene start = Find<startScene>("StartScene");
            start.onStartClick();
            start.inputName.text = name;
            start.onEnterGameClick();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            SkipTutorial();
        }

        /// <summary>The start menu's Continue: the saves list and its rows, top to bottom.</summary>
        static List<fileProty> OpenSavesList()
        {
            Find<startScene>("StartScene").onReadClick();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/FileSelectScene", 5f));
            Frames(2);
            return ListedRows();
        }

        static List<fileProty> ListedRows()
        {
            return Rows<fileProty>(GameObject.Find("Canvas/PanelFiles/Scroll/Content").transform);
        }

        static string DateText(Date d)
        {
            // Formats as day.month.two-digit year: day 5, month 3 of a year ending in 07 gives
            // "05.03.07".
            return string.Format("{0:00}.{1:00}.{2:00}", d.day, d.month, d.year % 100);
        }

        [Fact]
        public void NewGameWritesTheSaveAndItsIndexEntryAndOpensTheMainScene()
        {
            Boot();
            startScene start = Find<startScene>("StartScene");
            start.onStartClick();
            Frames(1);
            // An empty name keeps the start scene, adds no index entry and writes no file.
            start.inputName.text = string.Empty;
            start.onEnterGameClick();
            Frames(3);
            Assert.Equal("Scenes/StartScene", Host.ActiveScene);
            Assert.Empty(SaveFileIndex.GetInstance()._fileIndex);
            Assert.False(File.Exists(SavePath(0)));

            start.inputName.text = "Alice";
            start.onEnterGameClick();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            SkipTutorial();

            Assert.True(File.Exists(SavePath(0)));
            FileCell cell = SaveFileIndex.GetInstance()._fileIndex[0];
            Assert.Equal("Alice", cell.name);
            // A new life starts at age 18 with 10000 coins, full health and happiness, and work,
            // home and diet 1.
            Assert.Equal(18, cell.age);
            Assert.Equal(10000, cell.money);
            Assert.Contains("\"name\": \"Alice\"", File.ReadAllText(SavePath(0)));
            Assert.Equal(10000, Player._curMoney);
            Assert.Equal(18, Player._curAge);
            Assert.Equal(100f, Player._healthPoint);
            Assert.Equal(100f, Player._happinessPoint);
            Assert.Equal(1, Player._curWorkID);
            Assert.Equal(1, Player._curHomeID);
            Assert.Equal(1, Player._curDietID);
            NoErrors();
        }

        // startScene.Start hides both buttons (HideWeChat), so their wired clicks are invoked
        // as they stand rather than tapped.
        [Fact]
        public void SocialSignInStartsANewLifeUnderTheAnsweredNameTaggedWithItsService()
        {
            Boot();
            Find<startScene>("StartScene").btnWeinxin.onClick.Invoke();
            Assert.Contains("OnWeixinClick|StartScene|OnWeixinBack", AndroidBridge.Calls);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            // The life takes the name from the native answer, which here is Environment.UserName.
            Assert.Equal(System.Environment.UserName, Player._name);
            Assert.Equal((int)LoginType.WeChat, SaveFileIndex.GetInstance()._fileIndex[0].loginType);

            ExitToStart();
            Find<startScene>("StartScene").btnFaceBook.onClick.Invoke();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            // The second life gets file ID 1, so its index entry is read there.
            Assert.Equal((int)LoginType.FaceBook, SaveFileIndex.GetInstance()._fileIndex[1].loginType);
            NoErrors();
        }

        [Fact]
        public void SavesListShowsLivesNewestFirstAndGoReopensOne()
        {
            NewLife("Old");
            SkipTutorial();
            Player._curMoney = 12345;
            Player._curAge = 30;
            Player.SaveGameData();
            Date oldDate = Player._curTime;
            ExitToStart();
            EnterLife("New");
            ExitToStart();
            // "Old" was last played a minute before "New".
            SaveFileIndex.GetInstance()._fileIndex[0].lastPlayTime -= 60;

            List<fileProty> rows = OpenSavesList();
            Assert.Equal(new[] { "New", "Old" }, rows.Select(r => r.txtName.text));
            Assert.Equal("30岁", rows[1].txtAge.text);
            // Money is shown with thousands separators.
            Assert.Equal("12,345", rows[1].txtMoney.text);
            Assert.Equal(DateText(oldDate), rows[1].txtDate.text);
            Assert.Equal("18岁", rows[0].txtAge.text);
            Assert.Equal("10,000", rows[0].txtMoney.text);

            rows[1].onClickGo();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            Frames(2);
            // The reopened life keeps its own file ID, so later saves overwrite file 0.
            Assert.Equal(0, GameSaveTool.GetInstance()._curFileID);
            Assert.Equal("Old", Player._name);
            Assert.Equal(12345, Player._curMoney);
            Assert.Equal(30, Player._curAge);
            NoErrors();
        }

        [Fact]
        public void AnEditedSaveIsCaughtByTheHashCheckAndShown()
        {
            NewLife("Cheat");
            SkipTutorial();
            ExitToStart();
            string text = File.ReadAllText(SavePath(0));
            // The trailing comma limits the match to the money field's value, so the JSON stays
            // valid and only the hash check can reject it.
            Assert.Contains("\"money\": 10000,", text);
            File.WriteAllText(SavePath(0), text.Replace("\"money\": 10000,", "\"money\": 99999999,"));

            List<fileProty> rows = OpenSavesList();
            rows[0].onClickGo();
            Frames(3);
            // The load is refused and the saves list stays.
            Assert.Equal("Scenes/FileSelectScene", Host.ActiveScene);
            Assert.True(GameObject.Find("Canvas/NOTICE_PANEL"));
            // ShowFileModified's notice stays empty: its empty titlePath loads no sprite, so
            // noticePanel.Init throws once the panel is up. Nothing else may go wrong.
            Assert.All(Host.Errors, e => Assert.Contains("noticePanel.Init", e.StackTrace));
        }

        [Fact]
        public void DeleteAfterConfirmRemovesTheRowIndexEntryAndFileAndItsIdIsNeverReused()
        {
            NewLife("Keep");
            SkipTutorial();
            ExitToStart();
            EnterLife("Drop");
            ExitToStart();
            // _fileIDCount counts every ID issued so far, not the lives that still exist.
            Assert.Equal(2, SaveFileIndex.GetInstance()._fileIDCount);

            fileProty drop = OpenSavesList().Single(r => r.txtName.text == "Drop");
            drop.onClickDel();
            Frames(1);
            // Cancel leaves the row and its file in place.
            GameObject.Find("Canvas").GetComponentInChildren<DeleteTips>().OnClickCancel();
            Frames(2);
            Assert.Equal(2, ListedRows().Count);
            Assert.True(File.Exists(SavePath(1)));

            drop.onClickDel();
            Frames(1);
            GameObject.Find("Canvas").GetComponentInChildren<DeleteTips>().OnClickConfirm();
            Frames(2);
            Assert.Equal(new[] { "Keep" }, ListedRows().Select(r => r.txtName.text));
            Assert.Equal(new[] { 0 }, SaveFileIndex.GetInstance()._fileIndex.Keys);
            Assert.False(File.Exists(SavePath(1)));
            Assert.True(File.Exists(SavePath(0)));

            Find<fileSelectView>("Canvas/PanelFiles").onBtnBackClick();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StartScene", 5f));
            Frames(2);
            EnterLife("Next");
            // The next life gets ID 2, not the freed 1, because the count never goes down.
            Assert.Equal(2, GameSaveTool.GetInstance()._curFileID);
            Assert.True(File.Exists(SavePath(2)));

            NoErrors();
            Restart();
            Assert.Equal(new[] { 0, 2 }, SaveFileIndex.GetInstance()._fileIndex.Keys.OrderBy(k => k));
            // The count is saved too, so a restart also keeps IDs from being reused.
            Assert.Equal(3, SaveFileIndex.GetInstance()._fileIDCount);
            NoErrors();
        }

        [Fact]
        public void ASaveSurvivesARestartFieldForField()
        {
            NewLife("Keeper");
            SkipTutorial();
            Player._curMoney = 54321;
            Player._curAge = 33;
            Player._curMonth = 7;
            Player._healthPoint = 77.5f;
            Player._happinessPoint = 66.25f;
            Player._relatePoint = 55.5f;
            Player._curWorkID = 4;
            Player._curHomeID = 3;
            Player._curDietID = 2;
            Player._curRelateID = 2;
            Player._curVehicleID = 1;
            Player._purchasedVehicle.Add(1);
            Player._curLessonID = 3;
            Player._lessonedMonth = 2;
            Player._lessonLearned.AddRange(new[] { 1, 2 });
            Player._workedMonth = 5;
            Player._livedMonth = 4;
            Player._doubleCardRemainTime = 3;
            Player._learnBoostRemainTime = 2;
            Player._isLearnStockSkill = true;
            StockSaves.GetInstance().PurchaseStock(1, 10);
            long money = Player._curMoney;
            // After a reload and a fresh save this file must match byte for byte, so any field the
            // load drops or rounds shows up in the last comparison.
            string saved = File.ReadAllText(SavePath(0));

            NoErrors();
            Restart();
            Boot();
            OpenSavesList()[0].onClickGo();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            Frames(2);
            Assert.Equal("Keeper", Player._name);
            Assert.Equal(money, Player._curMoney);
            Assert.Equal(10, StockSaves.GetInstance().GetVeryStockInfo(1).purchaseAmount);
            // 66.25 is exact in a float, so the exact compare holds after the round trip.
            Assert.Equal(66.25f, Player._happinessPoint);
            Assert.Equal(new[] { 1, 2 }, Player._lessonLearned);
            Assert.Equal(4, Player._curWorkID);
            Player.SaveGameData();
            Assert.Equal(saved, File.ReadAllText(SavePath(0)));
            NoErrors();
        }

        [Fact]
        public void SettingsTogglesAndLanguagePersistAcrossARestartAndMuteTheSources()
        {
            Boot();
            startScene start = Find<startScene>("StartScene");
            start.OnMusicClick();
            start.OnSettingClick();
            Frames(1);
            // The start-menu music button and the panel's audio button each mute their own source.
            start.panelSetting.OnAudioBtnClick();
            start.panelSetting.OnEnglishBtnClick();
            Assert.True(Find<AudioSource>("BackGroundMusic").mute);
            Assert.True(Find<AudioSource>("AudioSystem").mute);
            Assert.Equal("Start Game", start.txtStartGame.text);
            Assert.Equal("Setting", start.panelSetting.txtTitle.text);
            Assert.Equal("Work", Tools.GetLang(1));
            Assert.Equal("Dishwasher", GameSaveTool.GetInstance().GetWorkInfo(1).name);

            NoErrors();
            Restart();
            Boot();
            start = Find<startScene>("StartScene");
            Assert.False(start._isMusicOn);
            Assert.False(start._isAudioOn);
            Assert.True(Find<AudioSource>("BackGroundMusic").mute);
            Assert.True(Find<AudioSource>("AudioSystem").mute);
            // The language comes back from the saved settings, before any text is set.
            Assert.Equal("Continue Game", start.txtReadGame.text);
            Assert.Equal("Age {0}", Tools.GetLang(7));
            Assert.Equal("Dishwasher", GameSaveTool.GetInstance().GetWorkInfo(1).name);

            start.OnSettingClick();
            Frames(1);
            start.panelSetting.OnMusicBtnClick();
            start.panelSetting.OnChineseBtnClick();
            Assert.False(Find<AudioSource>("BackGroundMusic").mute);
            // Turning music back on leaves the audio mute untouched.
            Assert.True(Find<AudioSource>("AudioSystem").mute);
            Assert.Equal("新建游戏", start.txtStartGame.text);
            Assert.Equal("洗碗工", GameSaveTool.GetInstance().GetWorkInfo(1).name);
            NoErrors();
        }

        [Fact]
        public void TheInGameMenuSettingsSwitchTheLanguageOfConfigNamesAndKeepTheToggles()
        {
            NewLife("Lang");
            SkipTutorial();
            Find<hudPanel>("Canvas/HUD_PANEL_NAME").onClickMenu();
            Frames(1);
            GameObject.Find("Canvas").GetComponentInChildren<PanelExtra>().OnClickSetting();
            Frames(1);
            PanelSetting setting = GameObject.Find("Canvas").GetComponentInChildren<PanelSetting>();
            setting.OnEnglishBtnClick();
            setting.OnMusicBtnClick();
            Assert.Equal("Setting", setting.txtTitle.text);
            Assert.True(Find<AudioSource>("BackGroundMusic").mute);

            Player.UpdateWorkID(4);
            Frames(1);
            Text line = GameObject.Find("Canvas/PanelEvent/Scroll/Content").transform.GetChild(0).GetComponent<Text>();
            // Config names follow the chosen language in newly written event lines.
            Assert.Contains("Now <color=#fae13c>Waiter</color>", line.text);

            setting.OnCloseBtnClick();
            Frames(1);
            Assert.False(GameObject.Find("Canvas").GetComponentInChildren<PanelSetting>());

            NoErrors();
            Restart();
            Boot();
            Assert.Equal("Start Game", Find<startScene>("StartScene").txtStartGame.text);
            // Settings changed in game persist the same as those from the start menu.
            Assert.True(Find<AudioSource>("BackGroundMusic").mute);
            NoErrors();
        }

        [Fact]
        public void GameOverShowsTheEndingAndFinishMarksTheLifeFinishedInTheList()
        {
            NewLife("Frail");
            SkipTutorial();
            Player._healthPoint = 0.5f;
            // On the last day of the month, AddADay ends the month, and health below 1 ends the
            // life.
            Player._curTime.day = Tools.getMaxDayOfTheMonth(Player._curTime);
            Player.AddADay();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/GameOver", 5f));
            Frames(2);

            GameOverScene scene = Find<GameOverScene>("Canvas/GameOverScene");
            GameOverManager manager = Find<GameOverManager>("Canvas/GameOverManager");
            Assert.Equal("你已经病死在床上了", scene.txtContent.text);
            Assert.True(manager.GoResults[0].activeSelf);
            Assert.Equal("你已经病死在床上了", manager.TxTHealtLack.text);

            // A death offers no Continue.
            Assert.False(scene.txtContinue.transform.parent.gameObject.activeInHierarchy);
            Tap(scene.imgContent.transform.Find("btnBack"));
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StartScene", 5f));
            Frames(2);
            // Leaving through Back marks the life finished in the index.
            Assert.Equal(1, SaveFileIndex.GetInstance()._fileIndex[0].isFinish);
            fileProty row = OpenSavesList().Single();
            Assert.False(row.btnGo.gameObject.activeSelf);
            Assert.True(row.btnView.gameObject.activeSelf);
            Assert.True(row.IconDead.activeSelf);

            row.OnClickView();
            Frames(2);
            PanelHistory history = Find<PanelHistory>("Canvas/History");
            Assert.Equal(Player._history.Count, Rows<HistoryProty>(history.Content).Count);
            Assert.NotEmpty(Player._history);
            NoErrors();
        }

        [Fact]
        public void ContinueAfterTheHappyEndGoesOnInTheMainSceneAndALaterEndOnlyFinishes()
        {
            NewLife("Chief");
            SkipTutorial();
            // The last work ID, 38, is the happy end.
            Player.UpdateWorkID(GameSaveTool.GetInstance()._workDict.Count);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/GameOver", 5f));
            Frames(2);
            GameOverManager manager = Find<GameOverManager>("Canvas/GameOverManager");
            Assert.True(manager.GoResults[3].activeSelf);
            Assert.Contains("总统", manager.TxTHappyEnd.text);
            Assert.True(Find<GameOverScene>("Canvas/GameOverScene").PersidentFlower.activeSelf);
            FileCell cell = SaveFileIndex.GetInstance()._fileIndex[0];
            // The life is a president but not yet finished, so Continue can carry it on.
            Assert.Equal(0, cell.isFinish);
            Assert.Equal(1, cell.isPersident);
            Assert.Contains("ReportWhenPrSuc|18", AndroidBridge.Calls);

            Tap(manager.TxTHappyEndContinue.transform.parent);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f));
            Date today = Player._curTime;
            // The day moving on proves the clock runs again after Continue.
            Assert.True(RunUntil(() => Player._curTime.day != today.day, 5f));
            Assert.Equal(38, Player._curWorkID);
            Assert.Equal("Scenes/MainScene", Host.ActiveScene);

            // Dying later is worth it, and offers only Finish.
            Player._healthPoint = 0.5f;
            Player._curTime.day = Tools.getMaxDayOfTheMonth(Player._curTime);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/GameOver", 5f));
            Frames(2);
            manager = Find<GameOverManager>("Canvas/GameOverManager");
            // GoResults is indexed by GameOverType minus 2.
            Assert.True(manager.GoResults[(int)GameOverType.HealthLackButWorth - 2].activeSelf);
            Assert.False(Find<GameOverScene>("Canvas/GameOverScene").txtContinue.transform.parent.gameObject.activeInHierarchy);
            Tap(manager.TxTHealthLackButFinish.transform.parent);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StartScene", 5f));
            Frames(1);

            // The next life in the same run is no president, from its first save on.
            EnterNewLife("Next");
            // The president flag does not carry into the next life, even in its first save.
            Assert.Equal(0, SaveFileIndex.GetInstance()._fileIndex[1].isPersident);
            NoErrors();
        }

        [Fact]
        public void CareerHistoryListsOneCardPerEntryNewestFirstAndSavesAScreenshot()
        {
            // A phone's data folder lies under <storage>/Android/; the shot goes to <storage>/DCIM/Camera.
            string data = Path.Combine(SaveFolder, "Android", "data", "game", "files");
            // The persistent path sits under <storage>/Android/, and the screenshot folder is
            // found from it.
            System.Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", data);
            string camera = Directory.CreateDirectory(Path.Combine(SaveFolder, "DCIM", "Camera")).FullName;

            NewLife("Climber");
            SkipTutorial();
            Player._curTime.year += 1;
            Player._curAge = 20;
            Player._curMoney = 50000;
            Player.UpdateHomeID(2);
            Player.UpdateDietID(3);
            Player._curRelateID = 1;
            Player._curVehicleID = 1;
            Player.UpdateWorkID(4);

            Find<personPanel>("Canvas/PanelPerson").OnClickHistory();
            Frames(2);
            PanelHistory panel = Find<PanelHistory>("Canvas/History");
            Assert.True(Player._isGamePause);
            List<HistoryProty> cards = Rows<HistoryProty>(panel.Content);
            // One card for the start and one for the latest change, newest first.
            Assert.Equal(2, cards.Count);
            GameSaveTool tool = GameSaveTool.GetInstance();
            Assert.Equal(tool.GetWorkInfo(4).name, cards[0].txtWork.text);
            Assert.Equal(tool.GetHomeInfo(2).name, cards[0].txtHome.text);
            Assert.Equal(tool.GetDietInfo(3).name, cards[0].txtDiet.text);
            Assert.Equal(tool.GetRelateInfo(1).name, cards[0].txtRelate.text);
            Assert.Equal(tool.GetVehicleInfo(1).name, cards[0].txtVehicle.text);
            Assert.Equal("20", cards[0].txtAge.text);
            Assert.Equal("50,000", cards[0].txtMoney.text);
            Assert.Equal(tool.GetWorkInfo(1).name, cards[1].txtWork.text);
            Assert.Equal("18", cards[1].txtAge.text);
            // There was no relationship at the start, so that field is hidden on the first card.
            Assert.False(cards[1].txtRelate.gameObject.activeSelf);

            Tap(panel.transform.Find("btnShot"));
            Frames(3);
            Assert.False(panel.ImgShadow.activeSelf);
            string shot = Directory.GetFiles(camera, "*.png").Single();
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47 }, File.ReadAllBytes(shot).Take(4));
            // The native side is told the new file's name.
            Assert.Contains(AndroidBridge.Calls, c => c.StartsWith("SendBroadCast|") && c.EndsWith(Path.GetFileName(shot)));

            panel.OnClickBack();
            Frames(2);
            Assert.False(Player._isGamePause);
            NoErrors();
        }
    }
}
