/*
 * Spawns reward items that fly from a start position toward a spot in the battle UI, and gives
 * each item a callback that credits its num to Battlelogic. Awake publishes the instance through a
 * static field, so the spawn methods are reached only after it has run. Gold and gutou amounts are
 * split over several items. Xueping, moping and fuhuoshi spawn one item per unit, and each of
 * those credits 1 to a fixed use-item slot. Every target is the sum of local positions along a
 * fixed child path under the Battlelogic transform.
 */
using UnityEngine;
public class BattleGoldFlyManager : MonoBehaviour
{
    /// <summary>
    /// Set in Awake, so the most recent instance to wake replaces any earlier one. It stays null
    /// until one has woken.
    /// </summary>
    public static BattleGoldFlyManager Instance;
    public GameObject golditem;
    public GameObject gutouItem;
    public GameObject xuepingitem;
    public GameObject mopingitem;
    public GameObject fuhuoshiitem;
    /// <summary>
    /// Spawned items are reparented here before their world position is set, so the start point is
    /// kept in world space.
    /// </summary>
    public Transform parent;
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Splits num into between 3 and 10 flying items (shownum overrides the upper cap); e.g. num 20
    /// gives 6 items, 5 of 3, and the last takes the remaining 5.
    /// </summary>
    public void AddGold(Vector3 startPosition, int num, int shownum = 0)
    {
        // Integer division by 3: num 40 gives 13, which is capped to 10. A positive shownum
        // replaces that count before the floor of 3 applies, so shownum 1 still yields 3 items.
        int showcount = num / 3;
        if (showcount > 10)
            showcount = 10;
        if (shownum > 0)
            showcount = shownum;
        if (showcount < 3)
            showcount = 3;
        // Integer share with the remainder left for the last item. For example, num 32 gives
        // showcount 10 and pernum 3, so nine items carry 3 each and the last carries 5.
        int pernum = num / showcount;
        int m_num = num;
        for (int i = 0; i < showcount; i++)
        {
            GameObject m_temp = GameObject.Instantiate(golditem);
            m_temp.transform.parent = parent;
            m_temp.transform.localScale = Vector3.one;
            m_temp.transform.position = startPosition;
            GlodFlyMono fly = m_temp.AddComponent<GlodFlyMono>();

            // The target adds the local positions of top, top/m1 and top/m1/Sprite. This matches
            // the Sprite's place in the Battlelogic transform's space only while the in-between
            // transforms have unit scale and no rotation.
            fly.End2pos = Singleton<Battlelogic>.Instance.transform.Find("top").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("top/m1").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("top/m1/Sprite").localPosition;
            fly.FlyBack = GoldFlyBack;
            // Each item but the last takes one share off the remainder, and the last takes what is
            // left; with num below 3, pernum is 0 and the last item carries the whole amount.
            if (m_num > pernum && i < showcount - 1)
            {
                fly.num = pernum;
                m_num -= pernum;
            }
            else
            {
                fly.num = m_num;
                // With num 0 the first item already takes this branch, so one item carrying 0 is
                // spawned. With a positive share, the remainder stays above pernum until the last
                // index, so the loop runs to showcount.
                break;
            }

        }
    }

    /// <summary>
    /// Uses the same split as AddGold, except the floor is 1 item. Without shownum, num 0 to 5
    /// gives one item carrying all of num. Items fly toward top/m2/Sprite and credit through
    /// GutouFlyBack.
    /// </summary>
    public void AddGutou(Vector3 startPosition, int num, int shownum = 0)
    {
        int showcount = num / 3;
        if (showcount > 10)
            showcount = 10;
        if (shownum > 0)
            showcount = shownum;
        if (showcount < 1)
            showcount = 1;
        int pernum = num / showcount;
        int m_num = num;
        for (int i = 0; i < showcount; i++)
        {
            GameObject m_temp = GameObject.Instantiate(gutouItem);
            m_temp.transform.parent = parent;
            m_temp.transform.localScale = Vector3.one;
            m_temp.transform.position = startPosition;
            GlodFlyMono fly = m_temp.AddComponent<GlodFlyMono>();

            fly.End2pos = Singleton<Battlelogic>.Instance.transform.Find("top").localPosition +
                 Singleton<Battlelogic>.Instance.transform.Find("top/m2").localPosition +
                 Singleton<Battlelogic>.Instance.transform.Find("top/m2/Sprite").localPosition;

            fly.FlyBack = GutouFlyBack;
            if (m_num > pernum && i < showcount - 1)
            {
                fly.num = pernum;
                m_num -= pernum;
            }
            else
            {
                fly.num = m_num;
                break;
            }

        }
    }

    /// <summary>
    /// Credits the item's num to gold. Because the shares of a batch add up to num, the total
    /// credited across a batch equals the amount passed to AddGold.
    /// </summary>
    public void GoldFlyBack(GlodFlyMono fly)
    {
        Singleton<Battlelogic>.Instance.AddGoldNum(fly.num);
    }
    public void GutouFlyBack(GlodFlyMono fly)
    {
        Singleton<Battlelogic>.Instance.AddGutouNum(fly.num);
    }

    /// <summary>
    /// Spawns num items, each worth 1, aimed at child 0 of info2/itemGrid. A num of 0 or less
    /// spawns nothing.
    /// </summary>
    public void AddXueping(Vector3 startPosition, int num)
    {

        for (int i = 0; i < num; i++)
        {
            GameObject m_temp = GameObject.Instantiate(xuepingitem);
            m_temp.transform.parent = parent;
            m_temp.transform.localScale = Vector3.one;
            m_temp.transform.position = startPosition;
            GlodFlyMono fly = m_temp.AddComponent<GlodFlyMono>();

            fly.End2pos = Singleton<Battlelogic>.Instance.transform.Find("info2").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("info2/itemGrid").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("info2/itemGrid/0").localPosition;
            fly.FlyBack = xuepingback;
            fly.num = 1;

        }

    }

    /// <summary>
    /// Adds one to use-item slot 0, the same index as the grid child the item was aimed at.
    /// </summary>
    void xuepingback(GlodFlyMono fly)
    {

        Singleton<Battlelogic>.Instance.AddUseItemNum(0, 1);

    }

    /// <summary>
    /// Same pattern as AddXueping, but aimed at grid child 1 and crediting slot 1.
    /// </summary>
    public void Addmoping(Vector3 startPosition, int num)
    {

        for (int i = 0; i < num; i++)
        {
            GameObject m_temp = GameObject.Instantiate(mopingitem);
            m_temp.transform.parent = parent;
            m_temp.transform.localScale = Vector3.one;
            m_temp.transform.position = startPosition;
            GlodFlyMono fly = m_temp.AddComponent<GlodFlyMono>();

            fly.End2pos = Singleton<Battlelogic>.Instance.transform.Find("info2").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("info2/itemGrid").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("info2/itemGrid/1").localPosition;
            fly.FlyBack = mopingback;
            fly.num = 1;

        }

    }

    void mopingback(GlodFlyMono fly)
    {

        Singleton<Battlelogic>.Instance.AddUseItemNum(1, 1);

    }

    /// <summary>
    /// Same pattern as AddXueping, but aimed at grid child 2 and crediting slot 2.
    /// </summary>
    public void Addfuhuoshi(Vector3 startPosition, int num)
    {

        for (int i = 0; i < num; i++)
        {
            GameObject m_temp = GameObject.Instantiate(fuhuoshiitem);
            m_temp.transform.parent = parent;
            m_temp.transform.localScale = Vector3.one;
            m_temp.transform.position = startPosition;
            GlodFlyMono fly = m_temp.AddComponent<GlodFlyMono>();

            fly.End2pos = Singleton<Battlelogic>.Instance.transform.Find("info2").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("info2/itemGrid").localPosition +
                Singleton<Battlelogic>.Instance.transform.Find("info2/itemGrid/2").localPosition;
            fly.FlyBack = fuhuoshiback;
            fly.num = 1;

        }

    }

    void fuhuoshiback(GlodFlyMono fly)
    {

        Singleton<Battlelogic>.Instance.AddUseItemNum(2, 1);

    }


}
