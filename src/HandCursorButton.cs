/*
 * Scales its object to 1.1 when the pointer enters, only while UIManager's game type is GameS2W,
 * and back to 1 on click or exit.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Galnevio;
public class HandCursorButton : MonoBehaviour,  IPointerEnterHandler, IPointerExitHandler,IPointerClickHandler
{
	private Vector2 hotSpot;

	// Use this for initialization
	void Start ()
	{
		
	}
    public void OnPointerEnter(PointerEventData eventData)
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameS2W:
                transform.localScale = new Vector3(1.1f, 1.1f, 1.1f);
                break;
            default:
                break;
        }
    }
    public void OnPointerClick(PointerEventData eventData)
    {

        // Resetting on click too returns an enlarged button to normal size even while the pointer
        // stays over it.
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public void OnPointerExit(PointerEventData eventData)
    {

        transform.localScale = new Vector3(1f, 1f, 1f);
    }
}
