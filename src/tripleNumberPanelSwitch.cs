using UnityEngine;
using Galnevio;

/// <summary>
/// The ten triple-seat tabs ("000".."999" in hundreds): one shown at a time. The shown tab is the
/// game's tripleBetTabIndex; the draw may show another tab, and Reset goes back to the player's.
/// </summary>
public class tripleNumberPanelSwitch : MonoBehaviour
{
    public GameObject[] tabs;
    int playerTab;

    /// <summary>
    /// A tab picked by the player.
    /// </summary>
    public void panSwitcher(int id)
    {
        playerTab = id;
        Switch(id);
    }

    public void Switch(int id)
    {
        for (int i = 0; i < tabs.Length; i++)
        {
            tabs[i].SetActive(i == id);
        }
        GameController.Instance.tripleBetTabIndex = id;
    }

    public GameObject GetTabById(int id)
    {
        return tabs[id];
    }

    public void Reset()
    {
        Switch(playerTab);
    }

    public void ResetTabs()
    {
        playerTab = 0;
    }
}
