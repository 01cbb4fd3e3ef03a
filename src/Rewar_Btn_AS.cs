/*
 * Fin_animacion1 passes this button's reward number to SeasonRewardCtrl, and Fin_animacion hides
 * the button's object.
 */
using UnityEngine;

public class Rewar_Btn_AS : MonoBehaviour {

    public int Reward_Number;
    public SeasonRewardCtrl Ctrl;
    public void Fin_animacion1()
    {
        Ctrl.Fin_animacion_explosion(Reward_Number);
    }
    public void Fin_animacion()
    {
        gameObject.SetActive(false);
    }
}
