using System;
using System.Collections.Generic;

/// <summary>
/// A config file as read by JsonUtility: {"data":[...]}.
/// </summary>
[Serializable]
public class ConfigTable<T>
{
    public List<T> data;
}
