using System;

/// <summary>
/// One text of lang.json or tutorial.json.
/// </summary>
[Serializable]
public class LangCell
{
    public int id;
    public string text;
}
