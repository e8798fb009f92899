/*
 * Builds the save-slot screen: Awake clones one item template into four numbered slots, shows each
 * as a saved team or as empty depending on whether its data file exists, and attaches each slot's
 * button handlers with the slot number stored as the button ID. CundangClick either loads the
 * chosen slot and moves on to the main screens, or opens team creation for an empty slot. The
 * bottom toggle button flips deleteState, which swaps each saved slot between its load and delete
 * buttons, and shanchuComfim asks for confirmation before deleting a file and resetting that slot
 * to empty.
 */
using UnityEngine;

public class LoadGameUI : UILogicBase
{
	private static LoadGameUI _instance;

	private bool deleteState = false;

    public int SelectTeamIndex = 0;

	public static LoadGameUI Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = new LoadGameUI();
			}
			return _instance;
		}
	}

	public void Open()
	{
		PanelManager.Instance.CreatePanel(EUILogicType.LoadGameUI);
	}

	public override void Awake(UIMonoBehaviourBase uibase)
	{
		base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

		this.deleteState = false;
		GameObject prefab = transform.Find("info/item").gameObject;
		Transform grid = transform.Find("info/Grid");
		bool haveSave = false;
		for (int i = 1; i <= 4; i++)
		{
			// Clones are made while the template is still active, so they start visible; the
			// template itself is hidden only after the loop.
			GameObject item = GameObject.Instantiate(prefab);
			item.transform.parent = grid;
			item.transform.localScale = Vector3.one;
			// Naming each clone by its number lets later handlers find a slot by path, e.g. slot 3
			// is "info/Grid/3".
			item.name = (i).ToString();

			// Each slot's file name is TeamData.FileName with the slot number appended, e.g.
			// FileName + "2" for slot 2.
			if (FileUtils.FileExists(FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i.ToString(), false)))
			{
				// TeamIndex is set before Load, and SetTeamInfo reads the singletons right after,
				// so each label shows that slot's state. After the loop TeamIndex is left at the
				// highest slot that has a file.
				Singleton<TeamData>.Instance.TeamIndex = i;
				Singleton<TeamData>.Instance.Load();
                SetTeamInfo(item.transform, i);
				haveSave = true;
			}
			else
			{
				SetLoadNull(item.transform, i);
			}

            // The stored ID is how CundangClick and shanchuComfim learn which slot was pressed.
            mono.AddClick(item.transform.Find("Sprite1/Button").gameObject, CundangClick);
            mono.SetButtonID(item.transform.Find("Sprite1/Button").gameObject, i);
            mono.AddClick(item.transform.Find("Sprite2/Button").gameObject, shanchuComfim);
            mono.SetButtonID(item.transform.Find("Sprite2/Button").gameObject, i);
		}
		prefab.SetActive(false);
		// Asks the grid to lay out the four new children.
		grid.GetComponent<UIGrid>().repositionNow = true      ;

		// With no saves the delete toggle is hidden and gets no click handler.
		if (!haveSave)
		{
			transform.Find("B/info/Sprite1").gameObject.SetActive(false);
		}
		else
		{
            mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, shanchuClick);
		}
	}


    void shanchuComfim(GameObject go)
    {
        // The slot number is read now so the confirmation callback deletes the slot that was
        // pressed.
        int index = mono.GetButtonID(go);
        MessageBoxUI.Instance.OpenMassageConfim(Language.GetLanguage(Language.quedingshangchuncundangma), (bool state) =>
        {
            if (state)
            {
                FileUtils.DeleteFile(FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + index.ToString(), false));
                // SetLoadNull also shows Sprite1 and hides Sprite2, so the cleared slot leaves
                // delete mode on its own.
                SetLoadNull(transform.Find("info/Grid/" + index.ToString()), index);
            }
        });
    }
    void shanchuClick(GameObject go)
    {
        // Files are checked again because saves may have been deleted since Awake; if none remain,
        // delete mode is turned off and the label is reset.
        bool haveSave = false;
        for (int i = 1; i <= 4; i++)
        {
            if (FileUtils.FileExists(FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i.ToString(), false)))
            {
                haveSave = true;
                break;
            }
        }

        if (!haveSave)
        {
            deleteState = false;
            transform.Find("B/info/Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = "删除";
            return;
        }

        if (!deleteState)
        {
            transform.Find("B/info/Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = "取消删除";
            deleteState = true;
            // Only slots with a file are switched, so empty slots keep their create button.
            for (int i = 1; i <= 4; i++)
            {
                if (FileUtils.FileExists(FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i.ToString(), false)))
                {
                    transform.Find("info/Grid/" + i.ToString() + "/Sprite2").gameObject.SetActive(true);
                    transform.Find("info/Grid/" + i.ToString() + "/Sprite1").gameObject.SetActive(false);
                }
            }
        }
        else
        {
            deleteState = false;
            transform.Find("B/info/Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = "删除";
            for (int i = 1; i <= 4; i++)
            {
                if (FileUtils.FileExists(FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + i.ToString(), false)))
                {
                    transform.Find("info/Grid/" + i.ToString() + "/Sprite2").gameObject.SetActive(false);
                    transform.Find("info/Grid/" + i.ToString() + "/Sprite1").gameObject.SetActive(true);
                }
            }
        }
    }

    void CundangClick(GameObject go)
    {
        int index = mono.GetButtonID(go);
        // Recorded in both branches, including before team creation opens for an empty slot.
        SelectTeamIndex = index;
        if (FileUtils.FileExists(FilePath.GetDataFilePath(Singleton<TeamData>.Instance.FileName + index.ToString(), false)))
        {
            Singleton<TeamData>.Instance.TeamIndex = index;
            Singleton<TeamData>.Instance.Load();
            ChangeDayEffectUI.Instance.Open(2);
            // After 0.5 s the callback disposes its own timer tick, opens MainUI and BattleUI,
            // closes this screen and LoginUI, and passes the slot number as the account string.
            Singleton<TimerManager>.Instance.Schedule(0.5f, (Timer timer) => {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                MainUI.Instance.Open();
                BattleUI.Instance.Open();
                CloseUI();
                LoginUI.Instance.CloseUI();
                TalkingDataManager.GetInstance().TDSetAccount(index.ToString());
            }, true);
        }
        else
        {
            TeamUI.Instance.Open(true);
        }
    }

	void SetLoadNull(Transform trans, int index)
	{
        // For slot 2 this gives the cundang text, "2:", then the kong text.
        trans.Find("Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.cundang) + index.ToString() + ":" + Language.GetLanguage(Language.kong);
		trans.Find("Grid/").gameObject.SetActive(false);
		// Moves the create button to (0, -47, 0) and hides the team grid; SetTeamInfo reverses
		// neither of these.
		trans.Find("Sprite1").localPosition = new Vector3(0, -47, 0);
        trans.Find("Sprite1/Button/Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.chuangjian);
        trans.Find("Sprite1").gameObject.SetActive(true);
		trans.Find("Sprite2").gameObject.SetActive(false);
	}

	void SetTeamInfo(Transform trans, int index)
	{
        // Shows the map ID that MapData holds right after the caller's Load, e.g. slot 1 on map 5
        // reads cundang, "1:", fuben, "5".
        trans.Find("Label").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.cundang) + index.ToString() + ":" +Language.GetLanguage(Language.fuben) + Singleton<MapData>.Instance.mapID.ToString();
		trans.Find("Sprite1").gameObject.SetActive(true);
		trans.Find("Sprite2").gameObject.SetActive(false);
	}

	private void Close(GameObject obj)
	{
		CloseUI();
	}

}
