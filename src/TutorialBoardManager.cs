/*
 * Board variant for the tutorial. Cell selection and clearing are ignored while the sequence is
 * DRAG_DROP, and during FLIP a highlighted play turns the camera shake off after 0.75 seconds.
 */
using System.Collections;
using UnityEngine;

public class TutorialBoardManager : BoardManager
{
	public override void SetSelectedCell(Cell newSelected)
	{
		if (gameManager.GetTutorialSequence() != TutorialSequenceManager.TutorialSequences.DRAG_DROP)
		{
			base.SetSelectedCell(newSelected);
		}
	}

	public override void ClearSelectedCell()
	{
		if (gameManager.GetTutorialSequence() != TutorialSequenceManager.TutorialSequences.DRAG_DROP)
		{
			base.ClearSelectedCell();
		}
	}

	public override void HighlightPlay(PlayerToken pt, Cell attackerCell, Cell defenderCell)
	{
		// The coroutine runs up to its first wait before the base highlight executes.
		StartCoroutine(CloserToCameraAndFreeze(pt, defenderCell.getPlayerToken()));
		base.HighlightPlay(pt, attackerCell, defenderCell);
	}

	public IEnumerator CloserToCameraAndFreeze(PlayerToken pt, PlayerToken et)
	{
		// Other sequences only wait one frame and change nothing.
		if (gameManager.GetTutorialSequence() == TutorialSequenceManager.TutorialSequences.FLIP)
		{
			yield return new WaitForSeconds(0.75f);
			Object.FindObjectOfType<CameraShake>().duration = 0f;
		}
		else
		{
			yield return null;
		}
	}

	public Cell GetFlipSequenceCell()
	{
		return cellMatrix[0, 1];
	}

	public Cell GetBotSecondPlaySequenceCell()
	{
		return cellMatrix[1, 2];
	}
}
