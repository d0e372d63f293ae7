/// <summary>
/// The 52 Cards wheel's centre: the same parts and behaviour as Jeeto Joker's.
/// </summary>
public class Wheel52C : WheelJJ
{
}
