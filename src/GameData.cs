/*
 * Shared enums and two plain structs used across the game: board square categories, activity and
 * buff kinds, lesson ids, dialog settings, work-failure and game-over reasons, shop, login and ad
 * options, and monthly money figures. The file holds no logic. Where a member has an explicit
 * number, that number is the int it converts to and from, as when a test button casts an int to
 * GameOverType.
 */
using DG.Tweening;
using UnityEngine;

//给大富翁格子分类
public enum CareerType
{
    WorkType, //工作  
    HomeType, //房子 
    VehicleType, //代步工具  
    RelateType, //人际关系  
    DietType, //饮食  
    LessonType, //课程（彩色:包含街机）  
}

public enum ActiveType
{
    SportsAc,
    EnterAc,
    SocialAc
}

public enum BuffType
{
    /// <summary>
    /// Numbering starts at 1, so default(BuffType), which is 0, matches no named member.
    /// </summary>
    HealthBuff = 1,
    HappnessBuff = 2,
    RelateBuff = 3,
}

public enum LessonType
{
    /// <summary>
    /// The values are not consecutive, so a cast from an int such as 4 yields an unnamed
    /// LessonType.
    /// </summary>
    StockLesson = 2, //股票  
    BlackJackLesson = 3,
    LotteryLesson = 8, //彩票  
    BuffLesson = 14, //爬楼梯
}

public enum NoticeExeType
{
    None,
    RecoverHealth,
    RecoverHappiness,
    RecoverRelate,
    BuyMoney,
    BackToTitle
}

public enum NoticeType
{
    Notice,
    Select
}

public enum NoticeSubExeType
{
    None,
    GoEntain,
    GoSports,
    GoSocial
}

/// <summary>
/// Being a struct, it is copied on assignment. A default instance has null strings and the first
/// member of each enum (Notice, None, None).
/// </summary>
public struct NoticeParamer
{
    public string content;
    public string title;
    public string titlePath;
    public string txtPositive;
    public string txtNegative;
    public NoticeType noticeType;
    public NoticeExeType noticeExeType;
    public NoticeSubExeType noticeSubType;
}

public enum EndsType
{
    Draw,
    BankWin,
    PlayerWin,
}

public enum WorkFailedType
{
    HOME_CONDITON = 1, //没房子
    DIET_CONDITION = 2, //没良好饮食
    RELATE_CONDITION = 3, //没良好人际关系
    LESSON_CONDITION = 4, //没相应书本课程  
    VEHICLE_CONDITION = 5, //没代步工具  
    SAVING_CONDITON = 6, //存款不足  
    HEALTH_CONDITON = 7, //健康不足  
    WORKMONTH_CONDITON = 8, //月份不足  
}

public enum GameOverType
{
    /// <summary>
    /// Later members count up from here: HealthLack is 2, HappinessLack 3 and so on, up to
    /// HappinessLackButWorth at 8.
    /// </summary>
    MoneyLack = 1, //钱不够了，破产  
    HealthLack, //健康掉为零  
    HappinessLack, //幸福感小于40  
    LifeLack,
    HappyEnd, //老人幸福指数大于50  
    LifeLackButWorth,
    HealthLackButWorth,
    HappinessLackButWorth,
}

public enum ShopGoodsType
{
    MoneyType = 1,
    CardType,
    OTHERS,
    BoostType,
    VehicleType,
    StockSkillType,
}

public struct MonthlyParam
{
    public long _inCome;
    public long _outCome;
    public long _houseRent;
    public long _dietRent;
    public long _relateRent;
    public long _vehicleRent;
    public long _lessonRent;
    public int _lessonID;
    public int lessonedMonth;
}

public enum TipsContentType
{
    NeedHome,
    NeedVehicle,
    NeedRelate,
    NeedWork,
}

public enum ParkEffectType
{
    MoneyLast = 1,
    MoneyGet = 2,
    HealthGet = 3,
    HappinessGet = 4,
}

public enum SignType
{
    Normal,
    NotEvent,
    BreakSerial,
}

public enum HistoryType
{
    Normal = 1,
    Bankrupt = 2,
    HangOut = 3,
    DieOut = 4,
}

public enum LoginType
{
    Local = 1,
    WeChat = 2,
    FaceBook = 3,
    Twitter = 4
}

public enum AdsType
{
    None = 0,
    Google = 1,
    Unity = 2
}

public enum LessonExtraType
{
    WorkSecurity = 1,
    /// <summary>
    /// The values are powers of two (1, 2, 4), so they can be combined with |. For example,
    /// WorkSecurity | AfterWaiter gives 5.
    /// </summary>
    WorkWaiter = 1 << 1,
    AfterWaiter = 1 << 2
}
