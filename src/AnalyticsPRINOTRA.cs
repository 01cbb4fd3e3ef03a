/*
 * Sends gameplay, shop, social and onboarding events to Firebase Analytics, and a subset of them
 * to the Facebook SDK as app events or purchases. The single MonoBehaviour instance handles setup:
 * Awake starts two one-time timers keyed on PlayerPrefs flags, and Start makes sure Firebase's
 * dependencies are available before it enables collection, sets a user property and logs a login.
 * The rest are static methods that other code calls when the event happens. Where a value is not
 * passed in, they read shared game state through User.instance, DivisionManager.instance,
 * Payments.instance and Config. A static flag decides whether each call is also echoed to the
 * Unity console.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Firebase;
using Firebase.Analytics;
using System.Collections;
using Facebook.Unity;

/// <summary>
/// The static event methods touch no instance field, so they can be called from anywhere; only
/// Awake and Start need this component to live on an active GameObject.
/// </summary>
public class AnalyticsPRINOTRA : MonoBehaviour
{
    /// <summary>
    /// Upper bound, in characters, for logText; DebugLog drops whole lines from the front until the
    /// buffer is at or under this size.
    /// </summary>
    const int kMaxLogSize = 16382;
    /// <summary>
    /// Starts as UnavailableOther so it reads as not ready until Start has checked; Start
    /// overwrites it, and on the repair path so does the task continuation.
    /// </summary>
    private DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;
    /// <summary>
    /// Rolling copy of the messages passed to DebugLog, newline separated, oldest first.
    /// </summary>
    string logText = "";
    Vector2 scrollViewVector = Vector2.zero;

    /// <summary>
    /// Gates the Debug.Log echo in the static event methods. It starts false, so those echoes stay
    /// silent until it is set to true; some methods, such as Event_Total_Friends, have no echo at
    /// all.
    /// </summary>
    static bool log = false;

    /// <summary>
    /// Empty on purpose in effect: Unity creates MonoBehaviours itself, so setup belongs in Awake
    /// and Start, not here.
    /// </summary>
    public AnalyticsPRINOTRA()
    {

    }

    void Awake()
    {
        // PlayerPrefs.GetInt returns 0 for a missing key, so on a fresh install both checks pass
        // and both timers start. Each flag is only written after its event is logged, so if the
        // app quits or this object is destroyed before the wait ends, the timer starts over on the
        // next launch.
        if (PlayerPrefs.GetInt("sesenta") < 1) {
            StartCoroutine(Espera_Sesenta());
        }
        // Started alongside the 60-second timer, not after it, so the 180 seconds count from
        // Awake.
        if (PlayerPrefs.GetInt("cientoOchenta") < 1) {
            StartCoroutine(Espera_CientoOchenta());
        }
    }

    void Start()
    {
        // If the check passes, Firebase is initialised at once; otherwise Firebase is asked to
        // repair its dependencies and is checked again when that task finishes.
        dependencyStatus = FirebaseApp.CheckDependencies();
        if (dependencyStatus != DependencyStatus.Available)
        {
            // ContinueWith is given no Unity scheduler, so on this path InitializeFirebase runs
            // after Start has returned, possibly on a thread-pool thread. If the second check
            // fails, collection is never enabled here and only an error is logged.
            FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
            {
                dependencyStatus = FirebaseApp.CheckDependencies();
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                }
                else
                {
                    Debug.LogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }
        else
        {
            InitializeFirebase();
        }
    }

    /// <summary>
    /// The order is: enable collection, then set the sign-up-method user property to the player's
    /// current league as text (league 4 becomes "4"), then log the login event. User.instance must
    /// exist by the time Start, or the repair continuation, reaches this point.
    /// </summary>
    void InitializeFirebase()
    {
        DebugLog("Enabling data collection.");
        FirebaseAnalytics.SetAnalyticsCollectionEnabled(true);

        DebugLog("Set user properties.");
        FirebaseAnalytics.SetUserProperty(
            FirebaseAnalytics.UserPropertySignUpMethod,
            User.instance.league.ToString());
        AnalyticsLogin();
    }

    void OnDestroy()
    {
    }

    public void AnalyticsLogin()
    {
        FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventLogin);
    }

    /// <summary>
    /// Prints to the console and appends to logText, then trims from the front. Example with a
    /// limit of 10: "aaaa\nbbbb\n" plus "cccc\n" is 15 characters, so "aaaa\n" is cut and 10
    /// remain, which stops the loop.
    /// </summary>
    public void DebugLog(string s)
    {
        print(s);
        logText += s + "\n";

        // Every append ends in "\n", so IndexOf always finds one and the loop ends. A single line
        // longer than the limit is itself cut, which leaves the buffer empty.
        while (logText.Length > kMaxLogSize)
        {
            int index = logText.IndexOf("\n");
            logText = logText.Substring(index + 1);
        }
        scrollViewVector.y = int.MaxValue;
    }

    #region Menu
    /// <summary>
    /// The menu events carry no parameters. The event name alone identifies the screen, and
    /// Firebase groups reports by that exact string.
    /// </summary>
    public static void Log_Home()
    {
        FirebaseAnalytics.LogEvent("Home");
        if (log) Debug.Log("Log Home");
    }
    public static void Log_Board()
    {
        FirebaseAnalytics.LogEvent("Board");
        if (log) Debug.Log("Log Board");
    }
    public static void Log_Selection()
    {
        FirebaseAnalytics.LogEvent("Line_up");
        if (log) Debug.Log("Line_up");
    }
    public static void Log_Packs()
    {
        FirebaseAnalytics.LogEvent("Store");
        if (log) Debug.Log("Store");
    }
    public static void LogPremiumPacks()
    {
        FirebaseAnalytics.LogEvent("Store_Premium");
        if (log) Debug.Log("Store");
    }
    public static void Log_Win_Star()
    {
        FirebaseAnalytics.LogEvent("Won_Lost_Star");
        if (log) Debug.Log("Won_Lost_Star");
    }
    public static void Log_Division_up()
    {
        FirebaseAnalytics.LogEvent("Division_up");
        if (log) Debug.Log("Log Division_Up");
    }
    public static void Log_You_win()
    {
        FirebaseAnalytics.LogEvent("You_win");
        if (log) Debug.Log("Log You_win");
    }
    public static void Log_You_lose()
    {
        FirebaseAnalytics.LogEvent("You_lose");
        if (log) Debug.Log("Log you_lose");
    }

    /// <summary>
    /// The string is the event's identity in Firebase. Renaming it would split reports between the
    /// old and new names.
    /// </summary>
    public static void Collection()
    {
        FirebaseAnalytics.LogEvent("Colection");
        if (log) Debug.Log("Colection");
    }

    #endregion

    #region Onboarding
    /// <summary>
    /// Division_Number is always the constant User.LOWEST_LEAGUE, not the player's league.
    /// Refered_NotRefered appears only in the console echo; neither backend receives it. Facebook
    /// gets its standard tutorial-completion event with fb_success "1" and the method name as its
    /// description.
    /// </summary>
    public static void Event_Begin_Tutorial(string Fb_Anonimous, string Refered_NotRefered)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Begin_Tutorial", new Parameter("Division_Number", User.LOWEST_LEAGUE),
            new Parameter("Fb_Anonimous", Fb_Anonimous));

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_id"] = "Completed Tutorial";
        dict["fb_description"] = "Event_Begin_Tutorial";
        dict["fb_success"] = "1";
        FB.LogAppEvent("fb_mobile_tutorial_completion", null, dict);

        if (log) Debug.Log("Event_Begin_Tutorial: " + Fb_Anonimous + " " + Refered_NotRefered);
    }
    /// <summary>
    /// Sends the same Facebook event as Event_Begin_Tutorial, told apart only by fb_description,
    /// which carries name_step. Firebase receives it as Onboarding_Begin_Tutorial_Step.
    /// </summary>
    public static void Event_Finish_Tutorial_Step(string name_step)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Begin_Tutorial_Step", new Parameter("name_step", name_step));

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_id"] = "Completed Tutorial";
        dict["fb_description"] = name_step;
        dict["fb_success"] = "1";
        FB.LogAppEvent("fb_mobile_tutorial_completion", null, dict);

        if (log) Debug.Log("Event_Finish_Tutorial_Step: " + name_step);
    }
    /// <summary>
    /// Both counts pass straight through as integer parameters; the caller decides what they
    /// measure. Event_Initial_Players below follows the same pattern.
    /// </summary>
    public static void Event_Initial_Coins(int initialCoins, int Coins_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Initial_Coins", new Parameter("initialCoins", initialCoins), new Parameter("Coins_Won_Number", Coins_Won_Number));
        if (log) Debug.Log("Initial_Coins: " + initialCoins + " " + Coins_Won_Number);
    }
    public static void Event_Initial_Players(int initialPlayers, int Players_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Initial_Players", new Parameter("initialPlayers", initialPlayers), new Parameter("Players_Won_Number", Players_Won_Number));
        if (log) Debug.Log("Initial_Players: " + initialPlayers + " " + Players_Won_Number);
    }

    /// <summary>
    /// The FB parameter is always 1, so only the event's occurrence and coins_won_number carry
    /// information.
    /// </summary>
    public static void Event_FB_Connect(int coins_won_number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_FB_connect", new Parameter("FB", 1), new Parameter("coins_won_number", coins_won_number));
        if (log) Debug.Log("FB_Connect");
    }
    public static void Open_First_Pack(int Division_Number, int Players_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Open_First_Pack",
             new Parameter("Division_Number", Division_Number),
             new Parameter("Players_Won_Number", Players_Won_Number));
        if (log) Debug.Log("Open_First_Pack" + Division_Number.ToString());
    }
    /// <summary>
    /// Unlike Event_Finish_Game, this sends the two scores as separate integer parameters rather
    /// than as one "a-b" string.
    /// </summary>
    public static void EventTutorialGameFinished (int points1, int points2) {
        FirebaseAnalytics.LogEvent("Onboarding_Game_Tutorial_Result",
             new Parameter("points1", points1),
             new Parameter("points2", points2));
        if (log) Debug.Log("Game_Tutorial_Result: " + points1.ToString() + "-" + points2.ToString());
    }
    public static void Team_Selected(string team)
    {
        FirebaseAnalytics.LogEvent("Onboarding_Team_Selected",
             new Parameter("team", team));
        if (log) Debug.Log("Team_Selected: " + team);
    }
    /// <summary>
    /// Called by Espera_Sesenta after its wait. It is public and static, so a call from elsewhere
    /// would log without the PlayerPrefs one-time guard.
    /// </summary>
    public static void Sixty_secs_ingame()
    {
        FirebaseAnalytics.LogEvent("Onboarding_60_secs_ingame");
        if (log) Debug.Log("60_secs_ingame");
    }
    /// <summary>
    /// Counterpart of Sixty_secs_ingame for the 180-second timer in Espera_CientoOchenta.
    /// </summary>
    public static void oneHundredAndAighty_secs_ingame()
    {
        FirebaseAnalytics.LogEvent("Onboarding_180_secs_ingame");
        if (log) Debug.Log("180_secs_ingame");
    }
    public static void First_game_Finished()
    {
        // One-time-per-install guard: the key reads 0 until it is set, so only the first call logs
        // and later calls do nothing. Deleting the PlayerPrefs key re-arms it.
        if (PlayerPrefs.GetInt("First_game_Finished") == 0)
        {
            FirebaseAnalytics.LogEvent("Onboarding_First_game_Finished");
            if (log) Debug.Log("First_game_Finished");
            PlayerPrefs.SetInt("First_game_Finished", 1);
        }
    }
    public static void First_game_Began()
    {
        // Same one-time pattern, with its own key, independent of First_game_Finished.
        if (PlayerPrefs.GetInt("First_game_Began") == 0)
        {
            FirebaseAnalytics.LogEvent("Onboarding_First_game_Began");
            if (log) Debug.Log("First_game_Began");
            PlayerPrefs.SetInt("First_game_Began", 1);
        }
    }
    #endregion




    #region Game
    public static void Event_Begin_Game(int Division_Number, int SubDivision_Number, int Coins_User_Number, int Players_User_Number, int SpecialRule)
    {
        // A positive SpecialRule is sent as its number in text (SpecialRule 3 gives "3"); zero or
        // a negative value sends "Begin_Game" instead. The other four values pass through, and
        // SpecialRule is left out of the console echo.
        FirebaseAnalytics.LogEvent("Game_Begin_Game", new Parameter("Game_Mode_Active_Typologie", (SpecialRule > 0) ? SpecialRule.ToString() : "Begin_Game"),
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number),
            new Parameter("Coins_User_Number", Coins_User_Number),
            new Parameter("Players_User_Number", Players_User_Number));
        if (log) Debug.Log("Begin_Game: " + Division_Number + " " + SubDivision_Number + " " + Coins_User_Number + " " + Players_User_Number);
    }
    /// <summary>
    /// Separate no-parameter marker events. They are logged in addition to, not instead of,
    /// whatever the caller sends through Event_Begin_Game.
    /// </summary>
    public static void Event_Begin_Game_with_bot()
    {
        FirebaseAnalytics.LogEvent("Game_Begin_Game_with_Bot");
        if (log) Debug.Log("Begin_Game_with_bot");
    }
    public static void Event_Begin_Game_Friend()
    {
        FirebaseAnalytics.LogEvent("Game_Begin_Game_Friend");
        if (log) Debug.Log("Begin_Game_with_friend");
    }

    public static void Event_Movement_in_game(int movement)
    {
        // The movement value is sent as an integer, unchanged.
        FirebaseAnalytics.LogEvent("Game_Movement_in_game", new Parameter("movement", movement));
        if (log) Debug.Log("Movement_in_game " + movement.ToString());
    }
    public static void Event_Finish_Game(int points1, int points2, int Division_Number, int SubDivision_Number, string Abandoned_NotAbandoned, int Coins_Won_Number)
    {
        // Points is one text value built from both scores, so 3 and 1 become "3-1". Firebase
        // stores it as a string and cannot add it up. Abandoned_NotAbandoned is free text chosen
        // by the caller.
        FirebaseAnalytics.LogEvent("Game_Finish_Game", new Parameter("Points", points1.ToString() + "-" + points2.ToString()),
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number),
            new Parameter("Abandoned_NotAbandoned", Abandoned_NotAbandoned),
            new Parameter("Coins_Won_Number", Coins_Won_Number));
        if (log) Debug.Log("Finish_Game: " + Division_Number + " " + SubDivision_Number + " " + Abandoned_NotAbandoned + " " + Coins_Won_Number);
    }
    public static void Event_Finish_Game_Lost(int Division_Number, int SubDivision_Number, string Abandoned_NotAbandoned)
    {
        // The outcome-specific events (lost, won, draw) carry only division and subdivision; the
        // score and coins go in Game_Finish_Game.
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Lost",
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number),
            new Parameter("Abandoned_NotAbandoned", Abandoned_NotAbandoned));
        if (log) Debug.Log("Finish_Game_Lost: " + Division_Number + " " + SubDivision_Number + " " + Abandoned_NotAbandoned);
    }
    public static void Event_Finish_Game_Won(int Division_Number, int SubDivision_Number)
    {
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Won",
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number));
        if (log) Debug.Log("Finish_Game_Won: " + Division_Number + " " + SubDivision_Number);
    }
    public static void Event_Abandoned_Game()
    {
        FirebaseAnalytics.LogEvent("Game_Abandoned_Game");
        if (log) Debug.Log("Event_Abandoned_Game");
    }
    public static void Event_Game_Won_Begin_First()
    {
        FirebaseAnalytics.LogEvent("Game_Won_Begin_First");
        if (log) Debug.Log("Game_Won_Begin_First");
    }
    public static void Event_Finish_Game_Draw(int Division_Number, int SubDivision_Number)
    {
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Draw",
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number));
        if (log) Debug.Log("Finish_Game_Draw: " + Division_Number + " " + SubDivision_Number);
    }
    public static void Movement_time_out(int Division_Number, int SubDivision_Number)
    {
        // Division and subdivision pass through unchanged, as in the outcome events above.
        FirebaseAnalytics.LogEvent("Game_Movement_time_out",
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number));
        if (log) Debug.Log("Movement_time_out: " + Division_Number + " " + SubDivision_Number);
    }
    #endregion

    #region Achievements
    public static void Event_Division_up(int Division_Number, int SubDivision_Number)
    {
        // SubDivision_Number goes only to Firebase. Facebook gets its standard level-achieved
        // event with fb_level set to Division_Number.
        FirebaseAnalytics.LogEvent("Achievement_Division_up",
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number));
        
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["fb_content_id"] = "Achieved Level";
		// This is the literal text "Division_Number", not the number; the number travels in
		// fb_level.
		dict["fb_description"] = "Division_Number";
		dict["fb_level"] = Division_Number;
		FB.LogAppEvent("fb_mobile_level_achieved", null, dict);
        if (log) Debug.Log("Event_Division_Up");
    }
    public static void Event_Division_down(int Division_Number, int SubDivision_Number)
    {
        // Uses the same Facebook event name as Event_Division_up, so on the Facebook side only
        // fb_description ("Division_Down") tells a drop from a rise.
        FirebaseAnalytics.LogEvent("Achievement_Division_down",
            new Parameter("Division_Number", Division_Number),
            new Parameter("SubDivision_Number", SubDivision_Number));

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["fb_content_id"] = "Achieved Level";
		dict["fb_description"] = "Division_Down";
		dict["fb_level"] = Division_Number;
		FB.LogAppEvent("fb_mobile_level_achieved", null, dict);
        if (log) Debug.Log("Event_Division_Down");
    }
    public static void Event_Get_Price_End_Season(int Division_Number_price, int Coins_Won_Number, int Coins_User_Number, int Players_User_Number, int Players_Won_Number)
    {
        // Division_Number_price is both the first Firebase parameter and Facebook's fb_level on
        // the achievement-unlocked event; the four counts go only to Firebase.
        FirebaseAnalytics.LogEvent("Achievement_Get_Price_End_Season", new Parameter("Division_Number_price", Division_Number_price),
            new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Coins_User_Number", Coins_User_Number),
            new Parameter("Players_User_Number", Players_User_Number),
            new Parameter("Players_Won_Number", Players_Won_Number));

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["fb_content_id"] = "Unlocked Achievement";
		dict["fb_description"] = "Get_Price_End_Season";
		dict["fb_level"] = Division_Number_price;
		FB.LogAppEvent("fb_mobile_achievement_unlocked", null, dict);
        if (log) Debug.Log("Event_Get_Price_End_Season");
    }

    public static void Event_Begin_Season_Message(int Division_begin_Seasone, int Coins_Won_Number, int Coins_User_Number, int Players_User_Number, int Players_Won_Number)
    {
        // Firebase only. The five values pass through, and the event name is sent exactly as
        // written.
        FirebaseAnalytics.LogEvent("Achievement_Event_Begin_Season_Messag", new Parameter("Division_begin_Seasone", Division_begin_Seasone),
            new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Coins_User_Number", Coins_User_Number),
            new Parameter("Players_User_Number", Players_User_Number),
            new Parameter("Players_Won_Number", Players_Won_Number));
        if (log) Debug.Log("Event_Begin_Season_Message");
    }
    public static void Event_Begin_Legend_Division(int price, int Division_Number_Price_End_Season, int Coins_Won_Number, int Coins_User_Number, int Players_User_Number, int Players_Won_Number)
    {
        // The price argument is not sent to either backend. Division_Number_Price_End_Season
        // becomes Facebook's fb_level on the level-achieved event.
        FirebaseAnalytics.LogEvent("Achievement_Event_Begin_Legend_Division", new Parameter("Division_Number_Price_End_Season", Division_Number_Price_End_Season),
            new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Coins_User_Number", Coins_User_Number),
            new Parameter("Players_User_Number", Players_User_Number),
            new Parameter("Players_Won_Number", Players_Won_Number));

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_id"] = "Unlocked Achievement";
        dict["fb_description"] = "Begin_Legend_Division";
		dict["fb_level"] = Division_Number_Price_End_Season;
		FB.LogAppEvent("fb_mobile_level_achieved", null, dict);
        if (log) Debug.Log("Begin_Legend_Division");
    }
    public static void Event_Collection_Completed(string prize, int Coins_Won_Number, int Players_Won_Number, int Division_Number)
    {
        // The prize argument is not sent to either backend. Facebook receives achievement-unlocked
        // with fb_level set to Division_Number.
        FirebaseAnalytics.LogEvent("Achievement_Colection_Completed",
            new Parameter("Division_Number", Division_Number),
            new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Players_Won_Number", Players_Won_Number)
            );

		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["fb_content_id"] = "Unlocked Achievement";
		dict["fb_description"] = "Colection_Completed";
		dict["fb_level"] = Division_Number;
		FB.LogAppEvent("fb_mobile_achievement_unlocked", null, dict);

        if (log) Debug.Log("Event_Colection_Completed");
    }
    #endregion

    #region Shop
    /// <summary>
    /// Shared by the two coin-pack wrappers below. The Firebase name is "Payment" plus type with no
    /// separator, for example "PaymentBuyed_pack_Coins", whereas EventPackOpened inserts "_".
    /// Facebook records a purchase whose amount is the coins spent, with currency "Coins".
    /// </summary>
    static void EventPackBoughtWithCoins(string type, int Coins_Lost_Number, int division_number)
    {
        FirebaseAnalytics.LogEvent("Payment" + type,
            new Parameter("division_number", division_number),
            new Parameter("Coins_Lost_Number", Coins_Lost_Number));

        Dictionary <string, object> dict = new Dictionary<string, object>();
        dict["fb_content_type"] = "1Pack" ;
        dict["fb_content_id"] = type;
        dict["fb_currency"] = "Coins";
        FB.LogPurchase(Coins_Lost_Number, "Coins",dict);

        if (log) Debug.Log(type + " " + Coins_Lost_Number);
    }

    /// <summary>
    /// Fixes the type string, so callers only supply the coin amount and division.
    /// </summary>
    public static void Event_Buyed_pack_Coins(int Coins_Lost_Number, int division_number)
    {
        EventPackBoughtWithCoins("Buyed_pack_Coins", Coins_Lost_Number, division_number);
    }

    public static void EventPremiumPackBoughtWithCoins(int Coins_Lost_Number, int division_number)
    {
        EventPackBoughtWithCoins("Buyed_premium_pack_Coins", Coins_Lost_Number, division_number);
    }

    /// <summary>
    /// Firebase only; no Facebook purchase is recorded for this click.
    /// </summary>
    public static void EventClickProductButtonToBuy(int numberPacks, int division_number)
    {
        FirebaseAnalytics.LogEvent("Payment_Clic_Buyed_pack_Cash", new Parameter("numberPacks", numberPacks),
           new Parameter("division_number", division_number));
        if (log) Debug.Log("Event_Buyed_pack_cash " + numberPacks);
    }

    /// <summary>
    /// Facebook only. The content type is the pack count followed by "Packs", so 3 gives "3Packs".
    /// The console echo reuses the "Event_Buyed_pack_cash" text.
    /// </summary>
    public static void Event_Cancel_Payment(int numberPacks){
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_type"] = numberPacks.ToString()+"Packs";
        FB.LogAppEvent("Purchase Cancelled", null, dict);

        if (log) Debug.Log("Event_Buyed_pack_cash " + numberPacks);
    }

    /// <summary>
    /// Facebook only, with the same count-plus-"Packs" label as Event_Cancel_Payment, so the two
    /// events can be matched by pack count.
    /// </summary>
    public static void Event_Touch_BuyButton(int numberPacks)
    {
        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_type"] = numberPacks.ToString() + "Packs";
        FB.LogAppEvent("Initiated Checkout", null, dict);
    }

    /// <summary>
    /// Shared by the two pack-opened wrappers. The name is "Payment_" plus type, for example
    /// "Payment_Pack_Opened" or "Payment_Pack_Premium_Opened".
    /// </summary>
    static void EventPackOpened(string type, int division_number, int Players_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Payment_" + type,
            new Parameter("division_number", division_number),
            new Parameter("Players_Won_Number", Players_Won_Number));
        if (log) Debug.Log(type);
    }
    public static void Event_Pack_Opened(int division_number, int Players_Won_Number)
    {
        EventPackOpened("Pack_Opened", division_number, Players_Won_Number);
    }

    public static void EventPremiumPackOpened(int division_number, int Players_Won_Number)
    {
        EventPackOpened("Pack_Premium_Opened", division_number, Players_Won_Number);
    }
    #endregion

    #region Players
    /// <summary>
    /// The five card-grant events differ only in event and parameter name, and each count passes
    /// through unchanged.
    /// </summary>
    public static void Event_Give_User_Players_Pro(int ProCards)
    {
        FirebaseAnalytics.LogEvent("Players_Give_User_Players_Pro", new Parameter("ProCards", ProCards));
        if (log) Debug.Log("Event_Give_User_Players_Pro " + ProCards);
    }
    public static void Event_Give_User_Players_Star(int StarCards)
    {
        FirebaseAnalytics.LogEvent("Players_Give_User_Players_Star", new Parameter("StarCards", StarCards));
        if (log) Debug.Log("Event_Give_User_Players_Star " + StarCards);
    }

    public static void Event_Give_User_Players_Superstar(int SuperStarCards)
    {
        FirebaseAnalytics.LogEvent("Players_Give_User_Players_Superstar", new Parameter("SuperStarCards", SuperStarCards));
        if (log) Debug.Log("Event_Give_User_Players_Superstar " + SuperStarCards);
    }
    public static void Event_Give_User_Players_Legend(int LegendCards)
    {
        FirebaseAnalytics.LogEvent("Players_Give_User_Players_Legend", new Parameter("LegendCards", LegendCards));
        if (log) Debug.Log("Event_Give_User_Players_Legend " + LegendCards);
    }

    public static void Event_Give_User_Players_Mytic(int MyticCards)
    {
        FirebaseAnalytics.LogEvent("Players_Give_User_Players_Mytic", new Parameter("MyticCards", MyticCards));
        if (log) Debug.Log("Event_Give_User_Players_Mytic " + MyticCards);
    }

    /// <summary>
    /// Number_players reaches only the console echo; Firebase gets the coins won and the players
    /// sold.
    /// </summary>
    public static void Event_Player_Sold(int Number_players, int Coins_Won_Number, int Players_sold)
    {
        FirebaseAnalytics.LogEvent("Players_Player_Sold",
           new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Players_sold", Players_sold));
        if (log) Debug.Log("Event_Player_Sold: " + Number_players.ToString() + " " + Coins_Won_Number.ToString() + " " + Players_sold.ToString());
    }
    public static void Event_Line_up_Changed_First(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Players_Line_up_Changed_First", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Line_up_Changed_First " + Division_Number.ToString());
    }
    public static void Event_Give_Golden_Card()
    {
        int Division_Number;
        // Reports the player's league while below the top division. At the top division it reports
        // legendRank instead, under the same Division_Number parameter, so the two ranges share
        // one field. It needs both DivisionManager.instance and User.instance. Show_Screen_Review
        // and Event_Get_Prize_Missions repeat this rule.
        if (!DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            Division_Number = User.instance.league;
        }
        else
        {
            Division_Number = User.instance.legendRank;
        }

        FirebaseAnalytics.LogEvent("Players_Give_Golden_Card", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Give_Golden_Card " + Division_Number.ToString());
    }
    #endregion

    #region Social
    public static void Event_Coins_won_friend_invited(int Division_Number, int Coins_Won_Number)
    {
        // Most social events are Firebase only, with Division_Number and counts passed through
        // unchanged.
        FirebaseAnalytics.LogEvent("Social_Coins_won_friend_invited", new Parameter("Division_Number", Division_Number),
            new Parameter("Coins_Won_Number", Coins_Won_Number));
        if (log) Debug.Log("Coins_won_friend_invited");
    }

    public static void Event_Shared_player_achived()
    {
        FirebaseAnalytics.LogEvent("Social_Shared_player_achived");
        if (log) Debug.Log("Event_Shared_player_achived");
    }

    public static void Event_Shared_line_up()
    {
        FirebaseAnalytics.LogEvent("Social_Shared_line_up");
        if (log) Debug.Log("Event_Shared_line_up");
    }

    public static void Event_Shared_division_up(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_division_up", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Event_Shared_division_up");
    }

    public static void Event_Shared_players_sold(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_players_sold", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Event_Shared_players_sold");
    }

    public static void Event_Shared_End_Season(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_End_Season", new Parameter("Division_Number", Division_Number));
    }

    public static void Event_Shared_Game(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_Game", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Event_Shared_Game");
    }

    public static void Event_Stars_Ranking_friends_won(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Stars_Ranking_friends_won", new Parameter("Division_Number", Division_Number));
    }

    /// <summary>
    /// Shares its parameters with Event_Total_Friends; only the event name tells the two apart.
    /// </summary>
    public static void Event_Total_Friends_At_game(int Division_Number, int totalFriends)
    {
        FirebaseAnalytics.LogEvent("Social_Total_Friends_At_Game",
            new Parameter("Division_Number", Division_Number),
            new Parameter("totalFriends", totalFriends));
    }
    public static void Event_Total_Friends(int Division_Number, int totalFriends)
    {
        FirebaseAnalytics.LogEvent("Social_Total_Friends",
            new Parameter("Division_Number", Division_Number),
            new Parameter("totalFriends", totalFriends));
    }

    public static void Event_Shared_game_won()
    {
        FirebaseAnalytics.LogEvent("Social_Shared_game_won");
        if (log) Debug.Log("Event_Shared_game_won");
    }
    /// <summary>
    /// Number_Friends_invited is not sent. Firebase logs the bare event, and Facebook gets a custom
    /// "Invite" event.
    /// </summary>
    public static void Event_Invite_Friends(int Number_Friends_invited)
    {
        FirebaseAnalytics.LogEvent("Social_Invite_Friends");
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict["fb_description"] = "Invite Friends";
		FB.LogAppEvent("Invite", null, dict);
    }

    public static void Event_Shared_game_won_friend(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_game_won_friend", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Event_Shared_game_won_friend");
    }
    public static void Event_Shared_pack_opened(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Shared_pack_opened", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Event_Shared_pack_opened");
    }

    /// <summary>
    /// Firebase only; the coins value passes through.
    /// </summary>
    public static void Event_Get_Friend_Refered(int Coins_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Social_Get_Friend_Refered", new Parameter("Coins_Won_Number", Coins_Won_Number));
    }
    #endregion

    #region Ads
    /// <summary>
    /// This integer overload logs "Ads_Coins_Won_because_ads". The string overloads below share the
    /// C# name but log "Event_Coins_Won_because_ads". Overload resolution by argument types decides
    /// which one runs.
    /// </summary>
    public static void Event_Coins_Won_because_ads(int Coins_Won_Number)
    {
        FirebaseAnalytics.LogEvent("Ads_Coins_Won_because_ads", new Parameter("Coins_Won_Number", Coins_Won_Number));
    }
    public static void Event_Coins_Won_double_finish_game(int Extra_Coins, int Division_Number)
    {
        // Extra_Coins is sent as given; any doubling is computed by the caller.
        FirebaseAnalytics.LogEvent("Ads_Coins_Won_double_finish_game", new Parameter("Division_Number", Division_Number),new Parameter("Extra_Coins", Extra_Coins));
        if (log) Debug.Log("Event_Coins_Won_double_finish_game: " + Extra_Coins);
    }
    public static void Event_Interstitial_finished_game(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Ads_Interstitial_finished_game", new Parameter("Division_Number", Division_Number));
    }


    #endregion


    #region Online game


    /// <summary>
    /// The disconnect outcome events carry no parameters; Game_Game_Won_Desconexion below is its
    /// mirror.
    /// </summary>
    public static void Event_Lost_For_Disconnect()
    {
        FirebaseAnalytics.LogEvent("Game_Game_Lost_Desconexion");
    }
    public static void Event_Won_For_Disconnect()
    {
        FirebaseAnalytics.LogEvent("Game_Game_Won_Desconexion");
    }
    public static void Event_Game_Lost_Begin_First()
    {
        FirebaseAnalytics.LogEvent("Game_Game_Lost_Begin_First");
        if (log) Debug.Log("Event_Game_Lost_Begin_First");
    }
    
    public static void Finish_Game_Friend(int Division_Number, int Coins_Won_Number, int Players_Won_Number, int player_lost)
    {
        // All four values pass through as integer parameters.
        FirebaseAnalytics.LogEvent("Game_Finish_Game_Friend", 
            new Parameter("Division_Number", Division_Number),
            new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Players_Won_Number", Players_Won_Number),
            new Parameter("player_lost", player_lost)
            );
        if (log) Debug.Log("Finish_Game_Friend");
    }
    public static void Match_With_Chat(int Division_Number, string emoji)
    {
        // The emoji string is sent as given.
        FirebaseAnalytics.LogEvent("Game_Match_With_Chat", new Parameter("Division_Number", Division_Number),new Parameter("emoji", emoji));
        if (log) Debug.Log("Match_With_Chat");
    }

    public static void Show_double_finish_game(int Division_Number)
    {
        // Logged under the "Ads_" prefix, beside the other ad events in reports.
        FirebaseAnalytics.LogEvent("Ads_Show_double_finish_game", new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Show_double_finish_game");
    }




    #endregion



    #region Tournaments
    public static void Enter_Tournament_Coins(int Division_Number)
    {
        // Division_Number goes only to Firebase. The Facebook purchase amount is
        // Config.tournamentRegisterPrice, read at call time rather than passed in, with currency
        // "COINS".
        FirebaseAnalytics.LogEvent("Tournaments_Enter_Tournament_Coins",
            new Parameter("Division_Number", Division_Number));

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_type"] = "Tournament_Coins";
        dict["fb_currency"] = "COINS";
        FB.LogPurchase(Config.tournamentRegisterPrice, "COINS", dict);

        if (log) Debug.Log("Enter_Tournament_Coins");
    }
    public static void Enter_Tournament_Payment(int Division_Number)
    {
        FirebaseAnalytics.LogEvent("Tournaments_Enter_Tournament_Payment",
            new Parameter("Division_Number", Division_Number));


        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_type"] = "Tournament_Payment";
        dict["fb_currency"] = "EUR";
        // The price is read at call time from Payments.instance's tournament bundle, with the
        // currency fixed to "EUR", so Payments.instance must be ready.
        FB.LogPurchase(Payments.instance.GetTournamentPaymentBundle().Price, "EUR",dict);

        if (log) Debug.Log("Enter_Tournament_Payment");
    }
    public static void Finished_Tournament(int Division_Number, int Number_Matches_Won, int Number_Packs_Won)
    {
        // The three counts pass through; Firebase does not depend on the order of parameters.
        FirebaseAnalytics.LogEvent("Tournaments_Finished_Tournament",
            new Parameter("Number_Matches_Won", Number_Matches_Won),
            new Parameter("Number_Packs_Won", Number_Packs_Won),
            new Parameter("Division_Number", Division_Number)
            );
        if (log) Debug.Log("Finished_Tournament");
    }
    public static void Enter_Tournament_Free()
    {
        // No-parameter marker for the free entry path.
        FirebaseAnalytics.LogEvent("Tournaments_Enter_Tournament_Free");
        if (log) Debug.Log("Enter_Tournament_Free");
    }
    #endregion





    public static void Show_Screen_Review(string placement, string response)
    {
        int Division_Number;
        if (!DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            Division_Number = User.instance.league;
        }
        else
        {
            Division_Number = User.instance.legendRank;
        }

        // Placement_Response joins the two strings with one space, so "menu" and "yes" give "menu
        // yes". The response is left out of the console echo.
        FirebaseAnalytics.LogEvent("Reviews_Show_Screen_Review", new Parameter("Placement_Response", placement + " " + response),
            new Parameter("Division_Number", Division_Number));
        if (log) Debug.Log("Show_Screen_Review: " + placement);
    }

    #region Specific Missions
    public static void Event_Mission_Appear(int type, int level, int rarity)
    {
        // totalPlayers is the size of User.instance.collection at the moment the mission appears.
        int total = User.instance.collection.Count;
            FirebaseAnalytics.LogEvent("Missions_Mission_Appear",
            new Parameter("Tipo_Nivel_Carta", GetMissionLabel(type, level, rarity)),
            new Parameter("totalPlayers", total)
            );
    }

    static string GetMissionLabel(int type, int level, int rarity)
    {
        // The label is "type-level", with "-rarity" added only when rarity is above zero: (2, 5,
        // 0) gives "2-5" and (2, 5, 3) gives "2-5-3". Zero and negative rarity both drop the
        // suffix and look the same in reports.
        return type.ToString() + "-" + level.ToString() + (rarity > 0 ? "-" + rarity.ToString() : string.Empty);
    }
    public static void Event_Mission_Finished(int type, int level, int rarity)
    {
        // Uses the same label as Event_Mission_Appear, so the appear and finished events of one
        // mission can be matched.
        FirebaseAnalytics.LogEvent("Missions_Mission_Finished",
            new Parameter("Tipo_Nivel_Carta", GetMissionLabel(type, level, rarity))
            );

    }
    public static void Event_Get_Prize_Missions(int rarity, int Coins_Won_Number, int Total_Players_Won)
    {
        int Division_Number;
        if (!DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            Division_Number = User.instance.league;
        }
        else
        {
            Division_Number = User.instance.legendRank;
        }

        // Here rarity is sent as a bare number rather than folded into a mission label.
        FirebaseAnalytics.LogEvent("Missions_Get_Prize_Missions",
             new Parameter("rarity", rarity),
            new Parameter("Coins_Won_Number", Coins_Won_Number),
            new Parameter("Total_Players_Won", Total_Players_Won),
            new Parameter("Division_Number", Division_Number)
            );
    }

    public static void Event_Replace_Mission_Video(int type, int level, int rarity)
    {
        // Same label format, so replacements can be matched to the mission that appeared.
        FirebaseAnalytics.LogEvent("Missions_Replace_Mission_Video",
            new Parameter("Tipo_Nivel_Carta", GetMissionLabel(type, level, rarity))
            );
    }
    #endregion





    #region MastersEventsUserCohad

    /// <summary>
    /// Firebase only. Revenue is sent as a float, and the currency is fixed to "EUR".
    /// </summary>
    public static void Event_Coins_Won_because_ads(string ID_payment,string Product_Buyed, float Revenue)
    {
        FirebaseAnalytics.LogEvent("Event_Coins_Won_because_ads",
            new Parameter("ID_payment", ID_payment),
            new Parameter("ID_payment", ID_payment),
            new Parameter("Product_Buyed", Product_Buyed),
            new Parameter("Revenue", Revenue),
            new Parameter("CurrencyCode", "EUR")
            );
    }

    /// <summary>
    /// Also reports a Facebook purchase of price in EUR, with Product_Buyed as content type and
    /// Product_ID as content id. Its Firebase key is "ID_paymen", exactly as written.
    /// </summary>
    public static void Event_Coins_Won_because_ads(string ID_paymen, string Product_Buyed,string Product_ID, float price)
    {
        FirebaseAnalytics.LogEvent("Event_Coins_Won_because_ads",
            new Parameter("ID_paymen", ID_paymen),
            new Parameter("Product_Buyed", Product_Buyed),
            new Parameter("Product_ID", Product_ID),
            new Parameter("price",price),
            new Parameter("CurrencyCode", "EUR")
            );

        Dictionary<string, object> dict = new Dictionary<string, object>();
        dict["fb_content_type"] = Product_Buyed;
        dict["fb_content_id"] = Product_ID;
        dict["fb_currency"] = "EUR";
        FB.LogPurchase(price, "EUR", dict);
    }


    public static void product_buyed(string transactionIdentifier, string productIdentifier, float price,int cantidad ,string CurrencyCode, Payments.TypeProduct typeProduct)
    {
        // The price is scaled to 70% before anything is sent, and both backends receive the scaled
        // value: 10 becomes 7.
        price *= 0.7f;

        // Stays empty when typeProduct is none of the four values checked below.
        string typeName = string.Empty;

        if (typeProduct == Payments.TypeProduct.Offer) {
            typeName = "Offer";
        }else if (typeProduct == Payments.TypeProduct.Pack) {
            typeName = "Packs" ;
        }else if (typeProduct == Payments.TypeProduct.PackPremium) {
            typeName = "PremiumPacks";
        }else if (typeProduct == Payments.TypeProduct.Tournament) {
            typeName = "Tournament";
        }

        // price_cantidad divides the scaled price by cantidad in float arithmetic, so price 10 and
        // cantidad 2 give 7 / 2 = 3.5. A cantidad of 0 does not throw: it gives infinity, or NaN
        // if the price is also 0.
        FirebaseAnalytics.LogEvent("product_buyed",
            new Parameter("transactionIdentifier", transactionIdentifier),
            new Parameter("productIdentifier", productIdentifier),
            new Parameter("type", typeName),
            new Parameter("cantidad", cantidad),
            new Parameter("price_cantidad", price/ cantidad),
            new Parameter("CurrencyCode", CurrencyCode)
            );

        Dictionary<string, object> dict = new Dictionary<string, object>();
        // Facebook's content type receives the enum value itself, not typeName. LogPurchase gets
        // the total scaled price, not the per-unit one.
        dict["fb_content_type"] = typeProduct;
        dict["fb_content_id"] = productIdentifier;
        dict["fb_currency"] = CurrencyCode;
        FB.LogPurchase(price, CurrencyCode, dict);

        if (log) Debug.Log("Product_Buyed: " + transactionIdentifier + " " + productIdentifier + " " + price);
    }

    public static void userID()
    {
        // Sets the Firebase user ID from User.instance.id as text, and Firebase attaches later
        // events to that ID.
        FirebaseAnalytics.SetUserId(User.instance.id.ToString());
        if (log) Debug.Log("User ID: " + User.instance.id.ToString());
    }
    #endregion


    #region Events

    IEnumerator Espera_Sesenta()
    {
        // WaitForSeconds uses scaled game time, so a lower Time.timeScale stretches the wait. The
        // coroutine stops if this GameObject is disabled or destroyed, and then the flag is never
        // set.
        yield return new WaitForSeconds(60);
        Sixty_secs_ingame();
        PlayerPrefs.SetInt("sesenta", 1);
    }
    IEnumerator Espera_CientoOchenta()
    {
        // Same flow as Espera_Sesenta for the 180-second mark and its own PlayerPrefs key.
        yield return new WaitForSeconds(180);
        oneHundredAndAighty_secs_ingame();
        PlayerPrefs.SetInt("cientoOchenta", 1);
    }






    #endregion
}
