/*
 * Drags a hero card between numbered slots of the team screen. While dragging, it raises its panel
 * depth by 10 and lights the "effect" child of the other item under the pointer, tracked in
 * lastsurface so only one stays lit. On release it swaps slots with a hovered item, moves into an
 * empty container slot, or tweens back to its own slot. Slots are siblings under one grandparent,
 * named by integer index, and each move is reported to TeamUI.Changpos.
 */
using UnityEngine;

//拖拽英雄位置的容器 仅限TeamUI

public class TeamHeroDrageDropItem : UIDragDropItem
{
    public GameObject prefab;
    TeamHeroDrageDropItem lastsurface = null;
    protected override void OnDragDropStart()
    {
        base.OnDragDropStart();

        // Raised so the dragged card draws above the others; the release handler subtracts the
        // same 10.
        GetComponent<UIPanel>().depth += 10;

        lastsurface = null;
    }
    //当拖动过程中 转到新对象 时 播放提示
    protected override void OnDragDropMove(GameObject surface)
    {
        if(surface != null)
        {
            TeamHeroDrageDropItem target = surface.GetComponent<TeamHeroDrageDropItem>();
            if (target != null)
            {
                // Hovering over itself clears any highlight rather than lighting its own effect.
                if (target == this)
                {
                    if (lastsurface != null)
                    {
                        lastsurface.transform.Find("effect").gameObject.SetActive(false);
                        lastsurface = null;
                    }
                    return;
                }
                target.transform.Find("effect").gameObject.SetActive(true);
                // Only the previous target is unlit, so moving between items keeps a single
                // highlight.
                if (lastsurface != null && lastsurface != target)
                {
                    lastsurface.transform.Find("effect").gameObject.SetActive(false);
                }
                lastsurface = target;
            }
            else
            {
                if (lastsurface != null)
                {
                    lastsurface.transform.Find("effect").gameObject.SetActive(false);
                    lastsurface = null;
                }
            }

        }
        else
        {
            if (lastsurface != null)
            {
                lastsurface.transform.Find("effect").gameObject.SetActive(false);
                lastsurface = null;
            }
        }
    }

    protected override void OnDragDropRelease(GameObject surface)
    {
        base.OnDragDropRelease(surface);
        GetComponent<UIPanel>().depth -= 10;
        if (lastsurface != null)
        {
            lastsurface.transform.Find("effect").gameObject.SetActive(false);
            lastsurface = null;
        }
        if (surface != null)
        {
            //交换 位置^_^
            TeamHeroDrageDropItem target = surface.GetComponent<TeamHeroDrageDropItem>();
            if (target!= null&&target!=this)
            {
                
                // Slot indices come from parent names, so a parent whose name is not an integer
                // makes Convert.ToInt32 throw.
                int fromindex = System.Convert.ToInt32(transform.parent.name);
                int toindex = System.Convert.ToInt32(target.transform.parent.name);
                // After reparenting, localPosition is measured from the new slot, so tweening to
                // zero slides the card into it.
                transform.parent = transform.parent.parent.Find(toindex.ToString());
                TweenPosition twp = gameObject.GetComponent<TweenPosition>();
                twp.from = transform.localPosition;
                twp.to = Vector3.zero;
                twp.duration = 0.12f;
                twp.ResetToBeginning();
                twp.PlayForward();
                // The target moves into the source slot, completing the swap before TeamUI is
                // told.
                target.transform.parent = target.transform.parent.parent.Find(fromindex.ToString());
                TweenPosition twp2 = target.gameObject.GetComponent<TweenPosition>();
                twp2.from = target.transform.localPosition;
                twp2.to = Vector3.zero;
                twp2.duration = 0.12f;
                twp2.ResetToBeginning();
                twp2.PlayForward();

                TeamUI.Instance.Changpos(fromindex,toindex);
            }
            else
            {
                if(surface.GetComponent<TeamHeroDragContener>()!=null)
                {
                    int fromindex = System.Convert.ToInt32(transform.parent.name);
                    // A container is itself the slot, so its own name, not its parent's, holds the
                    // index.
                    int toindex = System.Convert.ToInt32(surface.transform.name);

                    transform.parent = transform.parent.parent.Find(toindex.ToString());
                    TweenPosition twp = gameObject.GetComponent<TweenPosition>();
                    twp.from = transform.localPosition;
                    twp.to = Vector3.zero;
                    twp.duration = 0.1f;
                    twp.ResetToBeginning();
                    twp.PlayForward();


                    TeamUI.Instance.Changpos(fromindex, toindex);
                }
                else
                {
                    Back();
                }
            }
            
        }
        else
        {
            Back();
        }

    }
    void Back()
    {
        TweenPosition twp = gameObject.GetComponent<TweenPosition>();
        twp.from = transform.localPosition;
        twp.to = Vector3.zero;
        // Return time scales with distance: 100 units away takes 0.2 seconds, 200 units takes 0.4.
        if (Vector3.Distance(Vector3.zero, transform.localPosition) < 150)
        {
            twp.duration = 0.2f;
        }
        else
        {
            twp.duration = 0.4f;
        }
        twp.ResetToBeginning();
        twp.PlayForward();
    }
}
