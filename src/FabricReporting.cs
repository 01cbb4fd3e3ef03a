/*
 * Records a custom exception with the given name and reason, plus the current stack trace, to
 * Crashlytics.
 */
using Fabric.Crashlytics;
using UnityEngine;

public class FabricReporting : MonoBehaviour
{
	public static void ReportarError(string name, string reason)
    {
        Crashlytics.RecordCustomException(name, reason, StackTraceUtility.ExtractStackTrace());
    }
}
