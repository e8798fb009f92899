/*
 * Runs the battle scene's lifecycle. Active requests the scene named BattleScene. Each Update
 * while isLoading is set advances a frame counter that drives fprogress until loading is marked
 * done. OnInit and LoadSceneFinish both reset the counter and raise isLoading again, so progress
 * restarts from zero after the scene finishes loading.
 */
using UnityEngine;


public class LogicBattleScene : LogicSceneBase
{ 
    public int                      AllCount = 40;
    public int                      count = 0;
    public bool                     isLoading = true;
    public  int                     MaxCount = 40;
    private float                   fprogress;

    public override void OnInit()
    {
        base.OnInit();
        count = 0;
        fprogress = 0;
        this.isLoading = true;
        this.MaxCount = 40;
        InitGameBattle();
    }

    public void InitGameBattle()
    {
    }

    public override void OnDestroy()
    {
        base.OnDestroy();
    }

    public override void Active()
    {
        LoadScene("BattleScene");
    }

    public override void LoadSceneFinish()
    {
        base.LoadSceneFinish();
        isLoading = true;
        count = 0;
    }

    public override void Deactive()
    {        
        base.Deactive();
        count = 0;
    }

    public override void Update()
    {
        if (isLoading)
        {
            UpdateLoadProgress();
        }

    }

    public void UpdateLoadProgress()
    {
        

        if (isLoading)
        {
            // Advances one step per Update call, capped at MaxCount. Progress is count / AllCount,
            // so with both at 40 the 40th call gives 1.0 and clears isLoading, which stops further
            // Update work.
            count++;
            if (MaxCount < count)
            {
                this.count = this.MaxCount;
            }
            fprogress = (float)count / AllCount;
            if (fprogress >= 1.0f)
            {
                isLoading = false;
            }
        }



    }

}
