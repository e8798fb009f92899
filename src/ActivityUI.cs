/*
 * Drives the activity menu panel: four entries share one selection marker, and the play button
 * sends the chosen entry to its screen after checking stage progress (and team size for the
 * first). While the panel lives, Update swaps the second entry's boss picture every three seconds
 * with a fade. Show and Hide rebuild, reactivate or deactivate the panel through the lazily built
 * singleton.
 */
using System;
using UnityEngine;

public class ActivityUI : UILogicBase
{
	public static ActivityUI Instance
	{
		get
		{
			// The singleton is created on first access, but the panel itself is only built when
			// Open asks PanelManager.
			if (ActivityUI._instance == null)
			{
				ActivityUI._instance = new ActivityUI();
			}
			return ActivityUI._instance;
		}
	}

	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.ActivityUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
		this.mono.AddClick(this.transform.Find("info/play/Button").gameObject, new VoidDelegate(this.PlayClick));
		// The record value is written once here and is not refreshed while the panel stays open.
		this.transform.Find("info/item1/num").gameObject.GetComponent<UILabel>().text = string.Concat(new object[]
		{
			Language.GetLanguage(Language.zuigaojilu),
			":",
			Singleton<GameData>.Instance.JingjiChangNum
		});
		// The marker is reparented under item1 and zeroed so it sits on that entry. selectIndex
		// must always match the item holding the marker, since PlayClick reads only the index.
		this.selectIndex = 1;
		this.selectTrans = this.transform.Find("info/select");
		this.selectTrans.parent = this.transform.Find("info/item1");
		this.selectTrans.localPosition = Vector3.zero;
		this.mono.AddClick(this.transform.Find("info/item1").gameObject, delegate(GameObject o)
		{
			this.selectTrans.parent = base.transform.Find("info/item1");
			this.selectTrans.localPosition = Vector3.zero;
			this.selectIndex = 1;
		});
		this.mono.AddClick(this.transform.Find("info/item2").gameObject, delegate(GameObject o)
		{
			this.selectTrans.parent = base.transform.Find("info/item2");
			this.selectTrans.localPosition = Vector3.zero;
			this.selectIndex = 2;
		});
		this.mono.AddClick(this.transform.Find("info/item3").gameObject, delegate(GameObject o)
		{
			this.selectTrans.parent = base.transform.Find("info/item3");
			this.selectTrans.localPosition = Vector3.zero;
			this.selectIndex = 3;
		});
		// Picks the first boss picture. A showtime of 3 delays the first swap by three seconds.
		this.kongjianindex = BattleFuncion.GetRandom(1, 4);
		this.transform.Find("info/item2/s1").gameObject.GetComponent<UISprite>().spriteName = "boss" + this.kongjianindex;
		this.showtime = 3f;
		// Update runs only through this hook.
		this.mono.UpdateAction = new Action(this.Update);
		this.mono.AddClick(this.transform.Find("info/item1/tip").gameObject, delegate(GameObject o)
		{
			InfoTipUI.Instance.Open(1);
		});
		this.mono.AddClick(this.transform.Find("info/item2/tip").gameObject, delegate(GameObject o)
		{
			InfoTipUI.Instance.Open(2);
		});
		this.mono.AddClick(this.transform.Find("info/item4").gameObject, delegate(GameObject o)
		{
			this.selectTrans.parent = base.transform.Find("info/item4");
			this.selectTrans.localPosition = Vector3.zero;
			this.selectIndex = 4;
		});
	}

	private void Update()
	{
		this.showtime -= Time.deltaTime;
		if (this.showtime < 0f)
		{
			// s1 takes the outgoing picture and s2 the incoming one. The alpha tween then restarts
			// and fades s1 from 1 to 0 on each cycle.
			this.transform.Find("info/item2/s1").gameObject.GetComponent<UISprite>().spriteName = "boss" + this.kongjianindex;
			// The picture is redrawn so the new one differs from the old. A repeat is bumped by
			// one and wraps past 4: an old value of 4 with a draw of 4 gives 5, then 1.
			int next = BattleFuncion.GetRandom(1, 4);
			if (this.kongjianindex == next)
			{
				next++;
				if (next > 4)
				{
					next = 1;
				}
			}
			this.kongjianindex = next;
			this.transform.Find("info/item2/s2").gameObject.GetComponent<UISprite>().spriteName = "boss" + this.kongjianindex;
			TweenAlpha tween = this.transform.Find("info/item2/s1").gameObject.GetComponent<TweenAlpha>();
			tween.from = 1f;
			tween.to = 0f;
			tween.ResetToBeginning();
			tween.PlayForward();
			this.showtime = 3f;
		}
	}

	private void shilaimuOpen()
	{
		// This is the same gate as entry 4: StageID must exceed 3.
		if (Singleton<GameData>.Instance.StageID <= 3)
		{
			PopWordUI.Instance.Pop(Language.GetLanguage(Language.tongguanfuben3kaiqi), Color.red);
			return;
		}
		ShilaimuListUI.Instance.Open();
	}

	private void PlayClick(GameObject go)
	{
		// Each entry has its own stage gate: entry 1 needs StageID above 1, entry 2 above 2, and
		// entries 3 and 4 above 3. Failing a gate shows a red message and nothing opens.
		if (this.selectIndex == 1)
		{
			if (Singleton<GameData>.Instance.StageID <= 1)
			{
				PopWordUI.Instance.Pop(Language.GetLanguage(Language.tongguanfuben1kaiqi), Color.red);
				return;
			}
			this.GotoJingjichang();
		}
		else if (this.selectIndex == 2)
		{
			this.GotoSiwangkongjian();
		}
		else if (this.selectIndex == 3)
		{
			this.shilaimuOpen();
		}
		else if (this.selectIndex == 4)
		{
			if (Singleton<GameData>.Instance.StageID <= 3)
			{
				PopWordUI.Instance.Pop(Language.GetLanguage(Language.tongguanfuben3kaiqi), Color.red);
				return;
			}
			ShiLianUI.Instance.Open();
		}
	}

	private void GotoSiwangkongjian()
	{
		if (Singleton<GameData>.Instance.StageID <= 2)
		{
			PopWordUI.Instance.Pop(Language.GetLanguage(Language.tongguanfuben2kaiqi), Color.red);
			return;
		}
		BossListUI.Instance.Open();
	}

	private void GotoJingjichang()
	{
		// At least four team heroes are needed, and the game is saved before the scene switch.
		if (Singleton<GameData>.Instance.GetTeamHeroNum() < 4)
		{
			PopWordUI.Instance.Pop(Language.GetLanguage(Language.duiwurenshubuzu6ren), Color.red);
			return;
		}
		Singleton<GameData>.Instance.Save();
		ChangeDayEffectUI.Instance.Open(1.1f);
		// After 0.4 s, inside the 1.1 s effect, the timer disposes itself so it fires once. It
		// then swaps MainUI for the battle on map 100 and closes this panel.
		Singleton<TimerManager>.Instance.Schedule(0.4f, delegate(Timer timer)
		{
			Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
			MainUI.Instance.CloseUI();
			Singleton<Battlelogic>.Instance.mapID = 100;
			BattleUI.Instance.Open();
			this.CloseUI();
		}, true);
	}

	public override void Show()
	{
		// A null gameObject means the panel is not built, so Open creates it; otherwise it is just
		// reactivated.
		if (this.gameObject == null)
		{
			this.Open();
		}
		else
		{
			this.gameObject.SetActive(true);
		}
	}

	public override void Hide()
	{
		if (this.gameObject != null)
		{
			this.gameObject.SetActive(false);
		}
	}

	private static ActivityUI _instance;

	private Transform selectTrans;

	private int selectIndex = 1;

	private int kongjianindex = 1;

	private float showtime;
}
