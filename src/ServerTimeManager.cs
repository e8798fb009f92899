/*
 * Tracks server time from one calibration point. SetServerTime stores the server's second count
 * and zone with the local tick count, and the getters add the whole seconds elapsed since then.
 * Weekday, month and seconds left in the day come from that count shifted by a fixed offset and by
 * (ServerZone - 5) hours. GetDateTimeBySeconds then turns it into a DateTime. Call SetServerTime
 * before any getter, or they start from ServerTime and localTime of 0.
 */
using System;
using UnityEngine;

public class ServerTimeManager : Singleton<ServerTimeManager> {


    //服务器时间
    private int ServerTime;
    //服务器时区
    private int ServerZone;
    //本地时间
    private int localTime;


    /************************************************
    ** 校准服务器时间    
    ** param int , int
    ** result 
    ************************************************/
	public void SetServerTime(int servertime , int timezone)
    {
        this.ServerTime = servertime;
        this.ServerZone = timezone;
        // Environment.TickCount is milliseconds since system start. This marks the calibration
        // point in milliseconds; the elapsed time is taken as a difference of ticks, which stays
        // right when the counter wraps.
        localTime = Environment.TickCount;
    }

    public int GetCurrentServerTime()
    {
        // Integer division drops part seconds, e.g. 2500 ms elapsed counts as 2.
        int interval = (Environment.TickCount - localTime) / 1000;
        return ServerTime + interval;
    }

    /// <summary>
    /// 获得今天周几。返回int型，1-7 为周一至周日。后面无需再判断大于周日的情况
    /// </summary>
    /// <returns></returns>
    public int GetWeekDay()
    {
        // Current server seconds plus the fixed offset and the zone shift, read as a calendar
        // date.
        long skipwhenday = (Environment.TickCount - localTime) / 1000 + 946598400 + ServerTime + 3600 * (ServerZone - 5);
        DateTime dt = GetDateTimeBySeconds(skipwhenday);
        return CaculateWeekDay(dt.Year, dt.Month, dt.Day);
    }

    /// <summary>
    /// 获取今天24点倒计时 
    /// </summary>
    /// <returns></returns>
    public string GetTodayLastTime()
    {
        long skipwhenday = (Environment.TickCount - localTime) / 1000 + 946598400 + ServerTime + 3600 * (ServerZone - 5);
        DateTime dt = GetDateTimeBySeconds(skipwhenday);
        int TimeSecond = dt.Hour * 60 * 60 + dt.Minute * 60 + dt.Second;
        // Formatted as two-digit hours, minutes and seconds, e.g. 3725 s gives "01:02:05".
        int lastsecond = 24 * 60 * 60 - TimeSecond;
        string showstr = "";

        int hourtemp = lastsecond / (60 * 60);
        if (hourtemp < 10)
        {
            showstr = showstr + "0" + hourtemp.ToString() + ":";
        }
        else
        {
            showstr = showstr + hourtemp.ToString() + ":";
        }

        int minutetemp = (lastsecond % (60 * 60)) / 60;
        if (minutetemp < 10)
        {
            showstr = showstr + "0" + minutetemp.ToString() + ":";
        }
        else
        {
            showstr = showstr + minutetemp.ToString() + ":";
        }
        int secondtemp = lastsecond % 60;
        if (secondtemp < 10)
        {
            showstr = showstr + "0" + secondtemp.ToString();
        }
        else
        {
            showstr = showstr + secondtemp.ToString();
        }

        return showstr;
    }

    public int GetTodayLastSecond()
    {
        long skipwhenday = (Environment.TickCount - localTime) / 1000 + 946598400 + ServerTime + 3600 * (ServerZone - 5);
        DateTime dt = GetDateTimeBySeconds(skipwhenday);
        int TimeSecond = dt.Hour * 60 * 60 + dt.Minute * 60 + dt.Second;
        return 24 * 60 * 60 - TimeSecond;
    }

    public int GetTodayTimeStamp()
    {
        // Server second count at the end of the current day, as judged by the shifted calendar.
        return GetCurrentServerTime() + GetTodayLastSecond();
    }


    /// <summary>
    /// January and February count as months 13 and 14 of the previous year; % 7 + 1 maps the sum to
    /// 1 to 7.
    /// </summary>
    private int CaculateWeekDay(int y, int m, int d)
    {
        if (m == 1) { m = 13; y--; }
        if (m == 2) { m = 14; y--; }
        return (d + 2 * m + 3 * (m + 1) / 5 + y + y / 4 - y / 100 + y / 400) % 7 + 1;
    }

    /// <summary>
    /// Builds the start of 1970 by formatting the current date with a fixed pattern and parsing it
    /// back, then adds the seconds with no time-zone conversion.
    /// </summary>
    private DateTime GetDateTimeBySeconds(double seconds)
    {
        DateTime start = DateTime.Now;
        start = DateTime.Parse(start.ToString("1970-01-01 00:00:00"));
        return start.AddSeconds(seconds);
    }

    /// <summary>
    /// 获得月份
    /// </summary>
    /// <returns></returns>
    public int GetCurrentMonth()
    {
        long skipwhenday = (Environment.TickCount - localTime) / 1000 + 946598400 + ServerTime + 3600 * (ServerZone - 5);
        DateTime dt = GetDateTimeBySeconds(skipwhenday);
        return dt.Month;       
    }


    /// <summary>
    /// 获得当前天日期
    /// </summary>
    /// <returns></returns>
    public int GetClientDay()
    {
        // Uses the device's local calendar, not server time.
        return DateTime.Now.Day;
    }

    /// <summary>
    /// Converts a given second count with the same fixed offset but the full ServerZone hours and
    /// no elapsed time.
    /// </summary>
    public int[] GetDataTimeInfo(int second) {
        long skipwhenday = second + 946598400 + 3600 * ServerZone;
        DateTime dt = GetDateTimeBySeconds(skipwhenday);
        return new int[] { dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute };
    }
}
