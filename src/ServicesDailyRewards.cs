/*
 * Calls the DailyRewards service's getData, replace and getReward methods through Services and
 * handles their JSON responses. A successful response rebuilds `User.dailyRewardsData` from the
 * response. Every callback then reloads the daily rewards overlay and the header and removes the
 * spinner. Replace keeps the mission in a static field so its callback can log analytics, and the
 * callback clears that field.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public static class ServicesDailyRewards
{
	private static string service = "DailyRewards";

	private static DailyRewardMission replacingMission;

	public static void GetData()
	{
		string method = "getData";
		Services.instance.GetService(service, method, new WWWForm(), GeneralCB);
	}

	public static void Replace(DailyRewardMission mission)
	{
		Debug.Log("REpLACe Llamada");
		replacingMission = mission;
		WWWForm form = new WWWForm();
		form.AddField("id", mission.id.ToString());

		string method = "replace";
		Services.instance.GetService(service, method, form, ReplaceCB);
	}


	public static void ReceiveReward()
	{
		string method = "getReward";
		Services.instance.GetService(service, method, new WWWForm(), RewardCB);
	}

	private static void ReplaceCB(JSONNode response)
	{
		Debug.Log("REpLACe CB");
		// Runs the shared refresh first, so the data is rebuilt whether or not the replace
		// succeeded.
		GeneralCB(response);
		if (Services.IsCorrectStatus(response["status"].AsInt))
		{
			Debug.Log("REpLACe CB Correct");
			int playerId = replacingMission.GetPlayerId();
			// A player id of 0 or less counts as no player, which gives a rarity of 0.
			int playerRarity = playerId > 0 ? CardRepository.Instance.GetCardRarity(playerId) : 0;
			AnalyticsPRINOTRA.Event_Replace_Mission_Video(replacingMission.type, replacingMission.level, playerRarity);
		}
		else
		{
			Debug.Log("REpLACe CB incorrect");
		}
		replacingMission = null;
	}

	private static void GeneralCB(JSONNode response)
	{
		if (Services.IsCorrectStatus(response["status"].AsInt))
		{
			User.instance.dailyRewardsData = new DailyRewardsManager(response);
		}
		DailyRewardOverlayController.instance.Reload();
		UserHeaderInfo.instance.SetupDailyRewards();
		UIOverlayManager.DestroySpinner();
	}

	private static void RewardCB(JSONNode response)
	{
		if (Services.IsCorrectStatus(response["status"].AsInt))
		{
			User user = User.instance;
			
			// Coins and the player reward are read from the old data before it is replaced by the
			// response below.
			int totalCoins = user.dailyRewardsData.GetTotalRewardCoins();

			user.coins += totalCoins;
			UserHeaderInfo.instance.UpdateCoins();
			
			int playerID = user.dailyRewardsData.GetPlayerRewardID();
			int playerRarity;
			if (playerID > 0)
			{
				user.AddPlayer(playerID, false);
				playerRarity = CardRepository.Instance.GetCardRarity(playerID);
			}
			else
			{
				playerRarity = 0;
			}
			User.instance.dailyRewardsData = new DailyRewardsManager(response);
			// The last argument is 1 when a player was awarded, that is, when its rarity is not 0.
			AnalyticsPRINOTRA.Event_Get_Prize_Missions(playerRarity, totalCoins, playerRarity != 0 ? 1 : 0);
		}
		else
		{
			// On failure the missions are cleared rather than rebuilt.
			User.instance.dailyRewardsData.ClearMisiones();
		}
		DailyRewardOverlayController.instance.Reload();
		UserHeaderInfo.instance.SetupDailyRewards();
		UIOverlayManager.DestroySpinner();
	}
}
