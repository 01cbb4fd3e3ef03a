/*
 * Tutorial step that explains the hand. With selection blocked, it shows the overlay, moves the
 * cards into a tutorial layout, glows them, then glows the skill of card 4. Closing the overlay
 * waits a second, returns the cards, removes the glows and ends a second later.
 */
using System.Collections;
using UnityEngine;

public class HandSequence : SequenceBase
{
	public TutorialHandManager handManager;

	public GameObject handOverlayObject;

	public GameObject darkBackground;

	public override void StartSequence()
	{
		Debug.Log("Im the Hand Sequence");
		StartCoroutine(StartHandAnimation());
	}

	public void ClosedOverlay()
	{
		handOverlayObject.SetActive(false);
		darkBackground.SetActive(false);
		StartCoroutine(FinishHandAnimation());
	}

	private IEnumerator StartHandAnimation()
	{
		handManager.BlockSelectionExceptCard(-1);
		yield return new WaitForSeconds(1f);
		handOverlayObject.SetActive(true);
		darkBackground.SetActive(true);
		yield return new WaitForSeconds(1f);
		handManager.MoveCardsToTutorialPosition();
		yield return new WaitForSeconds(0.8f);
		handManager.GlowCardsInHand();
		// Timeline from the start: overlay at 1 s, cards moved at 2 s, glow at 2.8 s, skill glow
		// at 5.6 s.
		yield return new WaitForSeconds(2.8f);
		handManager.DisableGlowCardsInHand();
		handManager.GlowCardSkill(4);
	}

	private IEnumerator FinishHandAnimation()
	{
		yield return new WaitForSeconds(1f);
		handManager.MoveCardsToHand();
		handManager.DisableGlowCardsInHand();
		handManager.DisableGlowCardSkill(4);
		yield return new WaitForSeconds(1f);
		EndSequence();
	}
}
