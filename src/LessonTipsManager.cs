using UnityEngine;

/// <summary>
/// Persistent manager that tells that a job has opened a side game, when PlayerData.CheckNewPartLesson finds the tip due.
/// </summary>
public class LessonTipsManager : Singleton<LessonTipsManager>
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);
    }

    public void ShowLessonTips(LessonType type)
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;
        string content = string.Empty;
        switch (type)
        {
            case LessonType.StockLesson:
                content = isChinese ? "期货市场开放了，点“期货市场”去看看。" : "The futures market is open: tap Future market.";
                break;
            case LessonType.BlackJackLesson:
                content = isChinese ? "黑杰克开放了，点“黑杰克”去玩一局。" : "BlackJack is open: tap BlackJack to play.";
                break;
            case LessonType.LotteryLesson:
                content = isChinese ? "彩票开放了，去试试手气吧。" : "The lottery is open: try your luck.";
                break;
            case LessonType.BuffLesson:
                content = isChinese ? "属性增益开放了，点“属性增益”提升能力。" : "Ability upgrade is open: tap it to grow stronger.";
                break;
        }
        PushTip(isChinese ? "新玩法" : "New", content);
    }

    /// <summary>
    /// Queues a tip as a plain notice under the lesson icon.
    /// </summary>
    public static void PushTip(string title, string content)
    {
        NoticeParamer paramer = new NoticeParamer
        {
            content         = content,
            title           = title,
            titlePath       = "mainScene/btnLesson",
            noticeType      = NoticeType.Notice,
            noticeExeType   = NoticeExeType.None,
            noticeSubType   = NoticeSubExeType.None
        };
        PlayerData.GetInstance().PushNotice(paramer);
    }
}
