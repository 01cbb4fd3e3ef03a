/*
 * Handles the continue button at the end of the tutorial. If the Facebook toggle is on, it logs
 * the share event and creates a screenshot. It then either shows the tournament access screen,
 * when the user has just been allowed into tournaments, or returns home through RestartGame.
 */
using UnityEngine;

public class BtnComp : AbstractShareMatch
{
    public UnityEngine.UI.Toggle ActivateFacebook;
    public void Continuar() {

        if (ActivateFacebook.isOn) {
            Debug.LogWarning("Se ha activado un mensaje de facebook");
			AnalyticsPRINOTRA.Event_Shared_game_won ();
            UIOverlayManager.CreateGameFaccebookScreenshoot();
        }
		if (User.instance.JustAllowAccessTournaments ()) {
			GameManager.instance.DisplayScreenAllowAccessTournament ();
		} else {
			GameManager.instance.RestartGame ();
		}
	}

	public void CompartirAmigos() {
		this.ShareScreenshotOnFB ();
	}
}
