// The prefabs the scripts load by path (Resources.Load) or hold in inspector fields, built as assets:
// they wake only in their copies.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	/// <summary>
	/// Registers a builder for each prefab under the path the scripts load it by, and keeps the
	/// coin bar, which has no path.
	/// </summary>
	public static class Prefabs
	{
		/// <summary>
		/// Assigned at the end of Register; null before Register has run.
		/// </summary>
		public static GameObject CoinBar;

		/// <summary>
		/// Each Prefab call pairs a Resources path with a builder. Several builders share the
		/// helpers below, and the sell overlay reuses Scenes.CardPrefab.
		/// </summary>
		public static void Register()
		{
			Prefab("Networking/PhotonManager", () =>
			{
				var g = new GameObject("PhotonManager");
				// PhotonManager and NetworkManager live on one shared object.
				Add<PhotonManager>(g);
				Add<NetworkManager>(g);
				return g;
			});
			Prefab("UI/Prefabs/SpinnerOverlay", () =>
			{
				var g = new GameObject("SpinnerOverlay");
				Add<UIOverlaySpinner>(g);
				Label("Spinner", g, "...");
				return g;
			});
			// These three overlays share one layout from Message and differ only in object name
			// and path.
			Prefab("UI/Prefabs/OverlayMessage", () => Message("OverlayMessage"));
			Prefab("UI/Prefabs/ErrorGlitchOverlay", () => Message("ErrorGlitchOverlay"));
			Prefab("UI/Prefabs/ErrorCoinsOverlay", () => Message("ErrorCoinsOverlay"));
			Prefab("UI/Prefabs/OverlayMessageWithCancel", () =>
			{
				var g = new GameObject("OverlayMessageWithCancel");
				UIOverlayWithCancel o = g.AddComponent<UIOverlayWithCancel>();
				o.title = Label("Title", g, "");
				o.message = Label("Message", g, "");
				o.btnAccept = Btn("AcceptButton", g, o, "Close");
				// The accept label shows OK and carries the key btn_yes; the cancel label below
				// pairs Cancel with btn_no.
				Add<I18N>(Label("AcceptText", o.btnAccept.gameObject, "OK").gameObject).key = "btn_yes";
				o.btnCancel = Btn("CancelButton", g, o, "cancelAction");
				Add<I18N>(Label("CancelText", o.btnCancel.gameObject, "Cancel").gameObject).key = "btn_no";
				return g;
			});
			Prefab("UI/Prefabs/FinalGame/FinalScreenNormal", () =>
			{
				var g = new GameObject("FinalScreenNormal");
				FinalScreenNormal screen = g.AddComponent<FinalScreenNormal>();
				screen.starParent = Obj("Stars", g);
				// The out arguments are the screen's own fields, so FinalButtons writes the three
				// buttons straight into them.
				FinalButtons(g, screen, out screen.btn_Continuar, out screen.btn_Compuesto, out screen.btn_2XCoins);
				// Only the normal screen gets the four star prefabs; Star makes each one without a
				// parent, apart from g.
				Stars(out screen.fullStarPrefab, out screen.emptyStarPrefab, out screen.winStarPrefab, out screen.loseStarPrefab);
				Engine.FillBlanks(screen);
				return g;
			});
			Prefab("UI/Prefabs/FinalGame/FinalScreenLegend", () =>
			{
				var g = new GameObject("FinalScreenLegend");
				FinalScreenLegend screen = g.AddComponent<FinalScreenLegend>();
				FinalButtons(g, screen, out screen.btn_Continuar, out screen.btn_Compuesto, out screen.btn_2XCoins);
				Engine.FillBlanks(screen);
				return g;
			});
			Prefab("UI/Prefabs/FinalGame/FinalScreenFriends", () =>
			{
				var g = new GameObject("FinalScreenFriends");
				FinalScreenFriends screen = g.AddComponent<FinalScreenFriends>();
				// Win, draw and lose are each a FriendScreenCtrl on its own child, all three
				// passed false.
				screen.winMatch = Add<FriendScreenCtrl>(Obj("WinMatch", g, false));
				screen.drawMatch = Add<FriendScreenCtrl>(Obj("DrawMatch", g, false));
				screen.loseMatch = Add<FriendScreenCtrl>(Obj("LoseMatch", g, false));
				Btn("ContinueButton", g, screen, "BackHome");
				screen.FbShareButton = Btn("ShareButton", g, screen, "FacebookSharing").gameObject;
				screen.FbInviteFriendsButton = Btn("InviteButton", g, screen, "InviteFriends").gameObject;
				Engine.FillBlanks(screen);
				return g;
			});
			Prefab("UI/Prefabs/FinalGame/FinalScreenTournament", () =>
			{
				var g = new GameObject("FinalScreenTournament");
				FinalScreenTournament screen = g.AddComponent<FinalScreenTournament>();
				foreach (string result in new[] { "winMatch", "drawMatch", "loseMatch" })
					typeof(FinalScreenTournament).GetField(result).SetValue(screen, Obj(result, g, false));
				screen.btnContinue = Btn("ContinueButton", g, screen, "BackTorneo").gameObject;
				Add<I18N>(Label("ContinueText", screen.btnContinue, "Continue").gameObject).key = "bt_continue";
				// Play again and double coins take the same null and false arguments as the
				// double-coins button in FinalButtons.
				screen.btnVolveraJugar = Btn("PlayAgainButton", g, screen, "PlayMatch", null, false).gameObject;
				screen.btn2xCoins = Btn("DoubleCoinsButton", g, screen, "boton_dobleCoins", null, false).gameObject;
				Engine.FillBlanks(screen);
				return g;
			});
			Prefab("UI/Prefabs/OverlayScreenshotFichas", () =>
			{
				var g = new GameObject("OverlayScreenshotFichas");
				FichasScreenshoot screenshot = g.AddComponent<FichasScreenshoot>();
				screenshot.fichas = new System.Collections.Generic.List<TokenTextureController>();
				// Five tokens, Token1 to Token5. Each gets TokenMaterials before its
				// TokenTextureController and joins fichas in that order.
				for (int i = 1; i <= 5; i++)
				{
					GameObject token = Obj("Token" + i, g);
					Scenes.TokenMaterials(token);
					screenshot.fichas.Add(token.AddComponent<TokenTextureController>());
				}
				Label("ShareText", g, "Sharing your new cards...");
				return g;
			});
			Prefab("Tutorial/WelcomeLineUpTutorial", () =>
			{
				var g = new GameObject("WelcomeLineUpTutorial");
				WelcomeLineUpMessage message = g.AddComponent<WelcomeLineUpMessage>();
				Label("WelcomeText", g, "Your new players can join your line-up!");
				Btn("GoToLineUpButton", g, message, "Close");
				return g;
			});
			Prefab("UI/Prefabs/OverlaySellCard", () =>
			{
				var g = new GameObject("OverlaySellCard");
				UIOverlaySellCard sell = g.AddComponent<UIOverlaySellCard>();
				// The overlay reuses the match card's CardUI, and parentTransform is the Card
				// child's RectTransform.
				sell.cardUIPrefab = Scenes.CardPrefab.GetComponent<CardUI>();
				sell.parentTransform = (RectTransform)Obj("Card", g).transform;
				Label("SellText", g, "Sell this card for");
				sell.price = Label("Price", g, "");
				sell.btnAccept = Btn("SellButton", g, sell, "venderCarta");
				sell.cancel = Btn("CancelButton", g, sell, "cancelAction");
				return g;
			});
			Prefab("UI/Prefabs/OverlaySellRepeat", () =>
			{
				var g = new GameObject("OverlaySellRepeat");
				UIOverlaySellRepeat sell = g.AddComponent<UIOverlaySellRepeat>();
				sell.message = Label("Message", g, "");
				// Each rarity row fills number{rarity} and coins{rarity}, e.g. numberPro and
				// coinsPro; all ten must be public fields of UIOverlaySellRepeat.
				foreach (string rarity in new[] { "Pro", "Star", "Superstar", "Legend", "Mitica" })
				{
					GameObject row = Obj(rarity, g);
					typeof(UIOverlaySellRepeat).GetField("number" + rarity).SetValue(sell, Label("Cards", row, ""));
					typeof(UIOverlaySellRepeat).GetField("coins" + rarity).SetValue(sell, Label("Coins", row, ""));
				}
				sell.coins = Label("TotalCoins", g, "");
				sell.btnAccept = Btn("SellButton", g, sell, "venderCartas");
				sell.btnCancel = Btn("CancelButton", g, sell, "cancelAction");
				return g;
			});
			// The SeasonReward method itself is passed as the builder.
			Prefab("UI/Prefabs/SeasonReward", SeasonReward);
			// The coin bar is built right here with BuildAsset and kept in CoinBar, not registered
			// under a path.
			CoinBar = Engine.BuildAsset(() =>
			{
				var g = new GameObject("CoinBar");
				UserHeaderInfo header = g.AddComponent<UserHeaderInfo>();
				header.divStars = Obj("Stars", g);
				// The stars container carries the resizer; its two star prefabs come from Star
				// with no parent.
				header.containerStars = header.divStars.AddComponent<rectTransformRedimensioner>();
				header.starPrefab = Star("Star");
				header.starVoidPrefab = Star("EmptyStar");
				header.coins = Label("Coins", g, "");
				header.divisionText = Label("Division", g, "");
				header.legentScoreText = Label("LegendRank", g, "");
				header.dailyRewardsReady = Obj("DailyRewardsReady", g);
				// Both daily-reward states, ready and waiting, call OpenRewardsOverlay on their
				// own DailyRewardsHomeButton; the remaining-time label sits under the waiting one.
				Click(header.dailyRewardsReady, header.dailyRewardsReady.AddComponent<DailyRewardsHomeButton>(), "OpenRewardsOverlay");
				header.dailyRewardsWaiting = Obj("DailyRewardsWaiting", g);
				Click(header.dailyRewardsWaiting, header.dailyRewardsWaiting.AddComponent<DailyRewardsHomeButton>(), "OpenRewardsOverlay");
				header.dailyRewardsRemainingTime = Label("NextMissionsIn", header.dailyRewardsWaiting, "");
				Engine.FillBlanks(header);
				return g;
			});
		}

		/// <summary>The buttons of a final screen: continue (back Home; shown, as the screens relabel it
		/// after a loss), and, hidden until the result shows them, continue-and-share after a win and
		/// the coins doubled by a video.</summary>
		static void FinalButtons(GameObject g, MonoBehaviour screen, out GameObject continueButton, out GameObject composite, out GameObject doubleCoins)
		{
			// The continue button calls BackHome on the screen, and its label carries the key
			// bt_continue.
			continueButton = Btn("ContinueButton", g, screen, "BackHome").gameObject;
			Add<I18N>(Label("ContinueText", continueButton, "Continue").gameObject).key = "bt_continue";
			composite = Obj("WinButtons", g, false);
			// The share group's buttons call BtnComp rather than the screen, and its
			// ActivateFacebook toggle sits in the same group.
			BtnComp share = Add<BtnComp>(composite);
			share.ActivateFacebook = Obj("ShareToggle", composite).AddComponent<Toggle>();
			Btn("WinContinueButton", composite, share, "Continuar");
			Btn("ShareFriendsButton", composite, share, "CompartirAmigos");
			doubleCoins = Btn("DoubleCoinsButton", g, screen, "boton_dobleCoins", null, false).gameObject;
		}

		/// <summary>
		/// Builds the four star prefabs in the order of the out parameters, full, empty, win and
		/// lose, with no parent.
		/// </summary>
		static void Stars(out GameObject full, out GameObject empty, out GameObject win, out GameObject lose)
		{
			full = Star("FullStar");
			empty = Star("EmptyStar");
			win = Star("WinStar");
			lose = Star("LoseStar");
		}

		/// <summary>A star of the final screens and the header, named for what it shows.</summary>
		static GameObject Star(string name)
		{
			var g = new GameObject(name);
			// The star is only a Text showing "*".
			g.AddComponent<Text>().text = "*";
			return g;
		}

		/// <summary>
		/// The season reward: the intro, three balls that burst (their clip's events) into the coin,
		/// star and card rewards, and the level-up that starts the season.
		/// </summary>
		static GameObject SeasonReward()
		{
			var g = new GameObject("SeasonReward");
			SeasonRewardCtrl season = g.AddComponent<SeasonRewardCtrl>();
			// _inicio holds the intro text and the button that calls ChargeReward.
			season._inicio = Obj("Intro", g);
			Label("IntroText", season._inicio, "A new season begins! Here is your reward.");
			Btn("OpenRewardsButton", season._inicio, season, "ChargeReward");
			season._recompensa = Obj("Rewards", g, false);
			season._bg_de_recompensas = Obj("Balls", season._recompensa);
			// For balls 1 to 3, Rewar_Btn_AS holds the ball's number and the controller, and a
			// click calls Abrir_Recompensa_1 to _3. Its Explosión_pelota clip calls Fin_animacion1
			// at 0.5 s, then Fin_animacion at 0.6 s.
			for (int i = 1; i <= 3; i++)
			{
				GameObject ball = Obj("Ball" + i, season._bg_de_recompensas, false);
				Rewar_Btn_AS events = ball.AddComponent<Rewar_Btn_AS>();
				events.Reward_Number = i;
				events.Ctrl = season;
				Click(ball, season, "Abrir_Recompensa_" + i);
				Clip(ball, "Explosión_pelota", 0.5f, "Fin_animacion1");
				Clip(ball, "Explosión_pelota", 0.6f, "Fin_animacion");
				// This GetComponent runs after both Clip calls on the ball; _recompensa_1 to _3
				// must be public fields of SeasonRewardCtrl.
				typeof(SeasonRewardCtrl).GetField("_recompensa_" + i).SetValue(season, ball.GetComponent<Animator>());
			}
			// The continue button takes the same null and false arguments as the hidden
			// final-screen buttons.
			season._boton_Continuar = Btn("ContinueSeasonButton", g, season, "Continuar", null, false).gameObject;
			season._levelUp = Obj("LevelUp", g, false).AddComponent<LevelUpReward>();
			Label("LevelUpText", season._levelUp.gameObject, "Your new division:");
			season._levelUp.divisionText = Label("NewDivision", season._levelUp.gameObject, "");
			season._levelUp.starsGroup = Obj("Stars", season._levelUp.gameObject);
			Btn("StartSeasonButton", season._levelUp.gameObject, season._levelUp, "HideStarsAndStartFinishSection");

			// The three reward prefabs are made without a parent, apart from g, and are reached
			// only through the controller's fields.
			var coins = new GameObject("CoinsReward");
			coins.AddComponent<RewarCoins>().Text_valor = Label("Coins", coins, "");
			season.recompensaCoinPrefab = coins;
			var stars = new GameObject("StarsReward");
			stars.AddComponent<RewarStar>().Text_valor = Label("Stars", stars, "");
			// The star reward's estaranimation clip calls Nex at 1 s.
			Clip(stars, "estaranimation", 1f, "Nex");
			season.recompensaStarPrefab = stars;
			var card = new GameObject("CardReward");
			RewarCard reward = card.AddComponent<RewarCard>();
			reward.Card3D = Obj("Card3D", card);
			reward.Card3D.AddComponent<MeshRenderer>();
			reward.Card3D.AddComponent<ControlDeTextura>();
			// Seven public text fields of RewarCard, each filled with a TextMesh on a child of the
			// same name.
			foreach (string side in new[] { "topText", "bottomText", "rightText", "leftText", "nameText", "teamText", "positionText" })
				typeof(RewarCard).GetField(side).SetValue(reward, Obj(side, card).AddComponent<TextMesh>());
			season.recompensaPlayerPrefab = card;
			Engine.FillBlanks(season);
			return g;
		}

		/// <summary>A message overlay: title, message and the button that closes it.</summary>
		static GameObject Message(string name)
		{
			var g = new GameObject(name);
			UIOverlayPRINOTRA o = g.AddComponent<UIOverlayPRINOTRA>();
			o.title = Label("Title", g, "");
			o.message = Label("Message", g, "");
			o.btnAccept = Btn("AcceptButton", g, o, "Close");
			return g;
		}
	}
}
