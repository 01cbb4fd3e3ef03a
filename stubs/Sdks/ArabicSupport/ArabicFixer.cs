// Stand-in for ArabicSupport: text is returned unshaped (nothing is drawn here).
namespace ArabicSupport
{
	public static class ArabicFixer
	{
		public static string Fix(string str, bool showTashkeel, bool useHinduNumbers) { return str; }
	}
}
