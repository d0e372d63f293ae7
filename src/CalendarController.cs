using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Picks a day for the game summary report. Child 0 is the calendar popup. date is the picked
/// day as the report API takes it: milliseconds from 1 January 1970 to the day's start, as
/// GameSummary sends today.
/// </summary>
public class CalendarController : MonoBehaviour
{
    public Text dateTxt;

    public string date { get; private set; }

    DateTime day;

    public void Reset()
    {
        SetDay(DateTime.Today);
    }

    public void OnCalendarPressed()
    {
        GameObject popup = transform.GetChild(0).gameObject;
        popup.SetActive(!popup.activeSelf);
    }

    public void OnPreviousDay()
    {
        SetDay(day.AddDays(-1));
    }

    public void OnNextDay()
    {
        SetDay(day.AddDays(1));
    }

    void SetDay(DateTime d)
    {
        day = d;
        date = (day - new DateTime(1970, 1, 1)).TotalMilliseconds.ToString("####");
        dateTxt.text = day.ToString("dd-MM-yyyy");
    }
}
