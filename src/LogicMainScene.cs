/// <summary>
/// The main step: loads the main scene, fills LoadingUI's bar over AllCount frames, then closes
/// it and opens the title screen, which loads or creates the saved game.
/// </summary>
public class LogicMainScene : LogicSceneBase
{
    public int AllCount = 20;
    private int count = 0;
    private bool isLoading = false;

    public override void OnInit()
    {
        base.OnInit();
        // GameStartLogic has chosen Language.Type by now; the tables take that language's names.
        Language.ChangeTableLanguage();
        count = 0;
        isLoading = true;
    }

    public override void Active()
    {
        LoadScene("MainScene");
    }

    public override void Update()
    {
        if (!isLoading)
        {
            return;
        }
        count++;
        Singleton<GameEventMgr>.Instance.ExecuteEvent(GlobalVariable.Event_LoadingProgressbar, (float)count / AllCount);
        if (count >= AllCount)
        {
            isLoading = false;
            LoadingUI.Instance.CloseUI();
            LoginUI.Instance.Open();
        }
    }
}
