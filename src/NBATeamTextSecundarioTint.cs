/*
 * Colours a Text component with one of the palette's two contrast colours for the user's
 * franchise. The text is left unchanged in the top division or when the franchise ID is 0.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class NBATeamTextSecundarioTint : MonoBehaviour {

	public List<bool> coloresPrincipales;

	public bool defaultPrincipal;

	private void Start()
    {
		if(DivisionManager.instance.IsMaxDivision(User.instance.league)){
			return;
		}
        Text label = GetComponent<Text>();
        if (label != null)
        {
			int IDTeam = User.instance.GetFranchiseID();
            if (IDTeam == 0)
            {
                return;
            }
            // A non-empty list is indexed by franchise ID minus one and overrides
            // defaultPrincipal.
            bool colorPrincipal = coloresPrincipales.Count>0?coloresPrincipales[IDTeam-1]:defaultPrincipal;
            label.color = colorPrincipal ? TeamsUtil.getColorContrastePrincipalTeam(IDTeam) : TeamsUtil.getColorContrasteSecundarioTeam(IDTeam);
		}
    }
}
