/*
 * Hands the call to the scene's active OverlayFinalTorneo so it changes state.
 */
using UnityEngine;

public class MedallaAS : MonoBehaviour {

	public void CambiarEscena () {
		// An active OverlayFinalTorneo must already be in the scene.
		OverlayFinalTorneo medallaAnim = FindObjectOfType<OverlayFinalTorneo>();
		medallaAnim.CambiarEstado();

	}
}
