using Galnevio;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Change of password: from the lobby (NORMAL) through the server's change_password command,
/// or, when the login found the password expired (EXPIRED_PASS), through a change-password login.
/// </summary>
public class PasswordDialog : MonoBehaviour
{
    public InputField oldPassInput;
    public InputField newPassInput;

    PassPanelState state;

    public void EnablePanel(bool enable, PassPanelState state)
    {
        this.state = state;
        oldPassInput.text = string.Empty;
        newPassInput.text = string.Empty;
        gameObject.SetActive(enable);
    }

    public void OnSubmit()
    {
        switch (state)
        {
            case PassPanelState.NORMAL:
                SFSObject obj = new SFSObject();
                obj.PutText("old_password", oldPassInput.text);
                obj.PutText("new_password", newPassInput.text);
                SFSConnect.Instance.SendExtensionRequest("change_password", obj);
                break;
            case PassPanelState.EXPIRED_PASS:
                string userName = GameObject.Find("Main Camera").GetComponent<LoginController>().nameInput.text;
                SFSConnect.Instance.SendChangePassLoginRequest(userName, oldPassInput.text, newPassInput.text);
                break;
        }
    }

    public void OnClose()
    {
        EnablePanel(false, state);
    }
}
