/*
 * Shakes a UI RectTransform after a short delay, with a strength chosen by a rarity level. Shake
 * sets the magnitude and duration fields and starts ShakeRoutine, which reads them every frame,
 * jitters the target's local x and y around where it started, then puts it back.
 */
using UnityEngine;
using System.Collections;

public class CameraShakeUI : MonoBehaviour
{
    public RectTransform c;
    public float duration = 0.5f;
    public float magnitudeScale = 1f;
    float magnitude = 0.1f;

    public void Shake(int rarity)
    {
        // Rarities 1 to 4 pick the values; any other rarity keeps whatever the previous call left.
        // Rarity 1 sets duration 0, so the loop never runs and the position is only restored.
        switch (rarity)
        {
            case 1:
                magnitude = 0f;
                duration = 0f;
                break;
            case 2:
                magnitude = 0.3f * magnitudeScale;
                duration = 0.5f;
                break;
            case 3:
                magnitude = 0.6f * magnitudeScale;
                duration = 0.5f;
                break;
            case 4:
                magnitude = 1f * magnitudeScale;
                duration = 0.6f;
                break;
        }
        StartCoroutine(ShakeRoutine());
    }

    IEnumerator ShakeRoutine()
    {
        yield return new WaitForSeconds(0.42f);
        float elapsed = 0f;
        // The starting position is read after the 0.42 second wait.
        Vector3 originalNodePos = c.localPosition;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;
            float percentComplete = elapsed / duration;
            // Full strength until 75% done, then fades linearly to zero: at 87.5%, 4*0.875-3 =
            // 0.5, so damper is 0.5.
            float damper = 1.0f - Mathf.Clamp(4.0f * percentComplete - 3.0f, 0.0f, 1.0f);

            var x = Random.value * 2.0f - 1.0f;
            var y = Random.value * 2.0f - 1.0f;
            x *= magnitude * damper;
            y *= magnitude * damper;

            c.localPosition = new Vector3(originalNodePos.x + x, originalNodePos.y + y, originalNodePos.z);
            yield return null;
        }

        c.localPosition = originalNodePos;
    }
}
