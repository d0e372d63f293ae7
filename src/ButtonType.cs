/// <summary>
/// Play-panel buttons that a game switches on or off through EnablePlayButton.
/// </summary>
public enum ButtonType
{
    CLEAR,
    DOUBLE,
    INFO,
    REMOVE,
    REPEAT
}
