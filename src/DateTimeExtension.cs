/// <summary>
/// Formats the time from now until the date as compact hours, minutes and seconds, skipping any
/// zero part, so 1 h 5 min 0 s gives "1H 5M ". Only the Hours component is used, so whole days are
/// dropped, and a past date yields an empty string. Arabic puts the localized unit before each
/// number.
/// </summary>
public static class DateTimeExtension
{
    public static string RemainingToCompactString(this System.DateTime _self)
    {
        string result = string.Empty;
        System.TimeSpan remain = _self - System.DateTime.Now;
        if (UnityEngine.PlayerPrefs.GetString("Language") == "Arabian")
        {
            if (remain.Hours > 0)
                result += I18NDictionary.Get("hour", false) + " " + remain.Hours;

            if (remain.Minutes > 0)
                result += I18NDictionary.Get("min", false) + " " + remain.Minutes;

            if (remain.Seconds > 0)
                result += I18NDictionary.Get("sec", false) + " " + remain.Seconds;
        }
        else {

            if (remain.Hours > 0)
                result += remain.Hours + "H ";

            if (remain.Minutes > 0)
                result += remain.Minutes + "M ";

            if (remain.Seconds > 0)
                result += remain.Seconds + "S";

        }
        return result;
    }
}
