/*
 * What a reward gives, as the server numbers it: coins, packs, or a player card (the quantity is
 * then the card's id).
 */
public enum RewardTypes
{
    Coins = 1,
    Packs = 2,
    Player = 3
}
