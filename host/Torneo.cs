// The tournament: the "Torneo" scene (the line-up, the three rounds with their rewards, play and
// collect), the entry pop-up, the reward overlay and the screen that opens the tournaments.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// The three round names, indexed 0 to 2. They name the round objects once their hyphen is
		/// removed, and they also appear in the won and lost labels.
		/// </summary>
		static readonly string[] rounds = { "Quarter-finals", "Semi-finals", "Final" };

		static void Torneo()
		{
			GameObject canvas = Canvas(null, "Canvas");
			GameObject overlay = Canvas(canvas);
			GameObject root = Obj("Torneo", canvas);
			TournamentController t = root.AddComponent<TournamentController>();
			t.mainCanvasOverlay = overlay.transform;
			// The overlay transform serves both as the main overlay and as the parent for rewards.
			t.rewardsParent = overlay.transform;
			t.imagesContainer = Add<ImagenesTorneo>(root);
			// The three sprites are in order: gold, silver, bronze.
			t.imagesContainer.anillos = new[] { "gold", "silver", "bronze" }.Select(n => new Sprite { name = n }).ToArray();
			root.AddComponent<ImagenesAlineacion>().imagenesAlineacionSprite = Enumerable.Range(0, 6).Select(r => new Sprite { name = "slot" + r }).ToArray();
			t.phaseText = Label("Phase", root, "");
			GameObject slots = Obj("Lineup", root);
			t.lineUpCards = new LineUpCardUI[Config.NUM_PLAYERS_IN_LINE_UP];
			for (int i = 0; i < Config.NUM_PLAYERS_IN_LINE_UP; i++)
			{
				// Slot names count from 1, so the first slot is Slot1.
				GameObject slot = Obj("Slot" + (i + 1), slots);
				slot.AddComponent<Animator>().enabled = false;
				t.lineUpCards[i] = slot.AddComponent<LineUpCardUI>();
				t.lineUpCards[i].nameText = Label("Name", slot, "");
				Engine.FillBlanks(t.lineUpCards[i]);
			}
			t.rewardUIList = new System.Collections.Generic.List<RewardUIController>();
			// sides[r] lines up with rounds[r]: quarter-finals take Izquierdo, semi-finals Central
			// and the final Derecho.
			string[] sides = { "Izquierdo", "Central", "Derecho" };
			for (int r = 0; r < 3; r++)
			{
				// Removing the hyphen gives Quarterfinals, Semifinals and Final.
				GameObject round = Obj(rounds[r].Replace("-", ""), root);
				RewardUIController reward = round.AddComponent<RewardUIController>();
				reward.textField = Label("Reward", round, "");
				reward.tickLoser = Label("LostMark", round, "x").gameObject;
				reward.tickLoser.SetActive(false);
				reward.padlock = Obj("Padlock", round).AddComponent<Animator>();
				Engine.FillBlanks(reward);
				t.rewardUIList.Add(reward);
				// GetField(string) finds only public fields. The names "tic"/"cross" plus the side
				// must match public GameObject fields of TournamentController, or GetField returns
				// null and SetValue throws.
				typeof(TournamentController).GetField("tic" + sides[r]).SetValue(t, Label("Won", round, rounds[r] + " won").gameObject);
				typeof(TournamentController).GetField("cross" + sides[r]).SetValue(t, Label("Lost", round, rounds[r] + " lost").gameObject);
			}
			// All six won and lost marks are hidden once they exist. Each value is cast back to
			// GameObject to reach SetActive.
			foreach (string field in new[] { "ticIzquierdo", "crossIzquierdo", "ticCentral", "crossCentral", "ticDerecho", "crossDerecho" })
				((GameObject)typeof(TournamentController).GetField(field).GetValue(t)).SetActive(false);
			t.jugarPartido = Btn("PlayButton", root, t, "PlayMatch");
			t.recogerRecompensa = Btn("CollectRewardButton", root, t, "GetReward", null, false);
			// The label also gets an I18N component keyed "Recompensa".
			Label("CollectText", t.recogerRecompensa.gameObject, "Collect reward").gameObject.AddComponent<I18N>().key = "Recompensa";
			Btn("HomeButton", root, t, "GoHome");

			GameObject welcome = Obj("WelcomeToTheTournament", overlay, false);
			WelcomeToTheTournament w = t.welcomeAnimationRoot = welcome.AddComponent<WelcomeToTheTournament>();
			Label("WelcomeText", welcome, "Welcome to the tournament! Your line-up:");
			// Enumerable.Range starts at 1, so the targets are Position1 to PositionN, one per
			// line-up slot.
			w.positions = Enumerable.Range(1, Config.NUM_PLAYERS_IN_LINE_UP).Select(i => Obj("Position" + i, welcome)).ToArray();
			w.cardInstantiate = CardPrefab;
			// This gives the welcome script a link back to its controller.
			w.TGM = t;
			w.soundWelcome = welcome.AddComponent<AudioSource>();
			w.soundWelcome.clip = new AudioClip();
			Animator clip = welcome.AddComponent<Animator>();
			clip.enabled = false;
			// The animator stays disabled and holds the timed events. Each slot gets CreateLineUp
			// with its index at 0.1 s steps, and DestroyWelcome fires at 2.5 s. For example, with
			// three slots CreateLineUp fires at 0.1, 0.2 and 0.3 s with 0, 1 and 2.
			for (int i = 0; i < Config.NUM_PLAYERS_IN_LINE_UP; i++) clip.AddEvent("", 0.1f * (i + 1), "CreateLineUp", i);
			clip.AddEvent("", 2.5f, "DestroyWelcome");
			Engine.FillBlanks(t);
			Wake(canvas);
		}

		/// <summary>
		/// Registers builders under two resource paths. Each lambda creates the object only when
		/// that prefab is built.
		/// </summary>
		static void TorneoPrefabs()
		{
			Prefab("UI/Prefabs/PopupTorneoUI", () =>
			{
				var g = new GameObject("PopupTorneoUI");
				PopupOverlay popup = g.AddComponent<PopupOverlay>();
				Label("Title", g, "Tournament: win three rounds with a line-up dealt to you");
				popup.recompensa1 = Label("Reward1", g, "");
				popup.recompensa2 = Label("Reward2", g, "");
				popup.recompensa3 = Label("Reward3", g, "");
				// The free-entry and coin buttons both call PagarCoins. The free one is kept as
				// its GameObject, the coin one as its Button, whose child shows the price.
				popup.btnFree = Btn("FreeEntryButton", g, popup, "PagarCoins", null, false).gameObject;
				Label("FreeText", popup.btnFree, "Free entry");
				popup.btnCoins = Btn("CoinsButton", g, popup, "PagarCoins", null, false);
				popup.coinsPriceText = Label("Price", popup.btnCoins.gameObject, "");
				popup.btnMoney = Btn("MoneyButton", g, popup, "PagarDinero", null, false);
				popup.realmoneyPriceText = Label("Price", popup.btnMoney.gameObject, "");
				popup.lockedBlock = Obj("Locked", g, false);
				popup.lockedMessage = Label("LockedMessage", popup.lockedBlock, "");
				Btn("CloseButton", g, popup, "CerrarOverlay");
				return g;
			});
			Prefab("UI/Prefabs/OverlayFinalTorneo", () =>
			{
				var g = new GameObject("OverlayFinalTorneo");
				OverlayFinalTorneo final = g.AddComponent<OverlayFinalTorneo>();
				final.titulo = Label("Title", g, "");
				final.subtitulo = Label("Subtitle", g, "");
				final.descripcion = Label("Description", g, "");
				final.win = Obj("Medal", g, false);
				final.win.AddComponent<MedallaAS>();
				// The medal's clip runs for 1 second and ends with CambiarEscena.
				Clip(final.win, "MedallaAlfa", 1f, "CambiarEscena");
				Btn("CollectButton", final.win, final, "RecogerPremio");
				final.noWin = Obj("NoMedal", g, false);
				// There are two Continue buttons, one under noWin and one under rewardObject, and
				// both call SalirMenuPrincipal.
				Btn("ContinueButton", final.noWin, final, "SalirMenuPrincipal");
				final.rewardObject = Obj("Reward", g, false);
				final.numPacks = Label("Quantity", final.rewardObject, "");
				Btn("ContinueButton", final.rewardObject, final, "SalirMenuPrincipal");
				Engine.FillBlanks(final);
				return g;
			});
		}

		/// <summary>The screen a promotion to the tournament league shows at the end of a match.</summary>
		public static GameObject Congratulations()
		{
			// Unlike the scene builders, this one is public and returns its object, built through
			// Engine.BuildAsset.
			return Engine.BuildAsset(() =>
			{
				var g = new GameObject("FinalScreenCongratulations");
				FinalScreenCongratulations screen = g.AddComponent<FinalScreenCongratulations>();
				Label("Text", g, "Congratulations! Tournaments are open to you.");
				Btn("HomeButton", g, screen, "GoHome");
				return g;
			});
		}
	}
}
