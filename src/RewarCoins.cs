/*
 * Writes the coin amount of the enclosing SeasonRewardCtrl into its text when started.
 */
using UnityEngine;
using UnityEngine.UI;
public class RewarCoins : MonoBehaviour {
    public Text Text_valor;
    // Use this for initialization
    void Start ()
    {
        Text_valor.text= GetComponentInParent<SeasonRewardCtrl>().cantidadCoins.ToString();
    }
}
