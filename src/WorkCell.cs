using System;

/// <summary>
/// One job: monthly salary, type 1..5 and what it requires (0 = nothing).
/// </summary>
[Serializable]
public class WorkCell
{
    public int id;
    public string name;
    public int price;
    public int type;
    public int homeCD;
    public int dietCD;
    public int relateCD;
    public int lessonCD;
    public int vehicleCD;
    public int savingCD;
    public int healthCD;
    public int workMCD;
}
