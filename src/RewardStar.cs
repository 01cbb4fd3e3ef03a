/*
 * Shows the parent SeasonRewardCtrl's star amount as text on start, and Nex moves that controller
 * on to its level-up section.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardStar : MonoBehaviour
{
    public Text Text_valor;
    
    private void Start()
    {
        Text_valor.text = GetComponentInParent<SeasonRewardCtrl>().cantidadEstrellas.ToString();
    }

    public void Nex()
    {
        GetComponentInParent<SeasonRewardCtrl>().iniciar_suma_niveles();
    }
}
