/*
 * Shows the parent SeasonRewardCtrl's coin amount as text on start.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardCoins : MonoBehaviour
{
    public Text Text_valor;

    private void Start()
    {
        Text_valor.text = GetComponentInParent<SeasonRewardCtrl>().cantidadCoins.ToString();
    }
}
