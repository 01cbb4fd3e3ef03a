/*
 * The round a tournament player is in, as the server numbers it.
 */
public enum TournamentRound
{
    quarterFinals = 1,
    semiFinals,
    final
}
