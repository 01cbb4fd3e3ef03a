// The prefabs the scripts load by path (Resources.Load) or hold in inspector fields, built as assets:
// they wake only in their copies.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static class Prefabs
	{
		public static GameObject CoinBar;

		public static void Register()
		{
			Prefab("Networking/PhotonManager", () =>
			{
				var g = new GameObject("PhotonManager");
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
				FinalButtons(g, screen, out screen.btn_Continuar, out screen.btn_Compuesto, out screen.btn_2XCoins);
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
				screen.btnVolveraJugar = Btn("PlayAgainButton", g, screen, "PlayMatch").gameObject;
				screen.btn2xCoins = Btn("DoubleCoinsButton", g, screen, "boton_dobleCoins", null, false).gameObject;
				Engine.FillBlanks(screen);
				return g;
			});
			Prefab("UI/Prefabs/OverlayScreenshotFichas", () =>
			{
				var g = new GameObject("OverlayScreenshotFichas");
				FichasScreenshoot screenshot = g.AddComponent<FichasScreenshoot>();
				screenshot.fichas = new System.Collections.Generic.List<TokenTextureController>();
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
			CoinBar = Engine.BuildAsset(() =>
			{
				var g = new GameObject("CoinBar");
				UserHeaderInfo header = g.AddComponent<UserHeaderInfo>();
				header.divStars = Obj("Stars", g);
				header.containerStars = header.divStars.AddComponent<rectTransformRedimensioner>();
				header.starPrefab = new GameObject("Star");
				header.starVoidPrefab = new GameObject("EmptyStar");
				header.coins = Label("Coins", g, "");
				header.divisionText = Label("Division", g, "");
				header.legentScoreText = Label("LegendRank", g, "");
				header.dailyRewardsReady = Obj("DailyRewardsReady", g);
				Click(header.dailyRewardsReady, header.dailyRewardsReady.AddComponent<DailyRewardsHomeButton>(), "OpenRewardsOverlay");
				header.dailyRewardsWaiting = Obj("DailyRewardsWaiting", g);
				Click(header.dailyRewardsWaiting, header.dailyRewardsWaiting.AddComponent<DailyRewardsHomeButton>(), "OpenRewardsOverlay");
				header.dailyRewardsRemainingTime = Label("NextMissionsIn", header.dailyRewardsWaiting, "");
				Engine.FillBlanks(header);
				return g;
			});
		}

		/// <summary>The buttons of a final screen, hidden until the result shows one: continue (back Home),
		/// continue-and-share after a win, and the coins doubled by a video.</summary>
		static void FinalButtons(GameObject g, MonoBehaviour screen, out GameObject continueButton, out GameObject composite, out GameObject doubleCoins)
		{
			continueButton = Btn("ContinueButton", g, screen, "BackHome", null, false).gameObject;
			Add<I18N>(Label("ContinueText", continueButton, "Continue").gameObject).key = "bt_continue";
			composite = Obj("WinButtons", g, false);
			BtnComp share = Add<BtnComp>(composite);
			share.ActivateFacebook = Obj("ShareToggle", composite).AddComponent<Toggle>();
			Btn("WinContinueButton", composite, share, "Continuar");
			Btn("ShareFriendsButton", composite, share, "CompartirAmigos");
			doubleCoins = Btn("DoubleCoinsButton", g, screen, "boton_dobleCoins", null, false).gameObject;
		}

		static void Stars(out GameObject full, out GameObject empty, out GameObject win, out GameObject lose)
		{
			full = Star("FullStar");
			empty = Star("EmptyStar");
			win = Star("WinStar");
			lose = Star("LoseStar");
		}

		/// <summary>A star of the final screens, named for what it shows.</summary>
		static GameObject Star(string name)
		{
			var g = new GameObject(name);
			g.AddComponent<Text>().text = "*";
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
