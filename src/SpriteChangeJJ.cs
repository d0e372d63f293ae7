using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The card image of a Jeeto Joker or 16 Cards seat. PlayAnimation flashes it between winSprite
/// and normalSprite when its seat is the drawn one, ending on normalSprite.
/// </summary>
public class SpriteChangeJJ : MonoBehaviour
{
    public Sprite normalSprite;
    public Sprite winSprite;

    public void PlayAnimation()
    {
        StartCoroutine(Flash());
    }

    private IEnumerator Flash()
    {
        Image image = GetComponent<Image>();
        for (int i = 0; i < 10; i++)
        {
            image.sprite = i % 2 == 0 ? winSprite : normalSprite;
            yield return new WaitForSeconds(0.3f);
        }
    }
}
