using UnityEngine;

public class SoundGameManager : MonoBehaviour {

    public AudioSource[] effects; // effects a usar como referencia
    public AudioSource[] musics; // musicas a usar como referencia

    /// <summary>
    /// Reproduce una musica por Id
    /// </summary>
    /// <param name="id">Identificador de la musica</param>
    public void PlayMusic(int id)
    {   // reproducir el sonido indicado
        if (!SoundManager.IsMusicActive())
            return;
        if (id >= 0 && id < musics.Length)
        {
            musics[id].Play();
        }
    }

    /// <summary>
    /// Reproduce un sonido dado su nombre
    /// </summary>
    /// <param name="soundName">Nombre del sonido</param>
    public void PlayFx(string soundName)
    {
        if (!SoundManager.IsEffectsActive())
            return;

        
        Transform sound = transform.Find(soundName);
        
        if (sound){
            sound.GetComponent<AudioSource>().Play();
        }
        else {
            SoundManager.instance.PlayResourceFX(soundName);
        } 
    }

    /// <summary>
    /// Reproduce un sonido dado su nombre y el retardo
    /// </summary>
    /// <param name="soundName">Nombre del sonido</param>
    /// <param name="time">Retardo</param>
    public void PlayFx(string soundName, float time)
    {
        if (!SoundManager.IsEffectsActive())
            return;

    
        Transform sound = transform.Find(soundName);
        
        if (sound){
            sound.GetComponent<AudioSource>().PlayDelayed(time);
        }
        else {
            SoundManager.instance.PlayResourceFX(soundName, time);
        } 
    }
}
