/*
 * Tutorial step that waits 0.8 seconds, then draws a card, blocks hand selection and shows the
 * draw overlay over a dark background; closing the overlay hides both and advances.
 */
using System.Collections;
using UnityEngine;

public class DrawSequence : SequenceBase
{
	public TutorialHandManager handManager;

	public GameObject drawOverlayObject;

	public GameObject darkBackground;

	public override void StartSequence()
	{
		Debug.Log("Im the Draw Sequence");
		StartCoroutine(StartDrawAnimation());
	}

	public void ClosedOverlay()
	{
		drawOverlayObject.SetActive(false);
		darkBackground.SetActive(false);
		EndSequence();
	}

	private IEnumerator StartDrawAnimation()
	{
		yield return new WaitForSeconds(0.8f);
		handManager.DrawCardAnimated(0f);
		handManager.BlockSelectionExceptCard(-1);
		drawOverlayObject.SetActive(true);
		darkBackground.SetActive(true);
	}
}
