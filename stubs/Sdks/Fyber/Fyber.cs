// Stand-in for the Fyber ads SDK: no ad ever becomes available.
using System;

namespace FyberPlugin
{
	public enum AdFormat { OFFER_WALL, REWARDED_VIDEO, INTERSTITIAL, BANNER }

	public class Ad
	{
		public AdFormat AdFormat { get; internal set; }
		public void Start() { }
	}

	public static class FyberCallback
	{
		public static event Action<Ad> AdAvailable;
		internal static void Raise(Ad ad) { if (AdAvailable != null) AdAvailable(ad); }
	}
}
