/// <summary>
/// Holds one buff's timing, loaded from its config by id, and advances it once per round.
/// UpdateRound calls TickBuffLogic every BuffTickTime rounds and calls RemoveBuffLogic once the
/// round count reaches BuffTime. Subclasses override these hooks. A value of -1 in either field
/// switches that part off.
/// </summary>
public class BuffBase
{
    //TBuff 表数据
    public int BuffID; //buffid

    public BuffConfig buffConfig;
    public EBuffType BuffType;  //buff类型，增益（1）或负荷（2）
    public int BuffTime;//剩余持续回合
    public int currentBuffTime;//当前持续回合
    public int BuffTickTime;  //buff生效间隔（0：立刻回合开始时立刻生效，-1：buff持续期间不生效，n（n>0）：每隔n回合生效）
    public int currentBuffTickTime;//当前生效cd
    public int Priority; //优先级

    public BuffBase(int id)
    {
        BuffID = id;
        buffConfig = Singleton<DataManager>.Instance.GetBuffData(id);
        BuffType = (EBuffType)buffConfig.Buff_type;
        BuffTime = buffConfig.Time;
        if (BuffTime > 0)
        {
            // With a config Time of 3, BuffTime becomes 4. currentBuffTime then counts 1, 2, 3, 4,
            // so removal fires on the fourth UpdateRound.
            BuffTime++;//由于时间是先增加再判断 这里必须为现增加1
        }
        BuffTickTime = buffConfig.Tick_time;
        currentBuffTime = 0;
        // A tick time of 0 is also turned into -1 here, so the buff never ticks.
        if (BuffTickTime <= 0)
        {
            BuffTickTime = -1;
        }
        if (BuffTime < 0)
        {
            BuffTime = -1;
        }
    }

    public void ReInit()
    {
        // Only the duration count restarts; the tick countdown is kept.
        currentBuffTime = 0;
    }

    public virtual void UpdateRound()
    {
        if (BuffTickTime != -1)
        {
            // The countdown starts at 0, so the first round ticks at once. With BuffTickTime 2,
            // ticks land on rounds 1, 3 and 5.
            currentBuffTickTime--;
            if (currentBuffTickTime <= 0)
            {
                currentBuffTickTime = BuffTickTime;
                TickBuffLogic();
            }
        }
        if (BuffTime != -1)
        {
            currentBuffTime++;
            if (currentBuffTime >= BuffTime)
            {
                RemoveBuffLogic();
            }
        }
    }
    //持续刷新类型的buff唤醒逻辑
    public virtual void TickBuffLogic()
    {

    }
    //添加时生效类型的buff唤醒逻辑
    public virtual void addBuffLogic()
    {
    }
    //持续时间结束类型的buff唤醒逻辑
    public virtual void RemoveBuffLogic()
    {

    }
}
