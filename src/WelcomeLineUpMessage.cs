using UnityEngine;

/// <summary>
/// Mensaje de bienvenida de la alineación.
/// </summary>
public class WelcomeLineUpMessage : MonoBehaviour {

	public void Close () {
		PhotonNetwork.isMessageQueueRunning = false;
		Destroy (this.gameObject);
		Home.instance.LoadSelection ();

	}

}
