/*
 * Lists every boss in GameData.BossList as a cloned row and tracks a shared attempt count that
 * refills over time. Awake builds the rows and calls updateTimes, which refills attempts and
 * re-registers itself on the countdown. A row's button calls battle, which finds the boss through
 * the row name and starts the fight after a transition.
 */
using UnityEngine;
using System;

public class BossListUI : UILogicBase
{
	private static BossListUI _instance;
	public static BossListUI Instance{
		get{ 
			if (_instance == null) {
				_instance = new BossListUI ();
			}
			return _instance;
		}
	}
	public void Open()
	{
		PanelManager.Instance.CreatePanel (EUILogicType.BossListUI);
	}
	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake (uibase);
		mono.AddClick (transform.Find ("B/info/Sprite2/Button").gameObject, Close);
		// The template is activated so clones start active, then hidden again after the loop.
		GameObject itemGO = GameObject.Find("info/item");
		Transform grid = transform.Find("info/ScrollView/Grid");
		itemGO.SetActive (true);
		for (int i = 0; i < Singleton<GameData>.Instance.BossList.Count; i++) {
			BossData data = Singleton<GameData>.Instance.BossList [i];
			GameObject newItem = GameObject.Instantiate (itemGO);
            newItem.transform.parent = grid;
			newItem.transform.localScale = UnityEngine.Vector3.one;
			// The row is named after the boss ID because battle reads that name back from the
			// grandparent of the Sprite1/Button it clicks.
			newItem.name = data.ID+"";
			mono.AddClick (newItem.transform.Find ("Sprite1/Button").gameObject, battle);
			MonsterConfig monsterconfig = Singleton<DataManager>.Instance.GetMonsterConfig (data.ID);
			newItem.transform.Find ("name").gameObject.GetComponent<UILabel> ().text = monsterconfig.Name;
			newItem.transform.Find ("Texture").gameObject.GetComponent<UISprite> ().spriteName = "b"+(data.Index+1);
			newItem.transform.Find ("level").gameObject.GetComponent<UILabel> ().text = "Lv."+data.GetLevel();
			newItem.transform.Find ("reward/dnum").gameObject.GetComponent<UILabel> ().text = "x"+Singleton<GameData>.Instance.BossDiamond[data.Index];
			newItem.transform.Find ("reward/knum").gameObject.GetComponent<UILabel> ().text = "x"+Singleton<GameData>.Instance.BossCard[data.Index];
			// A boss with 6 seconds or less of cooldown left shows its HP bar and fight button;
			// otherwise the seconds left are shown as a countdown, truncated to whole seconds, so
			// 42.7 becomes 42.
			float lefttime = data.GetBossLefeCDTime ();
			if (lefttime <= 6f) {
				newItem.transform.Find ("funcbar").gameObject.GetComponent<UISlider> ().value = data.GetHossHpBarValue ();
				newItem.transform.Find ("funcbar").gameObject.SetActive (true);
				newItem.transform.Find ("Sprite1").gameObject.SetActive (true);
				newItem.transform.Find ("times").gameObject.SetActive (false);
			} else {
				newItem.transform.Find ("funcbar").gameObject.SetActive (false);
				newItem.transform.Find ("Sprite1").gameObject.SetActive (false);
				newItem.transform.Find ("times").gameObject.SetActive (true);
				newItem.transform.Find ("times").gameObject.GetComponent<UILabelTimeUpDownCount> ().SetTimeDown ((int)lefttime);
			}
			// A boss missing from OpenBossIDList shows the lock and hides the bar, button and
			// countdown, which overrides the cooldown choice above.
			if (Singleton<GameData>.Instance.OpenBossIDList.Contains (data.ID)) {
				newItem.transform.Find ("lock").gameObject.SetActive (false);
			} else {
				newItem.transform.Find ("lock").gameObject.SetActive (true);
				newItem.transform.Find ("funcbar").gameObject.SetActive (false);
				newItem.transform.Find ("Sprite1").gameObject.SetActive (false);
				newItem.transform.Find ("times").gameObject.SetActive (false);
			}
		}
		itemGO.SetActive (false);
		grid.gameObject.GetComponent<UIGrid> ().repositionNow = true;
		updateTimes ();
	}
	/// <summary>
	/// Compares seconds since 2010-01-01 UTC with BossTimesAddTime, adding one attempt per full 600
	/// seconds. For example, an offset of 1500 adds 2 attempts, moves the stamp forward by 1200 and
	/// counts down the remaining 300. A stamp in the future is reset to now. At the cap of 6 the
	/// stamp is set to 0 and the countdown hidden; below the cap, the countdown calls this method
	/// again when it ends.
	/// </summary>
	void updateTimes()
	{
		TimeSpan t = DateTime.UtcNow - new DateTime ( 2010, 1, 1 ) ;  
		int offset = (int)t.TotalSeconds - Singleton<GameData>.Instance.BossTimesAddTime;
		if (offset < 0) {
			Singleton<GameData>.Instance.BossTimesAddTime = (int)t.TotalSeconds;
			offset = 0;
		}
		if (offset >= 600) {
			Singleton<GameData>.Instance.BossTimes += offset / 600;
			Singleton<GameData>.Instance.BossTimesAddTime += 600*(offset / 600);
			if (Singleton<GameData>.Instance.BossTimes >= 6) {
				Singleton<GameData>.Instance.BossTimes = 6;
				Singleton<GameData>.Instance.BossTimesAddTime = 0;
			}
			offset = offset % 600;
		}
		transform.Find ("info/time/num").gameObject.GetComponent<UILabel> ().text = Singleton<GameData>.Instance.BossTimes + "/"+6;
		if (Singleton<GameData>.Instance.BossTimes < 6) {
			UILabelTimeUpDownCount labelupdown = transform.Find ("info/time/times").gameObject.GetComponent<UILabelTimeUpDownCount> ();
			labelupdown.SetTimeDown (600 - offset);
			labelupdown.RegiserTimeFunc (updateTimes);//挂到倒计时
			transform.Find ("info/time/timetip").gameObject.SetActive (true);
			transform.Find ("info/time/times").gameObject.SetActive (true);
		} else {
			transform.Find ("info/time/timetip").gameObject.SetActive (false);
			transform.Find ("info/time/times").gameObject.SetActive (false);
		}
	}
	public void battle(GameObject go)
	{
		// Stops with a popup when no attempts remain and spends none itself. Otherwise it stores
		// the chosen BossData for the battle and saves. After 0.4 seconds of the transition it
		// sets mapID to 200 and replaces MainUI and ActivityUI with BattleUI.
		int id = Convert.ToInt32 (go.transform.parent.parent.name);
		if (Singleton<GameData>.Instance.BossTimes <= 0) {
			PopWordUI.Instance.Pop (Language.GetLanguage(Language.cishubuzu), Color.red);
			return;
		}
		Singleton<Battlelogic>.Instance.KongjianBossData = Singleton<GameData>.Instance.GetBossData (id);
		Singleton<GameData>.Instance.Save ();
		ChangeDayEffectUI.Instance.Open (1.1f);
		Singleton<TimerManager>.Instance.Schedule (0.4f, (timer) => {
			Singleton<TimerManager> .Instance.Dispose (timer.onTimerTick);
			Singleton<Battlelogic>.Instance.mapID = 200;
			MainUI.Instance.CloseUI();
			BattleUI.Instance.Open ();
			ActivityUI.Instance.CloseUI();
			CloseUI ();
		}, true);
	}
	void Close(GameObject go)
	{
		CloseUI ();
	}
}
