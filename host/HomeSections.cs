// Home's sections, each as its scripts read it: the pack shop with the card viewer.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>A renderer with the named materials TokenTextureController paints a token with.</summary>
		public static void TokenMaterials(GameObject g)
		{
			// One renderer gets eight materials in this order. Each is a new Material carrying
			// only its name.
			g.AddComponent<MeshRenderer>().materials = new[] { "Rareza", "Lado Azul", "FondoCara", "Cara", "N_Superior", "N_inferior", "N_Izquierda", "N_Derecha" }
				.Select(n => new Material { name = n }).ToArray();
			g.AddComponent<OrbAnimator>();
		}

		/// <summary>
		/// The pack shop: buying with coins or money, the doors that open a pending pack (their clip's
		/// events reach AnimationEvent1), and VisionFichas, which shows the drawn cards one by one
		/// (swipe with a drag between SwipeRight and SwipeLeft).
		/// </summary>
		static void Shop(global::Home home, GameObject section)
		{
			// The section's Packs receives the prices, pages, doors and animator assigned below.
			global::Packs packs = section.AddComponent<global::Packs>();
			packs.padreBarra = Obj("CoinBarParent", section);
			packs.barraCoinsPrefab = Prefabs.CoinBar;
			packs.backButton = Btn("BackButton", section, home, "LoadHome");
			packs.basicPacksPage = Obj("BasicPacks", section);
			// The shop starts on the basic page: the premium page and its back arrow are inactive,
			// while the forward arrow is active.
			packs.premiumPacksPage = Obj("PremiumPacks", section, false);
			packs.flechaNext = Btn("PremiumPacksButton", section, packs, "ToPremiumPacks");
			packs.flechaPrev = Btn("BasicPacksButton", section, packs, "ToBasicPacks", null, false);
			packs.textPacks = new List<Text>();
			packs.textPacksPremium = new List<Text>();
			// Counts 1, 3 and 5 give Button1, Button3 and Button5 on both pages, each calling
			// BuyProduct with its count. Price labels are added in that same order, so
			// textPacks[1] belongs to Button3.
			foreach (int count in new[] { 1, 3, 5 })
			{
				packs.textPacks.Add(Label("Price", Btn("Button" + count, packs.basicPacksPage, packs, "BuyProduct", count).gameObject, ""));
				packs.textPacksPremium.Add(Label("Price", Btn("Button" + count, packs.premiumPacksPage, packs, "BuyProduct", count).gameObject, ""));
			}
			// The open-pack button starts hidden. Both pages share this one button.
			packs.botonSobresDisponibles = Btn("OpenPackButton", section, packs, "OpenPack", null, false);
			foreach (GameObject page in new[] { packs.basicPacksPage, packs.premiumPacksPage })
			{
				page.AddComponent<PackPageAnim>().openButton = packs.botonSobresDisponibles.gameObject;
				GameObject buy = Btn("BuyWithCoinsButton", page, packs, "BuyPackWithCoins").gameObject;
				// Each page has its own coin price label. PricePack's isPremium is true only on
				// the premium page's label.
				Label("CoinPrice", buy, "").gameObject.AddComponent<PricePack>().isPremium = page == packs.premiumPacksPage;
			}
			packs.pendingPacks = Label("PendingPacks", packs.basicPacksPage, "");
			packs.pendingPacksPremium = Label("PendingPremiumPacks", packs.premiumPacksPage, "");
			// The locked block starts shown and the unlocked one hidden.
			packs.locked = Obj("Locked", packs.basicPacksPage);
			packs.unlocked = Obj("Unlocked", packs.basicPacksPage, false);
			packs.LeftDoor = Obj("LeftDoor", section).AddComponent<DoorAnimationController>();
			packs.rightDoor = Obj("RightDoor", section).AddComponent<DoorAnimationController>();
			packs.LeftDoor.gameObject.AddComponent<Animator>();
			packs.rightDoor.gameObject.AddComponent<Animator>();

			GameObject viewerObject = Obj("CardViewer", section);
			VisionFichas viewer = viewerObject.AddComponent<VisionFichas>();
			// The pack exit and the drawn-card view both start inactive.
			viewer._salida_fichas = Obj("PackExit", viewerObject, false);
			viewer._escenaFichas = Obj("DrawnCards", viewerObject, false);
			viewer._Nombre = Label("CardName", viewer._escenaFichas, "");
			viewer._NombreEquipo = Label("CardTeam", viewer._escenaFichas, "");
			Btn("CloseCardsButton", viewer._escenaFichas, packs, "CerrarPuertas");
			Btn("ShareCardsButton", viewer._escenaFichas, viewer, "CompartirFacebook");
			// The swipe markers sit at the same height, x 100 on the left and x 900 on the right.
			Obj("SwipeLeft", viewer._escenaFichas).transform.localPosition = new Vector3(100, 1000, 0);
			Obj("SwipeRight", viewer._escenaFichas).transform.localPosition = new Vector3(900, 1000, 0);
			// The token parent starts inactive and carries its own Animator.
			viewer.tokensParent = Obj("Tokens", viewerObject, false).AddComponent<Animator>();
			viewer._Fichas_ocultas = new List<TokenTextureController>();
			// Five tokens, Token1 to Token5, each with the eight materials, an Animator and a
			// TokenTextureController, added to the hidden list in that order.
			for (int i = 1; i <= 5; i++)
			{
				GameObject token = Obj("Token" + i, viewer.tokensParent.gameObject);
				TokenMaterials(token);
				token.AddComponent<Animator>();
				viewer._Fichas_ocultas.Add(token.AddComponent<TokenTextureController>());
			}
			Engine.FillBlanks(viewer);

			// The doors' clips (one animator for the normal and the premium doors): opening lets the
			// cards out and shows them over a dark background; closing gives the buttons back.
			AnimationEvent1 events = section.AddComponent<AnimationEvent1>();
			events._vision = viewer;
			Engine.FillBlanks(events);
			// Both opening states send the same three messages, at 0.5 s, 1 s and 1.5 s in the
			// state.
			foreach (string opening in new[] { "DoorOpen", "OpenPack" })
			{
				Clip(section, opening, 0.5f, "Activar_explosion");
				Clip(section, opening, 1f, "acabarAnimación");
				Clip(section, opening, 1.5f, "OscurecerFondo");
			}
			// Both closing states send ActivarBotones 1 s in.
			foreach (string closing in new[] { "DoorClose", "OpenDone" })
				Clip(section, closing, 1f, "ActivarBotones");
			// The first Clip call on the section added this Animator. Normal and premium doors
			// therefore share it.
			packs.animatorDoor = packs.puertasPremium = section.GetComponent<Animator>();
			// Packs is filled last, after every field it reads has been set.
			Engine.FillBlanks(packs);
		}
	
		/// <summary>A card of Home's pages, made from the card prefab as the scene holds it.</summary>
		static GameObject PageCard(string name, GameObject parent)
		{
			// Each card is a copy of the card prefab under the given parent, renamed so a command
			// can find it by name, such as "AlbumCard3".
			GameObject card = Object.Instantiate(CardPrefab, parent.transform);
			card.name = name;
			return card;
		}

		/// <summary>
		/// The line-up: the album of the collection less the line-up (three panels that slide, the
		/// one in the middle on screen), the 16 line-up slots, and the line-up lesson.
		/// </summary>
		static void Lineup(global::Home home, GameObject section)
		{
			GameObject holder = Obj("LineupHolder", section);
			holder.AddComponent<Canvas>();
			GameObject albumObject = Obj("AlbumController", holder);
			albumController album = albumObject.AddComponent<albumController>();
			// pageSize sets the number of cards built in each of the three panels below.
			album.pageSize = 6;
			album.cardPrefab = CardPrefab;
			album.barraCoinsPrefab = Prefabs.CoinBar;
			album.padreBarra = Obj("CoinBarParent", holder);
			album.centralPosition = Obj("Center", holder).transform;
			album.centralPosition.localPosition = new Vector3(540, 1300, 0);
			string[] panels = { "albumPanel", "prevAlbumPanel", "nextAlbumPanel" };
			// The middle panel is on screen at x 540, while the previous and next panels wait
			// about 2000 units to either side.
			float[] x = { 540, -2000.9f, 2000.5f };
			for (int p = 0; p < 3; p++)
			{
				GameObject panel = Obj(panels[p], holder);
				panel.transform.localPosition = new Vector3(x[p], 1300, 0);
				var cards = new GameObject[album.pageSize];
				for (int i = 0; i < cards.Length; i++)
				{
					cards[i] = PageCard("AlbumCard" + (i + 1), panel);
					// Cards form a 3 by 2 grid: i % 3 - 1 gives columns at -300, 0 and 300, and
					// the first three cards sit at y 150. For example, card index 4 lands at (0,
					// -150).
					cards[i].transform.localPosition = new Vector3((i % 3 - 1) * 300, i < 3 ? 150 : -150, 0);
				}
				// GetField with only a name finds public fields only. The panel names must
				// therefore equal public fields of albumController, or GetField returns null.
				typeof(albumController).GetField(panels[p]).SetValue(album, panel);
				typeof(albumController).GetField(new[] { "pageCards", "prevPageCards", "nextPageCards" }[p]).SetValue(album, cards);
			}
			album.leftButton = Btn("PreviousPageButton", holder, album, "GoLeft");
			album.rightButton = Btn("NextPageButton", holder, album, "GoRight");
			album.paginationText = Label("Pages", holder, "");
			album.vacancyText = Label("LineupCount", holder, "");
			Btn("SaveLineupButton", holder, album, "GoMainMenu");
			GameObject slots = Obj("Lineup", holder);
			album.lineUpCards = new LineUpCardUI[Config.NUM_PLAYERS_IN_LINE_UP];
			for (int i = 0; i < Config.NUM_PLAYERS_IN_LINE_UP; i++)
			{
				GameObject slotObject = Obj("Slot" + (i + 1), slots);
				// Eight slots per row, 130 units apart, with rows 200 units lower. For example,
				// slot index 8 lands at (60, 300).
				slotObject.transform.localPosition = new Vector3(60 + i % 8 * 130, 500 - i / 8 * 200, 0);
				LineUpCardUI slot = album.lineUpCards[i] = slotObject.AddComponent<LineUpCardUI>();
				slot.album = album;
				slot.cardPrefab = CardPrefab;
				slot.nameText = Label("Name", slotObject, "");
				Engine.FillBlanks(slot);
				// These EventTrigger entries are what Press and Drag reach through Raise, since
				// the slot's methods are named PointerDown, BeginDrag and PointerUp.
				On(slotObject, UnityEngine.EventSystems.EventTriggerType.PointerDown, slot, "PointerDown");
				On(slotObject, UnityEngine.EventSystems.EventTriggerType.BeginDrag, slot, "BeginDrag");
				On(slotObject, UnityEngine.EventSystems.EventTriggerType.PointerUp, slot, "PointerUp");
			}
			// The lesson and each of its phases start inactive.
			GameObject lesson = Obj("LineupLesson", holder, false);
			album.selectionTutorial = lesson.AddComponent<SelectionTutorial>();
			string[] phases = { "Tap a player of your line-up to take him out.", "Take a player out of your line-up.", "Good! Now your line-up has room.", "Tap a new player to add him.", "Your line-up is complete again!" };
			// Phases two and four get no next button. Phase five's Finish receives false as its
			// argument.
			string[] next = { "PhaseTwo", null, "PhaseFour", null, "Finish" };
			for (int i = 0; i < 5; i++)
			{
				GameObject phase = Obj("Phase" + (i + 1), lesson, false);
				Label("PhaseText", phase, phases[i]);
				if (next[i] != null) Btn("NextPhaseButton", phase, album.selectionTutorial, next[i], next[i] == "Finish" ? (object)false : null);
				// Each phase is stored through reflection in the public field phaseOne to
				// phaseFive.
				typeof(SelectionTutorial).GetField("phase" + new[] { "One", "Two", "Three", "Four", "Five" }[i]).SetValue(album.selectionTutorial, phase);
			}
			Engine.FillBlanks(album);
		}

		/// <summary>The collection: one page of cards with its counts, paging, and the sale of repeated cards.</summary>
		static void Collection(global::Home home, GameObject section)
		{
			GameObject holder = Obj("CollectionHolder", section);
			CollectionController collection = holder.AddComponent<CollectionController>();
			collection.page = Obj("Page", holder).AddComponent<CollectionPage>();
			// Eight cards in a 4 by 2 grid, 250 apart across and 350 down. For example, card index
			// 5 lands at (400, 1050).
			collection.page.pageCards = new CardUI[8];
			for (int i = 0; i < 8; i++)
			{
				collection.page.pageCards[i] = PageCard("CollectionCard" + (i + 1), collection.page.gameObject).GetComponent<CardUI>();
				collection.page.pageCards[i].transform.localPosition = new Vector3(150 + i % 4 * 250, 1400 - i / 4 * 350, 0);
			}
			Btn("PreviousPageButton", holder, collection, "PreviousPage");
			Btn("NextPageButton", holder, collection, "NextPage");
			Btn("SellRepeatedButton", holder, collection, "SellRepeated");
		}
	
		/// <summary>A row of the missions list: title, progress, reward, the completed tick.</summary>
		static ItemListadoMisiones MissionRow(string name, GameObject parent)
		{
			GameObject g = Obj(name, parent);
			ItemListadoMisiones row = g.AddComponent<ItemListadoMisiones>();
			row.txTitulo = Label("Title", g, "");
			row.txProgreso = Label("Progress", g, "");
			row.txReward = Label("Reward", g, "");
			// The Done tick starts visible, while the selection arrow starts hidden.
			row.tickCompletado = Label("Done", g, "Done!").gameObject;
			row.flechaSeleccion = Obj("Arrow", g, false);
			Engine.FillBlanks(row);
			return row;
		}

		/// <summary>
		/// The daily missions overlay: active when Home starts (it shows new missions by itself, else
		/// hides), with its waiting, finished, collect, missions and replace blocks.
		/// </summary>
		static void DailyMissions(GameObject parent)
		{
			// The overlay itself is active, but all of its blocks start inactive.
			GameObject g = Obj("DailyMissions", parent);
			DailyRewardOverlayController missions = g.AddComponent<DailyRewardOverlayController>();
			missions.goHeader = Obj("Header", g);
			missions.txHeaderTitle = Label("Title", missions.goHeader, "");
			missions.btnClose = Btn("CloseMissionsButton", g, missions, "Hide").gameObject;
			missions.WaitingBlock = Obj("Waiting", g, false);
			missions.txTiempoRestanteEspera = Label("NextMissionsIn", missions.WaitingBlock, "");
			missions.Finished1Block = Obj("MissionDone", g, false);
			Label("MissionDoneText", missions.Finished1Block, "Mission complete!");
			Btn("ContinueMissionsButton", missions.Finished1Block, missions, "Reload");
			missions.MisionesBlock = Obj("Missions", g, false);
			missions.mision1 = MissionRow("Mission1", missions.MisionesBlock);
			missions.mision2 = MissionRow("Mission2", missions.MisionesBlock);
			missions.mision3 = MissionRow("Mission3", missions.MisionesBlock);
			missions.txRewardText = Label("MissionsReward", missions.MisionesBlock, "");
			missions.goReemplazar = Btn("ReplaceMissionButton", missions.MisionesBlock, missions, "ShowReemplazar").gameObject;
			missions.goReemplazarWaiting = Obj("ReplaceWaiting", missions.MisionesBlock);
			missions.txReemplazarTime = Label("ReplaceIn", missions.goReemplazarWaiting, "");
			missions.cartaRecompensa = PageCard("RewardCard", missions.MisionesBlock).GetComponent<CardUI>();
			missions.ReemplazarBlock = Obj("Replace", g, false);
			missions.mision1Reemplazar = MissionRow("ReplaceMission1", missions.ReemplazarBlock);
			missions.mision2Reemplazar = MissionRow("ReplaceMission2", missions.ReemplazarBlock);
			missions.mision3Reemplazar = MissionRow("ReplaceMission3", missions.ReemplazarBlock);
			// Each replace row becomes a button calling ReplaceSlot with its index, 0 to 2. Click
			// also gives the row an Image.
			for (int slot = 0; slot < 3; slot++)
				Click(new[] { missions.mision1Reemplazar, missions.mision2Reemplazar, missions.mision3Reemplazar }[slot].gameObject, missions, "ReplaceSlot", slot);
			Btn("BackToMissionsButton", missions.ReemplazarBlock, missions, "HideReemplazar");
			missions.RecogerBlock = Obj("Collect", g, false);
			missions.txRewardTextRecoger = Label("CollectReward", missions.RecogerBlock, "");
			missions.cartaRecompensaRecoger = PageCard("CollectCard", missions.RecogerBlock).GetComponent<CardUI>();
			Btn("CollectRewardButton", missions.RecogerBlock, missions, "GetReward");
			Engine.FillBlanks(missions);
		}
	
		/// <summary>The offer: its countdown, the items it gives and the button that buys it.</summary>
		static void Offer(global::Home home, GameObject section)
		{
			OfferManager offer = section.AddComponent<OfferManager>();
			// Two items, each able to show coins, packs or a player, with a name and a blank
			// sprite for each type.
			offer.itemControllers = new OfferItemController[2];
			for (int i = 0; i < 2; i++)
			{
				GameObject item = Obj("OfferItem" + (i + 1), section);
				OfferItemController controller = offer.itemControllers[i] = item.AddComponent<OfferItemController>();
				controller.quantityText = Label("Quantity", item, "");
				controller.typeText = Label("Type", item, "");
				controller.typeItems = new List<OfferItemController.TypeItem>
				{
					new OfferItemController.TypeItem { type = RewardTypes.Coins, name = "COINS", sprite = new Sprite() },
					new OfferItemController.TypeItem { type = RewardTypes.Packs, name = "PACKS", sprite = new Sprite() },
					new OfferItemController.TypeItem { type = RewardTypes.Player, name = "PLAYER", sprite = new Sprite() }
				};
				Engine.FillBlanks(controller);
			}
			Countdown<CountdownOffer>(Obj("Countdown", section));
			Btn("BuyOfferButton", section, offer, "Comprar");
			Btn("HomeButton", section, home, "LoadHome");
			// The countdown on Home's offer button uses the home variant, so it gets a single Time
			// label.
			Countdown<CountdownOfferHome>(home.offerButton.gameObject);
		}

		static void Countdown<T>(GameObject g) where T : CountdownOffer
		{
			T countdown = g.AddComponent<T>();
			countdown.elements = new List<Text>();
			// The test is an exact type match, so only CountdownOffer gets the four unit labels,
			// and any subclass gets just "Time".
			foreach (string unit in typeof(T) == typeof(CountdownOffer) ? new[] { "Days", "Hours", "Minutes", "Seconds" } : new[] { "Time" })
				countdown.elements.Add(Label(unit, g, ""));
			Engine.FillBlanks(countdown);
		}
	}

	/// <summary>A shop page's animator starts with the open button hidden; Packs' EsperaparaActivar
	/// shows it half a second later when the page has packs.</summary>
	public class PackPageAnim : MonoBehaviour
	{
		/// <summary>
		/// Both shop pages point at the same open button, so enabling either page hides it.
		/// </summary>
		public GameObject openButton;
		void OnEnable() { openButton.SetActive(false); }
	}
}
