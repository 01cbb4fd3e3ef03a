/*
 * Holds a fixed, ordered record of the app's bundle versions. Each version is one static entry
 * paired with a sequential index from 0 to 35. A singleton keeps a history list of all 36 entries
 * in index order, and its current entry is the latest. Current reads through that singleton, while
 * the Android version code is a separate literal.
 */
using System.Collections;

public class TrackedBundleVersion
{
	public static readonly string bundleIdentifier = "com.obderen.com.flipfootball";

	/// <summary>
	/// Each entry pairs the version string with its position; a new entry takes the next index, and
	/// the index, not the string, gives its place in history.
	/// </summary>
	public static readonly TrackedBundleVersionInfo Version_1_01_000 = new TrackedBundleVersionInfo("1.01.000", 0);

	public static readonly TrackedBundleVersionInfo Version_1_01_001 = new TrackedBundleVersionInfo("1.01.001", 1);

	public static readonly TrackedBundleVersionInfo Version_1_01_002 = new TrackedBundleVersionInfo("1.01.002", 2);

	public static readonly TrackedBundleVersionInfo Version_1_01_003 = new TrackedBundleVersionInfo("1.01.003", 3);

	public static readonly TrackedBundleVersionInfo Version_1_01_004 = new TrackedBundleVersionInfo("1.01.004", 4);

	public static readonly TrackedBundleVersionInfo Version_1_01_006 = new TrackedBundleVersionInfo("1.01.006", 5);

	public static readonly TrackedBundleVersionInfo Version_1_02_000 = new TrackedBundleVersionInfo("1.02.000", 6);

	public static readonly TrackedBundleVersionInfo Version_1_02_001 = new TrackedBundleVersionInfo("1.02.001", 7);

	public static readonly TrackedBundleVersionInfo Version_1_02_002 = new TrackedBundleVersionInfo("1.02.002", 8);

	public static readonly TrackedBundleVersionInfo Version_1_03_001 = new TrackedBundleVersionInfo("1.03.001", 9);

	public static readonly TrackedBundleVersionInfo Version_1_03_002 = new TrackedBundleVersionInfo("1.03.002", 10);

	public static readonly TrackedBundleVersionInfo Version_1_04_001 = new TrackedBundleVersionInfo("1.04.001", 11);

	public static readonly TrackedBundleVersionInfo Version_1_04_000 = new TrackedBundleVersionInfo("1.04.000", 12);

	public static readonly TrackedBundleVersionInfo Version_1_05_000 = new TrackedBundleVersionInfo("1.05.000", 13);

	public static readonly TrackedBundleVersionInfo Version_1_05_001 = new TrackedBundleVersionInfo("1.05.001", 14);

	public static readonly TrackedBundleVersionInfo Version_1_05_002 = new TrackedBundleVersionInfo("1.05.002", 15);

	public static readonly TrackedBundleVersionInfo Version_1_05_003 = new TrackedBundleVersionInfo("1.05.003", 16);

	public static readonly TrackedBundleVersionInfo Version_1_05_005 = new TrackedBundleVersionInfo("1.05.005", 17);

	public static readonly TrackedBundleVersionInfo Version_1_05_006 = new TrackedBundleVersionInfo("1.05.006", 18);

	public static readonly TrackedBundleVersionInfo Version_1_05_007 = new TrackedBundleVersionInfo("1.05.007", 19);

	public static readonly TrackedBundleVersionInfo Version_1_05_008 = new TrackedBundleVersionInfo("1.05.008", 20);

	public static readonly TrackedBundleVersionInfo Version_1_05_009 = new TrackedBundleVersionInfo("1.05.009", 21);

	public static readonly TrackedBundleVersionInfo Version_1_05_010 = new TrackedBundleVersionInfo("1.05.010", 22);

	public static readonly TrackedBundleVersionInfo Version_1_05_012 = new TrackedBundleVersionInfo("1.05.012", 23);

	public static readonly TrackedBundleVersionInfo Version_1_05_013 = new TrackedBundleVersionInfo("1.05.013", 24);

	public static readonly TrackedBundleVersionInfo Version_1_05_014 = new TrackedBundleVersionInfo("1.05.014", 25);

	public static readonly TrackedBundleVersionInfo Version_1_05_015 = new TrackedBundleVersionInfo("1.05.015", 26);

	public static readonly TrackedBundleVersionInfo Version_1_05_016 = new TrackedBundleVersionInfo("1.05.016", 27);

	public static readonly TrackedBundleVersionInfo Version_1_05_017 = new TrackedBundleVersionInfo("1.05.017", 28);

	public static readonly TrackedBundleVersionInfo Version_1_05_018 = new TrackedBundleVersionInfo("1.05.018", 29);

	public static readonly TrackedBundleVersionInfo Version_1_05_019 = new TrackedBundleVersionInfo("1.05.019", 30);

	public static readonly TrackedBundleVersionInfo Version_1_05_020 = new TrackedBundleVersionInfo("1.05.020", 31);

	public static readonly TrackedBundleVersionInfo Version_1_05_027 = new TrackedBundleVersionInfo("1.05.027", 32);

	public static readonly TrackedBundleVersionInfo Version_1_05_028 = new TrackedBundleVersionInfo("1.05.028", 33);

	public static readonly TrackedBundleVersionInfo Version_1_05_029 = new TrackedBundleVersionInfo("1.05.029", 34);

	public static readonly TrackedBundleVersionInfo Version_1_05_030 = new TrackedBundleVersionInfo("1.05.030", 35);

	/// <summary>
	/// Must stay after all version fields: static initializers run in text order, so a singleton
	/// built earlier would add null entries to history.
	/// </summary>
	public static readonly TrackedBundleVersion Instance = new TrackedBundleVersion();

	/// <summary>
	/// Reads the singleton's current field, which is public and not readonly, so an assignment to
	/// Instance.current is seen here.
	/// </summary>
	public static TrackedBundleVersionInfo Current => Instance.current;

	/// <summary>
	/// A hard-coded number, not derived from Current, so it does not change when current does.
	/// </summary>
	public static int CurrentAndroidBundleVersionCode => 105030;

	/// <summary>
	/// Untyped ArrayList, so readers must cast each item back to TrackedBundleVersionInfo.
	/// </summary>
	public ArrayList history = new ArrayList();

	/// <summary>
	/// Field initializers run before the constructor body, so the final history.Add sees this
	/// value, Version_1_05_030.
	/// </summary>
	public TrackedBundleVersionInfo current = Version_1_05_030;

	/// <summary>
	/// Each new instance builds its own list; the static Instance is the one Current reads.
	/// </summary>
	public TrackedBundleVersion()
	{
		// Adds entries in index order 0 to 34; current supplies index 35 last, so history ends
		// with the latest version.
		history.Add(Version_1_01_000);
		history.Add(Version_1_01_001);
		history.Add(Version_1_01_002);
		history.Add(Version_1_01_003);
		history.Add(Version_1_01_004);
		history.Add(Version_1_01_006);
		history.Add(Version_1_02_000);
		history.Add(Version_1_02_001);
		history.Add(Version_1_02_002);
		history.Add(Version_1_03_001);
		history.Add(Version_1_03_002);
		history.Add(Version_1_04_001);
		history.Add(Version_1_04_000);
		history.Add(Version_1_05_000);
		history.Add(Version_1_05_001);
		history.Add(Version_1_05_002);
		history.Add(Version_1_05_003);
		history.Add(Version_1_05_005);
		history.Add(Version_1_05_006);
		history.Add(Version_1_05_007);
		history.Add(Version_1_05_008);
		history.Add(Version_1_05_009);
		history.Add(Version_1_05_010);
		history.Add(Version_1_05_012);
		history.Add(Version_1_05_013);
		history.Add(Version_1_05_014);
		history.Add(Version_1_05_015);
		history.Add(Version_1_05_016);
		history.Add(Version_1_05_017);
		history.Add(Version_1_05_018);
		history.Add(Version_1_05_019);
		history.Add(Version_1_05_020);
		history.Add(Version_1_05_027);
		history.Add(Version_1_05_028);
		history.Add(Version_1_05_029);
		// The list keeps the object current held at construction; reassigning current later does
		// not change history.
		history.Add(current);
	}
}
