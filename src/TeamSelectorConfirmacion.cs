/*
 * Sets up the team confirmation panel. The frame, name strip and background take their colors from
 * TeamsUtil, the name text uses the contrast color for `teamId`, and the logo adapter shows that
 * team.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(TeamLogoAdapter))]
public class TeamSelectorConfirmacion : MonoBehaviour{

	public Text teamName;
	public Image teamNameBackground;
	public Image extFrame;
	public Image background;

	public TeamLogoAdapter teamLogoAdapter;

	public void Setup(int teamId)
	{
		extFrame.color = TeamsUtil.GetColorPrincipalTeam(false);
		teamNameBackground.color = TeamsUtil.GetColorPrincipalTeam(false);
		teamName.color = TeamsUtil.getColorContrastePrincipalTeam(teamId);
		background.color = TeamsUtil.GetColorSecundarioTeam(false);
		teamLogoAdapter.Setup(teamId, null);
    }

}
