using System;

/// <summary>
/// A calendar day; a struct, so assigning it copies it.
/// </summary>
[Serializable]
public struct Date
{
    public int year;
    public int month;
    public int day;

    public Date(int year, int month, int day)
    {
        this.year = year;
        this.month = month;
        this.day = day;
    }
}
