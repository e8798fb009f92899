/// <summary>
/// The login step. Nothing requests it: the title screen opens from LogicMainScene.
/// </summary>
public class LoginSceneLogic : LogicSceneBase
{
}
