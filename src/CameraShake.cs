/*
 * Shakes a camera's local position in x and y, with a strength chosen by a rarity level. Shake
 * sets the magnitude and duration, then starts ShakeRoutine. ShakeRoutine waits, jitters the
 * camera every frame with a fading offset, and finally puts the camera back where it started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraShake : MonoBehaviour
{
    public Camera c;
    private float magnitude = .1f;
    //Duration of the shake
    public float duration = .5f;
    public float magnitudeScale = 1;

    /// <summary>
    /// Rarity 1 sets duration to 0, so the shake loop never runs. Values outside 1 to 4 keep the
    /// previous magnitude and duration.
    /// </summary>
    public void Shake( int rarity  )
    {
        switch (rarity)
        {
            case 1:
                magnitude = 0;
                duration = 0;
                break;
            case 2:
                magnitude = .03f * magnitudeScale;
                duration = .5f;
                break;
            case 3:
                magnitude = .06f * magnitudeScale;
                duration = .5f;
                break;
            case 4:
                magnitude = .08f * magnitudeScale;
                duration = .6f;
                break;
        }

        StartCoroutine(ShakeRoutine());                
    }
   

    IEnumerator ShakeRoutine()
    {
        yield return new WaitForSeconds(.42f);

        float elapsed = 0f;
        Vector3 originalCamPos = c.transform.localPosition;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // Damper stays at 1 until 75% of the duration has passed, then falls linearly to 0; at
            // 87.5% it is 1 - (3.5 - 3) = 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            float x = Random.value * 2.0f - 1.0f;
            float y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;            
            c.transform.localPosition = new Vector3( originalCamPos.x + x, originalCamPos.y+y, originalCamPos.z );
            yield return null;
        }

        // Restores the position captured after the delay, so no offset is left behind when the
        // shake ends.
        c.transform.localPosition = originalCamPos;
    }
}
