/*
 * Plays a single strike for several skill IDs, which differ only in the effect used and its scale
 * and placement. OnPlay picks the effect name from SkillID and preloads it. At 0.3 s Update places
 * the effect on each target and shakes the screen, at 0.5 s it calls SkillEffect with 0 and 1, and
 * from 1.0 s it calls OnEnd. TargetList is used as SkillBase holds it.
 */
using UnityEngine;

public class Skill_jiaosha_104 : SkillBase
{
    /// <summary>
    /// The effect name is set in OnPlay for SkillID 104, 110, 2 or 98 and read back in Update.
    /// </summary>
    string effectstr;
    public Skill_jiaosha_104(int id, BUnitbase _player) : base(id,_player)
	{
	}

	public override string GetAniName()
	{
		return "bigAttack";
	}

	public override void OnPlay()
	{
		base.OnPlay();

        if(SkillID==104)
        {
            effectstr = "jiaosha_effectpkg";
        }
        else if(SkillID == 110)
        {
            effectstr = "ansha_effectpkg";
        }
        else if (SkillID == 2)
        {
            effectstr = "cisha_effectpkg";
        }
        else if (SkillID == 98)
        {
            effectstr = "shangjin_01_effectpkg";
        }
        Singleton<ResourceManager>.Instance.CreateResource(effectstr, null); 
	}

	public override void Update()
	{
		currentPlayTime+=Time.deltaTime;

        if (currentPlayTime > 0.3f && currentIndex == 0)
        {
			for(int i=0;i<TargetList.Count;i++)
            {
                GameObject tmpGameObject = Singleton<ResourceManager>.Instance.GetResource(effectstr) as GameObject;
                if(tmpGameObject!=null)
                {
                    var tmp = Instantiate(tmpGameObject) as GameObject;
                    tmp.transform.parent = TargetList[i].Point_tou_trans;
                    // Scale by ID: 104 gets 160, 2 gets 80, 110 falls to the else branch with 70,
                    // and 98 is moved onto the target's model at 0.5.
                    if (SkillID == 104)
                    {
                        tmp.transform.localScale = new Vector3(160, 160, 160);
                    }
                    else if (SkillID == 2)
                    {
                        tmp.transform.localScale = new Vector3(80, 80, 80);
                    }
                    else if (SkillID == 98)
                    {
                        tmp.transform.parent = TargetList[i].ModelTrans;
                        tmp.transform.localScale = new Vector3(0.5f,0.5f,0.5f);
                    }
                    else
                    {
                        tmp.transform.localScale = new Vector3(70, 70, 70);
                    }
                    
                    
                    tmp.transform.localPosition    = new Vector3(0,0,0);

                    // ID 98 overrides the zeroed position with (-80, 50, 0) on the model.
                    if (SkillID == 98)
                    {
                        tmp.transform.localPosition = new Vector3(-80, 50, 0);
                    }
	                Destroy (tmp, 0.7f);
                }
            }
            Singleton<Battlelogic>.Instance.ShakeEffect(0.3f,10);
			// The step counter advances even if the effect was never loaded, so SkillEffect still
			// runs at 0.5 s.
			currentIndex++;
		}
        
        if(currentPlayTime>0.5f && currentIndex == 1)
        {
            SkillEffect(0);
            SkillEffect(1);
            currentIndex++;
        }
		if( currentPlayTime>=1.0f)
		{
			OnEnd();
		}
	}
}
