/// <summary>
/// Four named input kinds, numbered 0 to 3 in declared order.
/// </summary>
public enum InputType
{
    Mouse,
    KEYBOARD,
    KEY,
    INPUT_KEYBOARD
}
