/// <summary>
/// Base of the older Unit class, which uses none of its members.
/// </summary>
public class Life
{
}
