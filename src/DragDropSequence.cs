/*
 * Guides the player to play a card onto board cell (1,1). After a one-second delay it shows the
 * hand sprite, selects the cell and blocks every card but index 3. FinishedPlayingCard hides the
 * hint and shows the protected overlay a second later. Closing that overlay ends the step.
 */
using System.Collections;
using UnityEngine;

public class DragDropSequence : SequenceBase
{
	public TutorialHandManager handManager;

	public TutorialBoardManager boardManager;

	public TutorialGameManager gameManager;

	public GameObject protectedOverlayObject;

	public GameObject darkBackground;

	/// <summary>
	/// Set in StartSequence and read by FinishedPlayingCard, so that method must only run after the
	/// sequence has started.
	/// </summary>
	private Cell objectiveCell;

	public GameObject handSpriteObject;

	public override void StartSequence()
	{
		Debug.Log("Im the Drag and drop Sequence");
		objectiveCell = boardManager.GetCell(1, 1);
		StartCoroutine(StartDragDropAnimation());
	}

	private IEnumerator StartDragDropAnimation()
	{
		yield return new WaitForSeconds(1f);
		handSpriteObject.SetActive(true);
		boardManager.SetSelectedCell(objectiveCell);
		gameManager.gameStarted = true;
		gameManager.isDragDropSequence = true;
		handManager.BlockSelectionExceptCard(3);
	}

	public void ClosedOverlay()
	{
		// Clears the flag and the cell selection before EndSequence, so the next step begins with
		// no cell selected.
		darkBackground.SetActive(false);
		protectedOverlayObject.SetActive(false);
		gameManager.isDragDropSequence = false;
		boardManager.ClearSelectedCell();
		EndSequence();
	}

	public void ReactivateHandSprite()
	{
		handSpriteObject.SetActive(true);
	}

	public void DisableHandSprite()
	{
		handSpriteObject.SetActive(false);
	}

	public void FinishedPlayingCard()
	{
		objectiveCell.SetUnselected();
		StartCoroutine(ShowProtected());
		DisableHandSprite();
	}

	private IEnumerator ShowProtected()
	{
		yield return new WaitForSeconds(1f);
		darkBackground.SetActive(true);
		protectedOverlayObject.SetActive(true);
	}
}
