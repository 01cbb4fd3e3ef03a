/*
 * Shows a shrinking countdown bar with a spark marker, but only while it is the given player's
 * turn and less than a third of the turn time remains, reading both facts from the tutorial game
 * manager every frame. Outside that window the bar and sparks are hidden and the bar snaps back to
 * its full position.
 */
using UnityEngine;

public class TutorialTimeBar : MonoBehaviour
{
	public TutorialGameManager gm;
	public TutorialPlayer player;
	public RectTransform bar;
	public RectTransform sparks;
	private Vector3 fullBarPos;
	public Vector3 emptyBarPos;
	private float xDiff;

	private RectTransform initialTrans;


	// Use this for initialization
	void Start ()
	{
		fullBarPos = bar.localPosition;
		// Horizontal travel between full and empty; the per-frame position is interpolated along
		// it.
		xDiff = fullBarPos.x - emptyBarPos.x;
	}

	// Update is called once per frame
	void Update ()
	{
		if (gm.IsPlayerTurn (player) && gm.GetRemainingTimePercent () < 0.33f) {

			bar.transform.parent.gameObject.SetActive (true);
			sparks.gameObject.SetActive (true);
			// The remaining fraction (0 to 0.33) is multiplied by 3 to span roughly 0 to 1, so
			// 0.33 puts the bar near full and 0 at emptyBarPos; e.g. 0.2 places it 60% of xDiff
			// from empty.
			bar.localPosition = new Vector3 (emptyBarPos.x + xDiff * gm.GetRemainingTimePercent () * 3, fullBarPos.y, fullBarPos.z);

			if (player.Equals (gm.userPlayer)) {
				Vector3 vec = new Vector3 (bar.localPosition.x - bar.rect.width / 2 + sparks.rect.width / 5.8f,
					             sparks.localPosition.y,
					             sparks.localPosition.z);
				sparks.localPosition = vec;
			} else {
				// For the other player the spark offset subtracts the scaled xDiff, so its x moves
				// in the opposite direction to the user's spark as time drains.
				Vector3 vec = new Vector3 (
					              emptyBarPos.x - bar.rect.width
					              - xDiff * gm.GetRemainingTimePercent () * 3
					              - bar.rect.width / 2
					              + sparks.rect.width / 6f,
					              sparks.localPosition.y, sparks.localPosition.z);
				sparks.localPosition = vec;
			}

		} else {
			bar.transform.parent.gameObject.SetActive (false);
			sparks.gameObject.SetActive (false);
			bar.localPosition = fullBarPos;
		}
	}
}
