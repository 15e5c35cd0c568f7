using System;

/// <summary>
/// One entry of the save index: what the file list shows, plus the hash of the save file.
/// </summary>
[Serializable]
public class FileCell
{
    public string name;
    public int age;
    public int time;
    public long money;
    public int fileID;
    public string md;
    public int loginType;
    public int workType;
    public int isFinish;
    public int lastPlayTime;
    public int isPersident;
}
