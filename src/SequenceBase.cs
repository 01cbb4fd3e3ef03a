/*
 * Base for tutorial steps: subclasses start in StartSequence and call EndSequence, which asks the
 * manager found in Start to begin the next step.
 */
using UnityEngine;

public abstract class SequenceBase : MonoBehaviour
{
	private TutorialSequenceManager sequenceManager;

	public abstract void StartSequence();

	private void Start()
	{
		sequenceManager = Object.FindObjectOfType<TutorialSequenceManager>();
	}

	public void EndSequence()
	{
		Debug.Log("Sequence ended");
		sequenceManager.StartNextSequence();
	}
}
