/// <summary>
/// Three named values, BUTTON, CHIPS and UNDO, numbered 0 to 2.
/// </summary>
public enum Music
{
    BUTTON,
    CHIPS,
    UNDO
}
