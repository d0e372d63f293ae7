/*
 * Shows an alert dialog when enabled and quits the application when that dialog closes.
 */
using UnityEngine;

public class NetworkErrorPanel : MonoBehaviour
{

    public AlertDialog alertDialog;

    // Use this for initialization
    void Start()
    {

    }

    void OnEnable()
    {
        alertDialog.gameObject.SetActive(true);
        alertDialog.onClose += OnClose;
    }

    /// <summary>
    /// Unsubscribing here keeps repeated enables from stacking the OnClose handler.
    /// </summary>
    void OnDisable()
    {
        alertDialog.onClose -= OnClose;
    }

    public void OnClose()
    {
        Application.Quit();
    }
}
