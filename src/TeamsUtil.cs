/*
 * Holds one fixed colour palette as HTML colour strings and converts its entries to Unity Colors
 * on request. Every team reads the same palette: the id arguments are ignored, and the inMatch
 * flag only picks between the normal and the match shade of the main or secondary colour.
 */
using UnityEngine;

public static class TeamsUtil {

    public struct TeamConfiguration
    {
        public string mainColor;
        public string mainMatchColor;
        public string secundaryColor;
        public string secundaryMatchColor;

        public string mainConstractColor;
        public string secundaryConstractColor;

        public string fieldSelectedColor;
    }

    /// <summary>
    /// This field is private and only read in this class, so every team gets these values.
    /// </summary>
    private static TeamConfiguration defaultTeamConfiguration = new TeamConfiguration
    {
        mainColor = "#297BA1",
        mainMatchColor = "#1A62AA",
        secundaryColor = "#6A3E9C",
        secundaryMatchColor = "#6A3E9C",

        mainConstractColor = "#ebebeb",
        secundaryConstractColor = "#2f2f2f",

        fieldSelectedColor= "#ff00ff",
    };

    public static TeamConfiguration GetTeamConfiguration()
    {
        // TeamConfiguration is a struct, so callers get a copy, and changing that copy does not
        // change the palette.
        return defaultTeamConfiguration;
    }

	public static Color GetColorPrincipalTeam(bool inMatch = false)
    {
        if (inMatch)
        {
            return GetColor(defaultTeamConfiguration.mainMatchColor);
        }
        return GetColor(defaultTeamConfiguration.mainColor);
    }

    public static Color GetColor(string hexadecimalColor)
    {
        Color colorTeam;
        // The success flag is discarded, so a string that fails to parse gives the caller no
        // error.
        ColorUtility.TryParseHtmlString(hexadecimalColor, out colorTeam);
        return colorTeam;
    }

	public static Color GetColorSecundarioTeam(bool inMatch)
    {
        if (inMatch)
        {
            return GetColor(defaultTeamConfiguration.secundaryMatchColor);
        }
        return GetColor(defaultTeamConfiguration.secundaryColor);
    }

	public static Color getColorContrastePrincipalTeam(int id)
    {
        return GetColor(defaultTeamConfiguration.mainConstractColor);
    }

	public static Color getColorContrasteSecundarioTeam(int id)
    {
        return GetColor(defaultTeamConfiguration.secundaryConstractColor);
    }

	public static Color GetColorPrincipalVisitante()
    {
        return GetColor(defaultTeamConfiguration.secundaryColor);
    }

    public static Color GetColorFieldSelected()
    {
        return GetColor(defaultTeamConfiguration.mainMatchColor);
    }
}
