// Stand-in for the Facebook SDK. It logs in only as the identity that the host gives
// (FB.HostIdentity, from --facebook ID:NAME[:FRIEND_ID,...]); without one, login is cancelled. The
// app link the app was opened with comes from FB.HostAppLink (--deep-link ID).
// Login answers on a later frame, as the real SDK does. The Graph API answers /me and /me/friends from that identity; app events print one line.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();
	public delegate void HideUnityDelegate(bool isUnityShown);
	public delegate void FacebookDelegate<T>(T result) where T : IResult;

	public enum HttpMethod { GET, POST }

	public interface IResult
	{
		string Error { get; }
		bool Cancelled { get; }
		IDictionary<string, object> ResultDictionary { get; }
	}
	public interface ILoginResult : IResult { AccessToken AccessToken { get; } }
	public interface IGraphResult : IResult { IList<object> ResultList { get; } }
	public interface IAppRequestResult : IResult { IEnumerable<string> To { get; } }
	public interface IAppLinkResult : IResult { string Ref { get; } }

	class Result : IAppLinkResult, ILoginResult, IGraphResult, IAppRequestResult
	{
		public string Error { get; set; }
		public bool Cancelled { get; set; }
		public IDictionary<string, object> ResultDictionary { get; set; } = new Dictionary<string, object>();
		public IList<object> ResultList { get; set; } = new List<object>();
		public AccessToken AccessToken { get; set; }
		public IEnumerable<string> To { get; set; } = new string[0];
		public string Ref { get; set; } = "";
	}

	public class AccessToken
	{
		public static AccessToken CurrentAccessToken { get; internal set; }
		public string UserId { get; internal set; }
	}

	public static class FB
	{
		/// <summary>Host: "ID:NAME[:FRIEND_ID,...]", the only identity that can log in; null cancels every login.</summary>
		public static string HostIdentity;
		/// <summary>Host: the id of the app link the app was opened with (none: no link).</summary>
		public static string HostAppLink;

		public static bool IsInitialized { get; private set; }
		public static bool IsLoggedIn { get { return AccessToken.CurrentAccessToken != null; } }

		static string[] Identity { get { return string.IsNullOrEmpty(HostIdentity) ? null : HostIdentity.Split(':'); } }
		static string[] FriendIds { get { string[] id = Identity; return id == null || id.Length < 3 ? new string[0] : id[2].Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries); } }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("[facebook] activate app"); }

		public static void LogInWithReadPermissions(IEnumerable<string> permissions = null, FacebookDelegate<ILoginResult> callback = null)
		{
			var result = new Result();
			string[] id = Identity;
			if (id == null) result.Cancelled = true;
			else
			{
				AccessToken.CurrentAccessToken = new AccessToken { UserId = id[0] };
				result.AccessToken = AccessToken.CurrentAccessToken;
			}
			if (callback != null) Sdks.Dispatcher.Later(() => callback(result));
		}
		public static void LogOut() { AccessToken.CurrentAccessToken = null; }

		/// <summary>Answers "me" (id, name, email) and "me/friends" (data: id, name, installed: the friends play) for the host's identity.</summary>
		public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback = null, IDictionary<string, string> formData = null)
		{
			var result = new Result();
			string[] id = Identity;
			if (!IsLoggedIn || id == null) result.Error = "Not logged in";
			else if (query.TrimStart('/').StartsWith("me/friends"))
			{
				var friends = FriendIds.Select(f => (object)new Dictionary<string, object> { { "id", f }, { "name", "Friend " + f }, { "installed", true } }).ToList();
				result.ResultDictionary["data"] = friends;
				result.ResultList = friends;
			}
			else if (query.TrimStart('/').StartsWith("me"))
			{
				result.ResultDictionary["id"] = id[0];
				result.ResultDictionary["name"] = id.Length > 1 ? id[1] : id[0];
				result.ResultDictionary["email"] = id[0] + "@facebook.invalid";
			}
			else result.Error = "Unknown query " + query;
			if (callback != null) callback(result);
		}

		public static void AppRequest(string message, IEnumerable<string> to = null, IEnumerable<object> filters = null, IEnumerable<string> excludeIds = null, int? maxRecipients = null, string data = "", string title = "", FacebookDelegate<IAppRequestResult> callback = null)
		{
			if ((to == null || !to.Any()) && IsLoggedIn) to = FriendIds;   // with no recipients given, the player picks the friends
			var result = new Result { To = to ?? new string[0], Cancelled = !IsLoggedIn };
			Debug.Log("[facebook] app request: " + message);
			if (callback != null) callback(result);
		}


		public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
		{
			if (callback != null) callback(new Result { Ref = HostAppLink ?? "" });
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("[facebook] event " + logEvent + (parameters == null ? "" : " " + string.Join(",", parameters.Select(kv => kv.Key + "=" + kv.Value))));
		}

		public static void LogPurchase(float logPurchase, string currency = null, Dictionary<string, object> parameters = null)
		{
			Debug.Log("[facebook] purchase " + logPurchase + " " + currency);
		}
	}
}
