/// <summary>
/// A group bet of a reported round; the report carries none yet.
/// </summary>
public class GroupBets
{
}
