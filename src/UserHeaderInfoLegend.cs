/*
 * Fills a header with the user's legend rank and coin count, with coins shown as "x" plus the
 * number.
 */
using UnityEngine;
using UnityEngine.UI;

public class UserHeaderInfoLegend : MonoBehaviour
{
    public Text coins;
    public Text rangoLegend;
    void Start()
    {
        SetHeaderInfo();
    }

    public void SetHeaderInfo() 
    {
        rangoLegend.text = User.instance.legendRank.ToString();
        coins.text = "x" + User.instance.coins; 
    }
    public void UpdateCoins()
    {
        coins.text = "x" + User.instance.coins;
    }    
}
