using System;
using System.Collections.Generic;

/// <summary>
/// The bet area table (casino.json).
/// </summary>
[Serializable]
public class CasinoBetData
{
    public List<CasinoBetCell> data;
}
