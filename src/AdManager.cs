/*
 * Shows rewarded video ads, alternating which of two providers is tried first, and runs a stored
 * callback when ShowAdBack is called.
 */
using System;
using UnityEngine;

public class AdManager : MonoBehaviour
{
	private void Start()
	{
		AdManager.instance = this;
	}

	public bool ShowAd(Action back)
	{
		// The callback is kept even when no ad shows.
		this.backaction = back;
		// Calls 1, 3, 5 try Chj then GDT, and even calls reverse the order. The method returns
		// false with a notice only if both fail.
		this.index++;
		if (this.index % 2 == 1)
		{
			if (!ChjManager.GetInstance().ShowRewardAd() && !GDTManager.instance.ShowRewardVideoAd())
			{
				PopWordUI.Instance.Pop(Language.GetLanguage(Language.shipinzhunbeizhong));
				return false;
			}
		}
		else if (!GDTManager.instance.ShowRewardVideoAd() && !ChjManager.GetInstance().ShowRewardAd())
		{
			PopWordUI.Instance.Pop(Language.GetLanguage(Language.shipinzhunbeizhong));
			return false;
		}
		return true;
	}

	public void ShowAdBack()
	{
		if (this.backaction != null)
		{
			this.backaction();
		}
	}

	public static AdManager instance;

	private Action backaction;

	private int index;
}
