/*
 * Keeps the buff list of one unit and decides whether a new buff lands. AddBuff runs a chain of
 * rejections: zero ID, a bjiubing carrier, a repeat, a missing config, boss resistance, immunity
 * and jinzhongzhao. It then either refreshes a matching priority buff or creates a Buff, whose
 * constructor applies it. Removal goes through Buff.RemoveBuffLogic, which calls back into
 * RemoveBuff(Buff) to drop the entry. Buffs with Bshow above zero raise the carrier's
 * BuffChangeEvent when added or dropped. Other code reads the list through the BHave and Get
 * queries.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuffManager
{
    private BUnitbase carrier;
    public List<Buff> buffList = new List<Buff>();

    public BuffManager(BUnitbase unit)
    {
        this.carrier = unit;
    }
    public void UpdateRound()
    {
        for (int i = 0; i < this.buffList.Count; i++)
        {
            Buff buff = this.buffList[i];
            buff.UpdateRound();
            // A buff that runs out leaves the list, so the next one moves into its index.
            if (!this.buffList.Contains(buff))
            {
                i--;
            }
        }
    }
    /// <summary>
    /// Returns a new list, empty when nothing matches, so callers check the count before reading
    /// [0].
    /// </summary>
    public List<Buff> GetBuffbyType(EBuffType type)
    {
        List<Buff> tempList = new List<Buff>();
        for (int i = 0; i < this.buffList.Count; i++)
        {
            if (this.buffList[i].BuffType == type)
            {
                tempList.Add(this.buffList[i]);
            }
        }
        return tempList;
    }
    public bool BHaveBuffByID(int id)
    {
        for (int i = 0; i < this.buffList.Count; i++)
        {
            if (this.buffList[i].BuffID == id)
            {
                return true;
            }
        }
        return false;
    }
    public bool BHaveBuffType(EBuffType btype)
    {
        for (int i = 0; i < this.buffList.Count; i++)
        {
            if (this.buffList[i].BuffType == btype)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Returns the new or refreshed buff, or null when rejected. With breadd, a buff whose ID is
    /// already listed is rejected instead of refreshed.
    /// </summary>
    public Buff AddBuff(int buffID, BUnitbase addunit, bool breadd = false)
    {
        if (buffID == 0 || this.carrier.bjiubing)
        {
            return null;
        }
        if (breadd && this.BHaveBuffByID(buffID))
        {
            return null;
        }

        BuffConfig buffdata = Singleton<DataManager>.Instance.GetBuffData(buffID);
        if (buffdata == null)
        {
            Debug.LogError("@@@  添加buff失败  数据空  id=" + buffID.ToString());
            return null;
        }
        // Boss enemies shrug off xuanyun and bingdong 40 percent of the time.
        if (carrier.bBoss)
        {
            if (carrier.enemyType == EEnemyType.EEnemyType_boss)
            {
               if( buffdata.Buff_type == (int)EBuffType.BuffType_xuanyun || buffdata.Buff_type == (int)EBuffType.BuffType_bingdong)
               {
                if (BattleFuncion.GetRandomPCT() < 40)
                {
                    return null;
                }

               }

            }
        }
        // Each mianyi buff blocks the two buff types held in its Value1 and Value2.
        if (this.BHaveBuffType(EBuffType.BuffType_mianyi))
        {
            List<Buff> tempbuffs = this.GetBuffbyType(EBuffType.BuffType_mianyi);
            for (int i = 0; i < tempbuffs.Count; i++)
            {
                if (tempbuffs[i].buffConfig.Value1 == buffdata.Buff_type)
                {
                    return null;
                }
                if (tempbuffs[i].buffConfig.Value2 == buffdata.Buff_type)
                {
                    return null;
                }
            }
        }

        if (this.BHaveBuffType(EBuffType.BuffType_jinzhongzhao))
        {
            if (buffdata.Buff_type == (int)EBuffType.BuffType_bianyang
                || buffdata.Buff_type == (int)EBuffType.BuffType_zuzhou
                || buffdata.Buff_type == (int)EBuffType.BuffType_xuanyun
                || buffdata.Buff_type == (int)EBuffType.BuffType_bingdong)
            {
                return null;
            }
        }
        // For a buff with nonzero Priority, an entry with the same config ID is re-initialised and
        // returned instead of stacking a copy.
        if (this.carrier != null && buffdata.Priority != 0)
        {
            for (int i = 0; i < this.buffList.Count; i++)
            {
                if (this.buffList[i].buffConfig.Id == buffdata.Id)
                {
                    this.buffList[i].ReInit();
                    return this.buffList[i];
                }
            }
        }

        // The Buff constructor applies attributes and the effect before addunit is set and before
        // the buff is listed.
        Buff buff = new Buff(this.carrier, buffID);
        buff.addunit = addunit;
        this.buffList.Add(buff);
        if (buff.buffConfig.Bshow > 0)
        {
            this.carrier.BuffChangeEvent();
        }
        return buff;
    }
    public void RemoveBuff(Buff buff)
    {
        if (!this.buffList.Contains(buff))
        {
            return;
        }
        this.buffList.Remove(buff);
        if (buff.buffConfig.Bshow > 0)
        {
            this.carrier.BuffChangeEvent();
        }
    }
    /// <summary>
    /// RemoveBuffLogic drops the buff from buffList, so i is stepped back to revisit the index the
    /// next buff moved into.
    /// </summary>
    public void RemoveBuff(EBuffType btype)
    {
        for (int i = 0; i < this.buffList.Count; i++)
        {
            if (this.buffList[i].BuffType == btype)
            {
                this.buffList[i].RemoveBuffLogic();
                i--;
            }
        }
    }
    /// <summary>
    /// Removes every buff whose BuffTime is not -1, stepping back the index as each one leaves.
    /// BuffChangeEvent is raised afterwards in every case.
    /// </summary>
    public void RemoveCDBuff()
    {
        for (int i = 0; i < this.buffList.Count; i++)
        {
            if (this.buffList[i].BuffTime != -1)
            {
                this.buffList[i].RemoveBuffLogic();
                i--;
            }
        }
        this.carrier.BuffChangeEvent();
    }

    public void RemoveNotCDBuff()
    {
    }
    /// <summary>
    /// Clears the list without calling RemoveBuffLogic, so no effects are destroyed and no
    /// attributes are reverted here.
    /// </summary>
    public void EnmeyRemoveAllBuff()
    {
        buffList.Clear();
    }
    /// <summary>
    /// Returns the buffs with Bshow above zero, in list order.
    /// </summary>
    public List<Buff> GetCDBuffList()
    {
        List<Buff> tempList = new List<Buff>();
        for (int i = 0; i < this.buffList.Count; i++)
        {
            if (this.buffList[i].buffConfig.Bshow > 0)
            {
                tempList.Add(this.buffList[i]);
            }
        }
        return tempList;
    }
}
