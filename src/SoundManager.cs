using UnityEngine;

/// <summary>
/// Clase que gestiona la reproducción de sonidos tanto de UI como de juego.
///  Implementa un singleton que es llamable desde otras partes a través del singleton.
/// </summary>
public class SoundManager : MonoBehaviour {
    // singleton
    public static SoundManager instance = null;
    // lista de efectos a usar
    public AudioSource[] effects;
    public AudioSource[] musics;
    private AudioSource audioSource;

    void Awake() {
        // si existe ya una instancia destruimos la anterior
        if (instance != null && instance != this) {
            Destroy(instance.gameObject);
            Debug.LogError("Sound Manager already instanced at scene...");

        }
        // inicializar el singleton
        instance = this;
        DontDestroyOnLoad(gameObject);

        audioSource = GetComponent<AudioSource>();
    }

    void Start() {
      ActivaPorPrimeraVez();
    }
    /// <summary>
    /// Comprueba si la música está activada y el sonido general también
    /// </summary>
    /// <returns>True si la musica esta activada, false en otro caso</returns>
    public static bool IsMusicActive() {
        if(!IsMasterSoundActive()){
			return false;
        }
        return PlayerPrefs.GetInt ("sound_music") != 0;
    }

    /// <summary>
    /// Activa o desactiva la musica
    /// </summary>
    /// <param name="on">True para activar y false para desactivar</param>
    public static void SetMusicActive(bool on) {
        PlayerPrefs.SetInt ("sound_music", (on) ? 1 : 0);
    }

    /// <summary>
    /// Comprueba si el sonido de efectos esta activado y el sonido tambien
    /// </summary>
    /// <returns>True si el efecto esta activado, False en otro caso</returns>
    public static bool IsEffectsActive() {
        if(!IsMasterSoundActive()){
			return false;
        }
        return PlayerPrefs.GetInt ("sound_effects") != 0;
    }

    /// <summary>
    /// Activa o desactiva los efectos
    /// </summary>
    /// <param name="on">True para activar y False para desactivar</param>
    public static void SetEffectActive(bool on) {
        PlayerPrefs.SetInt ("sound_effects", (on) ? 1 : 0);
    }

    /// <summary>
    /// Comprobar estado del audio general
    /// </summary>
    /// <returns>True si el sonido esta activado, False en otro caso</returns>
    public static bool IsMasterSoundActive() {
        return PlayerPrefs.GetInt ("master_sound") != 0;
    }

    /// <summary>
    /// Activar/desactivar audio general
    /// </summary>
    /// <param name="on">True para activar y False para desactivar</param>
    public static void SetMasterSoundActive(bool on) {
        PlayerPrefs.SetInt ("master_sound", (on) ? 1 : 0);
    }

    /// <summary>
    /// Reproduce un sonido por id
    /// </summary>
    /// <param name="id">Identificador del sonido</param>
    public void PlayFx(int id) {
        if (id >= 0 && id < effects.Length && IsEffectsActive()) {
            effects[id].Play();
        }
    }

    /// <summary>
    /// Reproduce una musica por Id
    /// </summary>
    /// <param name="id">Identificador de la musica</param>
    public void PlayMusic(int id) {
        if (id >= 0 && id < musics.Length) {
			if(IsMusicActive()) {
            	musics[id].Play();
        	} else {
        		musics[id].Stop();
        	}
        }
    }

    /// <summary>
    /// Reproduce un sonido dado su id y el retardo
    /// </summary>
    /// <param name="id">Identificador del sonido</param>
    /// <param name="time">Retardo</param>
    public void PlayFx(int id, float time) {
        if (id >= 0 && id < effects.Length && IsEffectsActive()) {
            effects[id].PlayDelayed(time);
        }
    }

    /// <summary>
    /// Reproduce un sonido dado su nombre
    /// </summary>
    /// <param name="soundName">Nombre del sonido</param>
    public void PlayFx(string soundName)
    {
        if (!IsEffectsActive())
            return;

        
        Transform sound = transform.Find(soundName);
        
        if (sound){
            sound.GetComponent<AudioSource>().Play();
        }
        else {
            PlayResourceFX(soundName);
        } 
    }

    /// <summary>
    /// Reproduce un sonido dado su nombre y el retardo
    /// </summary>
    /// <param name="soundName">Nombre del sonido</param>
    /// <param name="time">Retardo</param>
    public void PlayFx(string soundName, float time)
    {
        if (!IsEffectsActive())
            return;

    
        Transform sound = transform.Find(soundName);
        
        if (sound){
            sound.GetComponent<AudioSource>().PlayDelayed(time);
        }
        else {
            PlayResourceFX(soundName, time);
        } 
    }

    public void PlayResourceFX(string soundName) {
        
        audioSource.clip = Resources.Load(soundName) as AudioClip;
        audioSource.Play();
    }

    /// <summary>
    /// Reproduce un sonido de Resources dado su nombre y el retardo
    /// </summary>
    /// <param name="soundName">Nombre del sonido</param>
    /// <param name="time">Retardo</param>
    public void PlayResourceFX(string soundName, float time)
    {
        audioSource.clip = Resources.Load(soundName) as AudioClip;
        audioSource.PlayDelayed(time);
    }

	private void ActivaPorPrimeraVez(){
		if(!PlayerPrefs.HasKey("sound_unset")) {

			PlayerPrefs.SetInt ("master_sound", 1);
			PlayerPrefs.SetInt ("sound_effects", 1);
			PlayerPrefs.SetInt ("sound_music", 1);
			PlayerPrefs.SetInt ("sound_unset", 1);
		}
	}
}
