/*
 * Schedules and cancels local device notifications through NotificationManager, reached as one
 * component on the "AppMain" GameObject via GetInstance. SetLocalPush sets three flags that decide
 * which daily reminders RegisterPush schedules. Type 100 either registers those reminders or
 * cancels all notifications. Each registration builds its notification in CreateNFC and takes its
 * first delay from DelayTime, in milliseconds from the device clock to the next given hour and
 * minute. Set the flags before sending type 100, since RegisterPush reads them only then.
 */
using UnityEngine;
using System;


public class LocalPushManager :MonoBehaviour {
	
	
	private static LocalPushManager _instance;

    /// <summary>
    /// These values serve both as SetLocalPush types and as notification ids; type 3 sets the guild
    /// flag, which gates the 21 o'clock reminder.
    /// </summary>
    private const int PHYSICAL_EVERY_DAY_9 = 1;
    private const int PHYSICAL_EVERY_DAY_12 = 2;
    private const int PHYSICAL_EVERY_DAY_21 = 3;
    private const int GUILD_TUES_1 = 4;
    private const int GUILD_TUES_2 = 5;
    private const int GUILD_THUR_1 = 6;
    private const int GUILD_THUR_2 = 7;

    /// <summary>
    /// Seconds; they are multiplied by 1000 when handed on, because delays and intervals are passed
    /// in milliseconds.
    /// </summary>
    private const long HOUR_S = 3600;           //时
    private const long DAY_S = 86400;           //天
    private const long WEEK_S = 604800;         //周
    /************************************************
    ** 单例模式      
    ** param
    ** result LocalPushManager
    ************************************************/
    public static LocalPushManager GetInstance()
    {
        if (_instance == null)
        {

            _instance = GameObject.Find("AppMain").GetComponent<LocalPushManager>();
            if (_instance == null)
            {
                _instance = GameObject.Find("AppMain").AddComponent<LocalPushManager>();
            }
        }

        return _instance;
    }

    /// <summary>
    /// All three reminders start enabled.
    /// </summary>
    bool physical_get = true;
    bool physical_full = true;
    bool guild = true;

    /************************************************
    ** 总的开关      
    ** param int , bool
    ** result 
    ************************************************/
    public void SetLocalPush(int type , bool state)
    {
        // Types other than 1, 2, 3 and 100 are ignored.
        switch (type)
        {
            case PHYSICAL_EVERY_DAY_9:
                physical_get = state;
                break;
            case PHYSICAL_EVERY_DAY_12:
                physical_full = state;
                break;
            case PHYSICAL_EVERY_DAY_21:
                guild = state;
                break;
            // Type 100 is the master switch: on schedules every enabled reminder, off cancels all
            // notifications.
            case 100:
                if (state)
                {
                    RegisterPush();
                }
                else
                {
                    CancelAllLocalPush();
                }
                
                break;
        }
    }

    private void OnApplicationFocus(bool hasFocus)
    {
    }

    /************************************************
    ** 取消所有通知     
    ** param null , null
    ** result 
    ************************************************/
    private void CancelAllLocalPush()
    {
        NotificationManager.CancelAll();
    }

    private void RetisterTestPush()
    {
        // Registers id 100 two minutes from now, repeating every 600000 ms (ten minutes).
        RegisterRepeatLocalPush(100, "local 测试", "每隔十分钟发一次", DateTime.Now.Hour, DateTime.Now.Minute + 2, 0, 10*60*1000);
    }

    /************************************************
    ** 所有推送      
    ** param null , null
    ** result 
    ************************************************/
    private void RegisterPush()
    {
        // One daily push for each switch that is on, at the hour its type names.
        if (physical_get)
        {
            RegisterRepeatLocalPush(PHYSICAL_EVERY_DAY_9, Application.productName, "体力已送达，快来领取吧", 9, 0, 0, DAY_S * 1000);
        }
        if (physical_full)
        {
            RegisterRepeatLocalPush(PHYSICAL_EVERY_DAY_12, Application.productName, "体力已满", 12, 0, 0, DAY_S * 1000);
        }
        if (guild)
        {
            RegisterRepeatLocalPush(PHYSICAL_EVERY_DAY_21, Application.productName, "体力已送达，快来领取吧", 21, 0, 0, DAY_S * 1000);
        }
    }

    void Start()
    {
    }

	/************************************************
	** 调用系统通知	 Android只有秒级精度
	** param int ,string , string , int , int, int, long
	** result 
	************************************************/
    public void RegisterRepeatLocalPush(int id, string title, string content, int hour, int minute, int week, long interval)
    {
        // week uses DayOfWeek numbering, with 0 meaning no weekday constraint; interval is in
        // milliseconds.
        LifeLabNotification.Notification notification = CreateNFC(title, content, hour, minute);
        NotificationManager.ShowNotification(id, notification, DelayTime(hour, minute, week), interval);
    }

    /************************************************
    ** 调用系统通知	 Android只有秒级精度
    ** param int ,string , string , int , int
    ** result 
    ************************************************/
    public void RegisterLocalPush(int id, string title, string content, int hour, int minute)
    {
        LifeLabNotification.Notification notification = CreateNFC(title, content, hour, minute);
        // The same as the repeating form, but passes -1 where that one passes an interval.
        NotificationManager.ShowNotification(id, notification, DelayTime(hour, minute), -1);
    }

    /************************************************
    ** 系统通知的参数
    ** param string , string , int , int
    ** result Notification
    ************************************************/
    private LifeLabNotification.Notification CreateNFC(string title, string content , int hour, int minute)
    { 
        LifeLabNotification.Notification notification = new LifeLabNotification.Notification(title, content);
        //设置声音
        notification.EnableSound(true);
        //设置震动
        notification.SetVibrate(new long[] { 200, 100, 100, 200, 200, 100 });
        //设置闪灯
        notification.SetLights(new Color32(0xff, 0x00, 0x00, 0xff), 500, 500);
        //设置常驻
        notification.SetSticky(false);
        //设置时间提醒
        notification.SetWhen(0);
        return notification;
    }

    /************************************************
    ** 计算延迟时间    
    ** param int , int , int
    ** result 返回毫秒单位的延迟时间
    ************************************************/
    private long DelayTime(int hour, int minute , int week = 0)
    {
        // Example: at 10:30:15 with target 9:00, hour has passed, so 86400 - 3600 - 1800 - 15 =
        // 80985 s, which is 22 h 29 min 45 s until 9:00 tomorrow.
        long finalTime = 0;
        int currentHour = DateTime.Now.Hour;
        int currentMinute = DateTime.Now.Minute;
        int currentSecond = DateTime.Now.Second;
        int currentWeek = (int)DateTime.Now.DayOfWeek;
        bool isToday = false;

        if (currentHour < hour)
        {
            finalTime = (hour - currentHour) * 60 * 60 - currentMinute * 60 - currentSecond + minute * 60;
            // isToday is true when the target time is still ahead today.
            isToday = true;
        }
        else if (currentHour == hour)
        {
            if (currentMinute < minute)
            {
                finalTime = (minute - currentMinute) * 60 - currentSecond;
                isToday = true;
            }
            else
            {
                // The target minute has passed this hour, so the wait runs to the same time
                // tomorrow; e.g. 9:05:30 to 9:00 gives 86400 - 300 - 30 = 86070 s.
                finalTime = DAY_S - (currentMinute - minute) * 60 - currentSecond;
                isToday = false;
            }
        }
        else
        {
            finalTime = DAY_S - (currentHour - hour) * 60 * 60 - currentMinute * 60 - currentSecond + minute * 60;
            isToday = false;
        }

        // Adds whole days to reach the weekday. If the time is still ahead today, the count runs
        // from today. Otherwise the base delay already lands tomorrow, so one day less is added,
        // and the same weekday adds 6. Example: passed on day 2 for day 4 adds 4 - 2 - 1 = 1 day
        // to a base that lands on day 3.
        if (week != 0)
        {
            int finalweek = 0;
            if (isToday)
            {
                if (week >= currentWeek)
                    finalweek = week - currentWeek;
                else
                    finalweek = 7 - currentWeek + week;
            }
            else
            {
                if (week == currentWeek)
                    finalweek = 6;
                else if (week >= currentWeek)
                    finalweek = week - currentWeek - 1;
                else
                    finalweek = 7 - currentWeek - 1 + week;
            }

            finalTime += finalweek * DAY_S;
        }

        // Seconds become milliseconds for NotificationManager.
        finalTime *= 1000;
        return finalTime;
    }

}
