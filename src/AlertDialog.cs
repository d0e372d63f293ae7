using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A message box; its close button hides it and raises onClose.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text msgTxt;
    public Button closeButton;

    public Action onClose;

    void Awake()
    {
        closeButton.onClick.AddListener(OnClose);
    }

    public void SetText(string msg)
    {
        msgTxt.text = msg;
    }

    public void ButtonEnable(bool enable)
    {
        closeButton.gameObject.SetActive(enable);
    }

    void OnClose()
    {
        gameObject.SetActive(false);
        if (onClose != null)
            onClose();
    }
}
