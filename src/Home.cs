/*
 * Controls the home screen. Awake registers the singleton and the overlay canvas, starts Photon
 * once per app run and forwards any pending deep link. Start then prompts for ads and review,
 * draws the friends button, sends one-time analytics, shows at most one message popup, applies the
 * legend skin and handles season rewards and offers. Sections are switched by toggling
 * GameObjects. The account panel opens and closes through four staggered animation coroutines.
 * While the player is logged in to Facebook, friend status is polled every five seconds.
 * PlayerPrefs keys hold flags that make several prompts appear only once.
 */
using System;
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Home : MonoBehaviour {
    /// <summary>
    /// Labels of the five main buttons; CheckLegend recolours them for league 0.
    /// </summary>
    [Serializable]
    public struct HomeButtonTextRefs {
        public Text txtPlay;
        public Text txtShop;
        public Text txtLineup;
        public Text txtCollection;
        public Text txtTorneo;
    }
    /// <summary>
    /// Art that CheckLegend applies when league is 0: each plain sprite becomes a button's image,
    /// and the matching ON sprite becomes its pressed sprite.
    /// </summary>
    [Serializable]
    public struct HomeLegendReferences
    {
        public GameObject ContainerLogoLegend;
        public Text txLegendPos;
        public Color colorText;
        public Color backgroundColor;
        public Sprite background;
        public Sprite legendBtPlay;
        public Sprite legendBtShop;
        public Sprite legendBtLineup;
        public Sprite legendBtCollection;
        public Sprite legendBtTorneo;
        public Sprite legendBtPlayON;
        public Sprite legendBtShopON;
        public Sprite legendBtLineupON;
        public Sprite legendBtCollectionON;
        public Sprite legendBtTorneoON;
    }

    /// <summary>
    /// Set in Awake, so it points at the most recently awakened Home.
    /// </summary>
    public static Home instance = null;

    /// <summary>
    /// Friends button state: 0 when not logged in or the Facebook user is wrong, 1 when at least
    /// one registered friend has status above 0, 2 otherwise or while friends are not loaded. Being
    /// static, it keeps its value across scene reloads.
    /// </summary>
    public static int estadoBotonAmigos;
    public Transform mainCanvasOverlay;

    [Header("Sections")]
    public GameObject homeSection;
    public GameObject lineupSection;
    public GameObject collectionSection;
    public GameObject shopSection;
    public GameObject offerSection;

    [Header("Buttons")]
    public Button btCollection;
    public Button btShop;
    public Button btLineup;
    public Button btPlay;
    public Button btTorneo;
    public HomeLegendReferences homeLegendReferences;
    public HomeButtonTextRefs homeButtonTextRefs;

    [Header("Friends")]
    public Image amigosImage;
    public GameObject sinFacebook;
    public Text totalAmigos;
    public Animator animacionAmigos;
    public GameObject grupoAnimacionAmigos;

    public GameObject plusImg;
    public GameObject accButton;
    public GameObject accountParent;
    public GameObject homeParent;
    public GameObject popupObject;
    public Text popupText;
    public GameObject popupFacebook;
    public GameObject barraCoinsPrefab;

    public GameObject backButton;

    public Image facebookFace;

    /// <summary>
    /// Makes NotifyTotalFriends send its analytics once per Home instance.
    /// </summary>
    private bool notifiedTotalFriends = false;
    private int numeroAmigosConectados;
    /// <summary>
    /// League captured in CheckSeasonReward before the reward is cleared, then sent to analytics by
    /// ShowRewardMessage.
    /// </summary>
    private int ligaAntes;

    // SOUND
    private SoundManager sound;
    private AsyncOperation async;
    /// <summary>
    /// Decides whether Escape closes the account panel or falls through to the overlays.
    /// </summary>
    private bool isAccountOpen = false;

    private PhotonManager photonManager;

    [Header("Offer")]
    public Button offerButton;
    public GameObject offerCofre;
    public GameObject buttonOfferCofre;

    public AccountManager AccountManager;

    public Text UserID;

    public GameObject LogoFlip;

    public Image background;

    public bool isSeleccion = false;
    public bool isColeccion = false;

    private bool mostrarBanner = true;

    /// <summary>
    /// photonManager must be assigned before CheckPhoton, which calls Init on it.
    /// </summary>
    void Awake()
    {
        instance = this;

        UIOverlayManager.SetMainCanvasOverlay(mainCanvasOverlay.transform);

        FriendRequestManager.GetInstance().FinishRequest();
        Payments.instance.RestorePurchase();
        photonManager = PhotonManager.instance;
        CheckPhoton();
        CheckDeepLinks();
    }

    /// <summary>
    /// Static, so Photon is initialised once per app run even when the Home scene is loaded again.
    /// </summary>
    static bool photonLoaded = false;

    /// <summary>
    /// Resets isInitialized before Init, the same way InitFacebook does after a login.
    /// </summary>
    void CheckPhoton() {
        if (photonLoaded) return;

        photonManager.isInitialized = false;
        photonManager.Init ();
        photonLoaded = true;
    }

    /// <summary>
    /// The deep link is cleared after sending, so a later Home load does not send it again.
    /// </summary>
    void CheckDeepLinks()
    {
        string deepLink = FacebookFacade.instance.deepLink;
        if (!string.IsNullOrEmpty(deepLink))
        {
            Services.instance.SendDeepLinks(deepLink);
            FacebookFacade.instance.deepLink = null;
        }
    }

    // INIT
    void Start()
    {
        // Start order matters: sound is assigned before LoadPacks can run at the end, because
        // LoadPacks plays a sound effect through it.
        ChartboostPRINOTRA.ShowIntersitial();
        PRINOTRARateMyAppWrapper.instance.SetPlacement("Iniciar");
        PRINOTRARateMyAppWrapper.instance.AskForReview();

        // Draws the friends button from the current status and starts the refresh loop if it is
        // not already running.
        EstadoAnteriorBotonAmigos();

        if (User.instance.HasFacebook())
        {
            // A user who already has Facebook gets InitFacebook when the login event fires.
            FacebookFacade.instance.AddObserver(FacebookFacade.Events.DoLogin, InitFacebook);
        }
        isAccountOpen = false;

        AnalyticsPRINOTRA.Log_Home();

        // GetInt returns 0 for a missing key, so these initial analytics fire once per install;
        // the same value is passed as both arguments.
        if (PlayerPrefs.GetInt("EventosIniciales") == 0)
        {
            AnalyticsPRINOTRA.Event_Initial_Coins(User.instance.coins,User.instance.coins);
            AnalyticsPRINOTRA.Event_Initial_Players(User.instance.collection.Count,User.instance.collection.Count);
            PlayerPrefs.SetInt("EventosIniciales",1);
        }

        CheckPopUpMessage();
        CheckLegend();
        // Shown as "version:userId".
        UserID.text = TrackedBundleVersion.Current.ToString()+":"+User.instance.id;


    AnalyticsPRINOTRA.userID();
        sound = SoundManager.instance;

        CheckSeasonReward();
        CheckCurrentOffer();

        Banner.instance.MostrarBanner();

        PushServiceManager pushService = PushServiceManager.instance;
        if (pushService != null)
        {
            pushService.LocalPushesSchedeule();
        }

        // While primerSobre is 0 or unset, Home opens straight into the shop section.
        if (PlayerPrefs.GetInt("primerSobre") == 0)
        {
            LoadPacks();
        }
    }

    /// <summary>
    /// Guards against running two RefreshFriendStatus loops at once.
    /// </summary>
    bool refreshFriendsStarted = false;
    /// <summary>
    /// Starts polling only when logged in and no loop is already active.
    /// </summary>
    void StartRefreshFriendStatus()
    {
        if (refreshFriendsStarted || !FacebookFacade.IsLoggedIn())
        {
            return;
        }
        refreshFriendsStarted = true;
        StartCoroutine(RefreshFriendStatus());
    }

    /// <summary>
    /// Every 5 seconds it requests friend data for the Facebook friend IDs; the LoadFriends
    /// observer repaints the button. When the user logs out, the loop ends and clears the flag so a
    /// later call can restart it.
    /// </summary>
    System.Collections.IEnumerator RefreshFriendStatus()
    {
        while (FacebookFacade.IsLoggedIn())
        {
            photonManager.AddObserver(PhotonManager.Events.LoadFriends, EstadoAnteriorBotonAmigos);
            photonManager.FindFriendsData(FacebookFacade.GetFriendsID());
            yield return new WaitForSeconds(5f);
        }
        refreshFriendsStarted = false;
    }

    /// <summary>
    /// Paints the button now, then again when the Facebook friend list arrives.
    /// </summary>
    void SetupFacebookFriends()
    {
        EstadoAnteriorBotonAmigos();
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadFriends, EstadoAnteriorBotonAmigos);
        FacebookFacade.GetFriends();
    }

    /// <summary>
    /// Called on the LoadImage event; it keeps the current sprite if the Facebook user is not the
    /// correct one or no picture is available yet.
    /// </summary>
    void SetupFacebookImage()
    {
        if (!FacebookFacade.IsCorrectFacebookUser())
        {
            return;
        }
        Sprite profilePicture = FacebookFacade.instance.GetImage(FacebookFacade.userFBId);
        if (profilePicture == null) return;

        facebookFace.sprite = profilePicture;
    }

    // Update
    void Update()
    {
        // Escape acts on the first match: the open account panel, a PopupOverlay, a challenge
        // overlay (rejected), or, when no cancellable overlay exists, a yes/no prompt to quit.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (CanProcessEscapeButton())
            {
                if (isAccountOpen)
                {
                    CloseAccount();
                }
                else
                {
                    if (PopupOverlay.instance != null)
                    {
                        PopupOverlay.instance.CerrarOverlay();
                    }
                    else if(UIOverlayHasSidoRetado.instance != null)
                    {
                        UIOverlayHasSidoRetado.instance.RechazarReto();
                    }
                    else if (UIOverlayWithCancel.instance == null)
                    {
                        UIOverlayManager.CreateTextOverlayWithYesNo(I18NDictionary.Get("title_confirmation_close_app"), I18NDictionary.Get("message_confirmation_close_app"), CloseApplication);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Escape is ignored while a payment is in progress.
    /// </summary>
    bool CanProcessEscapeButton()
    {
        if (Payments.instance.IsPaying())
        {
            return false;
        }
        if(SeasonRewardCtrl.instance != null)
        {
            //Mientras esté el popup de recompensa de temporada no se puede cerrar el juego
            return false;
        }
        return true;
    }

    void CloseApplication()
    {
        Application.Quit();
    }

    /// <summary>
    /// The home screen counts as shown while homeParent is active.
    /// </summary>
    public bool IsHomeSection()
    {
        return homeParent.GetActive();
    }

    /// <summary>
    /// A pending season reward is shown and then overwritten with "0" so it is not shown again.
    /// Otherwise a nonzero division flag is deleted before its popup opens, so that popup also
    /// appears once.
    /// </summary>
    public void CheckSeasonReward()
    {
        if (User.instance.HasSeasonReward())
        {
            ligaAntes = User.instance.league;
            ShowRewardMessage(User.instance.seasonReward);
            User.instance.seasonReward = "0";
        }
        else if (PlayerPrefs.GetInt("show_popup_division_home",0) != 0)
        {
            PlayerPrefs.DeleteKey("show_popup_division_home");
            UIOverlayManager.CreatePopupMejorDivision();
        }
    }

    /// <summary>
    /// Offer controls are visible only while time remains. The JugadoPrimerPartido key is removed
    /// before the offer opens, so it auto-opens once.
    /// </summary>
    void CheckCurrentOffer()
    {
        if (OfferManager.GetRemainingTime() > 0)
        {
            offerButton.gameObject.SetActive(true);
            offerCofre.gameObject.SetActive(true);
            buttonOfferCofre.SetActive(true);

            if (PlayerPrefs.HasKey("JugadoPrimerPartido"))
            {
                PlayerPrefs.DeleteKey("JugadoPrimerPartido");
                IrAoferta();
            }
        }
        else
        {
            offerButton.gameObject.SetActive(false);
            offerCofre.gameObject.SetActive(false);
            buttonOfferCofre.SetActive(false);
        }
    }

    /// <summary>
    /// Parses "type=amount" pairs separated by ';'. For example "1=500;3=2" gives 500 coins, 0
    /// heroes and 2 keys. Empty pieces are dropped, pieces without exactly two parts and unknown
    /// types are ignored, a repeated type keeps its last value, and a non-numeric amount makes
    /// int.Parse throw.
    /// </summary>
    public void ShowRewardMessage(string reward)
    {
        string[] pair;
        char[] separator = new char[] { ';' };
        char[] pairSeparator = new char[] { '=' };

        int heroesRewared = 0;
        int coinsRewared = 0;
        int llavesRewared = 0;

        string[] rewards = reward.Split(separator,StringSplitOptions.RemoveEmptyEntries);
        foreach (string rewardItem in rewards)
        {
            pair = rewardItem.Split(pairSeparator,StringSplitOptions.RemoveEmptyEntries);
            if (pair.Length == 2)
            {
                switch (pair[0])
                {
                    // 1 fichas , 2 - heroes , 3 llaves
                    case "1":
                        coinsRewared = int.Parse(pair[1]);
                        break;

                    case "2":
                        heroesRewared = int.Parse(pair[1]);
                        break;

                    case "3":
                        llavesRewared = int.Parse(pair[1]);
                        break;
                }
            }
        }

        UIOverlayManager.SeasonRewardMessage(heroesRewared,coinsRewared,llavesRewared);


        if (User.instance.league > 0)
        {
            AnalyticsPRINOTRA.Event_Begin_Season_Message(ligaAntes, coinsRewared, User.instance.coins, User.instance.collection.Count,1);
        }
        else
        {
            AnalyticsPRINOTRA.Event_Begin_Season_Message(ligaAntes, coinsRewared, User.instance.coins, User.instance.collection.Count,1);
        }
    }

    /// <summary>
    /// League 0 gets the legend skin, the legend logo and the legend rank; any other league shows
    /// the normal logo.
    /// </summary>
    public void CheckLegend()
    {
        if (User.instance.league == 0)
        {
            SpriteState spriteState;
            // SpriteState is a struct, so each assignment to a button stores a copy, and reusing
            // one variable with only pressedSprite changed is enough.
            spriteState = new SpriteState();
            // Normal state

            background.sprite = homeLegendReferences.background;

            background.color = homeLegendReferences.backgroundColor;

            btPlay.image.sprite = homeLegendReferences.legendBtPlay;
            spriteState.pressedSprite = homeLegendReferences.legendBtPlayON;
            btPlay.spriteState = spriteState;


            btShop.image.sprite = homeLegendReferences.legendBtShop;
            spriteState.pressedSprite = homeLegendReferences.legendBtShopON;
            btShop.spriteState = spriteState;


            btLineup.image.sprite = homeLegendReferences.legendBtLineup;
            spriteState.pressedSprite = homeLegendReferences.legendBtLineupON;
            btLineup.spriteState = spriteState;

            btCollection.image.sprite = homeLegendReferences.legendBtCollection;
            spriteState.pressedSprite = homeLegendReferences.legendBtCollectionON;
            btCollection.spriteState = spriteState;

            btTorneo.image.sprite = homeLegendReferences.legendBtTorneo;
            spriteState.pressedSprite = homeLegendReferences.legendBtTorneoON;
            btTorneo.spriteState = spriteState;



            homeButtonTextRefs.txtPlay.color = homeLegendReferences.colorText;
            homeButtonTextRefs.txtLineup.color = homeLegendReferences.colorText;
            homeButtonTextRefs.txtShop.color = homeLegendReferences.colorText;
            homeButtonTextRefs.txtCollection.color = homeLegendReferences.colorText;
            homeButtonTextRefs.txtTorneo.color = homeLegendReferences.colorText;

            LogoFlip.SetActive(false);
            homeLegendReferences.ContainerLogoLegend.SetActive(true);
            homeLegendReferences.txLegendPos.text = User.instance.legendRank.ToString();
        }
        else
        {
            LogoFlip.SetActive(true);
            homeLegendReferences.ContainerLogoLegend.SetActive(false);
            background.color = new Color(255, 255, 255);
        }

        // Each call adds a new coin bar under homeParent; passing false to SetParent keeps the
        // prefab's local layout instead of its world position.
        GameObject go = Instantiate(barraCoinsPrefab);
        go.transform.SetParent(homeParent.transform, false);
    }

    //Load Game
    public void LoadGame()
    {
        // Clears the private and tournament flags so a normal match starts. Photon message
        // dispatch is paused before the scene loads, which is the usual way to hold network
        // messages during a level change.
        sound.PlayFx(0);
        PhotonManager.isPrivateMatch = false;
        PhotonManager.isTournamentMatch = false;
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Game");
    }

    /// <summary>
    /// The section loaders share one pattern: hide home, show the target section and hide the
    /// banner.
    /// </summary>
    public void LoadSelection()
    {
        sound.PlayFx(0);
        homeSection.SetActive(false);
        lineupSection.SetActive(true);
        Banner.instance.OcultarBanner();
    }

    public void LoadTutorial()
    {
        sound.PlayFx(0);
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Tutorial");
    }

    /// <summary>
    /// Also called from Start on first run.
    /// </summary>
    public void LoadPacks()
    {
        sound.PlayFx(0);
        homeSection.SetActive(false);
        shopSection.SetActive(true);
        Banner.instance.OcultarBanner();
    }

    public void LoadCollection()
    {
        sound.PlayFx(0);
        homeSection.SetActive(false);
        collectionSection.SetActive(true);
        Banner.instance.OcultarBanner();
    }

    /// <summary>
    /// If lineupSection has no reference, the Home scene is reloaded; the remaining lines still run
    /// on the current objects. The offer button is then rechecked against the remaining time.
    /// </summary>
    public void LoadHome()
    {
        sound.PlayFx(0);
        if (lineupSection == null)
        {
            SceneManager.LoadScene("Home");


        }
        else { lineupSection.SetActive(false); }
        collectionSection.SetActive(false);
        shopSection.SetActive(false);
        homeSection.SetActive(true);
        offerSection.SetActive(false);
        CheckCurrentOffer();
        Banner.instance.MostrarBanner();
    }

    /// <summary>
    /// The chest is hidden while the offer section is open; LoadHome shows it again through
    /// CheckCurrentOffer.
    /// </summary>
    public void LoadOffer()
    {
        sound.PlayFx(0);
        homeSection.SetActive(false);
        offerSection.SetActive(true);
        offerCofre.SetActive(false);

        Banner.instance.OcultarBanner();
        Banner.instance.OcultarBanner();
    }

    /// <summary>
    /// With access, it requests tournament data and shows a spinner; without access, it shows the
    /// tournaments popup instead.
    /// </summary>
    public void LoadTorneo()
    {
        if(User.instance.CanAccessTournament())
        {
            ServicesTournament.GetInstance().GetTournamentData();
            UIOverlayManager.CreateTimedSpinner(0);
            sound.PlayFx(0);
        }
        else
        {
            UIOverlayManager.CrearPopupTorneos();
        }
    }

    /// <summary>
    /// Pauses Photon messages during the scene change, as LoadGame does.
    /// </summary>
    public void LoadTorneoScene()
    {
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Torneo");
    }

    /// <summary>
    /// StopAllCoroutines also ends the friend refresh loop and any running account animations. The
    /// home Animator plays its out animation at double speed.
    /// </summary>
    public void LoadFriends()
    {
        StopAllCoroutines();
        grupoAnimacionAmigos.transform.SetSiblingIndex(-1);
        Animator homeAnim = homeParent.GetComponent<Animator>();
        homeAnim.enabled = true;
        sound.PlayFx(0);
        animacionAmigos.Play("Animacion_Amigos");
        homeAnim.speed = 2f;
        homeAnim.Play("HomeOutAnimation");
    }   

    //Facebook Button
    public void FacebookButton()
    {        
        // With Facebook already linked, this button logs out of Facebook and the server and
        // returns. Otherwise it logs in, with InitFacebook waiting for the server login, and sends
        // the first-connect analytics once per install through the Conectado key.
        if (User.instance.HasFacebook())
        {
            FacebookFacade.LogOut();
            Services.instance.logout();
            return;
        }
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.DoServerLogin, InitFacebook);
        FacebookFacade.instance.DoLogin(false);

        if (PlayerPrefs.GetInt("Conectado") == 0)
        {
            AnalyticsPRINOTRA.Event_FB_Connect(0);
            PlayerPrefs.SetInt("Conectado",1);
            AppsFlyerPRINOTRA.facebook_login();
        }
    }

    /// <summary>
    /// After login, it refreshes the account buttons, loads friends, waits for the profile image
    /// and restarts Photon.
    /// </summary>
    void InitFacebook()
    {
        AccountManager.UpdateFacebookButtons();
        SetupFacebookFriends();
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, SetupFacebookImage);
		PhotonManager.instance.isInitialized = false;
        PhotonManager.instance.Init();
    }

    /// <summary>
    /// Same login as FacebookButton, without the logout branch or analytics.
    /// </summary>
    public void FacebookLogin()
    {
        sound.PlayFx(0);
        FacebookFacade.instance.AddObserver(FacebookFacade.Events.DoServerLogin, InitFacebook);
        FacebookFacade.instance.DoLogin(false);       
    }

    //Open Account
    public void OpenAccount()
    {       
        // The timings are staggered: the plus image at once, the panel after 0.3 s, home out after
        // 0.5 s with the back button at 1 s, and the profile button at 1 s. The flag stops a
        // second open, but the banner is hidden either way.
        if (!isAccountOpen)
        {
            StartCoroutine(PlayPlusImgCoroutine());
            StartCoroutine(PlayAccountButtonCoroutine());
            StartCoroutine(PlayAccountCoroutine());
            StartCoroutine(PlayHomeCoroutine());
            if (popupFacebook.GetActive())
            {
                popupFacebook.SetActive(false);
            }
            isAccountOpen = true;
        }

        Banner.instance.OcultarBanner();
    }

    /// <summary>
    /// If the account changes require it, strings are reloaded and the scene restarts. Otherwise
    /// the animations reverse: the profile button at once, the panel next frame, home back at 0.5
    /// s, and the plus image at 1 s, which also deactivates the panel.
    /// </summary>
    public void CloseAccount()
    {
        if (AccountManager.ShouldResetHome())
        {
            I18NDictionary.InitXML();

            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Home");
        }

        StartCoroutine(PlayPlusImgCoroutine(true));
        StartCoroutine(PlayAccountButtonCoroutine(true));
        StartCoroutine(PlayAccountCoroutine(true));
        StartCoroutine(PlayHomeCoroutine(true));
        backButton.SetActive(false);
        isAccountOpen = false;
        if (mostrarBanner)
        {
            Banner.instance.MostrarBanner();
        }
        
    }

    /**
     * Popup Management
     * 
     * Most relevant messages to the user.
     * 
     * Display priorities from higher to lower
     * 1- Facebook connection
     * 2- Pending Packs
     * 3- Coins to buy
     * 4- Lineup*/

    public void CheckPopUpMessage()
    {
        // Check order sets the priority. Each later check returns while the Facebook popup or
        // popupObject is active, so at most one message shows. Each message also shows once per
        // install, because its key is set to 1.
        if (popupObject.GetActive()) return;

        CheckPopupFacebook();
        CheckPendingPacks();
        CheckCoinsToBuy();
        CheckLineup();
    }

    /// <summary>
    /// Seconds since the Unix epoch in UTC, truncated to int.
    /// </summary>
    int UnixTimeNow()
    {
        TimeSpan span = (DateTime.UtcNow - new DateTime(1970, 1, 1));
        return (int)span.TotalSeconds;
    }

    /// <summary>
    /// Asks at most once a week. Shown at 1,000,000, the next prompt waits until 1,604,800, which
    /// is 7 * 24 * 3600 seconds later.
    /// </summary>
    void CheckPopupFacebook()
    {
        if (User.instance.HasFacebook()) return;

        int nextTimeAskFacebook = PlayerPrefs.GetInt("next_facebook_notice", 0);
        int now = UnixTimeNow();

        if (nextTimeAskFacebook - now > 0) return;

        popupFacebook.SetActive(true);
        PlayerPrefs.SetInt("next_facebook_notice", now + 7 * 24 * 3600);
    }

    void CheckPendingPacks()
    {
        if (popupFacebook.GetActive()) return;
        if (popupObject.GetActive()) return;
        if (PlayerPrefs.GetInt("popPacks") != 0) return;
        // Needs at least one pending normal or premium pack.
        if (User.instance.pendingPacks <= 0 && User.instance.pendingPacksPremium <= 0 ) return;

        // pending packs message.
        // check popup for the even time.
        PlayerPrefs.SetInt("popPacks", 1);
        popupText.text = I18NDictionary.Get("pop_packs");
        popupObject.SetActive(true);
    }

    void CheckCoinsToBuy()
    {
        if (popupFacebook.GetActive()) return;
        if (popupObject.GetActive()) return;
        if (PlayerPrefs.GetInt("popCoins") != 0) return;
        // Shown once the player has coins for at least one pack.
        if (User.instance.coins < Config.packPrice) return;

        // buy packs message
        // check popup for the even time.
        PlayerPrefs.SetInt("popCoins", 1);
        popupText.text = I18NDictionary.Get("pop_coins");
        popupObject.SetActive(true);
    }

    void CheckLineup()
    {
        if (popupFacebook.GetActive()) return;
        if (popupObject.GetActive()) return;
        // openPackRecently must be exactly 1; this class never sets it.
        if (PlayerPrefs.GetInt("openPackRecently") != 1) return;
        if (PlayerPrefs.GetInt("popLineup") != 0) return;

        PlayerPrefs.SetInt("popLineup", 1);
        popupText.text = I18NDictionary.Get("pop_lineup");
        popupObject.SetActive(true);

    }

    /// <summary>
    /// Plays the popup animation and deactivates the popup after 0.5 s.
    /// </summary>
    public void ClosePopup()
    {
        sound.PlayFx(2);
        StartCoroutine(PlayPopup(close: true));
    }

    //Coroutines for move Containers
    System.Collections.IEnumerator PlayPopup(bool close = false)
    {
        // Reuses the home Animator, enabling it first because it may be disabled.
        Animator homeAnim = homeParent.GetComponent<Animator>();
        homeAnim.enabled = true;
        homeAnim.Play("popupanimation");
        yield return new WaitForSeconds(.5f);
        popupObject.SetActive(false);
    }

    /// <summary>
    /// Forward: home slides out after 0.5 s, and the back button appears 0.5 s after that.
    /// Backwards: home slides back after 0.5 s.
    /// </summary>
    System.Collections.IEnumerator PlayHomeCoroutine(bool backwards = false)
    {
        Animator homeAnim = homeParent.GetComponent<Animator>();
        homeAnim.enabled = true;
        
        if (backwards)
        {
            yield return new WaitForSeconds(.5f);
            homeAnim.Play("HomeOutAnimationBackwards");
        }
        else
        {
            yield return new WaitForSeconds(.5f);
            homeAnim.Play("HomeOutAnimation");
            yield return new WaitForSeconds(.5f);
            backButton.SetActive(true);
        }

        yield return null;
    }

    /// <summary>
    /// Activates the panel and waits one frame after enabling its Animator before playing the clip.
    /// When opening, the panel is first moved 400 units down in its own space after a 0.3 s delay.
    /// </summary>
    System.Collections.IEnumerator PlayAccountCoroutine(bool backwards = false)
    {
        if (backwards)
        {
            accountParent.SetActive(true);
            Animator accountAnim = accountParent.GetComponent<Animator>();
            accountAnim.enabled = true;
            yield return null;
            accountAnim.Play("ButtonParentAnimBackwards");
        }
        else
        {
            yield return new WaitForSeconds(.3f);
            accountParent.SetActive(true);
            accountParent.transform.Translate(new Vector3(0, -400f, 0));
            Animator accountAnim = accountParent.GetComponent<Animator>();
            accountAnim.enabled = true;
            yield return null;
            accountAnim.Play("ButtonParentAnim");
        }
    }

    /// <summary>
    /// On close, the panel is deactivated only after waiting 1 s, so its backward animation has
    /// time to run first.
    /// </summary>
    System.Collections.IEnumerator PlayPlusImgCoroutine(bool backwards = false)
    {
        Animator plusAnim = plusImg.GetComponent<Animator>();
        plusAnim.enabled = true;
        yield return null;
        if (backwards)
        {
            yield return new WaitForSeconds(1f);
            plusAnim.Play("plusButnAnimBackwards");
            accountParent.SetActive(false);
        }
        else
        {
            plusAnim.Play("plusButnAnim");
        }

        yield return null;
    }

    /// <summary>
    /// The profile picture opens 1 s late but closes immediately.
    /// </summary>
    System.Collections.IEnumerator PlayAccountButtonCoroutine(bool backwards = false)
    {
        Animator accAnim = accButton.GetComponent<Animator>();
        accAnim.enabled = true;

        if (backwards)
        {
            accAnim.Play("homeProfilePicBackwards");
        }
        else
        {
            yield return new WaitForSeconds(1f);
            accAnim.Play("homeProfilePic");
        }

        yield return null;
    }
    /// <summary>
    /// Maps the Language preference to a help-centre locale; any other value, including an unset
    /// one, uses en-us.
    /// </summary>
    public void GoToSupport()
    {
        string language = string.Empty;
        string supportURL= "https://help.studio.example/hc/{0}/requests/new";


        switch (PlayerPrefs.GetString("Language"))
        {
            case "Spanish":
                language = "es";
                break;
            case "Italian":
                language = "it";
                break;
            case "German":
                language = "de";
                break;
            default:
                language = "en-us";
                break;
        }
        Application.OpenURL( string.Format( supportURL, language ) );
    }

    public void GoToPRINOTRAWeb()
    {
        Application.OpenURL("http://www.studio.example");

    }

    public void InviteFriendsTEMPORAL()
    {
        FacebookFacade.InviteFriends();
    }

    /// <summary>
    /// Sends the registered and total friend counts once per Home instance.
    /// </summary>
    void NotifyTotalFriends(int totalFriendsRegistered, int totalFriends)
    {
        if (notifiedTotalFriends)
        {
            return;
        }
        AnalyticsPRINOTRA.Event_Total_Friends_At_game(User.instance.league, totalFriendsRegistered);
        AnalyticsPRINOTRA.Event_Total_Friends(User.instance.league, totalFriends);
        notifiedTotalFriends = true;
    }

    // Update Friends Status
    public void CompruebaAmigos()
    {
        // Example: 10 friends, 4 registered, 2 of those with status above 0. Analytics receive 4
        // and 10, the label shows 2 and the state becomes 1. Unregistered friends are never
        // checked for status.
        numeroAmigosConectados = 0;
        int totalFriends = 0;
        int totalFriendsRegistered = 0;
        foreach (FacebookFriendData friendData in FacebookFacade.GetFriendsList())
        {
            totalFriends ++;
            if(!friendData.registered)
            {
                continue;
            }
            totalFriendsRegistered++;
            if (friendData.status > 0)
            {
                numeroAmigosConectados++;
            }
        }

        NotifyTotalFriends(totalFriendsRegistered, totalFriends);

        if (numeroAmigosConectados > 0)
        {
            SetAmigosOn();
            totalAmigos.text = numeroAmigosConectados.ToString();
            sinFacebook.gameObject.SetActive(false);
            estadoBotonAmigos = 1;
        }
        else
        {
            SetAmigosOff();
            sinFacebook.gameObject.SetActive(false);
            estadoBotonAmigos = 2;
            totalAmigos.text = "0";
        }
    }

    public void IrAoferta()
    {
        LoadOffer();
    }



    /// <summary>
    /// Friends are counted only when logged in as the correct user and Photon has loaded them;
    /// before that the state is 2, and logged out it is 0.
    /// </summary>
    void CheckFriendsStatus() {
        if (FacebookFacade.IsLoggedIn() && FacebookFacade.IsCorrectFacebookUser())
        {
            if (PhotonManager.isFriendsLoaded)
            {
                CompruebaAmigos();
            }
            else
            {
                estadoBotonAmigos = 2;
            }

        }
        else
        {
            sinFacebook.gameObject.SetActive(true);
            estadoBotonAmigos = 0;
            SetAmigosOff();
        }
    }

    //Check  Status Button
    void EstadoAnteriorBotonAmigos()
    {
        // Repaints the button from the state that CheckFriendsStatus just set. As the LoadFriends
        // observer, it runs after every poll, and it restarts polling if the loop has ended.
        CheckFriendsStatus();

        if (estadoBotonAmigos == 0)
        {
            sinFacebook.gameObject.SetActive(true);
            amigosImage.gameObject.SetActive(false);
            SetAmigosOff();
        }
        else if (estadoBotonAmigos == 1)
        {
            sinFacebook.gameObject.SetActive(false);
            amigosImage.gameObject.SetActive(true);
            SetAmigosOn();
        }
        else
        {
            sinFacebook.gameObject.SetActive(false);
            amigosImage.gameObject.SetActive(true);
            SetAmigosOff();
        }

        StartRefreshFriendStatus();

    }

    /// <summary>
    /// Orange-yellow tint for friends online, grey otherwise.
    /// </summary>
    void SetAmigosOn()
    {
        amigosImage.color = new Color(1, .76f, .01f);
    }

    void SetAmigosOff()
    {
        amigosImage.color = new Color(.61f, .61f, .61f);
    }
}
