/// <summary>
/// Messages shown to the player.
/// </summary>
public static class Constants
{
    public const string BET_ACCEPTED = "Your bet has been accepted.";
    public const string BET_NOT_ACCEPTED = "Your bet has not been accepted.";
    public const string INCORRECT_OLD_PASSWORD = "The old password is incorrect.";
    public const string LAST_CHANCE = "Last chance to place your chips.";
    /// <summary>
    /// The Jeeto VIP 36 seats show this when a bet fails with MaxLimitReachedException.
    /// </summary>
    public const string MAX_LIMIT_REACHED = "Maximum bet limit reached.";
    /// <summary>
    /// The same seats show this for any other failed bet, so every error that is not the limit
    /// reads as a points shortage.
    /// </summary>
    public const string NOT_ENOUGH_POINTS = "Not enough points.";
    public const string NO_MORE_PLAY = "No more play.";
    /// <summary>
    /// Unlike PASSWORD_CHANGED_MSG, this message also tells the player to log in again.
    /// </summary>
    public const string PASSWORD_CHANGED_EXP = "Your password has been changed. Please log in with the new password.";
    public const string PASSWORD_CHANGED_INVALID = "Password not changed: the old password is incorrect.";
    public const string PASSWORD_CHANGED_MSG = "Your password has been changed.";
    public const string PASSWORD_UPDATE_FAILED = "Password update failed.";
    public const string PLACE_YOUR_CHIPS = "Place your chips.";
    public const string YOU_WIN = "You win!";
}
