/// <summary>
/// Holds one offer reward: its type, amount and player id.
/// </summary>
public class OfferItem{
    public RewardTypes type;
    public int amount;
    public int idPlayer;
}
