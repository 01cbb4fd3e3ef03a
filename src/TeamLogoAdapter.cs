/*
 * Shows a team's logo, tinted with the team colour, through the NBATeamLogo of the object; a given
 * sprite replaces the team's own logo.
 */
using UnityEngine;

public class TeamLogoAdapter : MonoBehaviour
{
    public NBATeamLogo logo;

    public void Setup(int teamId, Sprite customLogo)
    {
        logo.SetLogo(teamId);
        if (customLogo != null)
        {
            logo.GetComponent<UnityEngine.UI.Image>().sprite = customLogo;
        }
        logo.SetColor(TeamsUtil.GetColorPrincipalTeam(false));
    }
}
