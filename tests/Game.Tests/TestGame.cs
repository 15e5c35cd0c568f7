using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts each test on a clean engine, a fresh save folder and fresh game singletons, with the
    /// host's scene layouts installed, and plays the steps a player takes.
    /// </summary>
    public abstract class TestGame : IDisposable
    {
        protected readonly string SaveFolder;

        protected TestGame()
        {
            SaveFolder = Directory.CreateTempSubdirectory("game-test-").FullName;
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", SaveFolder);
            Host.Reset();
            ResetSingletons();
            SceneLayout.Install();
        }

        public void Dispose()
        {
            Host.Reset();
            ResetSingletons();
            Directory.Delete(SaveFolder, true);
        }

        /// <summary>Forgets every static instance the game keeps (its singletons and found objects).</summary>
        static void ResetSingletons()
        {
            foreach (Type type in typeof(PlayerData).Assembly.GetTypes().Where(t => !t.ContainsGenericParameters))
            {
                Type owner = type;
                if (type.BaseType != null && type.BaseType.IsGenericType && type.BaseType.GetGenericTypeDefinition() == typeof(Singleton<>))
                {
                    owner = type.BaseType;
                }
                foreach (FieldInfo field in owner.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (!field.IsLiteral && !field.IsInitOnly && (field.FieldType == owner || field.FieldType == type || typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType)))
                    {
                        field.SetValue(null, null);
                    }
                }
            }
        }

        /// <summary>Quits and relaunches the app: every object and game singleton goes, the save folder stays.</summary>
        protected static void Restart()
        {
            Host.Reset();
            ResetSingletons();
            SceneLayout.Install();
        }

        protected static PlayerData Player => PlayerData.GetInstance();

        /// <summary>Loads a scene through the host's layout and runs a few frames.</summary>
        protected static void Load(string scene)
        {
            SceneManager.LoadScene(scene);
            Frames(3);
        }

        /// <summary>Starts the game at its first scene and waits for the start menu, as a launch does.</summary>
        protected static void Boot()
        {
            Program.Launch();
            Frames(1);
        }

        /// <summary>From a launch, a new life with this name, through the start menu's taps.</summary>
        protected static void NewLife(string name = "Tester")
        {
            Boot();
            EnterNewLife(name);
        }

        /// <summary>From the start menu, a new life with this name, through its taps.</summary>
        protected static void EnterNewLife(string name = "Tester")
        {
            Assert.True(Program.EnterNewLife(name));
            Frames(3);
        }

        /// <summary>The in-game menu's Exit, back to the start menu.</summary>
        protected static void ExitToStart()
        {
            Find<hudPanel>("Canvas/HUD_PANEL_NAME").onClickMenu();
            Frames(1);
            GameObject.Find("Canvas").GetComponentInChildren<PanelExtra>().OnClickExit();
            Assert.True(RunUntil(() => Host.ActiveScene == "Scenes/StartScene", 5f));
            Frames(2);
        }

        /// <summary>Ends the tutorial with its Skip button, as a player who skips it does.</summary>
        protected static void SkipTutorial()
        {
            Assert.True(RunUntil(() => GameObject.Find("Canvas/TUTORIAL_PANEL"), 5f));
            Find<TutorialProty>("Canvas/TUTORIAL_PANEL").OnClickSkip();
            Frames(2);
        }

        /// <summary>A new life in the main scene, its tutorial skipped and the clock running.</summary>
        protected static void Play()
        {
            NewLife();
            SkipTutorial();
        }

        /// <summary>A player's tap: only a shown, enabled button takes it.</summary>
        protected static void Tap(Component target)
        {
            Assert.True(target, "button not found");
            Button button = target.GetComponent<Button>();
            Assert.True(button.gameObject.activeInHierarchy && button.interactable, target.name + " cannot be tapped");
            button.onClick.Invoke();
        }

        protected static void Tap(GameObject go)
        {
            Assert.True(go, "button not found");
            Tap(go.transform);
        }

        /// <summary>Game days pass until the month changes.</summary>
        protected static void EndMonth()
        {
            int month = Player._curTime.month;
            while (Player._curTime.month == month)
            {
                Player.AddADay();
            }
            Frames(2);
        }

        protected static bool RunUntil(Func<bool> done, float seconds)
        {
            return Program.RunUntil(done, seconds);
        }

        protected static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
            {
                Host.RunFrame();
            }
        }

        protected static T Find<T>(string name) where T : Component
        {
            GameObject go = GameObject.Find(name);
            Assert.True(go, name + " not found");
            return go.GetComponent<T>();
        }

        protected static void NoErrors()
        {
            Assert.Empty(Host.Errors);
        }
    }
}
