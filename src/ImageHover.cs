/*
 * Acts as a hover-scaling tile in a game list that reports clicks through the onClick callback
 * with its gameName and index. Each time the object is enabled, its Image and optional label are
 * hidden and its scale is reset; hover grows it to 1.1 and exit returns it to 1.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ImageHover : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler , IPointerClickHandler {
    public Action<string , int> onClick;
    public string gameName;
    public int index;
    public Sprite highlightSprite , normalSprite;
    public Text text;

    void Awake()
    {
        transform.localScale = new Vector3(1f,1f,1f);
    }
    public void OnEnable()
    {        
        GetComponent<Image>().enabled = false;
        transform.localScale = new Vector3(1f,1f,1f);
        if(text)
            text.gameObject.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        transform.localScale = new Vector3(1.1f,1.1f,1.1f);
    }

    /// <summary>
    /// Maps a game code to its timer title, so "RT1" gives "ROULETTE TIMER"; unknown or null codes
    /// give an empty string.
    /// </summary>
    string gameNameC()
    {
        if(gameName == "TC1")
        {
            return "TRIPLE CHANCE TIMER";
        }
        else if (gameName == "DC1")
        {
            return "DOUBLE CHANCE TIMER";
        }
        else if (gameName == "AB1")
        {
            return "DOUBLE CHANCE PRO TIMER";
        }
        else if(gameName == "RT1")
        {
            return "ROULETTE TIMER";
        }
        else if (gameName == "STW1")
        {
            return "SPIN 2 WIN TIMER";
        }
        else if (gameName == "JJ1")
        {
            return "JEETO JOKER TIMER";
        }
        else if (gameName == "SC1")
        {
            return "16 CARDS TIMER";
        }
        else if (gameName == "FC1")
        {
            return "52 CARDS TIMER";
        }
        return string.Empty;
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        transform.localScale = new Vector3(1f,1f,1f);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Clicks are forwarded only for the TC1 code and only once a subscriber has set onClick;
        // all other tiles ignore clicks.
        if(onClick != null && (gameName == "TC1"))
        {
            onClick(gameName ,index);
        }
    }
}
