/*
 * The special rule a match is played with, chosen at the coin toss (GameManager.DecideRules) and
 * sent to the rival as its number.
 */
public enum SpecialRule
{
    NONE = 0,
    FAST_MATCH,
    BLOCK_MATCH,
    BONUS_MATCH
}
