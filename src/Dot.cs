/*
 * Drives a UI dot that plays a timed show-then-fade animation, and measures how far an angle lies
 * below its stored angle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Dot : MonoBehaviour
{
    public float closestAngle = 0f;

    private void Start()
    {
        // Adds a full turn, so 30 becomes 390.
        closestAngle += 360f;

    }

    public float GetCloseMagnitude(float angle)
    {
        // Angles at or above closestAngle return float.MaxValue.
        if (closestAngle - angle > 0)
            return closestAngle - angle;

        return float.MaxValue;

    }

    public void StartAnimation()
    {
        StartCoroutine(DotAnimation());
    }

    public IEnumerator DotAnimation()
    {
        Animator anim = transform.gameObject.GetComponent<Animator>();
        anim.enabled = true;
        // Waits one frame after enabling the Animator before it shows the image and starts the
        // animation.
        yield return null;
        transform.gameObject.GetComponent<Image>().enabled = true;
        anim.Play("dotAnim");
        yield return new WaitForSeconds(2.5f);
        anim.Play("dotFadeOut");
        yield return new WaitForSeconds(0.3f);
        transform.gameObject.GetComponent<Image>().enabled = false;
    }
}
