/// <summary>
/// Logic events of LogicEventMgr, which makes one handler list per member. None is used yet.
/// </summary>
public enum ELoigc_Event
{
}
