/*
 * Shows a dialog for buying one of three key items, priced in the amount that GetBone reports,
 * with a choice of one key or ten. Open stores the item id and asks PanelManager for the panel.
 * Awake turns that id into a price row, colors each price red when the player cannot afford it,
 * and wires the buttons. Each buy handler checks the balance again, deducts it, grants the keys,
 * refreshes PackageUI and then runs Close, which shrinks the panel before calling CloseUI.
 */
using UnityEngine;

public class BuyKeyUI : UILogicBase
{
    private static BuyKeyUI _instance;
    public static BuyKeyUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BuyKeyUI();
            }
            return _instance;
        }
    }
    /// <summary>
    /// keyid must be 1003, 1004 or 1005, because Awake maps it to a priceIndex of 0 to 2 and any
    /// other id would index past the end of key1 and key10.
    /// </summary>
    private int keyid;
    private int priceIndex;
    /// <summary>
    /// At every tier, ten keys cost nine times one key, for example 300 against 2700.
    /// </summary>
    private int[] key1 = { 300, 1000, 3000 };
    private int[] key10 = { 2700, 9000, 27000 };
    public void Open( int id)
    {
        // This is set before the panel is created because Awake reads keyid to pick the prices,
        // icons and title.
        keyid = id;
        PanelManager.Instance.CreatePanel(EUILogicType.BuyKeyUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, Close);
        mono.AddClick(transform.Find("info/b1").gameObject, buyone);
        mono.AddClick(transform.Find("info/b2").gameObject, buyten);
        priceIndex = keyid - 1003;

        UILabel l1 = transform.Find("info/b1/Label2").gameObject.GetComponent<UILabel>();
        l1.text = key1[priceIndex].ToString();
        // A price equal to the balance stays white, which matches buyone, since that handler only
        // refuses when the price is strictly greater.
        if (key1[priceIndex] > Singleton<GameData>.Instance.GetBone())
        {
            l1.color = Color.red;
        }
        else
        {
            l1.color = Color.white;
        }

        UILabel l10 = transform.Find("info/b2/Label2").gameObject.GetComponent<UILabel>();
        l10.text = key10[priceIndex].ToString();
        if (key10[priceIndex] > Singleton<GameData>.Instance.GetBone())
        {
            l10.color = Color.red;
        }
        else
        {
            l10.color = Color.white;
        }

        // The index digit is written twice, so priceIndex 0 gives "key11".
        transform.Find("info/Grid/1/Sprite").gameObject.GetComponent<UISprite>().spriteName = "key" + (priceIndex + 1).ToString() + (priceIndex + 1).ToString();
        transform.Find("info/Grid/2/Sprite").gameObject.GetComponent<UISprite>().spriteName = "key" + (priceIndex + 1).ToString() + (priceIndex + 1).ToString();

        ItemConfig config = Singleton<DataManager>.Instance.GetItemConfig(keyid);
        transform.Find("info/title").gameObject.GetComponent<UILabel>().text = config.Name;
    }

    /// <summary>
    /// With keyid 1004, priceIndex is 1, so this takes 1000 and adds one key; buyten for the same
    /// id takes 9000 and adds ten.
    /// </summary>
    private void buyone( GameObject go)
    {
        if (key1[priceIndex]>Singleton<GameData>.Instance.GetBone())
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.gutoubuzu), Color.red);
            return;
        }
        Singleton<GameData>.Instance.UseBone(key1[priceIndex]);
        Singleton<GameData>.Instance.AddItem(keyid, 1);
        PackageUI.Instance.updateBoxAndKey();
        Close();
    }
    private void buyten(GameObject go)
    {
        if (key10[priceIndex] > Singleton<GameData>.Instance.GetBone())
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.gutoubuzu), Color.red);
            return;
        }
        Singleton<GameData>.Instance.UseBone(key10[priceIndex]);
        Singleton<GameData>.Instance.AddItem(keyid, 10);
        PackageUI.Instance.updateBoxAndKey();
        Close();
    }

    private void Close(GameObject go=null)
    {
        // Scales the info node from full size down to zero. The timer below waits 0.2 seconds,
        // disposes its own tick and then calls CloseUI, so the panel is torn down 0.2 seconds
        // after the shrink starts.
        TweenScale t = transform.Find("info").gameObject.GetComponent<TweenScale>();
        t.from = new Vector3(1, 1, 1);
        t.to = new Vector3(0, 0, 0);
        t.ResetToBeginning();
        t.PlayForward();

        Singleton<TimerManager>.Instance.Schedule(0.2f, (timer) =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
        }, true);
    }
}
