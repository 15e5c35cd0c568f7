/*
 * Holds static helpers shared across the game. They cover sign-in reward parsing and text,
 * calendar arithmetic on the game's Date type, and Unix-style timestamp conversion in local time.
 * They also format dates, money and floats, do file I/O, produce MD5 hex hashes and look up scene
 * objects by name. The daily sign-in check combines TimeStampToTime, timeStampToTime and
 * getMaxDayOfTheMonth to decide whether a streak continues. timeStructToInt packs dates into
 * yyyymmdd integers and timeIntToStruct unpacks them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class Tools
{
    public enum SignRewardType
    {
        Coin = 1,
        Double = 2,
        Boost = 3
    }

    public struct SignReward
    {
        public int rewardID;
        public int rewardCount;
    }

    /// <summary>
    /// Joins one piece per reward, separated by single spaces. Coin rewards add the bare count; the
    /// other two kinds add a label, then "x", then the count, with no space between them. In
    /// English, rewards 1:100 and 3:2 give "100 acceleration cardsx2". An unknown id adds nothing
    /// but still counts toward the separator.
    /// </summary>
    public static string GetSignInDesc(List<SignReward> rewards)
    {
        bool isChinese = GameSaveTool.GetInstance()._isChinese;

        string tmp = string.Empty;
        int i = 0;
        foreach (SignReward reward in rewards)
        {
            if (i != 0)
            {
                tmp += " ";
            }
            switch (reward.rewardID)
            {
                case (int)SignRewardType.Coin:
                    tmp += reward.rewardCount.ToString();
                    break;
                case (int)SignRewardType.Double:
                    tmp += GetLang(20) + "x" + reward.rewardCount;
                    break;
                case (int)SignRewardType.Boost:
                    string itemName = isChinese ? "学习加速卡":"acceleration cards";
                    tmp += itemName + "x" + reward.rewardCount;
                    break;
                default:
                    break;
            }
            i++;
        }
            
        return tmp;
    }

    /// <summary>
    /// Parses '-'-separated entries of the form "id:count"; "1:100-3:2" gives two rewards. An entry
    /// without ':' or with non-numeric parts throws. An empty string also throws, because Split
    /// yields one empty entry.
    /// </summary>
    public static List<SignReward> DecodeSignReward(string rewardStr)
    {
        List<SignReward> list = new List<SignReward>();           

        string[] itemStr = rewardStr.Split('-');
        foreach (string str in itemStr)
        {
            string[] subStr = str.Split(':');
            SignReward reward = new SignReward() { rewardID = int.Parse(subStr[0]), rewardCount = int.Parse(subStr[1]) };

            list.Add(reward);
        }

        return list;
    }

    public static bool IsIphoneX()
    {
        // Tests whether the height-to-width ratio is above 1.9: 2436x1125 gives about 2.17 and
        // returns true, while 1920x1080 gives about 1.78 and returns false.
        return (float)Screen.height/Screen.width > 1.9f;
    }

    public static float GetScreenScale()
    {
        // Scales relative to a 1080-pixel-wide layout; a 720-pixel-wide screen gives about 0.67.
        return (float)Screen.width / 1080;
    }

    public static Sprite LoadSprite(string path)
    {
        return Resources.Load(path, typeof(Sprite)) as Sprite;
    }

    public static GameObject GetBackGroundMusic()
    {
        return GameObject.Find("BackGroundMusic");
    }

    public static UnityAdsManager GetUnityAdsManager()
    {
        // The object is looked up by name on every call; if none is found, Find returns null and
        // GetComponent throws a NullReferenceException.
        return GetBackGroundMusic().GetComponent<UnityAdsManager>();
    }

    public static AudioSystem GetAudioSystem()
    {
        GameObject audioObj = GameObject.Find("AudioSystem");
        return audioObj.GetComponent<AudioSystem>();
    }


    /// <summary>
    /// Reverses the decimal digits of the absolute value and then restores the sign, so -120 gives
    /// -21. Math.Abs throws for int.MinValue. A reversed value beyond int.MaxValue wraps around in
    /// the default unchecked context.
    /// </summary>
    public static int Reverse(int x)
    {
        int t = 0;
        bool neg = x < 0;
        string absX = Math.Abs(x).ToString();
        for (int i = absX.Length - 1; i >= 0; i--)
        {
            int num = absX[i] - '0';
            t = t * 10 + num;
        }

        if (neg)
        {
            t = t * -1;
        }
        return t;
    }
    /// <summary>
    /// Truncates to `digit` decimal places and then strips trailing zeros: 3.14159 gives "3.14",
    /// 2.5 gives "2.5" (50 becomes 5) and 7.0 gives "7". A negative amount has a negative
    /// fractional part, fails the fPart &gt; 0 test and keeps only its integer part, so -1.5 gives
    /// "-1".
    /// </summary>
    public static string formatFloat(float amount, int digit = 2)
    {
        int integerPart = (int)amount;
        float fPart = amount - integerPart;
        while (digit-- > 0)
        {
            fPart *= 10;
        }

        int fPartInt = (int)fPart;
        string result = string.Empty + integerPart;
        if (fPart > 0)
        {
            while (fPartInt != 0)
            {
                int remain = fPartInt % 10;
                if (remain == 0)
                {
                    fPartInt /= 10;
                }
                else
                {
                    break;
                }
            }
            result += "."+fPartInt;
        }
        return result;
    }


    /// 是不是润年
    public static bool isGapYear(int year)
    {
        // Applies the Gregorian rule: year 2000 is a leap year, but 1900 is not.
        return (year % 4 == 0 && year % 100 != 0) || year % 400 == 0;

    }

    /// 月或者日的formate，个位数前面会加一个0
    public static string formatTwoDigit(int amount)
    {
        string str = string.Empty;
        if (amount < 10)
        {
            str = "0";
        }
        str += amount;

        return str;

    }

    /// 日期Formate
    public static string formatDate(int year, int month, int day)
    {
        // Only the last two digits of the year are kept, and the day comes first; day 5, month 6
        // and year 1234 give "05.06.34".
        if (year >= 100)
        {
            year = year % 100;
        }

        return formatTwoDigit(day) + "." + formatTwoDigit(month) + "." + formatTwoDigit(year);

    }

    public static string formatDate(Date date)
    {
        return formatDate(date.year, date.month, date.day);
    }

    /// <summary>
    /// The argument is a packed yyyymmdd integer, unpacked by timeIntToStruct.
    /// </summary>
    public static string formatDate(int time)
    {
        return formatDate(timeIntToStruct(time));
    }

    public static string FormateDateWithOutYear(int month, int day)
    {
        return formatTwoDigit(day);
    }

    public static string FormateDateWithOutYear(Date date)
    {
        return FormateDateWithOutYear(date.month,date.day);
    }

    public static string FormatDateForFile()
    {
        DateTime time = DateTime.Now;
        // Builds a yyyyMMddHHmmss string from local time, padding each part after the year to two
        // digits.
        return string.Empty + time.Year + formatTwoDigit(time.Month) + formatTwoDigit(time.Day)
            + formatTwoDigit(time.Hour) + formatTwoDigit(time.Minute) + formatTwoDigit(time.Second);
    }

    public static string formatLastMonthDate(Date date)
    {

        int year = date.year;
        // Steps back one month, so month 1 of year 1234 becomes month 12 of 1233. The result is
        // the two-digit year followed by the year character, then the month followed by the month
        // character.
        int month = date.month - 1;
        if (month == 0)
        {
            month = 12;
            year -= 1;
        }
        if (year >= 100)
        {
            year = year % 100;
        }

        return formatTwoDigit(year) + "年" + formatTwoDigit(month) + "月";
    }

    public static Date timeStampToTime()
    {
        // Takes no stamp and returns today's local date, unlike TimeStampToTime, which converts a
        // given stamp.
        DateTime dt = System.DateTime.Now;
        int year = dt.Year;
        int month = dt.Month;
        int day = dt.Day;

        return new Date(year, month, day);
    }

    public static Date TimeStampToTime(int timeStamp)
    {
        // The epoch is converted to local time. Appending seven zeros to the seconds multiplies
        // them by 10,000,000, which turns seconds into 100-nanosecond ticks; 86400 becomes
        // 864000000000 ticks, one day.
        DateTime dt = TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        long lTime = long.Parse(timeStamp + "0000000");
        TimeSpan toNow = new TimeSpan(lTime);

        DateTime date = dt.Add(toNow);

        return new Date(date.Year, date.Month, date.Day);
    }

    public static int GetCurrentTimeStamp()
    {
        // Both operands are local times, so the difference counts seconds since the epoch; casting
        // to int drops the fractional part.
        TimeSpan ts = DateTime.Now - TimeZone.CurrentTimeZone.ToLocalTime(new System.DateTime(1970, 1, 1));
        return (int)ts.TotalSeconds;
    }

    /// <summary>
    /// Compares calendar dates, not 24-hour spans, so a stamp from one second before local midnight
    /// already counts as another day.
    /// </summary>
    public static bool IsAnotherDay(int timeStamp)
    {
        Date date = TimeStampToTime(timeStamp);
        Date curr = TimeStampToTime(GetCurrentTimeStamp());

        if (date.year == curr.year && date.month == curr.month && date.day == curr.day)
        {
            return false;
        }

        return true;

    }

    //时间转数字
    //2017 02 19 - > 20170219
    public static int timeStructToInt(Date date)
    {
        return date.year* 10000 + date.month * 100 + date.day;
    }

    //数字转时间
    public static Date timeIntToStruct(int time)
    {
        // Reverses timeStructToInt with integer arithmetic; 12340506 gives year 1234, month
        // (12340506 - 12340000) / 100 = 5, and day 6.
        int year = time / 10000;
        int month = (time - year * 10000) / 100;
        int day = time % 100;

        return new Date(year, month, day);
    }

    //获得当前月份有多少天
    public static int getMaxDayOfTheMonth(Date date)
    {
        int month = date.month;
        int max = 0;
        // Only month 2 consults isGapYear; every other month that is not listed, including
        // out-of-range values such as 0 or 13, gets 30.
        if (month == 1 || month == 3 || month == 5 || month == 7 || month == 8 || month == 10 || month == 12)
            max = 31;
        else if (month == 2)
        {
            if (isGapYear(date.year)) max = 29;
            else max = 28;
        }
        else 
            max = 30;

        return max;
    }

    /// <summary>
    /// Works from the right of the number's default string form, putting a comma before each full
    /// group of cPerDigit characters while more than cPerDigit remain; 1234567 gives "1,234,567"
    /// and 123 stays "123".
    /// </summary>
    public static string formatMoneyWithComma(float money, int cPerDigit = 3)
    {
        string str = string.Empty + money;
        string result = string.Empty;
        while (str.Length >= cPerDigit + 1)
        {
            result = "," + str.Substring(str.Length - cPerDigit, cPerDigit) + result;
            str = str.Substring(0, str.Length - cPerDigit);
        }
        if (str.Length > 0)
        {
            result = str + result;
        }

        return result;
    }

    /// <summary>
    /// Applies the same grouping to long values.
    /// </summary>
    public static string formatMoneyWithComma(long money, int cPerDigit = 3)
    {
        string str = string.Empty + money;
        string result = string.Empty;
        while (str.Length >= cPerDigit + 1)
        {
            result = "," + str.Substring(str.Length - cPerDigit, cPerDigit) + result;
            str = str.Substring(0, str.Length - cPerDigit);
        }
        if (str.Length > 0)
        {
            result = str + result;
        }

        return result;
    }

    public static string getJsonConfigPath(string name,bool isChinese = true)
    {
        String str = Application.dataPath;
        str = Application.streamingAssetsPath;
        string lang = string.Empty;

        if (!isChinese)
        {
            lang += "_en";
        }
        // The path points into StreamingAssets, and non-Chinese configs get an "_en" suffix; name
        // "a" with isChinese false ends in "/a_en.json".
        return str + "/" + name + lang + ".json";
    }

    public static void SaveFile(string path, string content)
    {
        File.WriteAllText(path, content);
    }

    public static void DeleteFile(string path)
    {
        File.Delete(path);
    }

    public static bool IsFileExist(string path)
    {
        FileInfo fi = new FileInfo(path);
        return fi.Exists;
    }

    public static float getFloatInRanger(float f, float min, float max)
    {
        // Clamps the value to [min, max]; 5 in the range 0 to 3 gives 3.
        if (f < min) f = min;
        else if (f > max) f = max;

        return f;
    }

    public static string GetLang(int code)
     {
         return GameSaveTool.GetInstance().GetLang(code);
    }

    public static string formatPrice(int price)
    {
        return formatMoneyWithComma(price);
    }

    public static string GetStringMD(string source)
    {
        // The MD5 hash of the UTF-8 bytes is written as 32 lowercase hex characters, two per byte.
        byte[] buffer = System.Text.Encoding.UTF8.GetBytes(source);
        MD5 md5 = MD5.Create();

        byte[] output = md5.ComputeHash(buffer);

        StringBuilder sb = new StringBuilder();

        for (int i = 0; i < output.Length; i++)
        {
            sb.Append(output[i].ToString("x2"));
        }

        return sb.ToString();
    }

    public static string GetOmitedString(string sourceStr, int length)
    {
        // A string longer than length is cut to that many characters plus "...", so the result can
        // be length + 3 characters long; "abcdef" with length 4 gives "abcd...". A null source
        // throws.
        string result = string.Empty;
        if (sourceStr.Length > length)
        {
            result = sourceStr.Substring(0, length) + "...";

        }
        else
        {
            result = sourceStr;
        }
        return result;
    }

    public static Date GetYesterday(Date date)
    {
        // Stepping back from day 1 moves to the last day of the previous month, found by
        // getMaxDayOfTheMonth, and January wraps to December of the previous year; day 1 of month
        // 3 in a leap year gives day 29 of month 2.
        Date result = date;
        result.day--;
        if (result.day <= 0)
        {
            result.month -= 1;
            if (result.month <= 0)
            {
                result.year -= 1;
                result.month = 12;
            }

            result.day = getMaxDayOfTheMonth(result);
        }
        return result;
    }

    public static List<string> GetLastTwlveDayStr()
    {
        List<string> list = new List<string>();

        // Collects the game's current day plus the 11 days before it, 12 entries in all, then
        // reverses the list so it runs from oldest to newest and ends with today.
        Date temp = PlayerData.GetInstance()._curTime;
        Date today = new Date(temp.year, temp.month, temp.day);
        list.Add( FormateDateWithOutYear( today));

        Date date = today;
        for (int i = 0; i < 11; i++)
        {
            date = GetYesterday(date);
            list.Add(FormateDateWithOutYear(date));
        }
        list.Reverse();
        return list;
    }

    /// <summary>
    /// Compares the recorded sign-in date with today's local date. The same day gives NotEvent,
    /// exactly the previous calendar day gives Normal, and anything else gives BreakSerial. On day
    /// 1 the previous day must be the last day of the prior month, and in January it must be the
    /// last day of December in the prior year.
    /// </summary>
    public static SignType GetCurrentSignDay(int recordTimeSpan)
    {
        SignType type = SignType.NotEvent;
        Date signRecordTime = TimeStampToTime(recordTimeSpan);
        Date curr = timeStampToTime();
        if (curr.day == signRecordTime.day && curr.month == signRecordTime.month && curr.year == signRecordTime.year)
        {
            type = SignType.NotEvent;
        }
        else if (curr.day == 1)
        {
            if (curr.month == 1)
            {
                if (signRecordTime.month == 12 && signRecordTime.year == curr.year - 1)
                {
                    if(signRecordTime.day == getMaxDayOfTheMonth(signRecordTime) )
                    {
                        type = SignType.Normal;
                    }
                    else
                    {
                        type = SignType.BreakSerial;
                    }
                }
                else
                {
                    type = SignType.BreakSerial;
                }
            }
            else
            {
                if (signRecordTime.day == getMaxDayOfTheMonth(signRecordTime) 
                    && signRecordTime.month == curr.month - 1 
                    && signRecordTime.year == curr.year)
                {
                    type = SignType.Normal;
                }
                else
                {
                    type = SignType.BreakSerial;
                }
            }

        }
        else if(curr.day - signRecordTime.day == 1
            && curr.month == signRecordTime.month
            && curr.year == signRecordTime.year)
        {
            type = SignType.Normal;
        }
        else
        {
            type = SignType.BreakSerial;
        }

        return type;
    }

    public static string ReadFile(string path, bool isPerpersistent = false)
    {
        if (isPerpersistent)
        {
            path = "file://" + path;
        }
        WWW w = new WWW(path);

        while (!w.isDone) ;
        if (string.IsNullOrEmpty(w.error))
        {
            return w.text;
        }
        else
        {
            return w.error;
        }
    }
}
