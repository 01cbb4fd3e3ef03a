/*
 * First tutorial step: shows the welcome overlay, and closing it starts the tutorial match and
 * advances.
 */
using UnityEngine;

public class WelcomeSequence : SequenceBase
{
	public GameObject welcomeOverlay;

	public TutorialGameManager gm;

	public override void StartSequence()
	{
		welcomeOverlay.SetActive(true);
	}

	public void ClosedOverlay()
	{
		gm.StartMatchTutorial();
		Debug.Log("Ending sequence");
		EndSequence();
	}
}
