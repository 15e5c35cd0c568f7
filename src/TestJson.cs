/*
 * Test screen. Save writes five cells as indented JSON to Test.json under the persistent data
 * path. Read shows that path and the file contents in a Text, or a not-found note. The game-over
 * button stores an int as the player's GameOverType and loads the GameOver scene.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class TestJson : MonoBehaviour
{
    public Text txtContent;

    [Serializable]
    public class TestCell
    {
        public int id;
        public int price;
    }

    [Serializable]
    public class TestData
    {
        public List<TestCell> data;
    }

    string GetPath()
    {
        return Application.persistentDataPath + "/Test.json";
    }

    public void OnClickSave()
    {
        TestData testData = new TestData();
        testData.data = new List<TestCell>();
        for (int i = 0; i < 5; i++)
        {
            TestCell cell = new TestCell();
            cell.id = i;
            // For i = 0 to 4, this gives prices 0, 1, 4, 9 and 16.
            cell.price = i * i;
            testData.data.Add(cell);
        }

        string savePath = GetPath();
        // The true argument turns on pretty printing, so the file is multi-line.
        string txt = JsonUtility.ToJson(testData, true);
        Tools.SaveFile(savePath, txt);
    }

    public void OnClickRead()
    {
        string txt = "The save path is:" + GetPath();
        if (Tools.IsFileExist(GetPath()))
        {
            // No newline is added after the path, so the path and the found message share one
            // line.
            txt += "已找到该文件\n";
            txt += "\n" + Tools.ReadFile(GetPath(), true);
            txtContent.text = txt;
        }
        else
        {
            txtContent.text = txt + "\n未找到该文件:";
        }
    }

    // Use this for initialization
    void Start()
    {
    }


    public void OnClickGameOver(int type)
    {
        // The cast is unchecked, so ints outside 1–8 still produce an unnamed GameOverType.
        PlayerData.GetInstance()._curGameOverType = (GameOverType)type;
        SceneManager.LoadScene("Scenes/GameOver");
    }
}
