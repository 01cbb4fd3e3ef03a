/*
 * Plays combo feedback after flips. Every call shakes the world camera and the UI by rarity. Flip
 * counts of 2, 3 and 4 each start a delayed banner animation, plus a matching sound when
 * GameManager.turn is 1. Any other count only shakes.
 */
using UnityEngine;

public class PlaysAnimationManager : MonoBehaviour {

    public GameObject doubleFlip;
    public GameObject tripleFlip;
    public GameObject perfect;
    public SoundGameManager sound;
    public CameraShake cameraShake;
    public CameraShakeUI cameraShakeUI;                            

    /// <summary>
    /// The shake and the sound start at once, but the banner starts 1 s later. A double flip picks
    /// one of two sounds at random, because Random.Range(0, 2) returns 0 or 1.
    /// </summary>
    public void PlayAnimation(int flips, int rarity = 1)
    {
        cameraShake.Shake(rarity);
        cameraShakeUI.Shake(rarity);
        if (flips == 2)
        {
            StartCoroutine(PlayDoubleFlipRoutine());

            if (GameManager.turn == 1)
                sound.PlayFx(Random.Range(0, 2) == 0 ? "DoubleFlip" : "DoubleFlip2");
        }
        if (flips == 3)
        {
            StartCoroutine(PlayTripleFlipRoutine());

            if (GameManager.turn == 1)
                sound.PlayFx("TripleFlip");
        }
        if (flips == 4)
        {
            StartCoroutine(PlayPerfectFlipRoutine());

            if (GameManager.turn == 1)
                sound.PlayFx("Perfect");
        }
    }

    /// <summary>
    /// The final 2 s wait only delays the end of the coroutine; nothing follows it.
    /// </summary>
    System.Collections.IEnumerator PlayDoubleFlipRoutine()
    {
        yield return new WaitForSeconds(1);
        doubleFlip.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2);
    }
    
    System.Collections.IEnumerator PlayTripleFlipRoutine()
    {
        yield return new WaitForSeconds(1);
        tripleFlip.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2);
    }
    
    System.Collections.IEnumerator PlayPerfectFlipRoutine()
    {
        yield return new WaitForSeconds(1);
        perfect.GetComponent<Animation>().Play();
        yield return new WaitForSeconds(2);
    }
}
