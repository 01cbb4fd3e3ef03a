// The host's scene builders: each creates the objects and wiring that a scene's scripts use, as
// the scene file would in Unity. Objects the scripts only read for art are left to blank objects.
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
		/// Maps each scene name to the builder that creates it. The Game scene's builder is inline
		/// and hands Match the four standard match types, where Tutorial hands it the tutorial
		/// subclasses. The prefab registrations follow the scenes.
		/// </summary>
		public static void Register()
		{
			Engine.RegisterScene("Loading", Loading);
			Engine.RegisterScene("Entrada", Entrada);
			// The builder is named RegisterScene because a second parameterless static void
			// Register in this class would clash with this method.
			Engine.RegisterScene("Register", RegisterScene);
			Engine.RegisterScene("Home", Home);
			Engine.RegisterScene("Tutorial", Tutorial);
			Engine.RegisterScene("Torneo", Torneo);
			Engine.RegisterScene("Friends", Friends);
			Engine.RegisterScene("TeamSelector", TeamSelector);
			Engine.RegisterScene("Game", () =>
			{
				GameObject canvas = Root("Canvas");
				Match<GameManager, HandManager, BoardManager, RemotePlayer>(canvas);
				// Every scene builder here ends with Wake, called only after all of its fields are
				// wired.
				Wake(canvas);
			});
			Prefabs.Register();
			TorneoPrefabs();
			FriendsPrefabs();
			AccountPrefabs();
		}

		/// <summary>Loading, which starts the game, and the services and managers kept for the whole run.</summary>
		static void Loading()
		{
			// Of the builders here, only Loading calls Managers, so the services and managers are
			// created along with the first scene.
			Managers();
			GameObject loading = Root("Loading");
			Add<Loading>(loading);
			GameObject canvas = Canvas(null);
			Label("Loading", canvas, "Loading...");
			Wake(canvas, loading);
		}

		public static void Managers()
		{
			GameObject services = Root("Services");
			Services s = Add<Services>(services);
			// All three environment URLs get the same Program.Server value, so each of them points
			// at the host's one server.
			s.urlDEV = s.urlSTAGING = s.urlRELEASE = Program.Server;
			s.urlVersion = "v1";

			GameObject managers = Root("Managers");
			Add<PushServiceManager>(managers);
			// Enumerable.Range(1, 5) gives 1 to 5, so the textures are named rarity1 through
			// rarity5.
			Add<RarityDontDestroy>(managers).rarezas = Enumerable.Range(1, 5).Select(r => new Texture2D { name = "rarity" + r }).ToArray();
			DivisionManager divisions = Add<DivisionManager>(managers);
			// The bands put the higher number in min: 20–15, 14–9, 8–5 and 4–1. Together they
			// cover every division from 20 down to 1 once, with no overlap. For example, division
			// 12 falls in the second band.
			divisions.rangeDivision = new List<DivisionManager.ColorDivisionRange>
			{
				new DivisionManager.ColorDivisionRange { min = 20, max = 15, color = new Color(0.365f, 0.788f, 1f) },
				new DivisionManager.ColorDivisionRange { min = 14, max = 9, color = new Color(0.427f, 0.494f, 0.561f) },
				new DivisionManager.ColorDivisionRange { min = 8, max = 5, color = new Color(0.922f, 0.922f, 0.922f) },
				new DivisionManager.ColorDivisionRange { min = 4, max = 1, color = new Color(1f, 0.84f, 0f) }
			};
			divisions.divisionesConPopup = new[] { 15, 10, 5 };
			Add<FaceLoader>(managers);
			// This AudioSource sits on the managers object itself and is separate from the child
			// sources that Sound creates.
			managers.AddComponent<AudioSource>();
			SoundManager sound = Add<SoundManager>(managers);
			// There is one effect, the click. musics is an empty array rather than null.
			sound.effects = new[] { Sound("ClickSound", managers, "click", false) };
			sound.musics = new AudioSource[0];
			Add<SoundMenu>(managers).audio = Sound("Music", managers, "menu music", true);
			Add<Autenticacion>(managers);
			Add<PRINOTRARateMyAppWrapper>(managers);
			Add<FixGUITextCS>(managers);
			Add<AnalyticsPRINOTRA>(managers);
			Wake(services, managers);
		}

		/// <summary>A sound: music loops and plays when enabled, an effect plays when asked.</summary>
		static AudioSource Sound(string name, GameObject parent, string clip, bool music)
		{
			// Each sound gets its own child object, and its clip is an empty AudioClip that
			// carries only a name.
			AudioSource source = Obj(name, parent).AddComponent<AudioSource>();
			source.clip = new AudioClip { name = clip };
			// Both flags follow music: music loops and plays on awake, while an effect does
			// neither.
			source.loop = source.playOnAwake = music;
			return source;
		}

		/// <summary>The logos; their clip's end event (OnLogosEnd) comes after a few seconds.</summary>
		static void Entrada()
		{
			GameObject canvas = Canvas(null);
			GameObject logos = Obj("LegalYLogos", canvas);
			Add<LegalYLogos>(logos).spinner.SetActive(false);
			Clip(logos, "", 3f, "OnLogosEnd");
			Wake(canvas);
		}

		static void RegisterScene()
		{
			GameObject canvas = Canvas(null);
			GameObject screen = Obj("RegisterScreen", canvas);
			// Inside Scenes, the bare names Register and Home refer to this class's methods, so
			// the script classes need global::.
			global::Register register = screen.AddComponent<global::Register>();
			Label("Title", screen, "Welcome! Choose your name");
			register.nameField = Obj("NameField", screen).AddComponent<InputField>();
			Engine.FillBlanks(register);
			Btn("RegisterButton", screen, register, "RegisterAnonymous");
			Btn("FacebookButton", screen, register, "RegisterFacebook");
			Wake(canvas);
		}

		/// <summary>Home: the main section with its buttons, pop-ups and the header (coin bar).</summary>
		static void Home()
		{
			// The named root canvas holds the sections. A second canvas nested inside it becomes
			// Home's overlay, and the daily missions are built there.
			GameObject canvas = Canvas(null, "Canvas");
			GameObject overlay = Canvas(canvas);
			GameObject homeObject = Obj("Home", canvas);
			global::Home home = homeObject.AddComponent<global::Home>();
			home.mainCanvasOverlay = overlay.transform;
			home.barraCoinsPrefab = Prefabs.CoinBar;

			home.homeParent = Obj("HomeParent", homeObject);
			home.homeSection = Obj("HomeSection", home.homeParent);
			home.btPlay = Btn("PlayButton", home.homeSection, home, "LoadGame");
			home.btShop = Btn("ShopButton", home.homeSection, home, "LoadPacks");
			home.btLineup = Btn("LineupButton", home.homeSection, home, "LoadSelection");
			home.btCollection = Btn("CollectionButton", home.homeSection, home, "LoadCollection");
			home.btTorneo = Btn("TournamentButton", home.homeSection, home, "LoadTorneo");
			home.offerButton = Btn("OfferButton", home.homeSection, home, "LoadOffer");
			// homeSection is made without the false flag that these four sections get.
			home.lineupSection = Obj("LineupSection", homeObject, false);
			home.collectionSection = Obj("CollectionSection", homeObject, false);
			home.shopSection = Obj("ShopSection", homeObject, false);
			home.offerSection = Obj("OfferSection", homeObject, false);
			Shop(home, home.shopSection);
			Lineup(home, home.lineupSection);
			Collection(home, home.collectionSection);
			DailyMissions(overlay);
			// This button is added after Collection has filled the section, and it sends the user
			// back through LoadHome.
			Btn("HomeButton", home.collectionSection, home, "LoadHome");
			Offer(home, home.offerSection);
			ImagenesAlineacion slotImages = homeObject.AddComponent<ImagenesAlineacion>();
			// Enumerable.Range(0, 6) gives six sprites, slot0 to slot5.
			slotImages.imagenesAlineacionSprite = Enumerable.Range(0, 6).Select(r => new Sprite { name = "slot" + r }).ToArray();

			home.popupObject = Obj("Popup", homeObject, false);
			home.popupText = Label("PopupText", home.popupObject, "");
			Btn("ClosePopupButton", home.popupObject, home, "ClosePopup");
			home.popupFacebook = Obj("PopupFacebook", homeObject, false);
			Btn("FacebookLoginButton", home.popupFacebook, home, "FacebookLogin");
			// This close button calls SetActive on the pop-up object itself, passing false, rather
			// than calling a Home method.
			Btn("CloseFacebookPopupButton", home.popupFacebook, home.popupFacebook, "SetActive", false);
			home.accountParent = Obj("AccountParent", homeObject, false);
			home.backButton = Obj("BackButton", homeObject, false);
			// Back and account are wired with Click on plain objects instead of Btn.
			Click(home.backButton, home, "CloseAccount");
			home.accButton = Obj("AccountButton", homeObject);
			Click(home.accButton, home, "OpenAccount");
			Account(home);
			FriendsButton(home);
			HomeTexts(home);
			foreach (GameObject animated in new[] { home.homeParent, home.accButton })
				animated.AddComponent<Animator>();
			Engine.FillBlanks(home);
			// plusImg is not assigned directly anywhere in this method, and it gets its Animator
			// only after FillBlanks.
			home.plusImg.AddComponent<Animator>();
			Wake(canvas);
		}
	}
}
