using System;

/// <summary>
/// One partner or family, with its monthly cost.
/// </summary>
[Serializable]
public class RelateCell
{
    public int id;
    public string name;
    public int price;
}
