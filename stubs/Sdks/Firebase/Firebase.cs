// Stand-in for Firebase and Firebase Analytics: dependencies are available, each event prints one line.
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
	public enum DependencyStatus { Available, UnavailableOther }

	public class FirebaseApp
	{
		/// <summary>
		/// Always Available here; on Android the real check can report Google Play services missing
		/// or out of date.
		/// </summary>
		public static DependencyStatus CheckDependencies() { return DependencyStatus.Available; }
		public static Task FixDependenciesAsync() { return Task.FromResult(0); }
	}
}

namespace Firebase.Analytics
{
	public class Parameter
	{
		internal readonly string name, value;
		public Parameter(string name, string value) { this.name = name; this.value = value; }
		public Parameter(string name, long value) : this(name, value.ToString()) { }
		public Parameter(string name, double value) : this(name, value.ToString(System.Globalization.CultureInfo.InvariantCulture)) { }
	}

	public static class FirebaseAnalytics
	{
		public const string EventLogin = "login";
		public const string UserPropertySignUpMethod = "sign_up_method";
		public static void SetAnalyticsCollectionEnabled(bool enabled) { }
		public static void SetUserProperty(string name, string property) { }
		public static void SetUserId(string id) { }
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Debug.Log("[analytics] " + name + (parameters.Length == 0 ? "" : " " + string.Join(", ", parameters.Select(p => p.name + "=" + p.value))));
		}
	}
}
