// Stand-in for Fabric's Crashlytics: crash reports print one line.
using UnityEngine;

namespace Fabric.Crashlytics
{
	public static class Crashlytics
	{
		public static void SetUserIdentifier(string id) { Debug.Log("[crashlytics] user " + id); }
		public static void RecordCustomException(string name, string reason, string stackTrace) { Debug.Log("[crashlytics] " + name + ": " + reason); }
	}
}
