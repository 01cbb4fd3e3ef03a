using System;
using System.Collections.Generic;
using UnityEngine;
using SimpleJSON;

public class ServicesTournament {
	private static ServicesTournament instance;

	public ServicesTournament () {
	}

	public static ServicesTournament GetInstance ()
	{
		if (instance == null) {
			instance = new ServicesTournament ();
		};
		return instance;
	}

	/// <summary>
	/// Método para iniciar el Match
	/// </summary>
	/// <param name="matchId">Identificador del partido</param>
	/// <param name="rivalId">Identificador del oponente</param>
	/// <param name="callback">Método para recibir la respuesta del servicio</param>
	public void StartMatch(string matchId, string rivalId, Action<JSONNode> callback){
		WWWForm form = new WWWForm ();
		form.AddField("id_match", matchId);
		form.AddField("id_rival", rivalId);
		string service = "Tournaments";
		string function = "startMatch";
		Services.instance.GetService (service, function, form, callback);
	}

	/// <summary>
	/// Método para guardar los resultados del partido
	/// </summary>
	/// <param name="stats">Estadísticas del partido</param>
	/// <param name="rivalID">Identificador del oponente</param>
	/// <param name="backendMatchKey">Identificador del partido</param>
	/// <param name="hasLeft">0, no se ha salido, >0: se ha salido antes de que termine el Match</param>
	public void EndMatch (DailyRewardsManager.MatchStatisticsForRewards stats, string rivalID, string backendMatchKey, int hasLeft = 0)
	{
		WWWForm form = new WWWForm ();
		string result = CryptManager.instance.Encrypt (stats.ToJSON ());
		form.AddField ("stats", result);
		form.AddField ("id_rival", rivalID);
		form.AddField ("id_match", backendMatchKey);
		form.AddField ("has_left", hasLeft.ToString ());
		string service = "Tournaments";
		string function = "storeMatchResult";
		if (hasLeft == 0)
		{
			Services.instance.GetService (service, function, form, EndMatchCB);
		} else {
			Services.instance.GetService (service, function, form, null);
		}
	}


	/// <summary>
	/// Procesa la respuesta de storeMatchResult y actualiza los datos del modelo y de la vista
	/// </summary>
	/// <param name="response">Parametro de respuesta del servidor</param>
	public void EndMatchCB(JSONNode response)
	{
		if (!Services.IsCorrectStatus(response["status"].AsInt))
			return;
		
		User.instance.coinsLimitJustReached = response["Tournaments"]["coins_limit_just_reached"].AsBool;
		User.instance.coinsLimitReached = !User.instance.coinsLimitJustReached && response["Tournaments"]["coins_limit_reached"].AsBool;

		// Calcular el estado del partido 
		Tournament.DrawMatch();

		// Mostramos el panel de final de partido
		GameManager.instance.ShowFinalScreenUI();
	}

	public void Register ()
	{
		WWWForm form = new WWWForm ();
		string service = "Tournaments";
		string function = "register";
		Services.instance.GetService (service, function, form, RegisterCB);
	}

	public void RegisterWithPaymentCB (JSONNode response)
	{
		User.instance.tournamentLineUpCards = new Dictionary<int, CardData> ();
		string[] charSeparator = new string[] { "," };
		CardRepository cardRepository = CardRepository.Instance;

		string[] lineUpIDs = response ["InAPPPurchases"]["item"]["tournaments"]["players"].Value.Split (charSeparator, StringSplitOptions.RemoveEmptyEntries);

		foreach (string item in lineUpIDs) {
			CardData cardData = cardRepository.GetCardData (int.Parse (item));
			User.instance.tournamentLineUpCards.Add (cardData.Id, cardData);
		}

		Tournament.Init (response ["InAPPPurchases"]["item"]["tournaments"]);

		PlayerPrefs.SetInt ("startTournament", 1);
		PhotonNetwork.isMessageQueueRunning = false;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Torneo");
	}

	public void RegisterCB (JSONNode response)
	{
		int lastID = 0;

		UIOverlayManager.DestroySpinner ();

		User user = User.instance;

		user.tournamentLineUpCards = new Dictionary<int, CardData> ();

		if (!Services.IsCorrectStatus (response ["status"].AsInt))
			return;

		string[] charSeparator = new string[] { "," };

		if (!user.FreeTournament) {
			user.coins -= Config.tournamentRegisterPrice;
			UserHeaderInfo.instance.UpdateCoins ();

			if (user.league > 0) {
				AnalyticsPRINOTRA.Enter_Tournament_Coins (user.league);
			} else {
				AnalyticsPRINOTRA.Enter_Tournament_Coins (user.legendRank);
			}
		} else {
			user.FreeTournament = false;
			AnalyticsPRINOTRA.Enter_Tournament_Free ();
		}
			
		CardRepository cardRepository = CardRepository.Instance;
		String cardString = response ["Tournaments"] ["players"].Value;

		string[] lineUpIDs = cardString.Split (charSeparator, StringSplitOptions.RemoveEmptyEntries);

		foreach (string item in lineUpIDs) {
			CardData cardData = cardRepository.GetCardData (int.Parse (item));
			if (cardData.Rarity >= 4)
				lastID++;
			if (lastID > 2)
				cardData = cardRepository.GetCardData (int.Parse (item) + lastID + 200);

			user.tournamentLineUpCards.Add (cardData.Id, cardData);
		}
		Tournament.Init (response ["Tournaments"]);

		PlayerPrefs.SetInt ("startTournament", 1);
		PhotonNetwork.isMessageQueueRunning = false;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Torneo");
	}

	/// <summary>
	/// Método para recibir la recompensa
	/// </summary>
	public void ReceiveReward()
	{
		WWWForm form = new WWWForm ();
		string service = "Tournaments";
		string function = "getTournamentReward";
		Services.instance.GetService (service, function, form, ReceiveRewardCB);
	}


	/// <summary>
	/// Callback para procesar la respuesta de ReceiveReward
	/// </summary>
	/// <param name="response">Parámetro con la respuesta del servicio</param>
	public void ReceiveRewardCB(JSONNode response)
	{
		if (!Services.IsCorrectStatus(response["status"].AsInt))
			return;

		RewardPRINOTRA reward = new RewardPRINOTRA ((RewardTypes)response ["Tournaments"] ["type"].AsInt, response ["Tournaments"] ["quantity"].AsInt);

		// Sumar los sobres
		if (reward.GetTypeReward() == RewardTypes.Packs)
			User.instance.pendingPacks += reward.GetQuantity();

		TournamentController.instance.RewardOverlay(reward);
	}

	public void GetTournamentData ()
	{
		WWWForm form = new WWWForm ();
		string service = "Tournaments";
		string function = "getData";
		Services.instance.GetService (service, function, form, GetTournamentDataCB);
	}

	/// <summary>
	/// Callback para Recibir el estado del torneo actual
	/// </summary>
	/// <param name="response">Parámetro con la respuesta del servicio</param>
	public void GetTournamentDataCB(JSONNode response)
	{
		int lastID = 0;

		UIOverlayManager.DestroySpinner ();

		if (int.Parse (response ["status"].Value) == (int)Services.StatusCode.EmptyTournament) {
			UIOverlayManager.CrearPopupTorneos ();
			return;
		}

		User.instance.tournamentLineUpCards = new Dictionary<int, CardData>();

		string[] charSeparator = new string[]{ "," };
		String cardString = response["Tournaments"]["players"].Value;
		CardRepository cardRepository = CardRepository.Instance;

		string[] lineUpIDs = cardString.Split (charSeparator, StringSplitOptions.RemoveEmptyEntries);

		foreach(string item in lineUpIDs)
		{
			CardData cardData = cardRepository.GetCardData(int.Parse(item));
			if (cardData.Rarity >= 4)
				lastID++;
			if (lastID > 2)
				cardData = cardRepository.GetCardData (int.Parse (item) + lastID + 200);

			User.instance.tournamentLineUpCards.Add(cardData.Id, cardData);
		}
		Tournament.Init(response["Tournaments"]);

		PhotonNetwork.isMessageQueueRunning = false;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Torneo");
	}
}
