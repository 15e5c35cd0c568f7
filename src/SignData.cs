using System;
using System.Collections.Generic;

/// <summary>
/// The sign-in table (signIn.json, SignInSeason.json).
/// </summary>
[Serializable]
public class SignData
{
    public List<SignInCell> data;
}
