// Stand-in for VoxelBusters' Native Plugins: notifications (local ones kept in a list the host
// prints; a device token is handed out on registration, then the pushes the server queued for it
// are asked for every few seconds and raised as remote notifications), sharing (the sheet closes), game services
// (the local user signs in; achievements and scores print one line) and billing (every purchase
// ends failed: unpaid).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Sdks;
using UnityEngine;

namespace VoxelBusters.Utility
{
	public static class StringExtensions
	{
		public static string GetPrintableString(this string s) { return s == null ? "null" : s; }
	}
}

namespace VoxelBusters.NativePlugins.UtilityScripts
{
	class Namespace { }
}

namespace VoxelBusters.NativePlugins
{
	public static class NPBinding
	{
		public static readonly NotificationService NotificationService = new NotificationService();
		public static readonly Sharing Sharing = new Sharing();
		public static readonly GameServices GameServices = new GameServices();
		public static readonly Billing Billing = new Billing();
	}

	[Flags] public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }
	public enum eNotificationRepeatInterval { NONE, WEEK }

	public class CrossPlatformNotification
	{
		public class iOSSpecificProperties
		{
			public bool HasAction { get; set; }
			public string AlertAction { get; set; }
		}
		public class AndroidSpecificProperties
		{
			public string ContentTitle { get; set; }
			public string TickerText { get; set; }
			public string LargeIcon { get; set; }
		}
		public string AlertBody { get; set; }
		public DateTime FireDate { get; set; }
		public eNotificationRepeatInterval RepeatInterval { get; set; }
		public IDictionary UserInfo { get; set; }
		public iOSSpecificProperties iOSProperties { get; set; }
		public AndroidSpecificProperties AndroidProperties { get; set; }
	}

	public class NotificationService
	{
		public delegate void RegisterForRemoteNotificationCompletion(string _deviceToken, string _error);
		public delegate void ReceivedNotificationResponse(CrossPlatformNotification _notification);
		public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
		public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

		/// <summary>The scheduled local notifications, which the host can print.</summary>
		public readonly List<CrossPlatformNotification> Scheduled = new List<CrossPlatformNotification>();
		/// <summary>The token this device registers with.</summary>
		public static string DeviceToken { get { return "device-" + SystemInfo.deviceUniqueIdentifier; } }
		/// <summary>The host: the server whose pushes this device receives (none: no pushes).</summary>
		public static string PushServer;
		static bool polling;

		/// <summary>
		/// This does nothing in the stub, where the plugin clears the notifications the device is
		/// showing.
		/// </summary>
		public void ClearNotifications() { }
		public void RegisterNotificationTypes(NotificationType types) { }
		public void RegisterForRemoteNotifications()
		{
			// Registration here succeeds at once with a token built from the device identifier.
			// The plugin gets its token from the platform's push service and can report an error.
			Dispatcher.Later(() => { if (DidFinishRegisterForRemoteNotificationEvent != null) DidFinishRegisterForRemoteNotificationEvent(DeviceToken, null); });
			if (PushServer == null || polling) return;
			polling = true;
			new System.Threading.Thread(PollPushes) { IsBackground = true }.Start();
		}

		/// <summary>Every three seconds, the server's pushes for this token, each raised on a later frame.</summary>
		static void PollPushes()
		{
			using (var web = new System.Net.WebClient())
				while (true)
				{
					System.Threading.Thread.Sleep(3000);
					try
					{
						web.Headers[System.Net.HttpRequestHeader.ContentType] = "application/x-www-form-urlencoded";
						LitJson.JsonData reply = LitJson.JsonMapper.ToObject(web.UploadString(PushServer + "services/Push/poll", "token=" + Uri.EscapeDataString(DeviceToken)));
						foreach (LitJson.JsonData push in reply["pushes"])
						{
							var info = new Dictionary<string, string>();
							foreach (string key in push.Keys) info[key] = push[key].ToString();
							Dispatcher.Later(() => Receive(new CrossPlatformNotification { UserInfo = info }));
						}
					}
					catch (System.Net.WebException) { }
				}
		}
		public string ScheduleLocalNotification(CrossPlatformNotification notification)
		{
			// Scheduled notifications are only kept in this list and never fire at their FireDate,
			// unlike the plugin, which hands them to the device.
			Scheduled.Add(notification);
			return "local-" + Scheduled.Count;
		}
		public void CancelAllLocalNotification() { Scheduled.Clear(); }

		/// <summary>Delivers a remote notification (the host does, for the pushes the server queued).</summary>
		public static void Receive(CrossPlatformNotification notification)
		{
			if (DidReceiveRemoteNotificationEvent != null) DidReceiveRemoteNotificationEvent(notification);
		}
	}

	public enum eShareResult { CLOSED }

	public class FBShareComposer
	{
		public string Text { get; set; }
		public bool HasScreenshot { get; private set; }
		public void AttachScreenShot() { HasScreenshot = true; }
	}

	public class Sharing
	{
		public delegate void SharingCompletion(eShareResult _result);
		public void ShowView(FBShareComposer composer, SharingCompletion onCompletion)
		{
			Debug.Log("[share] " + composer.Text + (composer.HasScreenshot ? " (screenshot)" : ""));
			Dispatcher.Later(() => { if (onCompletion != null) onCompletion(eShareResult.CLOSED); });
		}
	}

	public enum eLeaderboardTimeScope { WEEK, ALL_TIME }

	public class LocalUser
	{
		public bool IsAuthenticated { get; private set; }
		public void Authenticate(Action<bool, string> onCompletion)
		{
			// Signing in here succeeds at once with no sign-in screen, where the plugin goes
			// through the platform's game service and can fail.
			IsAuthenticated = true;
			Dispatcher.Later(() => { if (onCompletion != null) onCompletion(true, null); });
		}
		public override string ToString() { return "[LocalUser: " + SystemInfo.deviceUniqueIdentifier + ", authenticated " + IsAuthenticated + "]"; }
	}

	public class GameServices
	{
		public readonly LocalUser LocalUser = new LocalUser();
		public void ShowAchievementsUI(Action<string> onCompletion)
		{
			Debug.Log("[game services] achievements");
			Dispatcher.Later(() => { if (onCompletion != null) onCompletion(LocalUser.IsAuthenticated ? null : "not signed in"); });
		}
		public void ShowLeaderboardUI(string id, eLeaderboardTimeScope scope, Action<string> onCompletion)
		{
			Debug.Log("[game services] leaderboard " + id);
			Dispatcher.Later(() => { if (onCompletion != null) onCompletion(LocalUser.IsAuthenticated ? null : "not signed in"); });
		}
		public void ReportScoreWithGlobalID(string id, long score, Action<bool, string> onCompletion)
		{
			Debug.Log("[game services] score " + id + " = " + score);
			Dispatcher.Later(() => { if (onCompletion != null) onCompletion(LocalUser.IsAuthenticated, LocalUser.IsAuthenticated ? null : "not signed in"); });
		}
		public void ReportProgress(string id, double progress, Action<bool, string> onCompletion)
		{
			Debug.Log("[game services] achievement " + id + " " + progress);
			Dispatcher.Later(() => { if (onCompletion != null) onCompletion(LocalUser.IsAuthenticated, LocalUser.IsAuthenticated ? null : "not signed in"); });
		}
	}

	public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

	public class BillingProduct
	{
		public string Name { get; set; }
		public string ProductIdentifier { get; set; }
		public float Price { get; set; }
		public string LocalizedPrice { get; set; }
		public string CurrencyCode { get; set; }
	}

	public class BillingTransaction
	{
		public string ProductIdentifier { get; set; }
		public eBillingTransactionState TransactionState { get; set; }
		public string TransactionIdentifier { get; set; }
		public string TransactionReceipt { get; set; }
		public string RawPurchaseData { get; set; }
		public string Error { get; set; }
	}

	/// <summary>The store answers unpaid: products are listed, and every purchase ends failed.</summary>
	public class Billing
	{
		public delegate void RequestForBillingProductsCompletion(BillingProduct[] _regProductsList, string _error);
		public delegate void BuyProductCompletion(BillingTransaction _transaction);
		public delegate void RestorePurchasesCompletion(BillingTransaction[] _transactions, string _error);
		public static event RequestForBillingProductsCompletion DidFinishProductsRequestEvent;
		public static event BuyProductCompletion DidFinishProductPurchaseEvent;
		public static event RestorePurchasesCompletion DidFinishRestoringPurchasesEvent;

		public void RequestForBillingProducts(BillingProduct[] products)
		{
			foreach (BillingProduct p in products.Where(p => string.IsNullOrEmpty(p.LocalizedPrice)))
			{
				p.CurrencyCode = p.CurrencyCode ?? "EUR";
				p.LocalizedPrice = p.Price.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture) + " " + p.CurrencyCode;
			}
			Dispatcher.Later(() => { if (DidFinishProductsRequestEvent != null) DidFinishProductsRequestEvent(products, null); });
		}

		public void BuyProduct(BillingProduct product)
		{
			Debug.Log("[billing] buy " + product.ProductIdentifier + ": unpaid");
			var t = new BillingTransaction { ProductIdentifier = product.ProductIdentifier, TransactionState = eBillingTransactionState.FAILED, Error = "Payment not made" };
			Dispatcher.Later(() => { if (DidFinishProductPurchaseEvent != null) DidFinishProductPurchaseEvent(t); });
		}

		public void RestorePurchases()
		{
			// Restoring here reports no transactions, where the plugin returns the purchases the
			// store holds for the user.
			Dispatcher.Later(() => { if (DidFinishRestoringPurchasesEvent != null) DidFinishRestoringPurchasesEvent(new BillingTransaction[0], null); });
		}

	}

	/// <summary>
	/// Asks for a review. The dialog's buttons arrive as the OnPressing* callbacks; "don't show"
	/// is kept in PlayerPrefs so the dialog is not offered again, and "remind me later" waits a day.
	/// </summary>
	public class RateMyApp : MonoBehaviour
	{
		const string DontShowKey = "np-rate-dont-show", RemindKey = "np-rate-remind-after";

		protected virtual void Awake() { }

		public bool CanAskForReview()
		{
			if (PlayerPrefs.GetInt(DontShowKey) == 1) return false;
			string after = PlayerPrefs.GetString(RemindKey);
			return string.IsNullOrEmpty(after) || DateTime.Now.Ticks >= long.Parse(after);
		}


		public void AskForReviewNow()
		{
			// This only logs. No dialog is shown, so nothing in this stub raises the OnPressing
			// callbacks, where the plugin shows the review prompt.
			Debug.Log("[rate my app] review dialog");
		}

		protected virtual void OnPressingRemingMeLater()
		{
			PlayerPrefs.SetString(RemindKey, DateTime.Now.AddDays(1).Ticks.ToString());
		}

		protected virtual void OnPressingRateMyApp()
		{
			PlayerPrefs.SetInt(DontShowKey, 1);
			Application.OpenURL("market://details?id=" + Application.identifier);
		}

		protected virtual void OnPressingDontShow()
		{
			PlayerPrefs.SetInt(DontShowKey, 1);
		}
	}
}
