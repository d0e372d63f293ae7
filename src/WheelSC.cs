/// <summary>
/// The 16 Cards wheel's centre: the same parts and behaviour as Jeeto Joker's.
/// </summary>
public class WheelSC : WheelJJ
{
}
