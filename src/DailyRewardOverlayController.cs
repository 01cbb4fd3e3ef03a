/*
 * Drives the daily missions overlay from the user's DailyRewardsManager data. Each time the object
 * is enabled, it picks one of four sections and shows only that section's block. Setup refreshes
 * the header, the team tint and the blocks before filling the chosen section, and Update then
 * polls the waiting countdown or the replace timer every frame. Replacing a mission plays a video
 * and asks ServicesDailyRewards to swap the chosen open mission; collecting calls the reward
 * service and hides the overlay. The replace list and the replace call both count slots among
 * incomplete missions only, so their orders must match.
 */
using SimpleJSON;
using System;
using UnityEngine;
using UnityEngine.UI;

public class DailyRewardOverlayController: MonoBehaviour {

	/// <summary>
	/// Recoger is the collect view for when all missions are complete; None means no view was
	/// chosen, and the overlay then hides itself.
	/// </summary>
	enum Sections
	{
		None,
		Waiting,
		Finished,
		Recoger,
		Missions
	}

	/// <summary>
	/// Set in OnEnable, so it points to the overlay enabled most recently.
	/// </summary>
	public static DailyRewardOverlayController instance;

	[Header("Bloques")]
	public GameObject WaitingBlock;
	public GameObject Finished1Block;
	public GameObject RecogerBlock;
	public GameObject MisionesBlock;
	public GameObject ReemplazarBlock;

	[Header("Generales")]
	public GameObject	goHeader;
	public Text			txHeaderTitle;
	public GameObject	btnClose;
	public Image[]		ElementosTintables;

	[Header("Bloque Esperando")]
	public Text txTiempoRestanteEspera;

	[Header("Bloque Misiones")]
	public GameObject	goReemplazar;
	public GameObject	goReemplazarWaiting;
	public Text			txReemplazarTime;
	public GameObject	goRewardsFull;
	public GameObject	goRewardsHalf;
	public Text			txRewardText;
	public CardUI		cartaRecompensa;

	public ItemListadoMisiones mision1;
	public ItemListadoMisiones mision2;
	public ItemListadoMisiones mision3;

	[Header("Bloque Reemplazar")]
	public ItemListadoMisiones mision1Reemplazar;
	public ItemListadoMisiones mision2Reemplazar;
	public ItemListadoMisiones mision3Reemplazar;

	[Header("Bloque Esperando")]
	public GameObject	goRewardsFullRecoger;
	public GameObject	goRewardsHalfRecoger;
	public Text			txRewardTextRecoger;
	public CardUI		cartaRecompensaRecoger;

	Sections currentSection = Sections.None;

	bool autoOpen = true; //Cuando abrimos por primera vez el overlay (auto) ignoramos la missions list existente

	public void Reload()
	{
		OnEnable();
	}

	void OnEnable () 
	{
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		instance = this;
		currentSection = Sections.None;

		//SI NO estamos esperando, y estamos en autoopen (primera vez que abrimos)
		if(autoOpen && !drm.IsWaiting())
		{
			// On the first automatic open, a waiting state or no matching case leaves the section
			// at None, so the overlay hides itself further down.
			if(drm.AreAllCompleted())
			{
				Setup(Sections.Recoger);	
			}
			else if(drm.AnyJustDone())
			{
				Setup(Sections.Finished);
			}
			else if(drm.AnyNewMission())
			{
				Setup(Sections.Missions);
			}
		}
		else if(!autoOpen)
		{
			if(drm.missions.Count > 0) //Tenemos misiones
			{
				if(drm.AreAllCompleted())
				{
					Setup(Sections.Recoger);
				}
				else if(drm.AnyJustDone())
				{
					Setup(Sections.Finished);
				}
				else
				{
					Setup(Sections.Missions);
				}
			}
			else 					   //No tenemos lista de misiones
			{
				// With no missions and nextDay already past, data is requested and the blocks are
				// hidden, leaving only the header and close button; the early return keeps the
				// overlay active.
				if(drm.nextDay < DateTime.Now)
				{
					//Estamos en una situacion en que tifinimos el nextDay pero no tenemos misiones, si consultar el server
					ServicesDailyRewards.GetData(); //Lamamos al server para ver que esta pasando
					HideBlocks(); //Llevamos a hiden para que lila acciones de los gets
					return;
				}
				else
				{
					Setup(Sections.Waiting);
				}
			}
		}	
		if(currentSection == Sections.None)
		{
			Hide();
		}

		// Cleared after the first pass, so later enables, including Reload, always either pick a
		// section or ask the server.
		autoOpen = false;
	}

	/// <summary>
	/// HideBlocks makes the close button and header visible again, so it must run before the
	/// section setup, which may hide them again, as SetupRecoger does.
	/// </summary>
	void Setup(Sections section)
	{
		SetupGeneralItems();
		ApplyColores();
		HideBlocks();
		switch(section)
		{
			case Sections.Waiting  : SetupWaiting(); break;
			case Sections.Finished : SetupCompletada();	break;
			case Sections.Recoger  : SetupRecoger(); break;
			case Sections.Missions : 
				SetupMisiones();
				FyberPRINOTRA.instance.RequestVideo(false);		//Pre-Cargamos el fyber video
				break;
		}        
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update () 
	{
		// Only Waiting and Missions have content that changes with time, so only they are redrawn
		// every frame.
		switch(currentSection)
		{
			case Sections.Waiting  : UpdateWaitingTime();  break;
			case Sections.Finished : 						break;
			case Sections.Recoger  :         				break;
			case Sections.Missions : UpdateReemplazarButton();break;
		}  
	}

	void HideBlocks()
	{
		WaitingBlock.SetActive(false);
		Finished1Block.SetActive(false);
		RecogerBlock.SetActive(false);
		MisionesBlock.SetActive(false);
		ReemplazarBlock.SetActive(false);
		btnClose.SetActive(true);
		goHeader.SetActive(true);
	}
 

	void SetupGeneralItems()
	{
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		if(drm.IsSpecial())
		{
			txHeaderTitle.text = I18NDictionary.Get("daily_rewards_special_title");
		}
		else
		{
			txHeaderTitle.text = I18NDictionary.Get("daily_rewards_title");
		}
	}

	void SetupWaiting()
	{
		currentSection 	= Sections.Waiting;
		WaitingBlock.SetActive(true);
		UpdateWaitingTime();
	}

	void SetupMisiones()
	{
		currentSection 	= Sections.Missions;
		MisionesBlock.SetActive(true);

		DailyRewardsManager drm = User.instance.dailyRewardsData;

		// Needs at least three missions; each row gets its fixed number, 1 to 3, and no selection
		// arrow.
		mision1.Init(drm.missions[0],1,false);
		mision2.Init(drm.missions[1],2,false);
		mision3.Init(drm.missions[2],3,false);

		// Arabic uses the localized word for coins; other languages append the literal COINS.
		if(PlayerPrefs.GetString("Language") == "Arabian")
		{
			txRewardText.text = drm.GetTotalRewardCoins() + " " + I18NDictionary.Get("coins");
		}
		else
		{
			txRewardText.text = drm.GetTotalRewardCoins() + " COINS";
		}
		

		// EMPTY_PLAYER_ID means the reward has no player card; then the half layout is shown and
		// only coins are listed.
		int playerId = drm.GetPlayerRewardID();
		bool hasPlayer = playerId != DailyRewardsManager.EMPTY_PLAYER_ID;

		goRewardsFull.SetActive(hasPlayer);
		goRewardsHalf.SetActive(!hasPlayer);

		if(hasPlayer)
		{
			//Es un player
			CardData cardData = CardRepository.Instance.GetCardData(playerId);
			cartaRecompensa.Init(cardData,false,true);
			txRewardText.text += " + " + cardData.Name;
		}
	}

	void UpdateReemplazarButton()
	{
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		// The replace button appears once nextReplace has passed; until then the waiting view
		// shows the countdown.
		bool AvailableReemplazar = drm.nextReplace < DateTime.Now;

		goReemplazar.SetActive(AvailableReemplazar);
		goReemplazarWaiting.SetActive(!AvailableReemplazar);
		txReemplazarTime.text = drm.nextReplace.RemainingToCompactString();
	}

	void UpdateWaitingTime()
	{
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		txTiempoRestanteEspera.text = drm.nextDay.RemainingToCompactString();

		// When nextDay has passed, data is requested once with a timed spinner and all blocks are
		// hidden; currentSection goes to None until the reply reloads the overlay.
		if(drm.nextDay < DateTime.Now)
		{
			ServicesDailyRewards.GetData(); //Lamamos al server para ver que esta pasando
			UIOverlayManager.CreateTimedSpinner();
			HideBlocks();
			currentSection = Sections.None;
		}
	}

	void SetupCompletada()
	{
		currentSection = Sections.Finished;
		// Runs when OnEnable chose this section because AnyJustDone returned true.
		User.instance.dailyRewardsData.ClearJustDone();
		Finished1Block.SetActive(true);
	}

	void SetupRecoger()
	{
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		currentSection = Sections.Recoger;
		RecogerBlock.SetActive(true);
		// Hidden after HideBlocks showed it, so the collect view has no close button.
		btnClose.SetActive(false);

		Color c = TeamsUtil.GetColorPrincipalTeam();
		// Prefixes the localized reward label, tinted with the team colour through a rich-text hex
		// colour tag.
		txRewardTextRecoger.text = "<color=#"+ColorUtility.ToHtmlStringRGB(c)+">"+I18NDictionary.Get("Recompensa")+"</color> ";

		if(PlayerPrefs.GetString("Language") == "Arabian")
		{
			txRewardTextRecoger.text += drm.GetTotalRewardCoins() +" "+ I18NDictionary.Get("coins");
		}
		else
		{
			txRewardTextRecoger.text += drm.GetTotalRewardCoins() + " COINS";
		}

		int playerId = drm.GetPlayerRewardID();
		bool hasPlayer = playerId != DailyRewardsManager.EMPTY_PLAYER_ID;

		goRewardsFullRecoger.SetActive(hasPlayer);
		goRewardsHalfRecoger.SetActive(!hasPlayer);

		if(hasPlayer)
		{
			//Es un player
			CardData cardData = CardRepository.Instance.GetCardData(playerId);
			cartaRecompensaRecoger.Init(cardData,false,true);
			txRewardTextRecoger.text += " + " + cardData.Name;
		}
	}

	public void ShowReemplazar()
	{
		MisionesBlock.SetActive(false);
		ReemplazarBlock.SetActive(true);
		goHeader.SetActive(false);
		SetupMisionesReemplazar();
	}

	public void HideReemplazar()
	{
		MisionesBlock.SetActive(true);
		ReemplazarBlock.SetActive(false);
		goHeader.SetActive(true);
	}

	void SetupMisionesReemplazar()
	{
		// Open missions fill rows from the front with their original number, and each completed
		// mission hides a row from the back. For missions done, open, open, row one shows mission
		// 2, row two shows mission 3, and row three is hidden.
		ItemListadoMisiones[] items = new ItemListadoMisiones[]{mision1Reemplazar,mision2Reemplazar,mision3Reemplazar};

		int showedIndex = 0;//Cuantas misiones mostramos
		int index = 0; 		//Index de la misiones
		int lastDeactI = 2;
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		foreach(DailyRewardMission item in drm.missions)
		{
			if(!item.completa)
			{
				//Init
				items[showedIndex].Init(item,index+1,true);
				showedIndex++;
			}
			else
			{
				items[lastDeactI].gameObject.SetActive(false);//items[1,2]
				lastDeactI--;
			}

			index++;

		}
	}

	void ApplyColores()
	{
		Color c = TeamsUtil.GetColorPrincipalTeam();
		foreach(Image img in ElementosTintables)
		{
			// Keeps each image's own alpha and takes only the team RGB, so transparent elements
			// stay transparent.
			img.color = new Color(c.r,c.g,c.b,img.color.a);
		}
	}

	/// <summary>
	/// slot is a position among incomplete missions, matching the row order of the replace list,
	/// not an index into missions; each slot has its own parameterless method to pass to ShowVideo.
	/// </summary>
	public void ReplaceSlot(int slot) //0,1,2
	{
		SoundMenu.instance.ReduceMusicVolume();
		UIOverlayManager.CreateTimedSpinner();
		FyberPRINOTRA fyber = FyberPRINOTRA.instance;
		if(slot == 0) fyber.ShowVideo(ReplaceSlot0);
		if(slot == 1) fyber.ShowVideo(ReplaceSlot1);
		if(slot == 2) fyber.ShowVideo(ReplaceSlot2);
		// Runs as soon as ShowVideo returns, not from the callback.
		SoundMenu.instance.RestoreMusicVolume();
	}

	void ReplaceSlot0()
	{
		DoReplaceSlot(0);
	}

	void ReplaceSlot1()
	{
		DoReplaceSlot(1);
	}

	void ReplaceSlot2()
	{
		DoReplaceSlot(2);
	}
	
	void DoReplaceSlot(int slot)
	{
 		// index counts only incomplete missions. For missions done, open, open and slot 1, the
 		// loop skips the first, passes the second at index 0 and replaces the third.
 		int index = 0; 		//Index de la misiones
		DailyRewardsManager drm = User.instance.dailyRewardsData;
		foreach(DailyRewardMission item in drm.missions)
		{
			if(!item.completa)
			{
				if(index == slot)
				{
					ServicesDailyRewards.Replace(item); //Replazar
					break;
				}
				else
				{
					index++;
				}
			}
		}
		// Leaves only the header and close button until the overlay is set up again.
		HideBlocks();
	}

	public void GetReward()
	{
		// The reward request and spinner start before the overlay hides itself.
		ServicesDailyRewards.ReceiveReward();
		UIOverlayManager.CreateTimedSpinner();
		Hide();
	}

}
