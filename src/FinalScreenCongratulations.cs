/*
 * Sends the player back to the Home scene, pausing Photon message dispatch before the load.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class FinalScreenCongratulations : MonoBehaviour {

	public void GoHome () {
		PhotonNetwork.isMessageQueueRunning = false;
		SceneManager.LoadScene ("Home");
	}
}
