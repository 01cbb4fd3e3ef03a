/*
 * A loading spinner kept to one at a time: Awake destroys any spinner held in instance before
 * registering itself. Init with a positive timeToLive marks the spinner temporal and destroys it
 * after that many seconds. Zero or less leaves it until something else destroys it.
 */
using System.Collections;
using UnityEngine;

public class UIOverlaySpinner : MonoBehaviour
{
    public static UIOverlaySpinner instance;

    private bool temporal = false;
    // Use this for initialization
    void Awake()
    {
        DestroyOldInstance();
        instance = this;
    }

    public void Init(float timeToLive = 0f)
    {
        if (timeToLive > 0f)
        {
            temporal = true;
            StartCoroutine(DieCorrutine(timeToLive));
        }
    }

    public bool IsTemporal()
    {
        return temporal;
    }

    private IEnumerator DieCorrutine(float timeToLive)
    {
        yield return new WaitForSeconds(timeToLive);
        Destroy(this.gameObject);

    }

    private void DestroyOldInstance()
    {
        // When no spinner exists there is nothing to remove.
        if (UIOverlaySpinner.instance == null) return;
        Destroy(UIOverlaySpinner.instance.gameObject);
    }

}
