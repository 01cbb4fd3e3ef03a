// Stand-in for the Fyber ads SDK: a requested rewarded video becomes available and, when started,
// reports that it was watched to the end; other formats never become available.
using System;
using Sdks;

namespace FyberPlugin
{
	public enum AdFormat { REWARDED_VIDEO }
	public enum AdStatus { OK, Error }

	public class AdResult
	{
		public AdStatus Status { get; internal set; }
		public string Message { get; internal set; }
	}

	public class Ad
	{
		public AdFormat AdFormat { get; internal set; }
		public void Start()
		{
			var result = new AdResult { Status = AdStatus.OK, Message = "CLOSE_FINISHED" };
			Dispatcher.Later(() => FyberCallback.RaiseFinished(result));
		}
	}

	public class RewardedVideoRequester
	{
		public static RewardedVideoRequester Create() { return new RewardedVideoRequester(); }
		public void Request()
		{
			Dispatcher.Later(() => FyberCallback.RaiseAvailable(new Ad { AdFormat = AdFormat.REWARDED_VIDEO }));
		}
	}

	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		public static event Action<AdResult> AdFinished;
		internal static void RaiseAvailable(Ad ad) { if (AdAvailable != null) AdAvailable(ad); }
		internal static void RaiseFinished(AdResult result) { if (AdFinished != null) AdFinished(result); }
	}
}
