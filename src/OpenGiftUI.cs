/*
 * Shows a gift that the player taps once to receive a random currency prize, which is granted and
 * saved at once. The panel then closes after a second. The bopen flag, reset in Awake, stops
 * repeat taps on the same panel from granting again.
 */
using UnityEngine;

public class OpenGiftUI : UILogicBase
{
    private static OpenGiftUI _instance;

    private bool bopen;

    public static OpenGiftUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new OpenGiftUI();
            }
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.OpenGiftUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        bopen = false;
        // Places the gift at y 700 and clears the prize label before any tap.
        transform.Find("gift").localPosition = new Vector3(0f, 700f, 0f);
        mono.AddClick(transform.Find("gift").gameObject, OpenGift);
        transform.Find("tip").gameObject.GetComponent<UILabel>().text = "";
    }

    private void OpenGift(GameObject go)
    {
        // Gives the prize once per panel; later taps do nothing until Awake resets the flag.
        if (!bopen)
        {
            bopen = true;
            // The burst effect loads asynchronously and is attached to the gift when ready; the
            // prize is granted without waiting for it.
            Singleton<ResourceManager>.Instance.CreateResource("opengift_effectpkg", delegate
            {
                GameObject effect = Object.Instantiate(Singleton<ResourceManager>.Instance.GetResource("opengift_effectpkg") as GameObject);
                effect.transform.parent = transform.Find("gift");
                effect.transform.localScale = new Vector3(300f, 300f, 1f);
                effect.transform.localPosition = Vector3.zero;
            });
            // Rolls below 40 give 1000 gold, 40 to 79 give 300 bone, and the rest give 20
            // diamonds. Each prize sends coins flying toward its own main-screen button.
            int randomPCT = BattleFuncion.GetRandomPCT();
            if (randomPCT < 40)
            {
                Singleton<GameData>.Instance.AddGold(1000);
                transform.Find("tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.jinbi) + "+1000";
                UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("gold").gameObject;
                UICurrencyCollect.Instance.BoombToCollectCurrency(20, transform.Find("gift").position, MainUI.Instance.transform.Find("TR/Panel/Button1").position);
            }
            else if (randomPCT < 80)
            {
                UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("gutou").gameObject;
                UICurrencyCollect.Instance.BoombToCollectCurrency(20, transform.Find("gift").position, MainUI.Instance.transform.Find("TR/Panel/Button2").position);
                Singleton<GameData>.Instance.AddBone(300);
                transform.Find("tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.gutou) + "+300";
            }
            else
            {
                UICurrencyCollect.Instance.prefab = UICurrencyCollect.Instance.transform.Find("diamond").gameObject;
                UICurrencyCollect.Instance.BoombToCollectCurrency(10, transform.Find("gift").position, MainUI.Instance.transform.Find("TR/Panel/Button").position);
                Singleton<GameData>.Instance.AddDiamond(20);
                transform.Find("tip").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.zuanshi) + "+20";
            }
            // Closes the panel after one second; the timer disposes itself so it fires once.
            Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                CloseUI();
            });
            TweenAlpha tween = transform.Find("gift").gameObject.GetComponent<TweenAlpha>();
            tween.ResetToBeginning();
            tween.PlayForward();
            // Stores the gift time, saves the new currency, and then refreshes the gift display on
            // PlayUI.
            Singleton<GameData>.Instance.SetGiftTime();
            Singleton<GameData>.Instance.Save();
            PlayUI.Instance.UpdateGift();
        }
    }
}
