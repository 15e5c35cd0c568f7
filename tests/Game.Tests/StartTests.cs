using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using SpringGUI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Launch, audio, screen fitting, the graph and tree widgets and the test scenes.
    /// </summary>
    public class StartTests : TestGame
    {
        // The logo waits 2 s, then the start menu greys Continue when nothing is saved.
        [Fact]
        public void LaunchShowsStartMenuAfterTwoSecondsContinueGreyedWithoutSave()
        {
            startScene start = OpenStartMenu();

            Assert.False(start.btnRead.interactable);
            Assert.Equal(new Vector3(0, 200, 0), start.btnStart.transform.position);
            Assert.Equal("新建游戏", start.txtStartGame.text);
            Assert.Equal("继续游戏", start.txtReadGame.text);
            Assert.False(start.enterNamePanel.activeSelf);
            NoErrors();
        }

        // With a save, Start and Continue swap places, Continue works, and the saved language is used.
        [Fact]
        public void LaunchWithSaveSwapsStartAndContinueInSavedLanguage()
        {
            File.WriteAllText(Path.Combine(SaveFolder, "JSON_SAVE_INDEX.json"),
                "{\"files\":[{\"name\":\"Old\",\"fileID\":0}],\"fileIDCount\":1,\"isMusicOn\":true,\"isAudioOn\":true,\"isChinese\":0}");

            startScene start = OpenStartMenu();

            Assert.True(start.btnRead.interactable);
            Assert.Equal(new Vector3(0, -200, 0), start.btnStart.transform.position);
            Assert.Equal(new Vector3(0, 200, 0), start.btnRead.transform.position);
            Assert.Equal("Start Game", start.txtStartGame.text);
            Assert.Equal("Continue Game", start.txtReadGame.text);
            NoErrors();
        }

        // Each sound call plays its own clip; turning sound or music off mutes its source,
        // in the menu and at the blackjack table.
        [Fact]
        public void AudioEachCallPlaysItsClipUntilSoundIsOff()
        {
            Boot();
            AudioSystem audio = Find<AudioSystem>("AudioSystem");
            AudioSource source = audio.GetComponent<AudioSource>();
            var calls = new List<(Action play, AudioClip clip)>
            {
                (audio.PlayMenuAudio, audio.MenuAudio = new AudioClip()),
                (audio.PlayAcceptAudio, audio.AcceptAudio = new AudioClip()),
                (audio.PlayPersidentAudio, audio.PersidentAudio = new AudioClip()),
                (audio.PlayShowItemAudio, audio.ShowItemAudio = new AudioClip()),
                (audio.PlayFailedAudio, audio.FailedAudio = new AudioClip()),
                (audio.PlayVehicleAudio, audio.VehicleAudio = new AudioClip()),
            };
            foreach (var call in calls)
            {
                call.play();
                Assert.Same(call.clip, source.lastPlayed);
            }

            startScene start = Find<startScene>("StartScene");
            start.onStartClick();
            Assert.Same(audio.MenuAudio, source.lastPlayed);
            Assert.False(source.mute);

            start.OnAudioClick();
            start.OnMusicClick();
            Assert.True(source.mute);
            Assert.True(Find<AudioSource>("BackGroundMusic").mute);

            EnterNewLife();
            Find<BlackJackButton>("Canvas/BtnBlackJack").OnClickButton();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/BlackScene", 1f));
            Frames(2);
            AudioSource table = Find<AudioSource>("BlackAudio");
            Assert.True(source.mute);
            Assert.True(table.mute);
            SaveFileIndex.GetInstance().SetAudioAble(true);
            Frames(1);
            Assert.False(source.mute);
            Assert.False(table.mute);
            NoErrors();
        }

        // CreateBGM runs at every LogoScene: a second launch keeps the first lasting managers.
        [Fact]
        public void AudioSecondLaunchKeepsOneOfEachLastingManager()
        {
            Boot();
            AudioSystem audio = Find<AudioSystem>("AudioSystem");
            SeasonManager season = SeasonManager.Instance;

            Boot();

            Assert.Equal(1, CountLive<AudioSystem>());
            Assert.Equal(1, CountLive<BackGroundMusic>());
            Assert.Equal(1, CountLive<AdsManager>());
            Assert.Equal(1, CountLive<LessonTipsExtra>());
            Assert.Equal(1, CountLive<SeasonManager>());
            Assert.Equal(1, CountLive<CheckNotch>());
            Assert.Equal(1, CountLive<CareerEventManager>());
            Assert.Equal(1, CountLive<LessonTipsManager>());
            Assert.True(audio == Find<AudioSystem>("AudioSystem"));
            Assert.True(season == SeasonManager.Instance);
            NoErrors();
        }

        // A tall screen whose device cannot tell counts as notched; the main camera leaves
        // the top strip, the dice table and the blackjack table shift their parts.
        [Fact]
        public void ScreenFittingTallScreenGetsItsOffsets()
        {
            Screen.height = 2100;
            LaunchToNewLife();

            Assert.True(CheckNotch.Instance.IsNotch);
            Assert.Equal(new Rect(0f, 0f, 1f, 1f - 80f / 2100f), Find<Camera>("Main Camera").rect);

            AdjustRes table = VisitDiceTable();
            Assert.Equal(new Vector3(0, -79, 0), table.imgDamnLine.localPosition);
            Assert.Equal(new Vector3(0, -114, 0), table.imgTitle.localPosition);
            Assert.Equal(new Vector3(0, -99, 0), GameObject.Find("Canvas/PanelCasino/btnBack").transform.localPosition);
            Assert.All(table.btnBets, area => Assert.Equal(new Vector3(0, 60, 0), area.localPosition));
            Assert.Equal(new Vector3(0, 62, 0), Find<CasinoManager>("CasinoManager").btnBet.transform.localPosition);

            RectTransform[] black = VisitBlackjack();
            Assert.Equal(new Vector2(0, -120), black[0].anchoredPosition);
            Assert.Equal(new Vector2(50, -130), black[1].offsetMax);
            NoErrors();
        }

        // A plain 16:9 screen is left alone unless the device reports a notch; the damn line stays
        // on top except in the tutorial or the park; a split panel halves its height.
        [Fact]
        public void ScreenFittingPlainScreenLeftAloneAndLayoutRules()
        {
            LaunchToNewLife();

            Assert.False(CheckNotch.Instance.IsNotch);
            Assert.Equal(new Rect(0f, 0f, 1f, 1f), Find<Camera>("Main Camera").rect);
            AndroidBridge.SendMessage(CheckNotch.Instance.name, "DoHaveNotch", "");
            Frames(1);
            Assert.True(CheckNotch.Instance.IsNotch);

            Transform canvas = GameObject.Find("Canvas").transform;
            Transform line = canvas.Find("imgDamnLine");
            Assert.NotSame(line, Last(canvas));
            TutorialManager.GetInstance().SkipTutorial();
            Frames(1);
            Assert.Same(line, Last(canvas));
            Find<eventPanel>("Canvas/PanelEvent").OnClickPark();
            Frames(2);
            Assert.NotNull(Last(canvas).GetComponent<ParkPanel>());

            AdjustRes table = VisitDiceTable();
            Assert.Equal(Vector3.zero, table.imgTitle.localPosition);
            Assert.Equal(Vector3.zero, table.btnRoll.localPosition);
            Assert.All(table.btnBets, area => Assert.Equal(Vector3.zero, area.localPosition));
            RectTransform[] black = VisitBlackjack();
            Assert.Equal(Vector2.zero, black[0].anchoredPosition);
            Assert.Equal(new Vector2(50, 50), black[1].offsetMax);

            PanelSizeAdjust split = new GameObject("Split").AddComponent<PanelSizeAdjust>();
            split.GetComponent<RectTransform>().sizeDelta = new Vector2(300, 800);
            split.UpChild.sizeDelta = new Vector2(300, 100);
            split.ResetChildSize();
            Assert.Equal(new Vector2(300, 400), split.UpChild.sizeDelta);
            Assert.Equal(new Vector2(300, 400), split.DownChild.sizeDelta);
            NoErrors();
        }

        // The example graphs hand their data to the pie and function graphs.
        [Fact]
        public void GraphsReceiveTheirData()
        {
            GameObject go = new GameObject("Graphs");
            PieGraphExample pie = go.AddComponent<PieGraphExample>();
            pie.PieGraph = go.AddComponent<PieGraph>();
            FunctionalGraphExample functions = go.AddComponent<FunctionalGraphExample>();
            functions.FunctionalGraph = go.AddComponent<FunctionalGraph>();
            Frames(1);

            Assert.Equal(new[] { 8f, 7f }, pie.PieGraph.Data.Select(d => d.Value));
            List<FunctionFormula> formulas = functions.FunctionalGraph.Formulas;
            Assert.Equal(new[] { Color.red, Color.green, Color.yellow, Color.cyan }, formulas.Select(f => f.FormulaColor));
            Assert.Equal(new[] { Mathf.Sin(-0.5f), Mathf.Cos(-0.5f), Mathf.Log10(-0.5f), 0.5f }, formulas.Select(f => f.Formula(-0.5f)));
            Assert.All(formulas, f => Assert.Equal(2f, f.FormulaWidth));
            NoErrors();
        }

        // Tree nodes: adding sets parent and depth down the subtree, moving leaves the old parent,
        // nodes are found by name and depth, and removing takes out that very node.
        [Fact]
        public void TreeAddsFindsAndRemovesChildren()
        {
            UITreeData root = new UITreeData("root");
            UITreeData a = new UITreeData("a");
            UITreeData b = new UITreeData("b");
            UITreeData leaf = new UITreeData("leaf");
            b.AddChild(leaf);
            root.AddChild(new[] { a, b });

            Assert.Same(root, b.Parent);
            Assert.Equal(2, leaf.Layer);
            Assert.Contains(new UITreeData("leaf", 2), b.ChildNodes);

            b.SetParent(a);
            Assert.Equal(new[] { a }, root.ChildNodes);
            Assert.Equal(3, leaf.Layer);

            UITreeData twin = new UITreeData("a");
            root.AddChild(twin);
            root.RemoveChild(twin);
            Assert.Single(root.ChildNodes);
            Assert.Same(a, root.ChildNodes[0]);

            a.ClearChildren();
            Assert.Null(b.Parent);
            b.SetParent(root);
            Assert.Equal(new[] { a, b }, root.ChildNodes);
            Assert.Empty(a.ChildNodes);
        }

        // The test scene's game-over button jumps to that ending.
        [Fact]
        public void TestSceneGameOverJumpShowsThatEnding()
        {
            Boot();
            TestJson test = new GameObject("TestJson").AddComponent<TestJson>();

            test.OnClickGameOver((int)GameOverType.HealthLack);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/GameOver", 1f));
            Frames(2);

            GameOverManager manager = Find<GameOverManager>("Canvas/GameOverManager");
            Assert.True(manager.GoResults[0].activeSelf);
            Assert.Equal("你已经病死在床上了", manager.TxTHealtLack.text);
            NoErrors();
        }

        // TestJson writes Test.json and reads it back; TestScript adds a row to its list.
        [Fact]
        public void TestSceneJsonSavedAndReadBackRowAdded()
        {
            TestJson test = new GameObject("TestJson").AddComponent<TestJson>();
            string path = Path.Combine(SaveFolder, "Test.json");

            test.OnClickRead();
            Assert.EndsWith("未找到该文件:", test.txtContent.text);

            test.OnClickSave();
            TestJson.TestData saved = JsonUtility.FromJson<TestJson.TestData>(File.ReadAllText(path));
            Assert.Equal(new[] { 0, 1, 2, 3, 4 }, saved.data.Select(c => c.id));
            Assert.Equal(new[] { 0, 1, 4, 9, 16 }, saved.data.Select(c => c.price));
            test.OnClickRead();
            Assert.Contains("已找到该文件", test.txtContent.text);
            Assert.EndsWith(File.ReadAllText(path), test.txtContent.text);

            TestScript script = new GameObject("TestScript").AddComponent<TestScript>();
            script.CDScroll.gameObject.AddComponent<VerticalLayoutGroup>();
            script.CDProty = Host.Prefab("txtCD");
            script.CDProty.AddComponent<Text>();
            script.OnAddCD();
            Assert.Equal("What the park?", script.CDScroll.GetChild(0).GetComponent<Text>().text);
            NoErrors();
        }

        // The loading test scene reads the config, shows it is ready, and only then opens the main scene.
        [Fact]
        public void TestSceneLoadingReadsConfigBeforeMainScene()
        {
            Boot();
            TestLoadingScript loading = new GameObject("Loading").AddComponent<TestLoadingScript>();
            loading.onNextSceneClick();
            Frames(1);
            Assert.Equal("Scenes/StartScene", Host.ActiveScene);

            Frames(1);
            Assert.True(GameSaveTool.GetInstance()._homeDict.Count > 0);
            Assert.Equal(Color.green, loading._image.color);
            loading.onNextSceneClick();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 1f));
            Frames(3);
            NoErrors();
        }

        /// <summary>Launches and stops as the start menu is laid out, before its Start, with Start placed above Continue.</summary>
        static startScene OpenStartMenu()
        {
            SceneManager.LoadScene("Scenes/LogoScene");
            Host.Run(1.9f);
            Assert.Equal("Scenes/LogoScene", Host.ActiveScene);
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StartScene", 0.3f));
            startScene start = Find<startScene>("StartScene");
            start.btnStart.transform.position = new Vector3(0, 200, 0);
            start.btnRead.transform.position = new Vector3(0, -200, 0);
            Frames(1);
            return start;
        }

        /// <summary>Launches, the device answering the notch check that it cannot tell, then starts a new life.</summary>
        static void LaunchToNewLife()
        {
            Boot();
            Assert.Contains("CheckNotch", AndroidBridge.Calls);
            EnterNewLife();
        }

        /// <summary>From the main scene to the dice table ("Future market"); its screen fitter.</summary>
        static AdjustRes VisitDiceTable()
        {
            Find<eventPanel>("Canvas/PanelEvent").OnClickGamb();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StockScene", 1f));
            Frames(2);
            return Find<AdjustRes>("Canvas/PanelCasino");
        }

        /// <summary>From the dice table back to the main scene and on to blackjack; its title and game panels.</summary>
        static RectTransform[] VisitBlackjack()
        {
            Find<CasinoManager>("CasinoManager").OnClickBack();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 1f));
            Frames(2);
            Find<BlackJackButton>("Canvas/BtnBlackJack").OnClickButton();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/BlackScene", 1f));
            Frames(2);
            Transform canvas = GameObject.Find("Canvas").transform;
            return new[] { (RectTransform)canvas.Find("PanelTitle"), (RectTransform)canvas.Find("PanelGame") };
        }

        static Transform Last(Transform parent)
        {
            return parent.GetChild(parent.childCount - 1);
        }

        /// <summary>Live objects carrying T, kept ones included, prefabs not.</summary>
        static int CountLive<T>() where T : Component
        {
            var objects = (IList)typeof(Host).GetField("objects", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            PropertyInfo live = typeof(GameObject).GetProperty("Live", BindingFlags.Instance | BindingFlags.NonPublic);
            return objects.Cast<GameObject>().Count(go => (bool)live.GetValue(go) && go.GetComponent<T>());
        }
    }
}
