/*
 * Runs a training panel for one hero with five training slots. Awake loads the hero model
 * asynchronously, wires the buttons and draws the slots. Each slot's price grows with that slot's
 * count in the hero's TrainData. TrainClick charges gold, raises the count and redraws. Closing
 * asks HeroInfoUI to refresh its attributes so the new training shows there.
 */
using UnityEngine;

public class HeroTrainUI : UILogicBase
{
    private static HeroTrainUI _instance;
    public static HeroTrainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new HeroTrainUI();
            }
            return _instance;
        }
    }

    int heroid;
    HeroData hdata;

    /// <summary>
    /// The three arrays are indexed by slot 0 to 4: base price, price added per completed training,
    /// and the training cap.
    /// </summary>
    public int[] transCost = new int[] { 100, 300, 3000, 3000, 3000 };
    public int[] transCostAdd = new int[] { 10, 10, 200, 500, 500 };
    public int[] transMax = new int[] { 300, 100, 20, 10, 8 };

    Animator animator;

    public void Open(int id)
    {
        heroid = id;
        PanelManager.Instance.CreatePanel(EUILogicType.HeroTrainUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, delegate (GameObject o)
        {
            Close();
        });
        // The field is cleared because the instance is shared between openings. A click made
        // before the new model loads then skips the animation instead of using an old animator.
        animator = null;
        //load model
        hdata = GameData.Instance.GetHeroData(heroid);
        string model = hdata.heroConfig.Model;

        transform.Find("info/effect").gameObject.SetActive(false);

        ResourceManager.Instance.CreateResource(model, delegate (int para, object lid)
        {
            GameObject obj = Object.Instantiate(ResourceManager.Instance.GetResource(model) as GameObject);
            obj.transform.parent = transform.Find("info/hero/model/model");
            obj.transform.localScale = Vector3.one;
            obj.transform.localPosition = Vector3.zero;
            obj.name = "hero";
            obj.GetComponent<UIPanel>().depth = 5200;

            animator = obj.GetComponent<Animator>();
            animator.enabled = true;

            hdata.InitHeroShow(obj.transform);
        });

        // The slot buttons sit at info/Grid/1 to info/Grid/5. TrainClick recovers the slot from
        // the name of the button's parent.
        for (int i = 0; i < 5; i++)
        {
            mono.AddClick(transform.Find("info/Grid/" + (i + 1).ToString() + "/Button").gameObject, TrainClick);
        }
        UpdateTrain();
    }

    private void Close()
    {
        CloseUI();
        HeroInfoUI.Instance.updateAtt();
    }

    private void UpdateTrain()
    {
        for (int i = 0; i < 5; i++)
        {
            // Price is base plus count times step. Slot 3 (index 2) with 4 trainings costs 3000 +
            // 4 * 200 = 3800 gold.
            int cost = transCost[i] + hdata.TrainData[i] * transCostAdd[i];
            transform.Find("info/Grid/" + (i + 1).ToString()).gameObject.GetComponent<UILabel>().text = hdata.TrainData[i].ToString() + "/" + transMax[i].ToString();
            UILabel label = transform.Find("info/Grid/" + (i + 1).ToString() + "/Button/Label").gameObject.GetComponent<UILabel>();
            label.text = cost.ToString();
            if (GameData.Instance.GetGold() < cost)
            {
                label.color = Color.red;
            }
            else
            {
                label.color = Color.white;
            }

            // Once a slot reaches its cap its button is hidden, which also stops further clicks on
            // it.
            if (hdata.TrainData[i] >= transMax[i])
            {
                transform.Find("info/Grid/" + (i + 1).ToString() + "/Button").gameObject.SetActive(false);
            }
        }
    }

    void TrainClick(GameObject obj)
    {
        // A parent named "2" gives index 1. The names must be integers from 1 to 5, or the
        // conversion or the array lookup fails.
        int gridindex = System.Convert.ToInt32(obj.transform.parent.name) - 1;
        int cost = transCost[gridindex] + hdata.TrainData[gridindex] * transCostAdd[gridindex];
        if (GameData.Instance.GetGold() < cost)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu), Color.red);
            return;
        }
        if (hdata.TrainData[gridindex] >= transMax[gridindex])
        {
            return;
        }
        GameData.Instance.UseGold(cost);
        hdata.TrainData[gridindex]++;
        UpdateTrain();
        if (animator != null)
        {
            animator.Play("trainshow");
        }
        // Switching the effect off and then on restarts it, even when it is still active from a
        // previous click.
        transform.Find("info/effect").gameObject.SetActive(false);
        transform.Find("info/effect").gameObject.SetActive(true);

        AudioTools.PlaySound("xunlian_soundpkg", 1, 1);
    }
}
