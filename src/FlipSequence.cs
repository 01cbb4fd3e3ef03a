/*
 * Tutorial step for the flip. The remote player plays first; three seconds later the player is
 * limited to card 3 and pointed at cell (0,2). Once the card is played the overlay appears, and
 * one second later time is frozen until the overlay is closed. Closing it restores time, draws a
 * card, unblocks the hand and advances.
 */
using System.Collections;
using UnityEngine;

public class FlipSequence : SequenceBase
{
	public TutorialHandManager handManager;

	public TutorialGameManager gameManager;

	public TutorialBoardManager boardManager;

	public GameObject drawOverlayObject;

	public GameObject darkBackground;

	public GameObject handSpriteObject;

	private Cell objectiveCell;

	/// <summary>
	/// Guards the delayed StopGame. ClosedOverlay clears it, so closing within the one-second wait
	/// keeps time running.
	/// </summary>
	private bool canStopTheGame;

	public override void StartSequence()
	{
		Debug.Log("Im the Flip Sequence");
		objectiveCell = boardManager.GetCell(0, 2);
		StartCoroutine(StartFlipAnimation());
	}

	public void ClosedOverlay()
	{
		canStopTheGame = false;
		// Restored before FinishFlipSequence, since WaitForSeconds-based waits do not advance
		// while timeScale is 0.
		Time.timeScale = 1f;
		gameManager.isFlipSequence = false;
		drawOverlayObject.SetActive(false);
		FinishFlipSequence();
	}

	private IEnumerator StartFlipAnimation()
	{
		gameManager.isFlipSequence = true;
		gameManager.remotePlayer.PlayCard();
		yield return new WaitForSeconds(3f);
		handManager.BlockSelectionExceptCard(3);
		boardManager.SetSelectedCell(objectiveCell);
		ReactivateHandSprite();
	}

	private void FinishFlipSequence()
	{
		gameManager.isFlipSequence = false;
		handManager.DrawCardAnimated(2.5f);
		handManager.UnBlockSelectionAllCards();
		EndSequence();
	}

	public void FinishedPlayingCard()
	{
		objectiveCell.SetUnselected();
		DisableHandSprite();
		canStopTheGame = true;
		// Invoke looks the method up by name, so this string must match StopGame.
		Invoke("StopGame", 1f);
		drawOverlayObject.SetActive(true);
	}

	private void StopGame()
	{
		if (!canStopTheGame)
		{
			Debug.Log("Couldn't StopGame");
		}
		else
		{
			Time.timeScale = 0f;
			Debug.Log("StopGame");
			canStopTheGame = false;
		}
	}

	public void ReactivateHandSprite()
	{
		handSpriteObject.SetActive(true);
		handSpriteObject.GetComponent<Animator>().SetTrigger("StartFlipSecuence");
	}

	public void DisableHandSprite()
	{
		handSpriteObject.SetActive(false);
	}
}
