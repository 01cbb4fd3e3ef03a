/*
 * Runs the end-of-match results screen. Start compares the user's and the remote player's scores
 * and calls exactly one of WinMatch, LoseMatch or DrawMatch. Outside private matches, those
 * methods update the user's stars through User, fill starParent with a row of star icons and add
 * coins. Start then draws the division badge and the stars-needed text from the updated league and
 * stars, and scales the star row to the screen width. gm must be cached before the outcome methods
 * run, since each of them reads gm.userPlayer.score.
 */
using UnityEngine;
using UnityEngine.UI;

public class ProgressionManager : MonoBehaviour
{
    public static ProgressionManager instance;

    public GameObject fullStarPrefab;
    public GameObject emptyStarPrefab;
    public GameObject winStarPrefab;
    public GameObject loseStarPrefab;
    public GameObject starParent;
    public GameObject leagueIcon;

    public Text starsNeededText;
    public Text flipCoins;
    public Text resultCoins;
    public Text totalCoins;

    public Image divisionImage;
    public Text divisionText;
    public Image topDivisionImage;

    /// <summary>
    /// Set to true by WinMatch when a win moves the user into a different league above zero.
    /// </summary>
    public bool ligaUp;

    private GameManager gm;

    private void Awake()
    {
        instance = this;
    }

    public void Start()
    {
        gm = GameManager.instance;

        // A tie on score falls through to DrawMatch.
        if (gm.userPlayer.getScore() > gm.remotePlayer.getScore())
        {
            WinMatch();
        }
        else if (gm.userPlayer.getScore() < gm.remotePlayer.getScore())
        {
            LoseMatch();
        }
        else
        {
            DrawMatch();
        }

        // This runs after the outcome method, so the badge and the text show the league and stars
        // as they stand after the result.
        if (!PhotonManager.isPrivateMatch)
        {
            ConfigurateDivision();

            if (User.instance.league > 1)
            {
                // Needed stars = stars in the league - current stars + 1. For example, a league of
                // 5 stars with 3 earned shows 3.
                int estrellasNecesarias = DivisionData.GetNumStarsInLeague(User.instance.league) - User.instance.stars + 1;
                starsNeededText.text = I18NDictionary.Get("you_need") + " " + estrellasNecesarias + " " + I18NDictionary.Get("more_stars_promoted");
            }
            else
            {
                starsNeededText.text = string.Empty;
            }
        }

        // The scale grows linearly with screen width: 700 pixels gives 700 * 1.5 / 350 = 3.0 on
        // every axis.
        float scale = (float)(Screen.width * 1.5) / 350f;
        starParent.transform.localScale = new Vector3(scale, scale, scale);
    }

    private void ConfigurateDivision()
    {
        DivisionManager divisionManager = DivisionManager.instance;

        // The top division shows only the top image, with no coloured badge or number, and returns
        // early.
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
            divisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
            topDivisionImage.gameObject.SetActive(true);
            return;
        }

        Color color = divisionManager.GetColor(User.instance.league);
        divisionImage.color = color;
        divisionText.text = User.instance.league.ToString();
    }

    public void WinMatch()
    {
        User user = User.instance;

        if (!PhotonManager.isPrivateMatch)
        {
            // The win-star event is logged before the stars change.
            AnalyticsPRINOTRA.Log_Win_Star();

            int ligaAnterior = user.league;
            // The league is captured first so a promotion can be detected by comparing it with the
            // league after IncreaseStars.
            user.IncreaseStars();

            if (user.league != ligaAnterior && user.league > 0)
            {
                AnalyticsPRINOTRA.Event_Division_up(user.league, user.stars);
                ligaUp = true;

                // Achievements are reported only on entering league 15 or league 5 through a
                // promotion.
                if (user.league == 15)
                {
                    GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division15);
                }

                if (user.league == 5)
                {
                    GPGServices.ReportAchievement(GPGServices.GPGAchievement.Division5);
                }
            }

            gm.sound.PlayFx("FinalVictoria", 1f);

            // Every earned star but the last is drawn as full, and the last one uses the win
            // prefab. With 3 stars this gives full, full, win. With 0 stars no win star is drawn.
            for (int i = 0; i < User.instance.stars; i++)
            {
                if (i < User.instance.stars - 1)
                {
                    GameObject star = Instantiate<GameObject>(fullStarPrefab);
                    star.transform.SetParent(starParent.transform);
                }
                else
                {
                    GameObject star = Instantiate<GameObject>(winStarPrefab);
                    star.transform.SetParent(starParent.transform);
                }
            }

            // Empty stars fill the row up to the league's count. For 3 of 5, that is 2 empties.
            for (int i = user.stars; i < DivisionData.GetNumStarsInLeague(user.league); i++)
            {
                GameObject star = Instantiate<GameObject>(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }

        // Flip coins = the user's score * Config.coinsFlip. A score of 4 with coinsFlip 10 gives
        // 40.
        int monedasFlip = gm.userPlayer.score * Config.coinsFlip;

        // Private matches pay only flip coins and leave resultCoins untouched. Ranked wins add
        // Config.coinsWin: with coinsWin 50 and 40 flip coins, the total is 90.
        if (PhotonManager.isPrivateMatch)
        {
            flipCoins.text = monedasFlip.ToString();
            totalCoins.text = monedasFlip.ToString();
            User.instance.coins += monedasFlip;
        }
        else
        {
            resultCoins.text = Config.coinsWin.ToString();
            flipCoins.text = monedasFlip.ToString();
            totalCoins.text = (Config.coinsWin + monedasFlip).ToString();
            user.coins += Config.coinsWin + monedasFlip;
        }

        AnalyticsPRINOTRA.Event_Finish_Game_Won(User.instance.league, User.instance.stars);
    }

    public void LoseMatch()
    {
        bool bajaDivision = false;
        User user = User.instance;

        if (!PhotonManager.isPrivateMatch)
        {
            int ligaAnterior = user.league;

            // bajaDivision becomes true only when ReduceStars returns true and the league has
            // actually changed.
            if (user.ReduceStars())
            {
                bajaDivision = user.league != ligaAnterior;
            }

            // The row is drawn as the remaining stars full, then one lose star for the star just
            // lost, then empties.
            for (int i = 0; i < user.stars; i++)
            {
                GameObject star = Instantiate<GameObject>(fullStarPrefab);
                star.transform.SetParent(starParent.transform);
            }

            GameObject loseStar = Instantiate<GameObject>(loseStarPrefab);
            loseStar.transform.SetParent(starParent.transform);

            // The empty loop starts at stars + 1 because the lose star takes one slot. With 2
            // stars left in a league of 5, the row is 2 full, 1 lose and 2 empty.
            for (int i = user.stars + 1; i < DivisionData.GetNumStarsInLeague(user.league); i++)
            {
                GameObject star = Instantiate<GameObject>(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }

        // A loss pays only flip coins, in private and ranked matches alike, and never sets
        // resultCoins.
        int monedasFlip = gm.userPlayer.score * Config.coinsFlip;

        flipCoins.text = monedasFlip.ToString();
        totalCoins.text = monedasFlip.ToString();
        user.coins += monedasFlip;

        // The finish event is tagged by whether gm reports that a player left the match.
        if (gm.playerHasLeft())
        {
            AnalyticsPRINOTRA.Event_Finish_Game_Lost(user.league, user.stars, "Abandoned");
        }
        else
        {
            AnalyticsPRINOTRA.Event_Finish_Game_Lost(user.league, user.stars, "NotAbandoned");
        }

        // The division-down event is logged after the finish event, and only in ranked matches,
        // since bajaDivision stays false otherwise.
        if (bajaDivision)
        {
            AnalyticsPRINOTRA.Event_Division_down(user.league, user.stars);
        }
    }

    public void DrawMatch()
    {
        if (!PhotonManager.isPrivateMatch)
        {
            // A draw leaves the stars unchanged and draws a plain row of full stars followed by
            // empties.
            for (int i = 0; i < User.instance.stars; i++)
            {
                GameObject star = Instantiate<GameObject>(fullStarPrefab);
                star.transform.SetParent(starParent.transform);
            }

            for (int i = User.instance.stars; i < DivisionData.GetNumStarsInLeague(User.instance.league); i++)
            {
                GameObject star = Instantiate<GameObject>(emptyStarPrefab);
                star.transform.SetParent(starParent.transform);
            }
        }

        int monedasFlip = gm.userPlayer.score * Config.coinsFlip;

        if (PhotonManager.isPrivateMatch)
        {
            flipCoins.text = monedasFlip.ToString();
            totalCoins.text = monedasFlip.ToString();
            User.instance.coins += monedasFlip;
        }
        else
        {
            // Only the draw path checks resultCoins for null before writing it.
            if (resultCoins != null)
            {
                resultCoins.text = Config.coinsDraw.ToString();
            }

            flipCoins.text = monedasFlip.ToString();
            totalCoins.text = (Config.coinsDraw + monedasFlip).ToString();
            // Ranked draws pay Config.coinsDraw plus flip coins, and private draws pay flip coins
            // only.
            User.instance.coins += Config.coinsDraw + monedasFlip;
        }

        AnalyticsPRINOTRA.Event_Finish_Game_Draw(User.instance.league, User.instance.stars);
    }

    public bool CanDowngradeDivision(int division)
    {
        // Returns false for division 15 and above, and true for every lower value, including zero
        // and negatives.
        if (division >= 15)
        {
            return false;
        }

        return true;
    }
}
