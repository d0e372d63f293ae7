/*
 * Drives keyboard use of the login form. Tab moves focus down through selectables, and Enter
 * triggers the login on the LoginController found on the Main Camera. It also shows and hides the
 * small loader animation and the close-button background.
 */
using Galnevio;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Login : MonoBehaviour
{
	public Image clsBtnHolderBg;
	Animator animator;
	public GameObject loader;
	public Button loginButton;
	public InputField usernameField;
	private UnityEngine.EventSystems.EventSystem system;
	public Toggle rememberMe;

	void Start()
	{
		system = UnityEngine.EventSystems.EventSystem.current;
		animator = loader.GetComponent<Animator>();
		system.SetSelectedGameObject(usernameField.gameObject, new UnityEngine.EventSystems.BaseEventData(system));
	}

	void OnEnable()
	{
		usernameField.Select();
		usernameField.ActivateInputField();
	}

	public void OnSignUp()
	{
		UIManager.Instance.signupPanel.SetActive(true);
	}

	public void EnableBtnHolderBg(bool enable)
	{
		clsBtnHolderBg.gameObject.SetActive(enable);
	}

	public void PlayLoaderAnim()
	{
		animator.gameObject.SetActive(true);
		// A zero duration makes the switch to the loadersmall state immediate.
		animator.CrossFade("loadersmall", 0.0f);
	}

	public void StopLoaderAnim()
	{
		animator.gameObject.SetActive(false);
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Tab))
		{
			if (system.currentSelectedGameObject)
			{
				// Assumes the selected object has a Selectable; if not, GetComponent returns null
				// and the call throws.
				Selectable next = system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown();
				if (next != null)
				{
					// A simulated click on an input field activates it, so it is ready for typing.
					InputField inputfield = next.GetComponent<InputField>();
					if (inputfield != null) inputfield.OnPointerClick(new PointerEventData(system));

					system.SetSelectedGameObject(next.gameObject, new BaseEventData(system));
				}
				else
				{
					Debug.Log("next nagivation element not found");
					// With nothing below, focus returns to the username field, so Tab wraps
					// around.
					OnEnable();
				}
			}
		}
		if(Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.KeypadEnter) || Input.GetKeyDown("enter"))
		{
			// Looked up on every Enter press, and needs an object named Main Camera with a
			// LoginController.
			var loginScript = GameObject.Find("Main Camera").GetComponent<LoginController>();
			loginScript.OnLoginButtonClick();
		}
	}
}
