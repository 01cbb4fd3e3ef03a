/*
 * Represents one selectable team. InitElement colors both backgrounds and stores the parent
 * adapter, and a click reports `teamID` to that adapter, so InitElement must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;

public class TeamSelectorElement : MonoBehaviour {


	public Image imgTopBackground;
	public Image imgBotBackground;

	public Text txName;
	public Text txSurname;

	public int  teamID;
	private TeamSelectorAdapter parent;
	
	public void InitElement(TeamSelectorAdapter _parent)
	{
		imgTopBackground.color = TeamsUtil.GetColorPrincipalTeam(false);
		imgBotBackground.color = TeamsUtil.GetColorSecundarioTeam(false);
		parent = _parent;
	}

	public void OnClick()
	{
		parent.OnSelectElemento(teamID);
	}

	

}
