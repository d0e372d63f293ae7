/// <summary>
/// Double Chance Pro (AB1): the Double Chance board with GameDC_AB as its game.
/// </summary>
public static class GameDC_ABScene
{
    public static void Build()
    {
        GameDCScene.Build<GameDC_AB>("GameDC_AB");
    }
}
