/*
 * Fills the end-of-match screen for legend play: result text, coin rewards, a possible
 * double-coins offer and the player's legend rank change. SetData credits the coins to User,
 * raises the saved double-coins chance, picks the button through ActivarBoton and starts a
 * coroutine that, after one second, either counts the shown rank from the previous rank to the new
 * one or, after a disconnection, writes the current rank at once. BackHome and boton_dobleCoins
 * are button handlers.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenLegend : MonoBehaviour
{

    public Text victoryText;
    public Text rankingText;
    public Text newRanking;
    public Text rewardCoinsFlips;
    public Text rewardCoinsWin;
    public Text rewardWinText;
    public Text rewardCoinsTotal;
    public Text flipText;
    public Text skipReward;

    public GameObject btn_Continuar;
    public GameObject btn_Compuesto;
    public GameObject btn_2XCoins;

    /// <summary>
    /// Only a draw or win under the coin limit sets a bonus; otherwise it stays 0 on a new screen.
    /// </summary>
    private int rewardCoins;

    public void SetData(int result, int flips, int rankVar, bool disconnection)
    {
        DoubleCoin doubleC = DoubleCoin.instance;

        User user = User.instance;
        if (user.coinsLimitJustReached)
        {
            UIOverlayManager.CreatePopuLimiteCoins();
        }

        int rewardFlips = 0;
        // Once the coin limit is reached, flips earn nothing; with Config.coinsFlip at 5, twelve
        // flips would give 60.
        if (!user.coinsLimitReached)
        {
            rewardFlips = flips * Config.coinsFlip;
        }

        // Result 0 is a draw, 1 a win and any other value a defeat. Each raises the double-coins
        // chance by a multiple of Config.probabilidadDobleCoins: 10 for a draw, 2 for a win, 20
        // for a defeat.
        if (result == 0)
        {
            victoryText.text = I18NDictionary.Get("game_draw");
            rewardWinText.text = I18NDictionary.Get("game_draw_bonus");

            if (!user.coinsLimitReached)
            {
                rewardCoins = Config.coinsDraw;
            }

            doubleC.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 10);
        }
        else if (result == 1)
        {
            victoryText.text = I18NDictionary.Get("game_victory");
            rewardWinText.text = I18NDictionary.Get("game_win_bonus");

            if (!user.coinsLimitReached)
            {
                rewardCoins = Config.coinsWin;
            }

            doubleC.AñadirProbabilidad2x(Config.probabilidadDobleCoins * 2);
        }
        else
        {
            victoryText.text = I18NDictionary.Get("game_defeat");
            rewardWinText.text = I18NDictionary.Get("game_defeat");
            rewardCoins = 0;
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

        // A win shows btn_Compuesto, anything else btn_Continuar.
        ActivarBoton(result);

        victoryText.gameObject.SetActive(true);

        rewardCoinsFlips.text = rewardFlips.ToString();
        rewardCoinsWin.text = rewardCoins.ToString();
        rewardCoinsTotal.text = (rewardFlips + rewardCoins).ToString();
        // The total is credited here, whether or not the double-coins video is later watched.
        user.coins += rewardFlips + rewardCoins;

        // With a previous rank, a positive rankVar uses the rank_0 wording and a negative one
        // rank_1 with its absolute value; with no previous rank (0), rank_1 covers any rankVar;
        // rank_3 covers a zero change. A change of magnitude 1 takes the singular key rank_2_1.
        if (rankVar > 0 && user.previousLegendRank != 0)
        {
            rankingText.text = I18NDictionary.Get("game_final_legend_rank_0") + " " + rankVar;
            if (rankVar == 1)
            {
                rankingText.text += " " + I18NDictionary.Get("game_final_legend_rank_2_1");
            }
            else
            {
                rankingText.text += " " + I18NDictionary.Get("game_final_legend_rank_2");
            }
        }
        else if ((rankVar < 0) || user.previousLegendRank == 0)
        {
            rankingText.text = I18NDictionary.Get("game_final_legend_rank_1") + " " + Mathf.Abs(rankVar);
            if (Mathf.Abs(rankVar) == 1)
            {
                rankingText.text += " " + I18NDictionary.Get("game_final_legend_rank_2_1");
            }
            else
            {
                rankingText.text += " " + I18NDictionary.Get("game_final_legend_rank_2");
            }
        }
        else
        {
            rankingText.text = I18NDictionary.Get("game_final_legend_rank_3");
        }

        if (!disconnection)
        {
            StartCoroutine(ShowRanking(rankVar));
        }
        else
        {
            StartCoroutine(ShowRankingDisconnection());
        }

        // Only for the Arabian language preference are these two labels re-read from the
        // dictionary.
        if (PlayerPrefs.GetString("Language") == "Arabian")
        {
            flipText.text = I18NDictionary.Get("flips");
            skipReward.text = I18NDictionary.Get("skipReward");
        }
    }

    private IEnumerator ShowRankingDisconnection()
    {
        yield return new WaitForSeconds(1);
        // After a disconnection the current legend rank is written with no counting.
        newRanking.text = User.instance.legendRank.ToString();
    }

    private IEnumerator ShowRanking(int rankvar)
    {
        yield return new WaitForSeconds(1);
        newRanking.gameObject.SetActive(true);
        int previousRank = User.instance.previousLegendRank;
        int actualrank = previousRank + rankvar;
        int step = 0;
        int variation = Mathf.Abs(rankvar);

        // Caps the count at 90 frames; after that it jumps to the target.
        int maxFrames = 90;

        // Larger changes count in bigger steps: under 30 by 1, under 120 by 2, under 250 by 4,
        // under 500 by 7, otherwise by 10.
        if (variation < 30)
        {
            step = 1;
        }
        else if (variation >= 30 && variation < 120)
        {
            step = 2;
        }
        else if (variation >= 120 && variation < 250)
        {
            step = 4;
        }
        else if (variation >= 250 && variation < 500)
        {
            step = 7;
        }
        else
        {
            step = 10;
        }

        if (rankvar > 0)
        {
            while (actualrank != previousRank)
            {
                yield return new WaitForEndOfFrame();
                previousRank += step;
                maxFrames--;
                // Overshooting snaps to the target. Example: previous rank 200 and rankvar 45 give
                // target 245 with step 2; after 22 frames it shows 244, and the next step reaches
                // 246 and snaps to 245.
                if (previousRank > actualrank || maxFrames <= 0)
                {
                    previousRank = actualrank;
                }
                newRanking.text = previousRank.ToString();

            }
        }
        else if (rankvar < 0)
        {
            while (actualrank != previousRank)
            {
                yield return new WaitForEndOfFrame();
                previousRank -= step;
                maxFrames--;
                if (previousRank < actualrank || maxFrames <= 0)
                {
                    previousRank = actualrank;
                }
                newRanking.text = previousRank.ToString();
            }

        }

        // With rankvar 0 neither loop runs and the previous rank is shown.
        rankingText.gameObject.SetActive(true);
        newRanking.text = previousRank.ToString();
    }

    public void BackHome()
    {
        // Leaves the network room before restarting the game.
        NetworkManager.instance.LeaveRoom();
        GameManager.instance.RestartGame();
    }

    private void ActivarBoton(int resultado)
    {
        if (resultado == 1)
        {
            btn_Compuesto.SetActive(true);
        }

        else
        {
            btn_Continuar.SetActive(true);
        }
    }

    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }
}
