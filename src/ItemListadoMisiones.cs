/*
 * Fills one mission row from a DailyRewardMission: localized title with the required quantity,
 * stars, progress, reward, and a team or special background colour. The same row serves both the
 * plain list and the replace list; there, isForSelection shows the arrow and hides progress and
 * reward.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemListadoMisiones : MonoBehaviour {

	public Text		txTitulo;
	public Text 	txProgreso;
	public Text		txReward;
	public Image 	background;
	public GameObject[] stars;
	public Color 	backColorEspecial;
	public GameObject tickCompletado;
	public GameObject flechaSeleccion;

	public void Init(DailyRewardMission mision, int indexMision, bool isForSelection = false)
	{
		string textoTitulo = I18NDictionary.Get("daily_rewards_mission_title_"+mision.type);
		// The localized text for the mission type holds $$$, which is replaced by the required
		// quantity, so a mission needing 10 shows 10 there.
		textoTitulo = textoTitulo.Replace("$$$",mision.quantityRequired.ToString());
		string titulo = mision.isSpecial ? I18NDictionary.Get("mision_especial") : I18NDictionary.Get("mision") +" "+ indexMision;
		txTitulo.text = titulo + ": " + "<color='#ffffffaa'>" +textoTitulo+" "+ "</color>";

		for(int i = 0; i < stars.Length; i++)
		{
			// Shows the first level stars: level 2 with three stars lights the first two.
			stars[i].SetActive(i < mision.level);
		}

		txProgreso.text = "<color='#ffffffaa'>" + mision.quantity + "</color>/" + mision.quantityRequired;
		txReward.text = I18NDictionary.Get("Recompensa") + ": " + "<color='#ffffffaa'>"+mision.GetRecompensaString()+"</color>";   

		background.color = mision.isSpecial ? backColorEspecial : TeamsUtil.GetColorPrincipalTeam();

		tickCompletado.SetActive(mision.completa);
		flechaSeleccion.SetActive(isForSelection);
		txReward.gameObject.SetActive(!mision.completa && !isForSelection);
		txProgreso.gameObject.SetActive(!mision.completa && !isForSelection);
	}
}
