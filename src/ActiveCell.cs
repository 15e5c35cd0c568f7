using System;

/// <summary>
/// One activity (sports, entertainment or social): its cost and how much it restores.
/// </summary>
[Serializable]
public class ActiveCell
{
    public int id;
    public string name;
    public int price;
    public int plus;
}
