/*
 * Whether the current tournament round was played, and how it ended, as the server numbers it.
 */
public enum TournamentRoundStatus
{
    notPlayed = 0,
    won,
    lost
}
