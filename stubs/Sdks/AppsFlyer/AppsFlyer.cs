// Stand-in for the AppsFlyer attribution SDK: each call prints one line.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	static string customerUserId = "";
	public static void setAppsFlyerKey(string key) { }
	/// <summary>
	/// Built from Unity's device identifier here; the real SDK returns the id AppsFlyer assigns to
	/// the install.
	/// </summary>
	public static string getAppsFlyerId() { return "appsflyer-" + SystemInfo.deviceUniqueIdentifier; }
	public static void setCurrencyCode(string currency) { }
	public static void setCustomerUserID(string id) { customerUserId = id; }
	public static void trackEvent(string eventName, string eventValue) { Debug.Log("[appsflyer] " + customerUserId + " " + eventName + " " + eventValue); }
	public static void trackRichEvent(string eventName, Dictionary<string, string> values)
	{
		Debug.Log("[appsflyer] " + customerUserId + " " + eventName + " " + string.Join(",", values.Select(kv => kv.Key + "=" + kv.Value)));
	}
}

public static class AFInAppEvents
{
	public const string CURRENCY = "af_currency";
	public const string REVENUE = "af_revenue";
	public const string PURCHASE = "af_purchase";
}
