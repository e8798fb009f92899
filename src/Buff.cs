/*
 * Applies one buff to a carrier unit. The constructor refreshes the base state, sets the carrier
 * and runs addBuffLogic. addBuffLogic adds the config's attribute changes, handles the bianyang
 * change and loads a visual effect. TickBuffLogic deals damage over time for three buff types.
 * RemoveBuffLogic runs end-of-buff effects, drops the buff from the carrier's BuffManager and
 * reverses the attributes by negating the same values.
 */
using System;
using UnityEngine;

public class Buff : BuffBase
{
	public BUnitbase carrier;
	/// <summary>
	/// Unit that applied the buff; BuffManager.AddBuff sets it after construction, and the damage
	/// formulas use it when present.
	/// </summary>
	public BUnitbase addunit;
	private GameObject buffeffect;
	public Buff(BUnitbase unit, int id) : base(id)
	{
		// carrier is set before addBuffLogic, because attribute changes are skipped while carrier
		// is null.
		ReInit();
		carrier = unit;
		addBuffLogic();
	}
	public override void UpdateRound()
	{
		base.UpdateRound();
	}
	public override void TickBuffLogic()
	{
		if (carrier != null)
		{
			setAttributeHP();
		}
	}
	/// <summary>
	/// For liuxue, ranshao and zhongdu, deals half the applier's Attack, or half the carrier's own
	/// Attack without an applier, at least 1. For zhongdu the Attack is doubled when the applier
	/// has zhongdu_up1. Example: Attack 30 gives 15, or 30 with the doubling; Attack 1 gives 0,
	/// raised to 1.
	/// </summary>
	void setAttributeHP()
	{
		if (BuffType == EBuffType.BuffType_liuxue ||
		    BuffType == EBuffType.BuffType_ranshao ||
		    BuffType == EBuffType.BuffType_zhongdu)
		{
			int tempatt = 0;
			if (addunit != null)
			{
				tempatt = addunit.Attack;
				if (BuffType == EBuffType.BuffType_zhongdu)
				{
					if (addunit.buffManager.BHaveBuffType(EBuffType.BuffType_zhongdu_up1))
					{
						tempatt = addunit.Attack * 2;
					}
				}
			}
			else
			{
				tempatt = carrier.Attack;				
			}
			int damage = tempatt / 2;
			if (damage < 1)
			{
				damage = 1;
			}
			DamageResult result = new DamageResult();
			result.Damage = damage;
			result.Type = EDamageType.Buff;
			carrier.DecHp(result,false);
		}
	}
	void removeBuffState()
	{
		if (carrier != null)
		{
			changeAttribute (-1);
		}
	}
	public override void addBuffLogic()
	{
		if (carrier != null)
		{
			changeAttribute (1);
		}
		if (BuffType == EBuffType.BuffType_bianyang)
		{
			this.carrier.ChangeBianYang();
		}
		this.addBuffEffect();
	}
	public void addBuffEffect()
	{
		if (!string.IsNullOrEmpty(this.buffConfig.Effect_res))
		{
			// The effect is created in the load callback, and not at all when the buff was
			// removed before loading ended.
			Singleton<ResourceManager>.Instance.CreateResource(this.buffConfig.Effect_res, delegate(int po, object pa)
			                                                   {
				if (!this.carrier.buffManager.buffList.Contains(this))
					return;
				GameObject original = Singleton<ResourceManager>.Instance.GetResource(this.buffConfig.Effect_res) as GameObject;
				this.buffeffect = UnityEngine.Object.Instantiate<GameObject>(original);
				this.buffeffect.transform.parent = this.carrier.ModelTrans;
				this.buffeffect.transform.localScale = Vector3.one;
				this.buffeffect.transform.localPosition = Vector3.zero;
			});
		}
	}
	public void RemoveBuffEffect()
	{
		if (this.buffeffect != null)
		{
			UnityEngine.Object.Destroy(this.buffeffect);
		}
	}
	/// <summary>
	/// Order: the effect goes first, then the end effects, then the buff leaves the manager's list,
	/// and last the attributes are reverted. Leaving the list here is what BuffManager's removal
	/// loops rely on when they step back their index.
	/// </summary>
	public override void RemoveBuffLogic()
	{
		this.RemoveBuffEffect();
		if (BuffType == EBuffType.BuffType_zuzhou)
		{
			if (addunit != null)
			{
				if (addunit.buffManager.BHaveBuffType(EBuffType.BuffType_big_zuzou))
				{
					// Finishes a carrier under 10 percent HP: HP 9 of 100 gives 0.09, so the
					// damage is 10, one more than its HP.
					if (1f * carrier.HP / carrier.MaxHp < 0.1f)
					{
						DamageResult result = new DamageResult();
						result.Type = EDamageType.Buff;
						result.Damage = carrier.HP+1;
						carrier.DecHp(result,false);
					}
				}
			}
		}
		if (BuffType == EBuffType.BuffType_bingdong)
		{
			if (addunit != null)
			{
				// When a bingdong buff ends, the carrier takes damage equal to the applier's
				// Attack.
				if (addunit.buffManager.BHaveBuffType(EBuffType.BuffType_bingdong_re_damage))
				{
					DamageResult result = new DamageResult();
					result.Type = EDamageType.Buff;
					result.Damage = addunit.Attack;
					carrier.DecHp(result,false);
				}
			}
		}
		if (BuffType == EBuffType.BuffType_bianyang)
		{
			this.carrier.BianYangBack();
		}
		if (carrier != null)
		{
			carrier.buffManager.RemoveBuff(this);
		}
		removeBuffState();
	}
	/// <summary>
	/// Attribute_id and Attribute are parallel lists, and ids of zero or below are skipped.
	/// plusMinus 1 adds and -1 subtracts the same amounts, so adding and removing stay symmetric.
	/// </summary>
	private void changeAttribute(int plusMinus)
	{
		for (int i = 0; i < this.buffConfig.Attribute_id.Count; i++)
		{
			if (this.buffConfig.Attribute_id[i] > 0)
			{
				this.carrier.ChangAtt(this.buffConfig.Attribute_id[i], this.buffConfig.Attribute[i] * plusMinus);
			}
		}
	}
}
