using System;

/// <summary>
/// A game event sent by PlayerData to GameSystem.PublishEvent.
/// </summary>
[Serializable]
public class EventMessage
{
    public int eventID;
    public string eventStr;
    public NoticeType eventType;
}
