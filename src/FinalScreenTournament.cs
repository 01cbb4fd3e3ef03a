/*
 * Fills the end-of-match screen for a tournament match. Only flips earn coins here, credited to
 * User in SetData; the result turns on the win, draw or lose panel, with a separate message for a
 * win in the final round. A loss with earned flip coins shows the double-coins button without a
 * random roll, a draw shows a button that starts another tournament match through PlayMatch, and
 * BackTorneo leaves the room and restarts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class FinalScreenTournament : MonoBehaviour {

	public Text victoryText;
	public Text rewardCoinsFlips;
	public Text rewardCoinsTotal;
	public Text message;
	public Text flipText;

	public GameObject winMatch;
	public GameObject drawMatch;
	public GameObject loseMatch;

	public GameObject btnContinue;
	public GameObject btnVolveraJugar;
    public GameObject btn2xCoins;

    GameManager gm;

	public void SetData(int result, int flips, TournamentRound round, bool disconnection){
		gm = GameManager.instance;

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

        if (result == 0){
			victoryText.text = I18NDictionary.Get ("game_draw");
			message.text = I18NDictionary.Get ("end_match_mns_torneo_draw");
			DrawMatch ();
		}else if (result == 1){
			victoryText.text = I18NDictionary.Get ("game_victory");
			if (round == TournamentRound.final) {
				message.text = I18NDictionary.Get ("end_match_mns_torneo_win_2");
			} else {
				message.text = I18NDictionary.Get ("end_match_mns_torneo_win");
			}
			WinMatch ();
		}else {
			victoryText.text = I18NDictionary.Get ("game_defeat");
			message.text = I18NDictionary.Get ("end_match_mns_torneo_defeat");
			LoseMatch (flips);         
        }

		victoryText.gameObject.SetActive(true);

		rewardCoinsFlips.text = rewardFlips.ToString();
		// The total equals the flip reward, as tournament matches add no win or draw bonus.
		rewardCoinsTotal.text = rewardFlips.ToString ();
		User.instance.coins += rewardFlips;

		if (PlayerPrefs.GetString ("Language") == "Arabian") {
			flipText.text = I18NDictionary.Get ("flips");
		}
	}

	public void WinMatch(){
		winMatch.SetActive (true);
	}

	public void LoseMatch(int flips){
		loseMatch.SetActive (true);
        // Same limit check as SetData, so the button appears only when the shown flip reward is
        // above 0.
        if (!User.instance.coinsLimitReached && flips * Config.coinsFlip > 0)
        {
            ShowButton2xCoins();
        }
	}

	public void DrawMatch(){
		drawMatch.SetActive (true);
		btnVolveraJugar.SetActive (true);
	}

	public void BackTorneo (){
		NetworkManager.instance.LeaveRoom();
		gm.RestartGame ();
	}

	public void PlayMatch(){
		PhotonManager.instance.StartTournamentMatch ();
	}

    private void ShowButton2xCoins()
    {
        btn2xCoins.SetActive(true);
        // Sets both the I18N key and the current text of the continue button.
        Text text = btnContinue.GetComponentInChildren<Text>();
        I18N i18n = btnContinue.GetComponentInChildren<I18N>();
        i18n.key = "game_lost_reward";
        text.text = I18NDictionary.Get("game_lost_reward");
    }

    public void boton_dobleCoins()
    {
        DoubleCoin.instance.Btn_2x();
    }
}
