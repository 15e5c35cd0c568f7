using System;

/// <summary>
/// One diet, with its monthly cost.
/// </summary>
[Serializable]
public class DietCell
{
    public int id;
    public string name;
    public int price;
}
