/*
 * A reward of a tournament, a daily mission or an offer: its type and quantity. GetName is the
 * text shown after the quantity.
 */
using SimpleJSON;

public class RewardPRINOTRA
{
    private RewardTypes type;
    private int quantity;

    public RewardPRINOTRA(RewardTypes type, int quantity)
    {
        this.type = type;
        this.quantity = quantity;
    }

    public RewardPRINOTRA(JSONNode data) : this((RewardTypes)data["type"].AsInt, data["quantity"].AsInt)
    {
    }

    public RewardTypes GetTypeReward()
    {
        return type;
    }

    public int GetQuantity()
    {
        return quantity;
    }

    public string GetName()
    {
        switch (type)
        {
            case RewardTypes.Coins:
                return I18NDictionary.Get("coins");
            case RewardTypes.Packs:
                return I18NDictionary.Get(quantity == 1 ? "pack" : "packs");
            default:
                return CardRepository.Instance.GetCardData(quantity).Name;
        }
    }
}
