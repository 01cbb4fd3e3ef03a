/*
 * Shows an offer's remaining time as separate number labels, polling OfferManager once a second
 * until the time reaches zero, then ends the countdown. DrawTime splits the seconds into units and
 * DrawRemainingTime writes each unit to its label, and subclasses can replace both the drawing and
 * the ending. Under the Arabian language, the unit captions also come from the dictionary.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CountdownOffer : MonoBehaviour {
    /// <summary>
    /// Labels are matched by GameObject name (Seconds, Minutes, Hours or Days), and labels with any
    /// other name are left untouched.
    /// </summary>
    public List<Text> elements;
    public Text seconds;
    public Text minutes;
    public Text hours;
    public Text days;
    private void OnEnable()
    {
        StartCoroutine(SecondPassedRoutine());
        idiomaDelTiempo();
    }

    public void DrawTime(int timeRemaining)
    {
        // Example: 90061 gives 1 second, (61 / 60) 1 minute, (3661 / 3600) 1 hour and 1 day.
        int seconds = timeRemaining % 60;
        int minutes = (timeRemaining % 3600) / 60;
        int hours = ((timeRemaining % 86400) / 3600);
        int days = timeRemaining / 86400;

        DrawRemainingTime(seconds, minutes, hours, days);
    }

    protected virtual void DrawRemainingTime(int secondsTime, int minutesTime, int hoursTime, int daysTime)
    {
        foreach (Text e in elements)
        {
            if (e.name == "Seconds")
            {
                e.text = secondsTime.ToString();
            }
            else if (e.name == "Minutes")
            {
                e.text = minutesTime.ToString();
            }
            else if (e.name == "Days")
            {
                e.text = daysTime.ToString();
            }
            else if (e.name == "Hours")
            {
                e.text = hoursTime.ToString();
            }
        }
    }

    IEnumerator SecondPassedRoutine()
    {
        int myTime = OfferManager.GetRemainingTime();

        // The first draw happens before any wait, and a remaining time of zero or less draws
        // nothing and finishes at once.
        while (myTime > 0)
        {
            DrawTime(myTime);
            yield return new WaitForSeconds(1f);

            myTime = OfferManager.GetRemainingTime();
        }

        FinishCountdown();
    }

    protected virtual void FinishCountdown()
    {
        // A bought offer skips the return to home.
        if (OfferManager.IsOfferBought())
        {
            return;
        }

        OfferManager.ReturnToHome();
    }

    public void idiomaDelTiempo()
    {
        if(PlayerPrefs.GetString("Language") == "Arabian")
        {
            if (seconds != null)
            {
                seconds.text = I18NDictionary.Get("sec");
            }
            if (minutes != null)
            {
                minutes.text = I18NDictionary.Get("min");
            }
            if (hours != null)
            {
                hours.text = I18NDictionary.Get("hours");
            }
            if (days != null)
            {
                days.text = I18NDictionary.Get("days");
            }
        }
    }
}
