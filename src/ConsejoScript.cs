/*
 * On start, shows a random localized tip with a Config.percTipsApear percent chance, since
 * Range(0, 100) yields 0 to 99; otherwise hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ConsejoScript : MonoBehaviour {

	public Text consejoText;
	public GameObject consejoObj;

	void Start ()
	{
		int percTipsMostrar = UnityEngine.Random.Range(0, 100);

		if (percTipsMostrar < Config.percTipsApear)
		{
			consejoObj.SetActive(true);
			// Keys run consejo_1 to consejo_30; a null lookup keeps the existing text.
			int randomConsejo = UnityEngine.Random.Range(1, 31);
			string text = I18NDictionary.Get("consejo_" + randomConsejo);
			if (text != null)
			{
				consejoText.text = text;
			}
		}
		else
		{
			consejoObj.gameObject.SetActive(false);
		}
	}
}
