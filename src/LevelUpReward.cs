/*
 * The last step of the season reward: the reward's stars are climbed from the lowest league, the
 * division reached is shown and handed to SeasonRewardCtrl (SetDiv), and the new season starts
 * (ComenzarTemporada) when the stars are hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpReward : MonoBehaviour
{
    public Text divisionText;
    public GameObject starsGroup;

    private SeasonRewardCtrl seasonReward;

    private void OnEnable()
    {
        seasonReward = GetComponentInParent<SeasonRewardCtrl>();
        int league = User.LOWEST_LEAGUE;
        int stars = seasonReward.cantidadEstrellas;
        while (league > 1 && stars > DivisionData.GetNumStarsInLeague(league))
        {
            stars -= DivisionData.GetNumStarsInLeague(league) + 1;
            league--;
        }
        stars = Mathf.Max(stars, 0);
        seasonReward.SetDiv(league, stars);
        divisionText.text = league.ToString();
    }

    public void HideStarsAndStartFinishSection()
    {
        starsGroup.SetActive(false);
        GetComponentInParent<SeasonRewardCtrl>().ComenzarTemporada();
    }
}
