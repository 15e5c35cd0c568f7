using UnityEngine;

/// <summary>
/// Persistent manager named TIPS_MANAGER that shows each LessonExtraType tip once: on taking the
/// security job, on taking the waiter job, and at the first month end with a job above the waiter.
/// </summary>
public class LessonTipsExtra : Singleton<LessonTipsExtra>
{
    // The code names only the flags; these are the waiter and security guard rows of work.json.
    const int SECURITY_WORK_ID = 7;
    const int WAITER_WORK_ID = 4;

    int _shownFlags;

    void Start()
    {
        gameObject.name = "TIPS_MANAGER";
        DontDestroyOnLoad(gameObject);
    }

    public void UpdateWork()
    {
        int workID = PlayerData.GetInstance()._curWorkID;
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        if (workID == SECURITY_WORK_ID)
        {
            ShowTips(LessonExtraType.WorkSecurity, isChinese ? "更好的工作还要求住房、饮食、伴侣、课程和交通，在工作列表里查看。" : "Better jobs also need a home, diet, partner, lesson and vehicle: see the work list.");
        }
        else if (workID == WAITER_WORK_ID)
        {
            ShowTips(LessonExtraType.WorkWaiter, isChinese ? "去上课吧，学完课程才能得到更好的工作。" : "Take a lesson: better jobs need finished lessons.");
        }
    }

    public void NextMonth()
    {
        if (PlayerData.GetInstance()._curWorkID > WAITER_WORK_ID)
        {
            bool isChinese = GameSaveTool.GetInstance()._isChinese;
            ShowTips(LessonExtraType.AfterWaiter, isChinese ? "记得运动、娱乐和约会，保持健康、心情和感情。" : "Keep up sports, fun and dates to hold health, mood and love.");
        }
    }

    void ShowTips(LessonExtraType type, string content)
    {
        if ((_shownFlags & (int)type) != 0)
        {
            return;
        }
        _shownFlags |= (int)type;

        LessonTipsManager.PushTip(GameSaveTool.GetInstance()._isChinese ? "小贴士" : "Tips", content);
    }
}
