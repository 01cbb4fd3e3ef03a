/*
 * Shows the daily reward overlay's game object and hides the banner.
 */
using UnityEngine;

public class DailyRewardsHomeButton : MonoBehaviour {
	

	public void OpenRewardsOverlay()
	{
        DailyRewardOverlayController.instance.gameObject.SetActive(true);
        Banner.instance.OcultarBanner();
	}
}
