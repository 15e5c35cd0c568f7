using System;

/// <summary>
/// One park event: its text, effect and its cumulative chance within its group.
/// </summary>
[Serializable]
public class ParkEventCell
{
    public int id;
    public string desc;
    public int effectType;
    public int effectAmount;
    public int groupIndex;
    public int singleChance;
}
