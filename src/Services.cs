/*
 * Acts as the single gateway between the game client and the backend: each request method builds a
 * WWWForm and passes it to GetService, which adds either the session ticket or the anonymous
 * identity fields, plus the platform. GetService then posts to urlService and waits for the reply
 * in the WaitForRequest coroutine. That coroutine handles the global server statuses (database
 * failure, lost session, forced update, closed game) before any per-request callback sees the
 * reply. The callbacks then update User, Config, Payments, CardRepository and the pack UI, and the
 * login callbacks choose the next scene. The static userTicket is the shared session state:
 * register, getData and the ticket refresh set it, while logout and GetNewSession clear it. Awake
 * must run before any request because it builds the observer table and urlService.
 */
using SimpleJSON;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Lives on a persistent object and is reached through the static instance; other code subscribes
/// with AddObserver, and each subscription is fired at most once by ProcessEvent.
/// </summary>
public class Services : MonoBehaviour
{
    /// <summary>
    /// Sent as tipo_login by registerNewUser: the anonymous value when idFB is empty, the Facebook
    /// value otherwise.
    /// </summary>
    private const int TYPE_LOGIN_ANONYMOUS = 1;
    private const int TYPE_LOGIN_FACEBOOK = 2;

    public enum GameEnvironment
    {
        DEV,
        STAGING,
        RELEASE
    }

    /// <summary>
    /// The numeric value of the selected license is sent as lic, but only on requests made without
    /// a ticket.
    /// </summary>
    public enum GameLicenses
    {
        Football = 900001,
        NBA = 900002,
        Baseball = 900003,
        Hockey = 900004
    }

    /**
    * Servicios instance
    */
    public static Services instance;

    /**
    * GAME ENVIRONMENT
    */

    public GameEnvironment entorno = GameEnvironment.STAGING;

    public GameLicenses gameVersion = GameLicenses.Football;         // GameLicenses value ======> In Inspector

	/**
     * URL servicios
     */
	public string urlVersion ;//Version ======> In Inspector
	public string urlDEV;//URL dev ======> In Inspector
	public string urlSTAGING;//URL Release Candidate ======> In Inspector
	public string urlRELEASE;//URL Real ======> In Inspector
	/// <summary>
	/// Full base URL built by ConfigureURLService, for example the environment base plus FLIP/,
	/// urlVersion and services/; GetURLCB may replace it with a URL supplied by the server.
	/// </summary>
	public static string urlService;

	/**
     * Datos
     */
	public static string userTicket;
	public static Home home;

	//Analytics
	[HideInInspector]
	public int ProCards;
	[HideInInspector]
	public int StarCards;
	[HideInInspector]
	public int SuperStarCards;
	[HideInInspector]
	public int LegendCards;
	[HideInInspector]
	public int MyticCards;

    /**
     * Events and lyfecicle
     */
    private Dictionary<Events, List<ActionConditional>> observer;

    /// <summary>
    /// Set when a SessionLost reply starts a ticket refresh and cleared only when a new ticket
    /// arrives; while it is set, any further SessionLost reply is treated as fatal instead of
    /// starting another refresh.
    /// </summary>
    private bool hasTryToRestoreSession;

	/// <summary>
	/// Chooses the base for the selected environment and appends FLIP/, the version and services/
	/// directly, with no separator; the base therefore has to end with a slash. For example, a base
	/// ending in a slash with urlVersion v6 gives that base followed by FLIP/v6/services/.
	/// </summary>
	private void ConfigureURLService() {
		if(entorno == GameEnvironment.DEV) {
			urlService = urlDEV;
		}else if(entorno == GameEnvironment.STAGING){
			urlService = urlSTAGING;
		}else if(entorno == GameEnvironment.RELEASE){
			urlService = urlRELEASE;
		}

		urlService = urlService + "FLIP/" + urlVersion + "/services/";
	}
	
	private string GetDeviceUID() {
		return SystemInfo.deviceUniqueIdentifier;
	}

	/// <summary>
	/// Returns the token saved by StoreAccessToken, or an empty string if none was saved, in which
	/// case GetService leaves out llaverouid.
	/// </summary>
	private string GetAccessToken() {
		return PlayerPrefs.GetString("access_token");
	}

	/// <summary>
	/// The observer table and URL are set up before instance is published, so scripts that reach
	/// Services.instance from Start find both ready; DontDestroyOnLoad keeps this object and its
	/// running coroutines alive across the scene loads this class triggers.
	/// </summary>
	private void Awake(){
        this.observer = new Dictionary<Events, List<ActionConditional>>();
        this.ConfigureURLService();
        GameObject.DontDestroyOnLoad(this.gameObject);
		Services.instance = this;
	}

    /// <summary>
    /// Subscriptions are one-shot because ProcessEvent removes a callback before invoking it. A
    /// null condition matches any identifier; otherwise the callback fires only when ProcessEvent
    /// receives an equal identifier.
    /// </summary>
    public void AddObserver(Events action, Action callback, string condition = null)
    {
        if (!this.observer.ContainsKey(action)) {
            this.observer[action] = new List<ActionConditional>();
        }
        ActionConditional conditional = new ActionConditional();
        conditional.callback = callback;
        conditional.condition = condition;
        this.observer[action].Add(conditional);
    }

    /// <summary>
    /// Works on a copy of the list so that entries can be removed, and callbacks can add observers,
    /// during the loop; observers added during a pass wait for the next firing.
    /// </summary>
    private void ProcessEvent(Events eventFired, string identifier = null)
    {
        if (!this.observer.ContainsKey(eventFired)) {
            return;
        }
        List<ActionConditional> listFired = new List<ActionConditional>(this.observer[eventFired]);
        foreach (ActionConditional conditional in listFired)
        {
            // Removes entries whose callback is null or whose target reports itself equal to null,
            // as destroyed Unity objects do, so these entries are pruned instead of called.
            if (conditional.callback == null || conditional.callback.Target.Equals(null))
            {
                this.observer[eventFired].Remove(conditional);
                continue;
            }

            // An entry whose condition does not match stays registered for a later firing.
            if (conditional.condition != null && conditional.condition != identifier) {
                continue;
            }
            // The entry is removed before the call, so a callback that subscribes again is kept
            // for the next firing.
            this.observer[eventFired].Remove(conditional);

            conditional.callback();
        }
    }

    /// <summary>
    /// Every request goes through here. Without a ticket, the server receives the license, the
    /// saved access token if there is one, and the device id; with a ticket, only the ticket is
    /// sent. The reply is handled in a coroutine, so the callback always runs on a later frame and
    /// never inside this call.
    /// </summary>
    public void GetService(string service , string op , WWWForm form, Action<JSONNode> aCallback = null){
        Debug.Log("!!!!!! GetService");
        
		if (string.IsNullOrEmpty(userTicket)) {
			form.AddField ("lic", "" + (int)gameVersion);

			string accessToken = GetAccessToken();

			if(!string.IsNullOrEmpty(accessToken)) {
				form.AddField ("llaverouid", accessToken);
			}
			
			form.AddField ("deviceuid", GetDeviceUID());
		}else{
			form.AddField ("ticket", userTicket);
        }

        // dispositivo is amazon only when deviceModel equals this exact string; every other device
        // reports android.
        if (SystemInfo.deviceModel == "<Amazon>")
        {
            form.AddField("dispositivo", "amazon");
        }
        else
        {
            form.AddField("dispositivo", "android");
        }

        // For example, service Sobres with op openPack posts to urlService followed by
        // Sobres/openPack.
        var url = urlService + service + "/" + op;

        Debug.Log("!!!!!! url: " + url);
        Debug.Log("!!!!!! form: " + form);

        var w = new WWW (url, form);
		StartCoroutine (WaitForRequest (w, aCallback));
	}

	/// <summary>
	/// A network error shows an overlay that quits the app, and the caller's callback is never
	/// invoked. After parsing, the global statuses are checked in order, and each one suppresses
	/// aCallback except SoftUpdateGame, which shows a notice and still passes the reply on.
	/// </summary>
	private IEnumerator WaitForRequest(WWW response, Action<JSONNode> aCallback) {
		yield return response;

		if (response == null || !string.IsNullOrEmpty(response.error)) {
			ShowError("Service unavailable. \nPlease try again later.", ExitAppOnError);
			yield break;
		}

		var responseJSON = JSON.Parse (response.text);

        // A missing JSON body or status, a database status, or a second SessionLost while a
        // refresh is pending all end in the quitting overlay.
        if (responseJSON == null || responseJSON["status"] == null || responseJSON["status"].AsInt == (int)StatusCode.Database ||
            (hasTryToRestoreSession && responseJSON["status"].AsInt == (int)StatusCode.SessionLost))
        {
            UIOverlayManager.DestroySpinner();
            ShowError("Service unavailable. \nPlease try again later.", ExitAppOnError);
        }
        else if (responseJSON["status"].AsInt == (int)StatusCode.SessionLost)
        {
            // The flag is set before the refresh starts, so a SessionLost reply to the refresh
            // itself, or to any other request, becomes fatal at the check above.
            hasTryToRestoreSession = true;
            UIOverlayManager.DestroySpinner();
            // SessionLost observers fire immediately, while GetNewSession is handed to the error
            // overlay as its callback.
            ShowError("Session lost", GetNewSession);
		    ProcessEvent(Events.SessionLost);
        }
        else if (responseJSON["status"].AsInt == (int)StatusCode.HardUpdateGame)
        {
            UIOverlayManager.DestroySpinner();
            ShowError("Please update the game", ExitAppOnError);
        }
        else if (responseJSON["status"].AsInt == (int)StatusCode.GameClose)
        {
            UIOverlayManager.DestroySpinner();
            ShowError("We are working to improve the game. We'll be back online soon.", ExitAppOnError);
        }
        else if (aCallback != null)
        {
            if (responseJSON["status"].AsInt == (int)StatusCode.SoftUpdateGame)
            {
                ShowError("Please update the game");
            }
            aCallback(responseJSON);
        }
	}

    private string GetVersion() {
		return Application.version;
	}

    /// <summary>
    /// Clearing userTicket first makes GetService send license, access token and device id, instead
    /// of the stale ticket, with the refreshTicket request.
    /// </summary>
    public void GetNewSession() {
        UIOverlayManager.CreateTimedSpinner(0f);
		var form = new WWWForm ();

        userTicket = null;

	    string service = "PRINOTRAConfig";
	    string op = "refreshTicket";
	    GetService(service, op, form, GetNewSessionCB);
    }

    /// <summary>
    /// Only an exactly empty idFB selects anonymous login; any other value, including null, takes
    /// the Facebook branch and adds the Facebook id, name and email.
    /// </summary>
    public void registerNewUser(string nombreUsuario , string idioma , string idFB , string nombreFB , string emailFB) {
		var form = new WWWForm ();
		form.AddField ("appversion", GetVersion ());
		form.AddField ("appname", Application.productName);
		form.AddField ("alta_usuario", "1");
		form.AddField ("nombre", nombreUsuario);
		form.AddField ("idioma" , idioma);
		if (idFB != String.Empty) {
			form.AddField ("tipo_login", TYPE_LOGIN_FACEBOOK);
			form.AddField ("id_fb", idFB);
			form.AddField ("nombre", nombreFB);
			form.AddField ("email", emailFB);
		} else {
			form.AddField ("tipo_login", TYPE_LOGIN_ANONYMOUS);
		}

		string service = "Users";
		string op = "register";
		GetService (service, op, form, RegisterNewUserCB);
	}

	/// <summary>
	/// Startup data request; GetDataCB handles the reply and may log the player in and load the
	/// next scene.
	/// </summary>
	public void getData() {
		var form = new WWWForm ();
		form.AddField ("appversion", GetVersion ());
		form.AddField ("appname", Application.productName);
		form.AddField ("updatesImagenes", "timestamp");

		string service = "PRINOTRAConfig";
		string op = "getData";
		GetService (service, op, form, GetDataCB);
	}

	// URL Restore
	public void getURL() {
		var form = new WWWForm ();
		form.AddField ("version", GetVersion ());

		string service = "PRINOTRAConfig";
		string op = "getURL";
		GetService (service, op, form, GetURLCB);
	}

	/// <summary>
	/// When the reply carries PRINOTRAConfig.url, urlService becomes that URL plus services/, which
	/// drops the FLIP/version path set by ConfigureURLService. getData is called in every case, so
	/// startup continues even without a new URL.
	/// </summary>
	public void GetURLCB(JSONNode response) {
		if (response ["PRINOTRAConfig"] != null && response ["PRINOTRAConfig"] ["url"] != null) {
			urlService = response ["PRINOTRAConfig"] ["url"] + "services/";
		}

		getData ();
	}

    /// <summary>
    /// WaitForRequest handles Database, SessionLost, HardUpdateGame and GameClose globally; all
    /// other codes reach callbacks. IsCorrectStatus counts only Ok and OkWithMessage as success.
    /// </summary>
    public enum StatusCode
    {
        InvalidPayment = -6001,
        Database = -100,
        SoftUpdateGame = -8,
        HardUpdateGame = -7,
        SessionLost = -5,
        GameClose = -1,
        Ok = 0,
        ErrorWithCustomMessage = 1,
        ErrorNotEnoughCoins = 3,
        ErrorOpenPack = 51,
        ErrorBuyPack = 52,
        OkWithMessage = 99,
        EmptyTournament = 501
    }

    /// <summary>
    /// Only the dictionary keys are sent, in enumeration order, each followed by a comma; for
    /// example, keys 4 and 9 give 4,9,. The reply handler does nothing.
    /// </summary>
    public void StoreSelection(Dictionary<int, CardData> selection) {
        string csv = String.Empty;
        foreach(var pair in selection) {
            csv += pair.Key + ",";
        }

        var form = new WWWForm ();
        form.AddField ("selection", csv);

        string service = "Coleccion";
        string op = "storeSelection";
        GetService (service, op, form, StoreSelectionCB);
    }

    /// <summary>
    /// Stats are serialized to JSON and encrypted by CryptManager before being added to the form;
    /// hasLeft is sent as text and defaults to 0.
    /// </summary>
    public void storeMatchResult(DailyRewardsManager.MatchStatisticsForRewards stats, string rivalID, string backendMatchKey, int hasLeft = 0)
    {
        var form = new WWWForm();
        string stat = CryptManager.instance.Encrypt(stats.ToJSON());
        form.AddField("stats", stat);
        form.AddField("id_rival", rivalID);
        form.AddField("id_match", backendMatchKey);
        form.AddField("has_left", hasLeft.ToString());

        string service = "Matches";
        string op = "storeMatchResult";

        GetService(service, op, form, StoreMatchResultCB);
    }

    /// <summary>
    /// A missing or non-numeric legend_ranking becomes rank 0. coinsLimitReached is set only when
    /// the limit was not just reached, so the two flags are never both true. previousLegendRank
    /// keeps the rank from before this result, and then the final screen is shown.
    /// </summary>
    public void StoreMatchResultCB(JSONNode response)
    {
		int rank;

		if (!Int32.TryParse (response["Matches"]["legend_ranking"].Value, out rank)) {
			rank = 0;
		}

        User user = User.instance;
        user.coinsLimitJustReached = response["Matches"]["coins_limit_just_reached"].AsBool;
        user.coinsLimitReached = !user.coinsLimitJustReached && response["Matches"]["coins_limit_reached"].AsBool;
		user.previousLegendRank = user.legendRank;
		user.legendRank = rank;

        GameManager.instance.ShowFinalScreenUI();
    }

    /// <summary>
    /// The analytics event is sent as soon as the request starts, before the server has answered.
    /// </summary>
    public void BuyPack() {
		var form = new WWWForm ();

		string service = "Sobres";
		string op = "buyPack";

		GetService (service, op, form, BuyPackCB);

        AnalyticsPRINOTRA.Event_Buyed_pack_Coins(Config.packPrice, User.instance.league);
    }

    public void BuyPremiumPack()
    {
        var form = new WWWForm();

        string service = "Sobres";
        string op = "buyPremiumPack";

        GetService(service, op, form, BuyPremiumPackCB);

        AnalyticsPRINOTRA.EventPremiumPackBoughtWithCoins(Config.premiumPackPrice, User.instance.league);
    }

    /// <summary>
    /// Sends the store's purchase data, receipt, prices, currency and the temporary payment
    /// reference. restored is added only for restored transactions, and the caller's callback
    /// receives every reply that passes WaitForRequest, including InvalidPayment.
    /// </summary>
    public void buyProductRealMoney(PRINOTRATransaction transaction, Action<JSONNode> BuyProductRealMoneyCB) {
		var form = new WWWForm ();
		form.AddField ("data", transaction.GetRawPurchaseData());
		form.AddField ("receipt", transaction.GetTransactionReceipt());
		form.AddField ("pricing", transaction.GetProduct().GetLocalizedPrice());
        form.AddField ("referencia", transaction.GetTemporalPaymentReference());
        form.AddField("transactionID", transaction.GetTransactionIdentifier());
        form.AddField("localizedPrice", transaction.GetProduct().GetBillingProduct().Price.ToString());
        form.AddField("currencyCode", transaction.GetProduct().GetCurrencyCode());
        if (transaction.IsRestored()) {
			form.AddField ("restored", 1);
		}

		string service = "InAPPPurchases";
		string op = "insertPago";

		GetService (service, op, form, BuyProductRealMoneyCB);
	}

	/// <summary>
	/// Posts the raw payload to insertTemp; the reply goes straight to the caller's callback.
	/// </summary>
	public void insertTemporalPayment(string rawPayload, Action<JSONNode> insertTemporalPaymentCallback) {
		var form = new WWWForm ();
		form.AddField ("data", rawPayload);

		string service = "InAPPPurchases";
		string op = "insertTemp";

		GetService (service, op, form, insertTemporalPaymentCallback);
	}

	public void logout() {
		var form = new WWWForm ();

		string service = "Users";
		string op = "logout";

		GetService (service, op, form, LogoutCB);
	}

	/// <summary>
	/// Does nothing when the user already has Facebook linked.
	/// </summary>
	public void vincularFB(string idFB , string nameFB , string emailFB) {
		if (User.instance.HasFacebook ()) {
			return;
		}

		var form = new WWWForm ();
		form.AddField ("id_fb", idFB);
		form.AddField ("name", nameFB);
		form.AddField ("email", emailFB);

		string service = "Users";
		string op = "vincularFB";

		GetService (service, op, form, VincularFBCB);
	}

	/// <summary>
	/// isFriendly carries Photon's private-match flag as the text True or False.
	/// </summary>
	public void InitializeMatch(string matchId, string rivalId, Action<JSONNode> callback){

		var form = new WWWForm ();
        form.AddField("id_match", matchId);
        form.AddField("isFriendly", PhotonManager.isPrivateMatch.ToString());
        form.AddField("id_rival", rivalId);

		string service = "Matches";
		string op = "initializeMatch";

		GetService (service, op, form, callback);
	}

	public void OpenPack() {
		var form = new WWWForm ();

		string service = "Sobres";
		string op = "openPack";

		GetService (service, op, form, OpenPackCB);
	}

    public void OpenPackPremium()
    {
        var form = new WWWForm();

        string service = "Sobres";
        string op = "openPremiumPack";

        GetService(service, op, form, OpenPremiumPackCB);
    }

    /// <summary>
    /// The reply, whatever its status, goes straight to the caller's callback.
    /// </summary>
    public void GetRivalData(int league, Action<JSONNode> callback)
    {

        var form = new WWWForm();
        form.AddField("league", league);

        string service = "Matches";
        string op = "getRivalData";

        GetService(service, op, form, callback);
    }

    /// <summary>
    /// Success needs both a success status and a non-empty ticket; only then is the retry flag
    /// cleared and RestoreSession fired. Otherwise ImpossibleRestoreSession fires and the flag
    /// stays set, so a later SessionLost reply ends the app.
    /// </summary>
    private void GetNewSessionCB(JSONNode response) {
        UIOverlayManager.DestroySpinner();
        if (!IsCorrectStatus(response["status"].AsInt))
        {
            Debug.Log("ERROR fallo al obtener nuevo ticket");
            ProcessEvent(Events.ImpossibleRestoreSession);
            return;
        }
        string ticket = response ["PRINOTRAConfig"] ["ticket"].Value;
        if (!String.IsNullOrEmpty (ticket)) {
            hasTryToRestoreSession = false;
            userTicket = ticket;
            ProcessEvent (Events.RestoreSession);
        } else {
            ProcessEvent(Events.ImpossibleRestoreSession);
        }
    }

    public enum Events
    {
        RegisterNewUser,
        SessionLost,
        RestoreSession,
        ImpossibleRestoreSession
    }

    /// <summary>
    /// RegisterNewUser observers fire first, before the reply is examined. Config and payments are
    /// initialised even when no ticket comes back, and in that case the Register scene is loaded.
    /// With a ticket, CardRepository is initialised before User.LoadUser, the ticket is stored for
    /// later requests, and the scene is chosen by tutorial state.
    /// </summary>
    public void RegisterNewUserCB(JSONNode response) {
        ProcessEvent(Events.RegisterNewUser);

        string ticket = response ["Users"] ["ticket"].Value;
		JSONNode dataUsuario = response ["usuario"];
        Config.Init (response ["PRINOTRAConfig"]);
		Payments.instance.InitPayments (response ["purchases"]);
        if (String.IsNullOrEmpty (ticket)) {
            Debug.Log("no ticket");
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Register");
            return;
        }
        CardRepository.Instance.Init(response["coleccion_general"]);
		userTicket = ticket;
		User.instance.LoadUser (dataUsuario);
        Fabric.Crashlytics.Crashlytics.SetUserIdentifier(User.instance.id.ToString());
        if (User.instance.HasFacebook())
        {
            FacebookFacade.instance.EventFinished(FacebookFacade.Events.DoServerLogin, false);
        }
        LoadSceneForUserRegister();
    }

	/// <summary>
	/// Handled in a coroutine so that processing can wait until the LegalYLogos sequence has
	/// finished.
	/// </summary>
	public void GetDataCB(JSONNode response) {
        StartCoroutine(WaitForEntrada(response));
	}

    private IEnumerator WaitForEntrada(JSONNode response)
    {
        // Waits only when LegalYLogos exists and is not done yet.
        if (LegalYLogos.instance != null && !LegalYLogos.instance.done)
                yield return new WaitUntil(() => LegalYLogos.instance.done);

        // A missing status stops here with an error overlay; SoftUpdateGame shows a notice and
        // processing continues.
        if (response["status"] == null)
        {
            UIOverlayManager.CreateErrorOverlay ("Something went horribly wrong. Please try again.");
            yield break;
        }
        else if (response["status"].AsInt == (int)StatusCode.SoftUpdateGame)
        {
            UIOverlayManager.CreateErrorOverlay ("Please update the game");
        }

        string dataTicket = response ["Users"] ["ticket"].Value;
        JSONNode dataUsuario = response ["usuario"];
	    // A returned access token is saved so that later requests made without a ticket can send
	    // it.
	    if (response["access_token"] != null) {
	        StoreAccessToken(response["access_token"].Value);
	    }

        //Config datos generales
        Config.Init (response ["PRINOTRAConfig"]);

        //Facebook
        CheckFacebook(dataUsuario);

        //Pagos
        Payments.instance.InitPayments (response ["purchases"]);

        //Usuario
        if (String.IsNullOrEmpty (dataTicket)) {
			// An empty ticket means the player has no account yet, so the Register scene is loaded
			// before the collection or user are touched.
			PhotonNetwork.isMessageQueueRunning = false;
			SceneManager.LoadScene ("Register");
			yield break;
		}
        //Coleccion
        CardRepository.Instance.Init(response["coleccion_general"]);

        userTicket = dataTicket;
		User.instance.LoadUser (dataUsuario);
        Fabric.Crashlytics.Crashlytics.SetUserIdentifier (User.instance.id.ToString());

        //set pops
        PlayerPrefs.SetInt("popPacks", 0);
		// These PlayerPrefs flags are reset to 0 on every successful data load.
		PlayerPrefs.SetInt("popCoins", 0);
        PlayerPrefs.SetInt("popDuplicate", 0);
        PlayerPrefs.SetInt("popLineup", 0);
        PlayerPrefs.SetInt("openPackRecently", 0);

        LoadSceneForUserRegister();
	}

    /// <summary>
    /// Loads Home when the tutorial is inactive; otherwise marks the tutorial finished and then
    /// loads Tutorial. Photon's message queue is paused before every scene load in this class, so
    /// no network messages are dispatched while the scene changes.
    /// </summary>
    public void LoadSceneForUserRegister()
    {
        if (!User.instance.IsTutorialActive())
        {
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Home");
        }
        else
        {
            User.instance.SetHasTutorialFinish();
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Tutorial");
        }
    }

	/// <summary>
	/// Starts a Facebook login only when the user data carries an id_fb that is neither empty nor
	/// 0.
	/// </summary>
	private void CheckFacebook(JSONNode dataUsuario) {
		if (dataUsuario == null) {
			return;
		}

		if (string.IsNullOrEmpty (dataUsuario["id_fb"].Value) || dataUsuario["id_fb"].Value == "0") {
			return;
		}

		FacebookFacade.instance.DoLogin (false);
	}

    public void StoreSelectionCB(JSONNode response) {
    }

    /// <summary>
    /// Re-enables the buy button for every reply. ErrorNotEnoughCoins shows an overlay and any
    /// other failed status changes nothing; on success, coins drop locally by Config.packPrice and
    /// the Sobres count is added to pendingPacks. For example, 500 coins, a price of 100 and
    /// Sobres 1 leave 400 coins and one more pending pack.
    /// </summary>
    public void BuyPackCB(JSONNode response) {
        Packs.buttonBuyPackWithCoinsAvailable = true;

        if (response ["status"].AsInt == (int)StatusCode.ErrorNotEnoughCoins)
        {
			UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins", false));
			return;
		}
        if (!IsCorrectStatus(response["status"].AsInt))
            return;

		string numeroSobres = response ["Sobres"].Value;

        User.instance.coins -= Config.packPrice;
        UserHeaderInfo.instance.UpdateCoins ();
        User.instance.pendingPacks += int.Parse (numeroSobres);
        Packs.instance.UpdatePendingPacks ();
	}

    /// <summary>
    /// Mirrors BuyPackCB, using Config.premiumPackPrice and pendingPacksPremium.
    /// </summary>
    public void BuyPremiumPackCB(JSONNode response)
    {
        Packs.buttonBuyPackWithCoinsAvailable = true;

        if (response["status"].AsInt == (int)StatusCode.ErrorNotEnoughCoins)
        {
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins", false));
            return;
        }
        if (!IsCorrectStatus(response["status"].AsInt))
            return;

        string numeroSobres = response["Sobres"].Value;

        User.instance.coins -= Config.premiumPackPrice;
        UserHeaderInfo.instance.UpdateCoins();
        User.instance.pendingPacksPremium += int.Parse(numeroSobres);
        Packs.instance.UpdatePendingPacks();
    }

    /// <summary>
    /// Runs for any reply that passes WaitForRequest: the ticket is emptied, the user is removed
    /// and Register is loaded.
    /// </summary>
    public void LogoutCB(JSONNode response) {
		userTicket = string.Empty;
        User.Remove ();
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ("Register");
	}

	/// <summary>
	/// ErrorWithCustomMessage shows the server's mensaje and logs out of Facebook. Any other status
	/// stores the Facebook id held by FacebookFacade and finishes its DoServerLogin step.
	/// </summary>
	public void VincularFBCB(JSONNode response) {
		if (response ["status"].AsInt == (int)StatusCode.ErrorWithCustomMessage) {
			UIOverlayManager.CreateTextOverlay("Error", response ["mensaje"].Value);
			FacebookFacade.LogOut ();
			return;
		}
		User.instance.idFB = FacebookFacade.userFBId;
		UIOverlayManager.CreateTextOverlay("Successful", I18NDictionary.Get("facebook_link_ok", false));
        FacebookFacade.instance.EventFinished(FacebookFacade.Events.DoServerLogin, false);
    }

	/// <summary>
	/// On failure, only ErrorOpenPack zeroes pendingPacks and refreshes the pack UI; other failures
	/// change nothing. On success, each card in Sobres is added to the user, counted by
	/// AnalyticsRarity and shown, then one pending pack is consumed and Packs.OpenDoors is called.
	/// </summary>
	public void OpenPackCB(JSONNode response) {
		if (!IsCorrectStatus (response["status"].AsInt)) {
			if (response ["status"].AsInt == (int)StatusCode.ErrorOpenPack) {
                            User.instance.pendingPacks = 0;
                Packs.instance.UpdatePendingPacks();
			}
			return;
		}

		foreach (var data in response ["Sobres"].Childs) {
            CardData cardData = User.instance.AddPlayer (data ["id"].AsInt, data ["shiny"].AsInt == 1);
            AnalyticsRarity(cardData.Rarity, cardData.Shiny);

            VisionFichas.instance.SetPlayerData (cardData);
		}
        User.instance.pendingPacks -= 1;
		Packs.instance.OpenDoors ();
	}

    /// <summary>
    /// Premium counterpart of OpenPackCB, working on pendingPacksPremium.
    /// </summary>
    public void OpenPremiumPackCB(JSONNode response)
    {
        if (!IsCorrectStatus(response["status"].AsInt))
        {
            if (response["status"].AsInt == (int)StatusCode.ErrorOpenPack)
            {
                User.instance.pendingPacksPremium = 0;
                Packs.instance.UpdatePendingPacks();
            }
            return;
        }

        foreach (var data in response["Sobres"].Childs)
        {
            CardData cardData = User.instance.AddPlayer(data["id"].AsInt, data["shiny"].AsInt == 1);
            AnalyticsRarity(cardData.Rarity, cardData.Shiny);

            VisionFichas.instance.SetPlayerData(cardData);
        }
        User.instance.pendingPacksPremium -= 1;
        Packs.instance.OpenDoors();
    }

    /// <summary>
    /// Rarities 1 to 4 go to the named counters, and any other value counts as Mytic. When the
    /// total reaches exactly five, one event is sent for each tier that is not zero and all
    /// counters reset; for example, rarities 1,1,2,3,5 send Pro 2, Star 1, Superstar 1 and Mytic 1.
    /// A golden card sends its own event on every call.
    /// </summary>
    public void AnalyticsRarity(int rarity, bool dorada) {
        switch(rarity) {
            case 1:
                this.ProCards++;
                break;
            case 2:
                this.StarCards++;
                break;
            case 3:
                this.SuperStarCards++;
                break;
            case 4:
                this.LegendCards++;
                break;
            default:
                this.MyticCards++;
                break;
        }
        if (ProCards + StarCards + SuperStarCards + LegendCards + MyticCards == 5)
        {
            if (ProCards > 0) AnalyticsPRINOTRA.Event_Give_User_Players_Pro(ProCards);
            if (StarCards > 0) AnalyticsPRINOTRA.Event_Give_User_Players_Star(StarCards);
            if (SuperStarCards > 0) AnalyticsPRINOTRA.Event_Give_User_Players_Superstar(SuperStarCards);
            if (LegendCards > 0) AnalyticsPRINOTRA.Event_Give_User_Players_Legend(LegendCards);
            if (MyticCards > 0) AnalyticsPRINOTRA.Event_Give_User_Players_Mytic(MyticCards);
            ProCards = 0;
            StarCards = 0;
            SuperStarCards = 0;
            LegendCards = 0;
            MyticCards = 0;
        }
        if(dorada) AnalyticsPRINOTRA.Event_Give_Golden_Card();
    }


    /// <summary>
    /// Each entry of Social gives a friend id and a league parsed as an integer, and both are
    /// passed to FacebookFacade.SetFriendDivision.
    /// </summary>
    public void GetFriendsDivisionCB(JSONNode response) {
        JSONNode friends = response ["Social"];
        JSONNode friend;
        string id = string.Empty;
        int division = 0;
        for(int i = 0; i < friends.Count; i++) {
            friend = friends [i];
            id = friend ["id"].Value;
            division = int.Parse (friend ["league"].Value);

            FacebookFacade.SetFriendDivision (id, division);
        }
    }

    /// <summary>
    /// No callback is given, so the reply is only screened by WaitForRequest.
    /// </summary>
    public void SendMatchRequest(string idFB) {
        var form = new WWWForm ();
        form.AddField ("id_fb", idFB);

        string service = "Social";
        string op = "matchRequest";
        GetService (service, op, form);
    }

    public void SendMatchCancel(string idFB) {
        var form = new WWWForm ();
        form.AddField ("id_fb", idFB);

        string service = "Social";
        string op = "matchCancel";
        GetService (service, op, form);
    }

	/// <summary>
	/// Empty tokens are ignored. The token is sent together with device and app details, and the
	/// callback saves any access_token in the reply.
	/// </summary>
	public void StoreDeviceToken(string token) {
		if (string.IsNullOrEmpty (token)) {
			return;
		}

		var form = new WWWForm ();
		form.AddField ("token", token);
		form.AddField ("appversion", GetVersion ());
        form.AddField ("appname", Application.productName);
        form.AddField ("devicescreen", Screen.width + "x" + Screen.height);
		form.AddField ("devicemodel", SystemInfo.deviceModel);
		form.AddField ("deviceversion", SystemInfo.operatingSystem);
        form.AddField ("adsuuid", AdsUUIDGet.GetAdsUUID ());

		string service = "PRINOTRAConfig";
		string op = "registerDeviceToken";
		GetService (service, op, form, storeDeviceTokenCallback);
	}

	private void storeDeviceTokenCallback(JSONNode response) {
	    if (response["access_token"] == null) {
	        return;
	    }
	    StoreAccessToken(response["access_token"].Value);
	}

	/// <summary>
	/// An empty token never overwrites a saved one.
	/// </summary>
	private void StoreAccessToken(string accessToken) {
	    if (string.IsNullOrEmpty(accessToken)) {
	        return;
	    }

        PlayerPrefs.SetString("access_token", accessToken);
	}
    
	public void SendVideoSeen(int coins) {
		var form = new WWWForm ();
		form.AddField ("coins", coins);

		string service = "Matches";
		string op = "duplicateCoins";
		GetService (service, op, form, SendVideoSeenCB);
	}

	/// <summary>
	/// Adds the coins value returned by the server, not the amount that was sent, and then restarts
	/// the game.
	/// </summary>
	public void SendVideoSeenCB(JSONNode response) {
		int coins = int.Parse (response ["Matches"] ["coins"].Value);
		User.instance.coins += coins;
		GameManager.instance.RestartGame();
	}

	public void ExitAppOnError() {
		Application.Quit ();
	}

	public void SetFranchiseID() {
		var form = new WWWForm ();

		form.AddField ("id_franchise", User.instance.GetFranchiseID().ToString());

		string service = "Users";
		string op = "selectFranchise";
		GetService (service, op, form);
	}

	private void ShowError(string message, Action callback = null) {
        UIOverlayManager.CreateErrorOverlay(message, callback);
    }

    /// <summary>
    /// Only 0 and 99 count as success.
    /// </summary>
    public static bool IsCorrectStatus(int statusCode) {
		if (statusCode != (int)StatusCode.Ok && statusCode != (int)StatusCode.OkWithMessage) {
			return false;
		}
		return true;
	}

    private class ActionConditional
    {
        public Action callback;
        public String condition;
    }

    /// <summary>
    /// A missing name or email becomes a single space, and registration uses an empty user name.
    /// The Facebook connect analytics event is sent only while the Conectado pref is 0, after which
    /// the pref is set to 1.
    /// </summary>
    public void CompleteRegisterFB()
    {
        if (FacebookFacade.userEmail == null)
        {
            FacebookFacade.userEmail = " ";
        }
        if (FacebookFacade.userFBName == null)
        {
            FacebookFacade.userFBName = " ";
        }
        registerNewUser(string.Empty, I18NDictionary.GetISOLanguage(), FacebookFacade.userFBId, FacebookFacade.userFBName, FacebookFacade.userEmail);

        if (PlayerPrefs.GetInt("Conectado") == 0)
        {
            AnalyticsPRINOTRA.Event_FB_Connect(10);
            PlayerPrefs.SetInt("Conectado", 1);
        }
    }

    /// <summary>
    /// Empty links are ignored.
    /// </summary>
    public void SendDeepLinks(string deeplink)
    {
        if (string.IsNullOrEmpty(deeplink))
            return;

        var form = new WWWForm();
        form.AddField("deep_link_id", deeplink);

        string service = "DeepLinks";
        string op = "processLink";
        GetService(service, op, form, SendDeepLinkCallback);
    }

    /// <summary>
    /// Coins are replaced, not added, and only when the returned value is positive; the header is
    /// refreshed when it exists.
    /// </summary>
    private void SendDeepLinkCallback(JSONNode response)
    {
        if (!IsCorrectStatus(response["status"].AsInt))
        {
            Debug.Log("ERROR fallo al procesar deeplinks");
            return;
        }
        int coins = response["usuario"]["coins"].AsInt;
        if(coins > 0)
            User.instance.coins = coins;
        if (UserHeaderInfo.instance != null)
            UserHeaderInfo.instance.UpdateCoins();
    }
}
