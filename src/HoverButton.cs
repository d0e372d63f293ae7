/*
 * Makes a chip button that the player selects to set UIManager.Instance.curChip for the current
 * game type. A left click calls SelectChip, which clears selection, scale and spin on the sibling
 * chips under the same parent, then marks this chip selected and, for several game types, starts a
 * spin on one of its children. While a chip is selected, Update moves the running game's highlight
 * object onto it every frame, and pointer exit leaves a selected chip's scale and highlight alone.
 * Each method branches on UIManager.Instance.gameType, and it ignores types it does not list.
 */
using UnityEngine.EventSystems;
using UnityEngine;


public class HoverButton : HandCursorButton, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    /// <summary>
    /// Value stored into UIManager.Instance.curChip when this chip is clicked.
    /// </summary>
    public int chips;
    /// <summary>
    /// OnPointerExit checks this for null, but SelectChip's RT1 branch hides every sibling's one
    /// without a check, so under RT1 each chip needs it assigned.
    /// </summary>
    public Transform dummyChipHighliht;

    public bool selected
    {
        get; set;
    }

    void Start()
    {
    }

    /// <summary>
    /// Runs every frame on every chip, but only the selected one writes. It fetches the game
    /// component for the current type each time, so UIManager.Instance.game must carry that
    /// component. GameS2W places the highlight 32 units above the chip, so a chip at (100, 0, 0)
    /// puts it at (100, 32, 0); the other types use the chip's position unchanged.
    /// </summary>
    void Update()
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.GameS2W:
                if (selected)
                    UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.transform.localPosition = (transform.localPosition + new Vector3(0, 32, 0));

                break;

            case UIManager.GameType.DOUBLE_CHANCE:
                if (selected)
                    UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.transform.localPosition = transform.localPosition;

                break;

            case UIManager.GameType.GameJJ1:
                if (selected)
                    UIManager.Instance.game.GetComponent<GameJoker>().chipHighlight.localPosition = transform.localPosition;

                break;

            case UIManager.GameType.Game16C:
                if (selected)
                    UIManager.Instance.game.GetComponent<GameJoker16C>().chipHighlight.localPosition = transform.localPosition;

                break;

            case UIManager.GameType.Game52C:
                if (selected)
                    UIManager.Instance.game.GetComponent<Game52C>().chipHighlight.localPosition = transform.localPosition;

                break;

            case UIManager.GameType.RT1:
                if (selected)
                    UIManager.Instance.game.GetComponent<GameR>().chipHightLight.localPosition = transform.localPosition;

                break;
        }
    }

    /// <summary>
    /// The new keyword hides the base handlers, and re-listing the interfaces makes the event
    /// system call these versions, which invoke the base ones themselves. Only TC1 and RT1 react to
    /// hover: TC1 enlarges the chip to 1.2 and RT1 keeps an unselected chip at 1, while other types
    /// skip even the base call.
    /// </summary>
    new public void OnPointerEnter(PointerEventData eventData)
    {
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:
                base.OnPointerEnter(eventData);
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                break;
            case UIManager.GameType.RT1:
                base.OnPointerEnter(eventData);
                if (!selected)
                    transform.localScale = new Vector3(1f, 1f, 1f);
                break;
        }
    }

    new public void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        // Only left clicks select a chip, though the base handler runs for every button.
        if (eventData.button == PointerEventData.InputButton.Left)
            SelectChip(chips);
    }

    new public void OnPointerExit(PointerEventData eventData)
    {
        // A selected chip keeps its scale and highlight after the pointer leaves; only unselected
        // chips are reset.
        if (!selected)
        {
            base.OnPointerExit(eventData);
            transform.localScale = new Vector3(1f, 1f, 1f);
            if (dummyChipHighliht)
                dummyChipHighliht.gameObject.SetActive(false);
        }
        else
        {
            //do nothing only when the chip is selected
        }

    }

    public void SelectChip(int chip)
    {
        AudioManager.Instance.PlayMusic(Music.CHIPS);
        switch (UIManager.Instance.gameType)
        {
            case UIManager.GameType.TC1:

                AudioManager.Instance.PlayMusic(Music.CHIPS);
                // The TC1 loop uses every sibling's HoverButton and first child without checks, so
                // each child of the parent must be a chip with a child. The other branches skip
                // siblings that lack a HoverButton.
                var siblingCount = transform.parent.childCount;
                for (int i = 0; i < siblingCount; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);
                    transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                    LeanTween.cancel(transform.parent.GetChild(i).GetChild(0).gameObject);
                    transform.parent.GetChild(i).GetChild(0).transform.localRotation = new Quaternion(0, 0, 0, 0);
                }


                UIManager.Instance.curChip = chip;
                // The selected TC1 chip stays at 1.2 and its first child starts one 360 degree
                // turn around the back axis over 8 seconds. The loop above cancels this tween when
                // another chip is chosen.
                transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8).setLoopType(LeanTweenType.clamp);
                selected = true;
                break;

            // Three game types share this branch, but it reads the highlight from a GameDC
            // component, so the game object must carry GameDC for each of them.
            case UIManager.GameType.DOUBLE_CHANCE:
            case UIManager.GameType.DC_AB1:
            case UIManager.GameType.AB1:

                AudioManager.Instance.PlayMusic(Music.CHIPS);
                siblingCount = transform.parent.childCount;
                for (int i = 0; i < siblingCount; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);

                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                    {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                        LeanTween.cancel(transform.parent.GetChild(i).GetChild(0).gameObject);
                        transform.parent.GetChild(i).GetChild(0).transform.localRotation = new Quaternion(0, 0, 0, 0);
                    }

                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                selected = true;
                UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.SetActive(true);
                UIManager.Instance.game.GetComponent<GameDC>().chipHighLight.transform.position = transform.position;
                LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8).setLoopType(LeanTweenType.clamp);
                break;

            case UIManager.GameType.GameS2W:

                transform.localScale = new Vector3(0.95f, 0.95f, 0.95f);
                // The REMOVE button is enabled only when seatBetDict already holds at least one
                // bet.
                if (UIManager.Instance.game.GetComponent<GameSpin>().seatBetDict.Count > 0)
                {
                    UIManager.Instance.EnablePlayButton(ButtonType.REMOVE, true);
                }
                AudioManager.Instance.PlayMusic(Music.CHIPS);
                siblingCount = transform.parent.childCount;
                for (int i = 0; i < siblingCount; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);

                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                    {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                        LeanTween.cancel(transform.parent.GetChild(i).GetChild(0).gameObject);
                        transform.parent.GetChild(i).GetChild(0).transform.localRotation = new Quaternion(0, 0, 0, 0);
                    }

                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                // The highlight is shown and moved in world space here; Update then keeps it at
                // the chip's local position plus 32 on y.
                UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.SetActive(true);
                UIManager.Instance.game.GetComponent<GameSpin>().chipHighLight.transform.position = transform.position;
                selected = true;
                break;


            // JJ1 starts no spin, and only Update places its highlight.
            case UIManager.GameType.GameJJ1:

                AudioManager.Instance.PlayMusic(Music.CHIPS);
                siblingCount = transform.parent.childCount;
                for (int i = 0; i < siblingCount; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);

                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                    {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                        LeanTween.cancel(transform.parent.GetChild(i).GetChild(0).gameObject);
                        transform.parent.GetChild(i).GetChild(0).transform.localRotation = new Quaternion(0, 0, 0, 0);
                    }

                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                selected = true;
                break;

            case UIManager.GameType.Game16C:
            case UIManager.GameType.Game52C:

                AudioManager.Instance.PlayMusic(Music.CHIPS);
                siblingCount = transform.parent.childCount;
                for (int i = 0; i < siblingCount; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);

                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                    {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                        LeanTween.cancel(transform.parent.GetChild(i).GetChild(0).gameObject);
                        transform.parent.GetChild(i).GetChild(0).transform.localRotation = new Quaternion(0, 0, 0, 0);
                    }

                }

                UIManager.Instance.curChip = chip;
                transform.localScale = new Vector3(1f, 1f, 1f);
                LeanTween.rotateAroundLocal(transform.GetChild(0).gameObject, Vector3.back, 360, 8).setLoopType(LeanTweenType.clamp);
                selected = true;
                break;

            // RT1 chips spin their second child instead of the first, and each sibling's dummy
            // highlight is hidden. GameR.SetChipHighLightPos places the highlight.
            case UIManager.GameType.RT1:
                siblingCount = transform.parent.childCount;
                for (int i = 0; i < siblingCount; i++)
                {
                    transform.parent.GetChild(i).transform.localScale = new Vector3(1f, 1f, 1f);

                    if (transform.parent.GetChild(i).GetComponent<HoverButton>())
                    {
                        transform.parent.GetChild(i).GetComponent<HoverButton>().selected = false;
                        transform.parent.GetChild(i).GetComponent<HoverButton>().dummyChipHighliht.gameObject.SetActive(false);

                        LeanTween.cancel(transform.parent.GetChild(i).GetChild(1).gameObject);
                        transform.parent.GetChild(i).GetChild(1).transform.localRotation = new Quaternion(0, 0, 0, 0);
                    }
                }

                LeanTween.rotateAroundLocal(transform.GetChild(1).gameObject, Vector3.back, 360, 8).setLoopType(LeanTweenType.clamp);
                UIManager.Instance.curChip = chip;
                selected = true;
                transform.localScale = new Vector3(1f, 1f, 1f);

                UIManager.Instance.game.GetComponent<GameR>().SetChipHighLightPos(transform);

                break;
        }
    }
}
