/*
 * Tutorial step where the remote player plays a card while the manager's flag is raised; Finish
 * lowers the flag, marks sequences finished and advances.
 */
using UnityEngine;

public class BotSecondPlaySequence : SequenceBase
{
	public static BotSecondPlaySequence instance;

	public TutorialGameManager gameManager;

	private void Awake()
	{
		instance = this;
	}

	public override void StartSequence()
	{
		Debug.Log("Im the Bot Second Play Sequence");
		gameManager.isBotSecondPlaySequence = true;
		gameManager.remotePlayer.PlayCard();
	}

	public void Finish()
	{
		gameManager.isBotSecondPlaySequence = false;
		gameManager.SetAsSequencesFinished();
		EndSequence();
	}
}
