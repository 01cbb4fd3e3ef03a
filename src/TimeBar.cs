/*
 * Drives the turn countdown bar, which stays hidden for most of a turn and appears for the final
 * part. StartTurn hides it, fills it and schedules WaitingTimeFinish. FinishTurn cancels that
 * schedule. WaitingTimeFinish shows the bar and starts ProgressionBar, which reads GameManager's
 * remaining time each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class TimeBar : MonoBehaviour
{

    public Image bar;
    public RectTransform sparks;
    public GameObject piezasVisibilidad;
    public RectTransform sparksMax;
    public RectTransform sparksMin;

    private float xDiff;

    private float rateTime = 0.33f;
    private float percentageToDisplayBar = 0.33f;

    void Awake()
    {
        piezasVisibilidad.SetActive(false);
        sparks.gameObject.SetActive(false);
    }

    public void StartTurn(float turnTime)
    {

        piezasVisibilidad.SetActive(false);
        sparks.gameObject.SetActive(false);

        bar.fillAmount = 1;
        // The wait is turnTime * (1 - 0.33). A 30-second turn waits 20.1 seconds, so the bar shows
        // for the last 9.9.
        float waitingTime = (turnTime - (turnTime * percentageToDisplayBar));

        Invoke("WaitingTimeFinish", waitingTime);
    }

    public void FinishTurn()
    {
        CancelInvoke("WaitingTimeFinish");
        piezasVisibilidad.SetActive(false);
        sparks.gameObject.SetActive(false);
    }

    void WaitingTimeFinish()
    {
        // When the game has ended, the bar stays hidden and no coroutine starts.
        if (GameManager.instance.gameEnded)
        {
            return;
        }

        piezasVisibilidad.SetActive(true);
        sparks.gameObject.SetActive(true);

        StartCoroutine("ProgressionBar");
    }


    private IEnumerator ProgressionBar()
    {
        var gm = GameManager.instance;

        float reamingTimePercentage;
        do
        {
            reamingTimePercentage = gm.GetRemainingTimePercent();

            // Remaining percent divided by 0.33 maps the visible window to a fill of 0 to 1. For
            // example, 0.33 remaining gives 1 and 0.165 gives 0.5, and the sparks follow the same
            // fraction between min and max.
            float elapsed = reamingTimePercentage / rateTime;
            bar.fillAmount = elapsed;
            sparks.position = Vector3.Lerp(sparksMin.position, sparksMax.position, elapsed);

            yield return new WaitForEndOfFrame();

        } while (reamingTimePercentage > 0);
    }

}
