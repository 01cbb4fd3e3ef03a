/*
 * Runs the tutorial lessons in array order. StartFirstSequence starts element 0. Each
 * StartNextSequence logs the finished step, deactivates it, and activates and starts the next
 * lesson, until the array runs out.
 */
using UnityEngine;
public class TutorialSequenceManager : MonoBehaviour {
	public enum TutorialSequences {
		NONE,
		DRAG_DROP,
		FLIP,
		BOT_SECOND_PLAY,
	}

	public SequenceBase[] sequences;
	private int currentSequenceId;


	public void Start() {
		currentSequenceId = 0;
	}

	public void StartFirstSequence() {
		sequences[currentSequenceId].StartSequence();
	}

	public void StartNextSequence() {
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step (sequences [currentSequenceId].ToString());

		Debug.Log("Starting next sequence");

		sequences[currentSequenceId].gameObject.SetActive(false);
		// After the last lesson the index equals the array length, and only a log line is written.
		currentSequenceId ++;
		if(currentSequenceId < sequences.Length) {
			sequences[currentSequenceId].gameObject.SetActive(true);
			sequences[currentSequenceId].StartSequence();
		} else {
			Debug.Log("No more sequences: " + sequences.Length);
		}
	}
}
