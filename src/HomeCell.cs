using System;

/// <summary>
/// One home, with its monthly rent.
/// </summary>
[Serializable]
public class HomeCell
{
    public int id;
    public string name;
    public int price;
}
