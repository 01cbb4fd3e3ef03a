// Home's account panel (Facebook connect or log out, Google Play: sign-in, achievements, ranking;
// sound on or off, the language, more games, support and the studio's web), Home's translated
// texts and team banner, the rate pop-up and the "TeamSelector" scene.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Each name becomes a language button's object name, its visible text and the argument
		/// that button passes to ChangeLanguageTo, so a new entry here adds one more button.
		/// </summary>
		static readonly string[] languages = { "English", "Spanish" };

		/// <summary>
		/// Builds the account panel under home.accountParent and wires its buttons to three
		/// receivers: Home, the AccountManager added here, and the Autenticacion already in the
		/// scene.
		/// </summary>
		static void Account(global::Home home)
		{
			GameObject panel = home.accountParent;
			// This position, set before ButtonParentAnim is added, is the place that component
			// stores in Awake and restores when "BackInPlace" arrives 0.5 s into the
			// "ButtonParentAnim" state.
			panel.transform.localPosition = new Vector3(0, 1800, 0);
			panel.AddComponent<ButtonParentAnim>();
			Clip(panel, "ButtonParentAnim", 0.5f, "BackInPlace");
			AccountManager account = home.AccountManager = panel.AddComponent<AccountManager>();
			// The scene must already hold an Autenticacion, because the three Google buttons are
			// stored on it as well as on the account manager, so both refer to the same Button
			// objects.
			Autenticacion google = Object.FindObjectOfType<Autenticacion>();
			// Eight empty slots go down the panel at x 540, 120 units apart, starting at y 0. For
			// example, Slot3 sits at (540, -360).
			account.btnPositions = Enumerable.Range(0, 8).Select(i =>
			{
				GameObject slot = Obj("Slot" + i, panel);
				slot.transform.localPosition = new Vector3(540, -120 * i, 0);
				return (RectTransform)slot.transform;
			}).ToArray();
			account.nameAccount = Label("Name", panel, "");
			// Both Facebook buttons call the same FacebookButton method on Home. The two sound
			// buttons below likewise share SoundButton on the account manager.
			account.facebookConnectButton = Btn("FacebookConnectButton", panel, home, "FacebookButton").gameObject;
			account.facebookLogoutButton = Btn("FacebookLogoutButton", panel, home, "FacebookButton").gameObject;
			account.GoogleLogrosButton = google.logros = Btn("AchievementsButton", panel, google, "mostrarLogros");
			account.soundOnButton = Btn("SoundOnButton", panel, account, "SoundButton").gameObject;
			account.soundOffButton = Btn("SoundOffButton", panel, account, "SoundButton").gameObject;
			account.languageMore = Btn("LanguageButton", panel, account, "OpenLanguageSelector").gameObject;
			account.GoogleRankingButton = google.ranking = Btn("RankingButton", panel, google, "MostrarRanking");
			account.btnMoreApps = Btn("MoreGamesButton", panel, account, "MoreGamesButton");
			account.GooglePSLogout = google.mando = Btn("GooglePlayButton", panel, google, "LoginGooglePlay");
			// The selector starts inactive, and its close button is built inside it.
			account.languageHolder = Obj("LanguageSelector", panel, false);
			Btn("CloseLanguagesButton", account.languageHolder, account, "CloseLanguageSelector");
			// Each language button calls ChangeLanguageTo with its own name and has a Text child
			// showing that name. The list keeps each button's Image, the target graphic Click
			// assigns, so index 0 is English.
			account.buttonLanguages = languages.Select(l =>
			{
				Button button = Btn(l, panel, account, "ChangeLanguageTo", l);
				Label("Text", button.gameObject, l);
				return button.image;
			}).ToList();
			Btn("SupportButton", panel, home, "GoToSupport");
			Btn("WebButton", panel, home, "GoToPRINOTRAWeb");
			// Any inspector field of the account manager still unassigned at this point gets a
			// blank object.
			Engine.FillBlanks(account);
		}

		/// <summary>Home's button texts, read by I18N in the chosen language, and the banner tinted by the team.</summary>
		static void HomeTexts(global::Home home)
		{
			// Buttons and keys are paired by index, so the sixth entry, the friends button, gets
			// "home_friends". grupoAnimacionAmigos must already be set, as FriendsButton does,
			// before this runs.
			var texts = new[] { home.btPlay, home.btShop, home.btLineup, home.btCollection, home.btTorneo, home.grupoAnimacionAmigos.GetComponent<Button>() };
			string[] keys = { "home_play", "home_shop", "home_lineup", "home_collection", "home_tournament", "home_friends" };
			// Each button gets an empty Text child. The I18N component added to that child holds
			// the key, so the text comes from the key and not from the label's initial value.
			for (int i = 0; i < texts.Length; i++) Add<I18N>(Label("Text", texts[i].gameObject, "").gameObject).key = keys[i];
			// The banner object carries both the Image and the NBATeamTint. The screen printout
			// reads the tint from the Image on the same object, so the two must stay together.
			NBATeamTint tint = Obj("TeamBanner", home.homeSection).AddComponent<Image>().gameObject.AddComponent<NBATeamTint>();
			// With no team entries, only the default config is available to the tint.
			tint.teamsConfig = new List<NBATeamTint.NBATeamTintConfig>();
			tint.defaultConfig = new NBATeamTint.NBATeamTintConfig();
		}

		/// <summary>The teams to choose from, and the confirmation of the one tapped.</summary>
		static void TeamSelector()
		{
			// The first call makes an inactive root named "Canvas". The second adds a
			// "CanvasOverlay" child inside it, and both carry the CanvasOverlay tag.
			GameObject canvas = Canvas(null, "Canvas");
			Canvas(canvas);
			GameObject root = Obj("TeamSelector", canvas);
			TeamSelectorAdapter adapter = root.AddComponent<TeamSelectorAdapter>();
			Label("Title", root, "Choose your team");
			// Six teams with IDs 1 to 6. For example, Team3 has teamID 3, shows "Team 3" and calls
			// its own OnClick when tapped.
			adapter.elements = Enumerable.Range(1, 6).Select(id =>
			{
				GameObject team = Obj("Team" + id, root);
				TeamSelectorElement element = team.AddComponent<TeamSelectorElement>();
				element.teamID = id;
				element.txName = Label("Name", team, "Team " + id);
				Click(team, element, "OnClick");
				// Each element's remaining fields are filled before it goes into the array.
				return Engine.FillBlanks(element);
			}).ToArray();
			GameObject confirmation = Obj("Confirmation", root);
			GameObject logo = Obj("Logo", confirmation);
			logo.AddComponent<Image>();
			// Six sprites carry only names, logo1 to logo6. The list index is the team ID minus
			// one.
			logo.AddComponent<NBATeamLogo>().logos = Enumerable.Range(1, 6).Select(id => new Sprite { name = "logo" + id }).ToList();
			TeamLogoAdapter logoAdapter = confirmation.AddComponent<TeamLogoAdapter>();
			logoAdapter.logo = logo.GetComponent<NBATeamLogo>();
			// The confirmation and its logo adapter share the NBATeamLogo built just above.
			adapter.confirmacion = confirmation.AddComponent<TeamSelectorConfirmacion>();
			adapter.confirmacion.teamLogoAdapter = logoAdapter;
			Label("Question", confirmation, "Play with this team?");
			Btn("ConfirmButton", confirmation, adapter, "Confirmar");
			Btn("CancelButton", confirmation, adapter, "Cancelar");
			Engine.FillBlanks(adapter.confirmacion);
			// Activation comes last, so every script in the scene wakes with its fields already
			// set.
			Wake(canvas);
		}

		static void AccountPrefabs()
		{
			// The builder runs when the prefab path is loaded. Its three buttons call RateNuevo's
			// Valorar, MasTarde and NoMostrarMas.
			Prefab("UI/Prefabs/RateNuevo", () =>
			{
				var g = new GameObject("RateNuevo");
				RateNuevo rate = g.AddComponent<RateNuevo>();
				Label("Question", g, "Do you like the game? Rate it!");
				Btn("RateButton", g, rate, "Valorar");
				Btn("LaterButton", g, rate, "MasTarde");
				Btn("NeverButton", g, rate, "NoMostrarMas");
				return g;
			});
		}
	}

	/// <summary>The account panel's "ButtonParentAnim" clip ends with the panel at its place, which
	/// Home moves 400 down before playing it.</summary>
	public class ButtonParentAnim : MonoBehaviour
	{
		Vector3 place;
		void Awake() { place = transform.localPosition; }
		/// <summary>
		/// The method name must match the message Account passes to Clip. Renaming either one stops
		/// the panel from returning to its place.
		/// </summary>
		void BackInPlace() { transform.localPosition = place; }
	}
}
