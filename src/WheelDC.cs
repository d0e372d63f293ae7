/// <summary>
/// The Double Chance wheel: the same parts and behaviour as Triple Chance's.
/// </summary>
public class WheelDC : Wheel
{
}
