using System;

/// <summary>
/// One line of the life history: thatType 1 is a new job, 2 a bankruptcy; thatDay is yyyymmdd.
/// </summary>
[Serializable]
public class History
{
    public int thatType;
    public int thatDay;
    public int thatWorkID;
    public int thatAge;
    public int thatMoney;
    public int thatHomeID;
    public int thatDietID;
    public int thatRelateID;
    public int thatVehicleID;
}
