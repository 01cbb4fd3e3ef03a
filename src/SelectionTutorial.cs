/*
 * Steps through a five-panel selection tutorial. Start shows panel one, and each public PhaseN
 * hides the panel before it, shows its own, records phase and reports analytics steps "Fase 8" to
 * "Fase 12". Because each step hides only its immediate predecessor, the steps must be called in
 * order. Finish hides panel five, resets phase to 0, deletes the "SelectionTutorial" preference,
 * reports the final step and can return home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SelectionTutorial : MonoBehaviour {

	// tutorial de seleccion, cada una de las senhalitas que salen en la pantalla.

	public GameObject phaseOne;
	public GameObject phaseTwo;
	public GameObject phaseThree;
	public GameObject phaseFour;
	public GameObject phaseFive;
	/// <summary>
	/// This holds 1 to 5 while a panel is shown, and 0 after Finish.
	/// </summary>
	public int phase;

	// Use this for initialization
	void Start () {
		PhaseOne ();
	}

	private void PhaseOne () {
		phaseOne.SetActive (true);
		phase = 1;
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 8");
	}

	public void PhaseTwo () {
		phaseOne.SetActive (false);
		phaseTwo.SetActive (true);
		phase = 2;
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 9");
	}

	public void PhaseThree () {
		phaseTwo.SetActive (false);
		phaseThree.SetActive (true);
		phase = 3;
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 10");
	}

	public void PhaseFour () {
		phaseThree.SetActive (false);
		phaseFour.SetActive (true);
		phase = 4;
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 11");
	}

	public void PhaseFive () {
		phaseFour.SetActive (false);
		phaseFive.SetActive (true);
		phase = 5;
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 12");

	}

	public void Finish (bool goHome) {
		phaseFive.SetActive (false);
		phase = 0;
		// The preference key is deleted rather than set to a value.
		PlayerPrefs.DeleteKey ("SelectionTutorial");
		AnalyticsPRINOTRA.Event_Finish_Tutorial_Step ("Fase 13 Final");

		if (goHome) {
			// Photon's message queue is paused before Home loads.
			PhotonNetwork.isMessageQueueRunning = false;
			Home.instance.LoadHome ();
		}
	}

}
