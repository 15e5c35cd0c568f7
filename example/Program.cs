using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Plays a new life as a player would: the logo, the start menu, a name, then the given number of
    /// game days, printing each day and each event-log line. Usage: example &lt;name&gt; &lt;days&gt;.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string name = args.Length > 0 ? args[0] : "Alice";
            int days = args.Length > 1 ? int.Parse(args[1]) : 40;
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")))
            {
                Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory("game-").FullName);
            }

            SceneLayout.Install();
            if (NewLife(name))
            {
                int passed = PlayDays(days);
                Console.WriteLine(passed + " of " + days + " days passed.");
            }
            else
            {
                Console.WriteLine("The main scene did not load.");
            }

            Console.WriteLine(Host.Errors.Count + " errors.");
            foreach (Exception e in Host.Errors)
            {
                Console.WriteLine(e);
            }
            return Host.Errors.Count == 0 ? 0 : 1;
        }

        /// <summary>Launches at the logo scene and taps through the start menu to a new life; true once the main scene is up.</summary>
        public static bool NewLife(string name)
        {
            Launch();
            return EnterNewLife(name);
        }

        /// <summary>Starts the game at its first scene and waits for the start menu.</summary>
        public static void Launch()
        {
            SceneManager.LoadScene("Scenes/LogoScene");
            Host.RunFrame();
            RunUntil(() => Host.ActiveScene == "Scenes/StartScene", 10f);
            Host.RunFrame();
        }

        /// <summary>From the start menu, a new life with this name through its taps; true once the main scene is up.</summary>
        public static bool EnterNewLife(string name)
        {
            startScene start = GameObject.Find("StartScene").GetComponent<startScene>();
            start.onStartClick();
            Host.RunFrame();
            start.inputName.text = name;
            start.onEnterGameClick();
            return RunUntil(() => Host.ActiveScene == "Scenes/MainScene", 5f);
        }

        public static bool RunUntil(Func<bool> done, float seconds)
        {
            for (float t = 0f; t < seconds && !done(); t += 1f / 30f)
            {
                Host.RunFrame();
            }
            return done();
        }

        /// <summary>Runs frames until `days` days have passed, answering what a player answers.</summary>
        static int PlayDays(int days)
        {
            PlayerData player = PlayerData.GetInstance();
            Date shown = player._curTime;
            var logged = new HashSet<GameObject>();
            int passed = 0;
            PrintDay(player);
            for (int frame = 0; passed < days && frame < (days + 60) * 60; frame++)
            {
                Host.RunFrame();
                if (Host.ActiveScene != "Scenes/MainScene")
                {
                    Console.WriteLine("Left for " + Host.ActiveScene + ".");
                    break;
                }
                Tap();
                if (player._curTime.year != shown.year || player._curTime.month != shown.month || player._curTime.day != shown.day)
                {
                    shown = player._curTime;
                    passed++;
                    PrintDay(player);
                }
                PrintLog(logged);
            }
            return passed;
        }

        /// <summary>Skips the tutorial, closes notices and takes the sign-in reward.</summary>
        static void Tap()
        {
            GameObject step = GameObject.Find("Canvas/TUTORIAL_PANEL");
            if (step)
            {
                step.GetComponent<TutorialProty>().OnClickSkip();
            }
            if (noticePanel.Instance)
            {
                noticePanel.Instance.OnClickClose();
            }
            if (PanelSignIn.Instance)
            {
                PanelSignIn.Instance.OnClickGetReward();
            }
        }

        static void PrintDay(PlayerData player)
        {
            Console.WriteLine(Tools.formatDate(player._curTime)
                + "  money " + Tools.formatMoneyWithComma(player._curMoney)
                + "  health " + Tools.formatFloat(player._healthPoint)
                + "  mood " + Tools.formatFloat(player._happinessPoint)
                + "  love " + Tools.formatFloat(player._relatePoint)
                + "  job " + GameSaveTool.GetInstance().GetWorkInfo(player._curWorkID).name);
        }

        /// <summary>Prints the event log's new lines, oldest first; the log shows the newest on top.</summary>
        static void PrintLog(HashSet<GameObject> logged)
        {
            GameObject log = GameObject.Find("Canvas/PanelEvent");
            if (!log)
            {
                return;
            }
            Transform lines = log.GetComponent<eventPanel>().txtScroll;
            for (int i = lines.childCount - 1; i >= 0; i--)
            {
                GameObject line = lines.GetChild(i).gameObject;
                if (logged.Add(line))
                {
                    Console.WriteLine("    " + Regex.Replace(line.GetComponent<Text>().text, "<[^>]*>", string.Empty).Trim());
                }
            }
        }
    }
}
