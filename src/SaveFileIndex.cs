using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The index of save files and the global settings, kept in JSON_SAVE_INDEX.json.
/// </summary>
public class SaveFileIndex
{
    /// <summary>
    /// The file's content; JsonUtility cannot hold a Dictionary, so the files are a list.
    /// </summary>
    [Serializable]
    class IndexData
    {
        public List<FileCell> files = new List<FileCell>();
        public int fileIDCount;
        public bool isMusicOn;
        public bool isAudioOn;
        public int isChinese;
    }

    static SaveFileIndex _instance;
    public Dictionary<int, FileCell> _fileIndex = new Dictionary<int, FileCell>();
    public int _fileIDCount;
    public bool _isMusicOn = true;
    public bool _isAudioOn = true;
    public int _isChinese = 1;

    SaveFileIndex()
    {
        string filePath = GetIndexPath();
        if (Tools.IsFileExist(filePath))
        {
            IndexData data = JsonUtility.FromJson<IndexData>(Tools.ReadFile(filePath, true));
            foreach (FileCell cell in data.files)
            {
                _fileIndex.Add(cell.fileID, cell);
            }
            _fileIDCount = data.fileIDCount;
            _isMusicOn = data.isMusicOn;
            _isAudioOn = data.isAudioOn;
            _isChinese = data.isChinese;
        }
    }

    public static SaveFileIndex GetInstance()
    {
        if (_instance == null)
        {
            _instance = new SaveFileIndex();
        }

        return _instance;
    }

    string GetIndexPath()
    {
        return Application.persistentDataPath + "/JSON_SAVE_INDEX.json";
    }

    public void Save()
    {
        IndexData data = new IndexData()
        {
            files = new List<FileCell>(_fileIndex.Values),
            fileIDCount = _fileIDCount,
            isMusicOn = _isMusicOn,
            isAudioOn = _isAudioOn,
            isChinese = _isChinese
        };
        Tools.SaveFile(GetIndexPath(), JsonUtility.ToJson(data, true));
    }

    public void SetMusicAble(bool isOn)
    {
        _isMusicOn = isOn;
        Save();
        Mute("BackGroundMusic", !isOn);
    }

    public void SetAudioAble(bool isOn)
    {
        _isAudioOn = isOn;
        Save();
        Mute("AudioSystem", !isOn);
    }

    void Mute(string sourceName, bool isMute)
    {
        GameObject source = GameObject.Find(sourceName);
        if (source)
        {
            source.GetComponent<AudioSource>().mute = isMute;
        }
    }

    /// <summary>
    /// The hash stored for the save file, or null if the file is not in the index.
    /// </summary>
    public string GetSavedMD(int fileID)
    {
        FileCell cell;
        return _fileIndex.TryGetValue(fileID, out cell) ? cell.md : null;
    }

    public int GetLastPlayTime(int fileID)
    {
        FileCell cell;
        return _fileIndex.TryGetValue(fileID, out cell) ? cell.lastPlayTime : 0;
    }

    /// <summary>
    /// Adds or replaces the entry; _fileIDCount stays above every id used, so a new game never
    /// reopens an old file.
    /// </summary>
    public void UpdateFileIndex(FileCell cell)
    {
        _fileIndex[cell.fileID] = cell;
        if (cell.fileID >= _fileIDCount)
        {
            _fileIDCount = cell.fileID + 1;
        }
        Save();
    }

    public void DelFileIndex(int fileID)
    {
        _fileIndex.Remove(fileID);
        Tools.DeleteFile(Application.persistentDataPath + "/JSON_SAVE_FILE" + fileID + ".json");
        Save();
    }
}
