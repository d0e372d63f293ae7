/// <summary>
/// Andar Bahar (ABC1): the Double Chance board with GameAB as its game.
/// </summary>
public static class GameABScene
{
    public static void Build()
    {
        GameDCScene.Build<GameAB>("GameAB");
    }
}
