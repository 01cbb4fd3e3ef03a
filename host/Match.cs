// The match scenes (Game, and Tutorial on the same board): the game manager with its players, the
// hand and the board, the match's overlays, and the prefabs of the card, the token and the coin.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each holds its prefab once built and stays null until the matching property below is
		/// first read; nothing else in this class sets them.
		/// </summary>
		static GameObject cardPrefab, tokenPrefab, coinPrefab;

		/// <summary>The card of the hands: its pointer events reach CardUI, and "Robar" ends with OnEnterEnd.</summary>
		public static GameObject CardPrefab
		{
			get
			{
				// The ?? builds the card only on the first read and stores it, so every later read
				// gets this same object: TokenPrefab, the hand, the remote player and the sell
				// overlay in Prefabs all share it.
				return cardPrefab ?? (cardPrefab = Engine.BuildAsset(() =>
				{
					var g = new GameObject("Card");
					CardUI card = g.AddComponent<CardUI>();
					IngameCardController ingame = Add<IngameCardController>(g);
					ingame.speed = 10f;
					Add<SelectionCardController>(g);
					card.nameText = Label("Name", g, "");
					card.topText = Label("Top", g, "");
					card.bottomText = Label("Bottom", g, "");
					card.leftText = Label("Left", g, "");
					card.rightText = Label("Right", g, "");
					card.BackgroundTint = Obj("Background", g);
					// The Image goes on a Tint child of the background, not on the background
					// object itself.
					Obj("Tint", card.BackgroundTint).AddComponent<Image>();
					card.newIcon = Obj("New", g, false);
					card.newIcon.AddComponent<Animator>();
					card.glowLines = Obj("Glow", g, false);
					card.numberGlowLines = Obj("NumberGlow", g, false);
					Engine.FillBlanks(card);
					// efectoShinyBase and efectoShinyStats are not assigned above, so these two
					// lines come after FillBlanks(card) and rely on that call having given them
					// objects to add the OrbAnimator to.
					card.efectoShinyBase.gameObject.AddComponent<OrbAnimator>();
					card.efectoShinyStats.gameObject.AddComponent<OrbAnimator>();
					Clip(g, "Robar", 0.8f, "OnEnterEnd");
					// Pointer down, begin drag and pointer up reach the CardUI methods of the same
					// names, while a full click reaches CartaPulsada instead.
					On(g, EventTriggerType.PointerDown, card, "PointerDown");
					On(g, EventTriggerType.BeginDrag, card, "BeginDrag");
					On(g, EventTriggerType.PointerUp, card, "PointerUp");
					On(g, EventTriggerType.PointerClick, card, "CartaPulsada");
					return g;
				}));
			}
		}

		/// <summary>A token of the board: its renderer's materials by name, as TokenTextureController reads them.</summary>
		static GameObject TokenPrefab
		{
			get
			{
				return tokenPrefab ?? (tokenPrefab = Engine.BuildAsset(() =>
				{
					var g = new GameObject("Token");
					PlayerToken token = g.AddComponent<PlayerToken>();
					MeshRenderer renderer = g.AddComponent<MeshRenderer>();
					// Eight materials in this fixed order, each with only its name set, so
					// whatever reads them by name must use exactly these strings.
					renderer.materials = new[] { "Rareza", "Lado Azul", "FondoCara", "Cara", "N_Superior", "N_inferior", "N_Izquierda", "N_Derecha" }
						.Select(n => new Material { name = n }).ToArray();
					token._TextureGenerator = g.AddComponent<TokenTextureController>();
					g.AddComponent<OrbAnimator>();
					Obj("Model", g).AddComponent<Animator>();
					token.cardPrefab = CardPrefab.GetComponent<CardUI>();
					token.bonusTag = Obj("Bonus", g, false);
					// A single TextMesh on a child of the Bonus tag makes up the whole bonusTexts
					// array.
					token.bonusTexts = new[] { Obj("BonusText", token.bonusTag).AddComponent<TextMesh>() };
					foreach (string glow in new[] { "playerGlow", "enemyGlow", "protectedGlow", "rarityGlow" })
						typeof(PlayerToken).GetField(glow).SetValue(token, Obj(glow, g, false));
					// Pointer down passes the token's own GameObject to ShowCard; pointer up calls
					// HideCard with no argument.
					On(g, EventTriggerType.PointerDown, token, "ShowCard", g);
					On(g, EventTriggerType.PointerUp, token, "HideCard");
					Engine.FillBlanks(token);
					return g;
				}));
			}
		}

		/// <summary>The coin toss: who begins comes from IsLila, then the coin goes.</summary>
		static GameObject CoinPrefab
		{
			get
			{
				return coinPrefab ?? (coinPrefab = Engine.BuildAsset(() =>
				{
					var g = new GameObject("Coin");
					CtrlMoneda coin = g.AddComponent<CtrlMoneda>();
					coin.anillo = Obj("Ring", g);
					// The ring's renderer gets two materials, InteriorGrandeA first, then
					// InteriorGrandeB.
					coin.anillo.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "InteriorGrandeA" }, new Material { name = "InteriorGrandeB" } };
					coin.youBegin = Obj("YouBegin", g).AddComponent<TextMesh>();
					coin.youBegin.text = "You begin";
					coin.rivalBegin = Obj("RivalBegins", g).AddComponent<TextMesh>();
					coin.rivalBegin.text = "Rival begins";
					Engine.FillBlanks(coin);
					// The coin's timeline runs as follows: ActivarSonido at 1 s; then at 2 s
					// EmpiezaJugador when IsLila is 1 or EmpiezaRival when it is -1; and
					// Eliminar_moneda at 5 s.
					Clip(g, "", 1f, "ActivarSonido");
					Clip(g, "IsLila=1", 2f, "EmpiezaJugador");
					Clip(g, "IsLila=-1", 2f, "EmpiezaRival");
					Clip(g, "", 5f, "Eliminar_moneda");
					return g;
				}));
			}
		}

		/// <summary>The match scene; the tutorial builds it with its own manager, hand, board and rival.</summary>
		static T Match<T, THand, TBoard, TRemote>(GameObject canvas) where T : GameManager where THand : HandManager where TBoard : BoardManager where TRemote : RemotePlayer
		{
			// The overlay canvas sits under the match canvas, and the chained assignment below
			// makes its transform both canvasOverlay and OverlayPosition.
			GameObject overlay = Canvas(canvas);
			GameObject gmObject = Obj("GameManager", canvas);
			T gm = gmObject.AddComponent<T>();
			Add<DoubleCoin>(gmObject);
			gm.canvasOverlay = gm.OverlayPosition = overlay.transform;
			// This one SoundGameManager is shared: the hand, the plays animation manager and the
			// options menu all take gm.sound.
			gm.sound = Add<SoundGameManager>(Obj("GameSound", canvas));

			GameObject boardObject = Obj("Board", canvas);
			gm.board = boardObject.AddComponent<TBoard>();
			// The board and, further down, the hand both point back at the same manager.
			gm.board.gameManager = gm;
			gm.board.tokenPrefab = TokenPrefab.GetComponent<PlayerToken>();
			gm.board.userTurnBorder = Obj("UserTurnBorder", boardObject, false);
			gm.board.rivalTurnBorder = Obj("RivalTurnBorder", boardObject, false);
			gm.board.playoffLogotype = Obj("PlayoffLogo", boardObject, false);
			// rows and columns are read from the TBoard just added, so the grid has whatever size
			// that type starts with. Rows are built from the last down to 0, each from left to
			// right. A cell sits at x = 300 + column·200, y = 900 + row·200, so row 2, column 1
			// lands at (500, 1300).
			for (int row = gm.board.rows - 1; row >= 0; row--)
				for (int column = 0; column < gm.board.columns; column++)
				{
					// The name joins the row and column digits: row 1, column 2 gives Cell12.
					GameObject cellObject = Obj("Cell" + row + column, boardObject);
					cellObject.transform.localPosition = new Vector3(300 + column * 200, 900 + row * 200, 0);
					Cell cell = cellObject.AddComponent<Cell>();
					cell.row = row;
					cell.column = column;
					cell.selectedHighlight = Obj("Selected", cellObject, false);
					// The blocked label is built and then switched off, so every cell starts
					// unblocked.
					cell.blockedObject = Label("Blocked", cellObject, "blocked").gameObject;
					cell.blockedObject.SetActive(false);
					cell.bonusText = Label("Bonus", cellObject, "");
				}

			GameObject userObject = Obj("UserPlayer", canvas);
			UserPlayer user = userObject.AddComponent<UserPlayer>();
			gm.userPlayer = user;
			GameObject handObject = Obj("Hand", userObject);
			user.hand = handObject.AddComponent<THand>();
			user.hand.gameManager = gm;
			user.hand.sound = gm.sound;
			user.hand.cardPrefab = CardPrefab.GetComponent<CardUI>();
			// The Deck child's RectTransform becomes the hand's initialPosition, placed at (1000,
			// 100).
			user.hand.initialPosition = Obj("Deck", handObject).GetComponent<RectTransform>();
			user.hand.initialPosition.localPosition = new Vector3(1000, 100, 0);
			user.hand.handPositions = new RectTransform[5];
			// Five slots, matching the array length: x = 150 + i·180 at y = 300, so slot 0 is at
			// 150 and slot 4 at 870.
			for (int i = 0; i < 5; i++)
			{
				user.hand.handPositions[i] = (RectTransform)Obj("Slot" + i, handObject).transform;
				user.hand.handPositions[i].localPosition = new Vector3(150 + i * 180, 300, 0);
			}
			gm.remotePlayer = Obj("RemotePlayer", canvas).AddComponent<TRemote>();
			// The remote player takes the card GameObject itself, whereas the hand took its CardUI
			// component.
			gm.remotePlayer.cardPrefab = CardPrefab;
			gm.remotePlayer.transform.localPosition = new Vector3(540, 2400, 0);

			// Both scores start as "0", and each gets an Animation component.
			gm.scoreHome = Label("ScoreHome", canvas, "0");
			gm.scoreHome.gameObject.AddComponent<Animation>();
			gm.scoreRival = Label("ScoreRival", canvas, "0");
			gm.scoreRival.gameObject.AddComponent<Animation>();

			GameObject network = Obj("NetworkUI", canvas);
			gm.netUIManager = network.AddComponent<NetworkUIManager>();
			gm.netUIManager.lookingForOpponent = Obj("LookingForOpponent", network, false).AddComponent<FindingOpponent>();
			// The cancel button is a child of the looking-for-opponent object, so it is under that
			// object's switched-off state.
			gm.netUIManager.cancelLookingForOpponentButton = Obj("CancelLookingButton", gm.netUIManager.lookingForOpponent.gameObject);

			gm.headerManager = Add<HeaderInfoManager>(Obj("Header", canvas));
			GameObject vs = Obj("VS", canvas, false);
			gm.vsUIManager = vs.AddComponent<VsUIManager>();
			// For each side this builds VS/{side}DivisionGroup/{side}Division with a DivisionText
			// label. It also adds a TopDivision beside the division under the group, and the
			// division's Image goes to userDivisionContainer or rivalDivisionContainer.
			foreach (string side in new[] { "User", "Rival" })
			{
				GameObject container = Obj(side + "Division", Obj(side + "DivisionGroup", vs));
				Label("DivisionText", container, "");
				Obj("TopDivision", container.transform.parent.gameObject, false);
				Image division = container.AddComponent<Image>();
				if (side == "User") gm.vsUIManager.userDivisionContainer = division; else gm.vsUIManager.rivalDivisionContainer = division;
			}
			Engine.FillBlanks(gm.vsUIManager);
			// maskUser and maskRival are not set in this method, so this line follows
			// FillBlanks(gm.vsUIManager) and then gives each mask a UserPicture child with an
			// Image.
			foreach (Image mask in new[] { gm.vsUIManager.maskUser, gm.vsUIManager.maskRival }) Obj("UserPicture", mask.gameObject).AddComponent<Image>();
			gm.userTimeBar = Add<TimeBar>(Obj("UserTimeBar", canvas));
			gm.rivalTimeBar = Add<TimeBar>(Obj("RivalTimeBar", canvas));

			PlaysAnimationManager plays = Obj("PlaysAnimation", canvas).AddComponent<PlaysAnimationManager>();
			gm.playsAnimationManager = plays;
			plays.sound = gm.sound;
			// doubleFlip, tripleFlip and perfect must be public fields of PlaysAnimationManager;
			// each gets its own child object carrying an Animation.
			foreach (string flip in new[] { "doubleFlip", "tripleFlip", "perfect" })
			{
				GameObject g = Obj(flip, plays.gameObject);
				g.AddComponent<Animation>();
				typeof(PlaysAnimationManager).GetField(flip).SetValue(plays, g);
			}
			plays.cameraShake = Add<CameraShake>(Obj("CameraShake", canvas));
			plays.cameraShakeUI = Add<CameraShakeUI>(Obj("CameraShakeUI", canvas));
			Engine.FillBlanks(plays);

			GameObject intro = Obj("SpecialRules", canvas, false);
			gm.introSpecialMatch = Add<SpecialGameIntro>(intro);
			// The intro calls Done at 1 s, and its fullOut clip calls CloseAndContinue at 0.5 s.
			Clip(intro, "", 1f, "Done");
			Clip(intro, "fullOut", 0.5f, "CloseAndContinue");
			gm.moneda_Pref = CoinPrefab.GetComponent<CtrlMoneda>();
			gm.moneda_pos = Obj("CoinPosition", canvas).transform;
			gm.congratulationsPrefab = Congratulations();

			GameObject options = Obj("Options", canvas);
			OptionsManager optionsManager = options.AddComponent<OptionsManager>();
			optionsManager.SM = gm.sound;
			// The background music's AudioSource is the only entry of gm.sound.musics, so the
			// sound manager and the options menu hold the same source.
			optionsManager.backgroundSound = Sound("BackgroundMusic", canvas, "match music", true).gameObject;
			gm.sound.musics = new[] { optionsManager.backgroundSound.GetComponent<AudioSource>() };
			Btn("OptionsButton", options, optionsManager, "OpenOptionsPanel");
			optionsManager.optionsPanel = Obj("OptionsPanel", options);
			optionsManager.musicBtn = Btn("MusicButton", optionsManager.optionsPanel, optionsManager, "SwitchMusic").gameObject;
			optionsManager.effectsBtn = Btn("EffectsButton", optionsManager.optionsPanel, optionsManager, "SwitchEffects").gameObject;
			Btn("QuitButton", optionsManager.optionsPanel, optionsManager, "QuitGame");
			Btn("ContinueButton", optionsManager.optionsPanel, optionsManager, "ContinueGame");
			Engine.FillBlanks(optionsManager);
			Emojis(canvas);
			// FillBlanks(gm) runs last, after every field set by hand, the emoji chat included.
			Engine.FillBlanks(gm);
			return gm;
		}
	
		/// <summary>The quick chat: the menu of emojis and phrases, what was sent and received (hidden
		/// by its clip after three seconds), and the rival's mute.</summary>
		static void Emojis(GameObject canvas)
		{
			GameObject root = Obj("Emojis", canvas);
			EmojiMenuController chat = root.AddComponent<EmojiMenuController>();
			Btn("ChatButton", root, chat, "ShowMenu");
			chat.iconSilencioRival = Btn("MuteRivalButton", root, chat, "SilenceRival").image;
			chat.EmojiMenu = Obj("EmojiMenu", root, false);
			// GetNames lists the enum's names in value order. The loop skips index 0 and casts
			// each index back to the enum, which pairs a name with its own value only when the
			// values run 0, 1, 2… in that order.
			string[] names = System.Enum.GetNames(typeof(EmojiMenuController.Emojis));
			for (int i = 1; i < names.Length; i++)
				Btn(names[i], chat.EmojiMenu, chat, "SendEmoji").gameObject.AddComponent<EmojiButton>().emoji = (EmojiMenuController.Emojis)i;
			foreach (string side in new[] { "Sent", "Received" })
			{
				GameObject emojis = Obj(side + "Emojis", root, false);
				// Reflection fills SentEmojisParent, SentEmojis and SentText, then the Received
				// ones; each of the six must be a public field of EmojiMenuController.
				typeof(EmojiMenuController).GetField(side + "EmojisParent").SetValue(chat, emojis);
				// Range(1, 5) takes names[1] through names[5], so each side gets five labels named
				// and captioned after the emoji, and the enum needs at least six names.
				typeof(EmojiMenuController).GetField(side + "Emojis").SetValue(chat, Enumerable.Range(1, 5).Select(e => Label(names[e], emojis, names[e]).gameObject).ToArray());
				GameObject text = Obj(side + "Text", root, false);
				Label("Text", text, "");
				foreach (GameObject shown in new[] { emojis, text })
				{
					shown.AddComponent<DisableSelf>();
					Clip(shown, "", 3f, "DisableMe");
				}
				typeof(EmojiMenuController).GetField(side + "Text").SetValue(chat, text);
			}
			// Each of the six phrases gets a single text option.
			chat.TextHolaOptions = new[] { "chat_hola" };
			chat.TextBienJugadoOptions = new[] { "chat_bien_jugado" };
			chat.TextGraciasOptions = new[] { "chat_gracias" };
			chat.TextAmenazaOptions = new[] { "chat_amenaza" };
			chat.TextUpsOptions = new[] { "chat_ups" };
			chat.TextAdiosOptions = new[] { "chat_adios" };
			Engine.FillBlanks(chat);
		}
}
}
