using System;

/// <summary>
/// One sign-in day; rewardList is "id:count" pairs joined by '-'.
/// </summary>
[Serializable]
public class SignInCell
{
    public int day;
    public string iconPath;
    public string rewardList;
}
