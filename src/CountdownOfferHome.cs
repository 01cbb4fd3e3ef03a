/*
 * Shows the countdown as one label such as "1d 2h 3m 4s" and destroys its own object when the time
 * runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class CountdownOfferHome : CountdownOffer {
    protected override void DrawRemainingTime(int secondsTime, int minutesTime, int hoursTime, int daysTime)
    {
        if (elements.Count <= 0)
        {
            Debug.LogError("Reference to text object missing");
            return;
        }

        // Deactivating the object also stops the countdown coroutine started in OnEnable.
        if(PlayerPrefs.GetString("Language") == "Arabian")
        {
            gameObject.SetActive(false);
        }
        else
        {
            elements[0].text = daysTime.ToString() + "d " + hoursTime.ToString() + "h " + minutesTime.ToString() + "m " + secondsTime.ToString() + "s";
        }
        
    }

    protected override void FinishCountdown()
    {
        Destroy(gameObject);
    }
}
