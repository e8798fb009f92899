/// <summary>
/// The logic steps GameManager switches between; Logic_Null is "no step yet".
/// </summary>
public enum eLogicStep
{
    Logic_Null,
    Logic_Login,
    Logic_Main,
    Logic_Battle,
}
