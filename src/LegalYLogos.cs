/*
 * Registers itself as the static instance on Start. When the logos end, it sets `done` and shows
 * the spinner.
 */
using UnityEngine;

public class LegalYLogos : MonoBehaviour
{
    public GameObject spinner;
    public static LegalYLogos instance;
    public bool done;

	// Use this for initialization
	void Start () {
		instance = this;
    }
	
	
	public void OnLogosEnd()
	{
		done = true;
        spinner.SetActive(true);
    }
}
