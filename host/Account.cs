// Home's account panel: Facebook connect or log out, Google Play (sign-in, achievements, ranking),
// sound on or off, the language selector, more games, support and the studio's web.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		static readonly string[] languages = { "English", "Spanish" };

		static void Account(global::Home home)
		{
			GameObject panel = home.accountParent;
			panel.transform.localPosition = new Vector3(0, 1800, 0);
			AccountManager account = home.AccountManager = panel.AddComponent<AccountManager>();
			Autenticacion google = Object.FindObjectOfType<Autenticacion>();
			account.btnPositions = Enumerable.Range(0, 8).Select(i =>
			{
				GameObject slot = Obj("Slot" + i, panel);
				slot.transform.localPosition = new Vector3(540, -120 * i, 0);
				return (RectTransform)slot.transform;
			}).ToArray();
			account.nameAccount = Label("Name", panel, "");
			account.facebookConnectButton = Btn("FacebookConnectButton", panel, home, "FacebookButton").gameObject;
			account.facebookLogoutButton = Btn("FacebookLogoutButton", panel, home, "FacebookButton").gameObject;
			account.GoogleLogrosButton = Btn("AchievementsButton", panel, google, "mostrarLogros");
			account.soundOnButton = Btn("SoundOnButton", panel, account, "SoundButton").gameObject;
			account.soundOffButton = Btn("SoundOffButton", panel, account, "SoundButton").gameObject;
			account.languageMore = Btn("LanguageButton", panel, account, "OpenLanguageSelector").gameObject;
			account.GoogleRankingButton = Btn("RankingButton", panel, google, "MostrarRanking");
			account.btnMoreApps = Btn("MoreGamesButton", panel, account, "MoreGamesButton");
			account.GooglePSLogout = google.mando = Btn("GooglePlayButton", panel, google, "LoginGooglePlay");
			account.languageHolder = Obj("LanguageSelector", panel, false);
			Btn("CloseLanguagesButton", account.languageHolder, account, "CloseLanguageSelector");
			account.buttonLanguages = languages.Select(l =>
			{
				Button button = Btn(l, panel, account, "ChangeLanguageTo", l);
				Label("Text", button.gameObject, l);
				return button.gameObject.AddComponent<Image>();
			}).ToList();
			Btn("SupportButton", panel, home, "GoToSupport");
			Btn("WebButton", panel, home, "GoToPRINOTRAWeb");
			Engine.FillBlanks(account);
		}
	}
}
