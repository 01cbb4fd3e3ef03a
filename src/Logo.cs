/*
 * Plays the logo-opening sound only while sound effects are enabled.
 */
using UnityEngine;

public class Logo : MonoBehaviour {

    public AudioSource abrirLogo;
    void ReproducirSonido(){
        if(SoundManager.IsEffectsActive ()){
            abrirLogo.Play();
        }
    }
}
