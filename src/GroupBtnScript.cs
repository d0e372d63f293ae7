/// <summary>
/// After a change of bets on several seats at once, the hover boxes that show a seat's or a
/// group's chips hold old totals: they are hidden until the pointer brings them up again.
/// </summary>
public static class GroupBtnScript
{
    public static void RefreshInfoUI()
    {
        if (UIManager.Instance.betSlotInfoUI)
            UIManager.Instance.betSlotInfoUI.SetActive(false);
        if (UIManager.Instance.totalPlayInfoUI)
            UIManager.Instance.totalPlayInfoUI.SetActive(false);
    }
}
