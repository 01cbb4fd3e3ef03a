/*
 * On start, initializes the card repository and then asks UIOverlayManager to create a reward
 * message with argument 7.
 */
using UnityEngine;

public class ScriptDePruevas : MonoBehaviour {

	// Use this for initialization
	void Start () {

        CardRepository repository = CardRepository.Instance;
        Debug.LogWarning("Inicializando reconpensa");
        UIOverlayManager.CreateRewardMessage(7);
       
    }
	
	// Update is called once per frame
	void Update () {
	
	}

}
