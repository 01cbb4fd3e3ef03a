/*
 * On start, tints the attached Image with the main or secondary team colour and an alpha value.
 * Both are taken per franchise from teamsConfig, or from defaultConfig when that list is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class NBATeamTint : MonoBehaviour {

    public List<NBATeamTintConfig> teamsConfig;
    public NBATeamTintConfig defaultConfig;

    public bool inMatch = false;

    [System.Serializable]
    public class NBATeamTintConfig
    {
        public bool colorPrincipal = true;
        public float transparency = 1f;
    }

    private void Start()
    {
        Image img = GetComponent<Image>();
        if (img == null)
        {
            return;
        }
        int IDTeam = User.instance.GetFranchiseID();
        if (IDTeam == 0)
        {
            return;
        }
        if(DivisionManager.instance.IsMaxDivision(User.instance.league)){
			// In the top division the Image is made fully transparent, because new Color() has all
			// four channels at zero.
			img.color = new Color();
			return;
		}
		Color color;
		float transparency;
        if (teamsConfig.Count > 0)
        {
            NBATeamTintConfig config = teamsConfig[IDTeam-1];
            // The main colour always uses its non-match shade; only the secondary colour follows
            // inMatch.
            color = config.colorPrincipal ? TeamsUtil.GetColorPrincipalTeam(false) : TeamsUtil.GetColorSecundarioTeam(this.inMatch);
            transparency = config.transparency;
        }
        else
        {
            color = defaultConfig.colorPrincipal ? TeamsUtil.GetColorPrincipalTeam(false) : TeamsUtil.GetColorSecundarioTeam(this.inMatch);
            transparency = defaultConfig.transparency;
        }
		// The transparency value replaces the palette's alpha, so a config of 0.5 gives a
		// half-transparent tint.
		color.a = transparency;
		img.color = color;
    }
}
