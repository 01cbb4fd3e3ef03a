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
				Engine.FillBlanks(header);
				return g;
			});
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
