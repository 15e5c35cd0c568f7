using System;

/// <summary>
/// One row of parkEventChance.json: a group and its cumulative chance in percent.
/// </summary>
[Serializable]
public class ParkChanceCell
{
    public int groupIndex;
    public int chance;
}
