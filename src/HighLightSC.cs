using UnityEngine;

/// <summary>
/// The 16 Cards pointer: HighLightJJ plus HighLightBG, which the game shows when the player won.
/// </summary>
public class HighLightSC : HighLightJJ
{
    public GameObject HighLightBG;

    public override void Reset()
    {
        base.Reset();
        HighLightBG.SetActive(false);
    }
}
