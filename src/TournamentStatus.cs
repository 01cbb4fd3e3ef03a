/*
 * Whether the player is registered in the current tournament, as the server numbers it.
 */
public enum TournamentStatus
{
    unregistered = 0,
    registered
}
