/// <summary>
/// Spin 2 Win (STW1): the Double Chance board with GameSpin as its game.
/// </summary>
public static class GameS2WScene
{
    public static void Build()
    {
        GameDCScene.Build<GameSpin>("GameS2W");
    }
}
