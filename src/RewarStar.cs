/*
 * Writes the star amount of the enclosing SeasonRewardCtrl into its text, and Nex asks that
 * controller to start adding levels.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewarStar : MonoBehaviour {

    public Text Text_valor;
    // Use this for initialization
    void Start ()
    {
        Text_valor.text = GetComponentInParent<SeasonRewardCtrl>().cantidadEstrellas.ToString();
    }
    public void Nex()
    {
        GetComponentInParent<SeasonRewardCtrl>().iniciar_suma_niveles();
    }
}
