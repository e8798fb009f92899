/*
 * Shows a battle pact dialog. Accepting takes 30% of max HP from every living hero, never below 1
 * HP, and raises attack by 10. Both accepting and the close button go through Close, which calls
 * Battlelogic.EventBack, shrinks the panel and closes it after 0.15 s.
 */
using System;
using UnityEngine;

public class QiyueUI : UILogicBase
{
	private static QiyueUI _instance = null;
	public static QiyueUI Instance
	{
		get
		{
			if(_instance==null)
			{
				_instance = new QiyueUI();
			}
			return _instance;
		}
	}

	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.QiyueUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		// bg
		mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
		// 契约
		mono.AddClick(transform.Find("info/Button").gameObject, qiYue);
	}

	private void qiYue(GameObject go){
		// 存活英雄扣除30%生命， 攻击力增加10%+
		for(int i=0;i<Battlelogic.Instance.HeroList.Count;i++){
			// 英雄
			BUnitbase hero = Battlelogic.Instance.HeroList[i];
			// 没死
			if(!hero.BDie()){
				// 扣除减少到1为止
				int dechp = (int)(hero.MaxHp * 0.3f);
				// Capping at HP-1 keeps the hero alive. With MaxHp 100 and HP 20, the cost of 30
				// drops to 19, leaving 1 HP.
				if(hero.HP<=dechp)
					dechp = hero.HP-1;
				DamageResult result;
				// The damage starts from default values so that only Damage and Type are set.
				result = default(DamageResult);
				result.Damage = dechp;
				result.Type = EDamageType.Normal;
				hero.DecHp(result);
				hero.ChangAtt(EAttID.EAID_Attack,10);
				hero.AddHeadText(Language.GetLanguage(Language.attName[3])+"+10");
			}
		}
		Close();
	}

	private  void Close(GameObject go = null)
	{
		// Called before the close animation, not after the timer.
		Battlelogic.Instance.EventBack();
		// 动画
		var tw = transform.Find("info").gameObject.GetComponent<TweenScale>();
		tw.from = Vector3.one;
		tw.to = Vector3.zero;
		tw.ResetToBeginning();
		tw.PlayForward();

		TimerManager.Instance.Schedule(0.15f, (Timer timer) =>
		{
			TimerManager.Instance.Dispose(timer.onTimerTick);
			CloseUI();
		}, true);
	}
}
