/*
 * Fills the end-of-match screen for league play: result text, coin rewards, a possible
 * double-coins offer, the star row and the division badge. SetData routes the result to WinMatch,
 * LoseMatch or DrawMatch, which update User's stars and league, send analytics, pick the button
 * and build the stars. The stars-needed text and division badge are set afterwards, so they read
 * the updated User state. Coins are credited to User at the end of SetData.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinalScreenNormal : MonoBehaviour {

	public Text victoryText;
	public GameObject starParent;
	public Text rewardCoinsFlips;
	public Text rewardCoinsWin;
	public Text rewardWinText;
	public Text rewardCoinsTotal;

    public Text starsNeededText;   

    public Text flipText;
    public Text skipReward;

    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;

    public GameObject btn_Continuar;
	public GameObject btn_Compuesto;
    public GameObject btn_2XCoins;

    /// <summary>
    /// Only a draw or win under the coin limit sets a bonus; otherwise it stays 0 on a new screen.
    /// </summary>
    private int rewardCoins;

	public GameObject fullStarPrefab;
	public GameObject emptyStarPrefab;
	public GameObject winStarPrefab;
	public GameObject loseStarPrefab;

    GameManager gm;

    public void SetData(int result, int flips, bool disconnection){
		gm = GameManager.instance;
        DoubleCoin doubleC = DoubleCoin.instance;

        if (User.instance.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        int rewardFlips = 0;
        if (!User.instance.coinsLimitReached)
        {
            // Once the coin limit is reached, flips earn nothing.
            rewardFlips = flips * Config.coinsFlip;
        }

        // Result 0 is a draw, 1 a win and any other value a defeat; the double-coins chance rises
        // by 10, 2 or 20 times Config.probabilidadDobleCoins respectively.
        if (result == 0){
			victoryText.text = I18NDictionary.Get ("game_draw");
			rewardWinText.text = I18NDictionary.Get ("game_draw_bonus");

            if (!User.instance.coinsLimitReached)
            {
                rewardCoins = Config.coinsDraw;
            }
			DrawMatch ();

            doubleC.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 10);
        }else if (result == 1){
			victoryText.text = I18NDictionary.Get ("game_victory");
			rewardWinText.text = I18NDictionary.Get ("game_win_bonus");

            if (!User.instance.coinsLimitReached)
            {
                rewardCoins = Config.coinsWin;
            }
			WinMatch ();

            doubleC.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 2);
        }else {
			victoryText.text = I18NDictionary.Get ("game_defeat");
			rewardWinText.text = I18NDictionary.Get ("game_defeat");
			rewardCoins = 0;
			// The disconnection flag reaches LoseMatch as its abandoned flag, which only changes
			// the analytics label.
			LoseMatch (disconnection);         

            doubleC.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 20);

            // On defeat the offer is rolled only if flips earned coins; it then shows the 2x
            // button and relabels the continue button by setting both its I18N key and its current
            // text.
            if (rewardFlips > 0 && doubleC.RandomDoubleCoin())
            {
                btn_2XCoins.SetActive(true);
                Text text = btn_Continuar.GetComponentInChildren<Text>();
                I18N i18n = btn_Continuar.GetComponentInChildren<I18N>();
                i18n.key = "game_lost_reward";
                text.text = I18NDictionary.Get("game_lost_reward");
            }
        }

        if (User.instance.league > 1)
        {
            // Stars still needed is the league's star count minus current stars plus one: in
            // league 10 (3 stars) with 1 star the text says 3 more. League 1 or lower shows no
            // text.
            starsNeededText.text = I18NDictionary.Get("you_need") + " " + (DivisionData.GetNumStarsInLeague(User.instance.league) - User.instance.stars + 1) + " " + I18NDictionary.Get("more_stars_promoted");
        }
        else
        {
            starsNeededText.text = string.Empty;
        }       

        SetupDivision(User.instance.league);
        victoryText.gameObject.SetActive(true);

        rewardCoinsFlips.text = rewardFlips.ToString();
		rewardCoinsWin.text = rewardCoins.ToString();
		rewardCoinsTotal.text = (rewardFlips + rewardCoins).ToString();
		User.instance.coins += rewardFlips + rewardCoins;

        if (PlayerPrefs.GetString("Language") == "Arabian")
        {
            flipText.text = I18NDictionary.Get("flips");
            skipReward.text = I18NDictionary.Get("skipReward");
        }
    }

    public void BackHome(){
		NetworkManager.instance.LeaveRoom ();
		// Stops network message processing before the Home scene loads, so no messages are handled
		// during the scene change.
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene("Home");
	}

	private void ActivarBoton(int resultado){
		// A win that promoted shows btn_Compuesto; every other call shows btn_Continuar.
		if (resultado == 1){
			btn_Compuesto.SetActive (true);
		}

		else{
			btn_Continuar.SetActive (true);
		}
	}

    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }

    private void SetStars(int stars){ //1 es que se ha añadido partida ganada, -1 partida perdida y 0 si ha habido empate
		if (stars > 0) { //Ha añadido una estrella

			gm.sound.PlayFx("llenarEstrella", 1f);
            // Example: league 10 (3 stars) with 2 stars after the win gives full, win, empty.
            for (int i = 0; i < User.instance.stars; i++)
            {
				if (i < User.instance.stars - 1) {
					GameObject star = Instantiate (fullStarPrefab);
					star.transform.SetParent (starParent.transform, false);            //Si son todas llenas instáncia llena si no ultima ganada amarilla
				} else {
					GameObject star = Instantiate (winStarPrefab);
					star.transform.SetParent (starParent.transform, false);
				}
                
            }
            for (int i = User.instance.stars; i < DivisionData.GetNumStarsInLeague(User.instance.league); i++)
            {
                GameObject star = Instantiate(emptyStarPrefab);
                star.transform.SetParent(starParent.transform, false);
            }
        }
        else if (stars < 0)
        { //Ha perdido estrellas
            // After a loss: full stars for the current count, one lose star for the star just
            // taken, then empties from stars + 1; league 10 with 1 star gives full, lose, empty.
            for (int i = 0; i < User.instance.stars; i++)
            {
                GameObject star = Instantiate(fullStarPrefab);
                star.transform.SetParent(starParent.transform, false);
            }
            GameObject loseStar = Instantiate(loseStarPrefab);
            loseStar.transform.SetParent(starParent.transform, false);
            for (int i = User.instance.stars + 1; i < DivisionData.GetNumStarsInLeague(User.instance.league); i++)
            {
                GameObject star = Instantiate(emptyStarPrefab);
                star.transform.SetParent(starParent.transform, false);
            }

        }else if (stars == 0){
			// A draw shows current stars full and the rest empty, with nothing highlighted.
			for (int i = 0; i < User.instance.stars; i++)
			{
				GameObject star = Instantiate(fullStarPrefab);
				star.transform.SetParent (starParent.transform, false);
			}
			for (int i = User.instance.stars; i < DivisionData.GetNumStarsInLeague(User.instance.league); i++)
			{
				GameObject star = Instantiate(emptyStarPrefab);
				star.transform.SetParent (starParent.transform, false);
			}
		}
	}

	public void WinMatch(){
        
        AnalyticsPRINOTRA.Log_Win_Star();
        // The league is read before IncreaseStars so that a promotion shows up as a changed
        // league.
        int lastLeague = User.instance.league;
		User.instance.IncreaseStars();

		if (User.instance.league != lastLeague) {

            // Division-up analytics and achievements only for positive leagues; reaching league 15
            // or 5 reports its achievement.
            if (User.instance.league > 0)
            {

                AnalyticsPRINOTRA.Event_Division_up(User.instance.league, User.instance.stars);

                if (User.instance.league == 15)
                {
                    GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division15);
                }
                if (User.instance.league == 5)
                {
                    GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division5);
                }
            }
            ActivarBoton(1);

            if (User.instance.league > 0)
            {
                AnalyticsPRINOTRA.Event_Shared_division_up(User.instance.league);
            }
            else
            {
                // A league of 0 or below logs the legend rank instead.
                AnalyticsPRINOTRA.Event_Shared_division_up(User.instance.legendRank);
            }
				
		} else {
			ActivarBoton(0);
		}

		// The star row is drawn as a win whether or not the league changed, from the User state
		// after the increase.
		SetStars (1);
		AnalyticsPRINOTRA.Event_Finish_Game_Won (User.instance.league, User.instance.stars);

	}

	public void LoseMatch(bool abandoned){

		bool downLeague = false;
		int league = User.instance.league;

		User user = User.instance;
		// Stars are drawn only when ReduceStars returns true and the league is unchanged; a
		// demotion or a false return leaves the star row empty.
		if (user.ReduceStars ()) {
			downLeague = user.league != league;
			if (!downLeague) {
				SetStars (-1);
			}
		}

		ActivarBoton (0);
		if (abandoned) {
			AnalyticsPRINOTRA.Event_Finish_Game_Lost (user.league, user.stars,"Abandoned");
		} else {
			AnalyticsPRINOTRA.Event_Finish_Game_Lost (user.league, user.stars,"NotAbandoned");
		}

		// Division-down analytics only when the league changed.
		if (downLeague) {
			AnalyticsPRINOTRA.Event_Division_down (user.league, user.stars);

		}

	}

	public void DrawMatch(){
		ActivarBoton (0);
		AnalyticsPRINOTRA.Event_Finish_Game_Draw (User.instance.league, User.instance.stars);
		SetStars (0);
	}

    private void SetupDivision(int division)
    {
        DivisionManager divManager = DivisionManager.instance;
        // The top division shows its own image and hides the number; others get the division's
        // color and its number in white.
        if (divManager.IsMaxDivision(division))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);

            Color color = divManager.GetColor(division);
            normalDivisionImage.color = color;

            divisionText.text = division.ToString();
            divisionText.color = Color.white;
        }
    }
}
