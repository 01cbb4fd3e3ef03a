/*
 * Exposes methods that deactivate or destroy the component's own GameObject.
 */
using UnityEngine;

public class DisableSelf : MonoBehaviour {

	public void DisableMe() {
		this.gameObject.SetActive (false);
	}


	public void DestroyMe() {
		GameObject.Destroy (this.gameObject);
	}
}
