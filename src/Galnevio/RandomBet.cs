namespace Galnevio
{
    /// <summary>
    /// How much of a random bet could be placed: all of it, part of it, or none.
    /// </summary>
    public enum RandomBet
    {
        FULL,
        PARTIAL,
        NONE
    }
}
