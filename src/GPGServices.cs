/*
 * The achievements and the leaderboard of Google Play Games, reported through Autenticacion.
 */
public static class GPGServices
{
    /// <summary>
    /// One value per achievement; ReportAchievement turns each of these eight values into its own
    /// Autenticacion call.
    /// </summary>
    public enum GPGAchievement
    {
        Division15,
        Division5,
        Jugon,
        Jugon2,
        Amistad,
        Amistad2,
        MasPacks,
        MasPacks2
    }

    /// <summary>
    /// A value outside the eight named ones, such as a cast integer, matches no case and reports
    /// nothing.
    /// </summary>
    public static void ReportAchievement(GPGAchievement achievement)
    {
        switch (achievement)
        {
            case GPGAchievement.Division15: Autenticacion.LogroDivision15(); break;
            case GPGAchievement.Division5: Autenticacion.LogroDivision5(); break;
            case GPGAchievement.Jugon: Autenticacion.LogroJugon(); break;
            case GPGAchievement.Jugon2: Autenticacion.LogroJugonII(); break;
            case GPGAchievement.Amistad: Autenticacion.LogroAmistad(); break;
            case GPGAchievement.Amistad2: Autenticacion.LogroAmistadII(); break;
            case GPGAchievement.MasPacks: Autenticacion.LogroMasPacks(); break;
            case GPGAchievement.MasPacks2: Autenticacion.LogroMasPacksII(); break;
        }
    }

    /// <summary>
    /// The count goes to Autenticacion unchanged, with no check on its range.
    /// </summary>
    public static void SendVictories(int victories)
    {
        Autenticacion.mandarVictorias(victories);
    }

    /// <summary>
    /// No count is passed; the call only asks Autenticacion to check its tournament achievements.
    /// </summary>
    public static void AddTournamentPlayed()
    {
        Autenticacion.CompruebaLogrosTorneo();
    }
}
