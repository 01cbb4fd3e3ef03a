/*
 * Reports game and purchase events to the AppsFlyer SDK through static calls. Each method first
 * sets the customer user ID from User.instance.id, so User.instance must already exist, then sends
 * one named event with a value string. Purchased sends currency and revenue in a dictionary keyed
 * by AppsFlyer's in-app event constants.
 */
using UnityEngine;
using System.Collections.Generic;

public class AppsFlyerPRINOTRA : MonoBehaviour
{
    public static void Purchased (float precio, string currency, string revenue)
    {
        // The currency code is set on the SDK and also sent inside the event values.
        AppsFlyer.setCurrencyCode (currency);
        AppsFlyer.setCustomerUserID (User.instance.id.ToString ());

        Dictionary<string, string> purchasedEventsValues = new Dictionary<string, string> ();
        purchasedEventsValues.Add (AFInAppEvents.CURRENCY, currency);
        purchasedEventsValues.Add (AFInAppEvents.REVENUE, revenue);
        AppsFlyer.trackRichEvent (AFInAppEvents.PURCHASE, purchasedEventsValues);
    }

    public static void Finish (int flips)
    {
        AppsFlyer.setCustomerUserID(User.instance.id.ToString());
        // The flip count is sent as the event value text, so 12 becomes "12".
        AppsFlyer.trackEvent("Finish_Game", flips + "");
    }

    public static void first_game_finished ()
    {
        AppsFlyer.setCustomerUserID (User.instance.id.ToString ());
        // Some events send an empty value and others "0", so the value string differs per method.
        AppsFlyer.trackEvent ("first_game_finished", "");
    }
	
	public static void tutorial_finished()
	{
		AppsFlyer.setCustomerUserID (User.instance.id.ToString ());
		AppsFlyer.trackEvent ("tutorial_finished", "0");
	}

    public static void first_pack_opened ()
    {
        AppsFlyer.setCustomerUserID (User.instance.id.ToString ());
        AppsFlyer.trackEvent ("first_pack_opened", "0");
    }

    public static void facebook_login ()
    {
        AppsFlyer.setCustomerUserID (User.instance.id.ToString ());
        AppsFlyer.trackEvent ("facebook_login", "0");
    }

    public static void FirstTimeDepositor()
    {
        AppsFlyer.setCustomerUserID(User.instance.id.ToString());
        AppsFlyer.trackEvent("first_time_depositor", "");
    }
    
    public static void WinFirstTwoGames()
    {
        AppsFlyer.setCustomerUserID(User.instance.id.ToString());
        AppsFlyer.trackEvent("win_first_two_games", "");
    }
    public static void RegistrationEvent()
    {
        AppsFlyer.setCustomerUserID(User.instance.id.ToString());
        AppsFlyer.trackEvent("registration", "");
    }

}
