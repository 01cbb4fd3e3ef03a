/*
 * Reacts to matchmaking and connection events. It shows or finishes the opponent-search screen and
 * raises a localized error overlay that hides itself three seconds later. OpponentLeft and
 * Disconnected both schedule CloseOverlayDelay by name through Invoke.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class NetworkUIManager : MonoBehaviour {

	public FindingOpponent lookingForOpponent;
	public GameObject cancelLookingForOpponentButton;

    public void LookingForOpponent()
    {
        lookingForOpponent.gameObject.SetActive(true);
    }

	public void DisableCancelLookingForOpponentButton()
	{
		cancelLookingForOpponentButton.SetActive(false);
	}

    public void OpponentLeft()
    {
        UIOverlayManager.SetMainCanvasOverlay(this.transform);
        UIOverlayManager.CreateErrorOverlay(I18NDictionary.Get("error_opponent_disconnected"));
        Invoke("CloseOverlayDelay", 3.0f);
	}

    public void Disconnected()
    {
        UIOverlayManager.SetMainCanvasOverlay(this.transform);
        UIOverlayManager.CreateErrorOverlay(I18NDictionary.Get("error_connection_lost"));
        Invoke("CloseOverlayDelay", 3.0f);

        AnalyticsPRINOTRA.Event_Lost_For_Disconnect();
    }

    /// <summary>
    /// This method is invoked by its name string, so renaming it breaks both delayed closes. It
    /// hides the overlay only when an instance still exists.
    /// </summary>
    void CloseOverlayDelay()
    {
        UIOverlayPRINOTRA error = UIOverlayPRINOTRA.instance;
        if (error != null)
        {
            error.gameObject.SetActive(false);
        }
    }

    public void Playing()
    {
        lookingForOpponent.Finish();
    }
}
