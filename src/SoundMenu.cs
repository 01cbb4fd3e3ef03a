using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Gestion de audio de musica para la escena de Home y Seleccion.
/// </summary>
public class SoundMenu : MonoBehaviour {
    public static SoundMenu instance = null;

    private float currentMusicTime;
    public AudioSource audio;
    
    private float musicVolume = -1.0f;

    private void Start () {
        if (instance != null && instance != this) {
            Destroy(instance.gameObject);
        }
        DontDestroyOnLoad(gameObject);
        instance = this;
    }

    void OnLevelWasLoaded(int lvl) {

        string scene = SceneManager.GetActiveScene().name;
        if (scene.Equals("Game") || scene.Equals ("Loading") || scene.Equals ("Tutorial")) {
            audio.enabled = false;
            audio.time = 0;
        } else {
            if ( SoundManager.IsMusicActive() ) {
                audio.enabled = true;
            }
        }
    }

    /// <summary>
    /// Reduce el volumen y lo deja definitivamente hasta que se restaure
    /// </summary>
    public void ReduceMusicVolume(float secs = -1.0f) {

        musicVolume = audio.volume;
        audio.volume = musicVolume*0.2f;

        if (secs > 0)
            Invoke("RestoreMusicVolume", secs);
    }

    /// <summary>
    /// Restaura el volumen original.
    /// </summary>
    public void RestoreMusicVolume() {

        audio.volume = musicVolume;
    } 

    public void Mute(bool on){
        if(on){
            audio.enabled = false;
        } else {
            audio.enabled = true;
        }
    }
}
