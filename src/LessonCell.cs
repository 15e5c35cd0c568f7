using System;

/// <summary>
/// One lesson: monthly fee and length in months.
/// </summary>
[Serializable]
public class LessonCell
{
    public int id;
    public string name;
    public int price;
    public int costTime;
}
