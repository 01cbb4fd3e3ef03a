/*
 * Holds one daily mission parsed from a server JSON node, with its progress, level and reward.
 * Completion is derived from the counts, not stored. The reward helpers read the RewardPRINOTRA type to
 * give display text or a player card id.
 */
using SimpleJSON;
using UnityEngine;

public class DailyRewardMission
{

	public int id;							
    public int level;
	public int type;
	public int quantityRequired;
	public int quantity;
	public RewardPRINOTRA reward;
	public bool isSpecial;
	public bool primeraVez;
	public bool recienCompleta;

	/// <summary>
	/// recienCompleta is not read from the node, so it starts false.
	/// </summary>
	public DailyRewardMission(JSONNode data)
	{
		id = data["id"].AsInt;
		level = data["level"].AsInt;
		type = data["type"].AsInt;
		quantityRequired = data["quantity_required"].AsInt;
		quantity = data["quantity"].AsInt;
		reward = new RewardPRINOTRA(data["reward"]);
		isSpecial = data["is_special"].AsBool;
		primeraVez = data["first_time"].AsBool;
	}

	public bool completa
	{
		get
		{
			// Complete once quantity reaches the requirement: 5 of 5 and 6 of 5 both count.
			return quantity >= quantityRequired;
		}
	}

	// GetRecompensaString me devuelve: coins, o el nombre del SpecialPlayer a ganar
	public string GetRecompensaString()
	{
		switch(reward.GetTypeReward())
		{
			case RewardTypes.Coins : 
				if(PlayerPrefs.GetString("Language") == "Arabian")
				{
					return reward.GetQuantity() + " " + I18NDictionary.Get("coins");
				}
				else
				{
					return reward.GetQuantity() + " COINS"; 	
				}
				
			case RewardTypes.Player : 

				// Ver cuál player es el que vamos a ganar
				return CardRepository.Instance.GetCardData(reward.GetQuantity()).Name;

			default : return "no reward";
		}
	}

	public int GetPlayerId()
	{
		// EMPTY_PLAYER_ID marks a reward without a player card.
		if(reward.GetTypeReward() ==  RewardTypes.Player) return reward.GetQuantity();
		return DailyRewardsManager.EMPTY_PLAYER_ID;
	}

}
