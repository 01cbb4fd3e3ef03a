/*
 * Shows a team's logo sprite and tint on the attached Image; team IDs are 1-based, so team 1 uses
 * logos[0].
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class NBATeamLogo : MonoBehaviour {

    public List<Sprite> logos;
    private Image img;

    private void Awake() {
        img = GetComponent<Image>();
    }

    public void SetLogo(int teamID) {
        if (img == null || teamID > logos.Count)
            return;
        img.sprite = logos[teamID-1];
    }
    public void SetColor(Color c) 
    {
        img.color = c;
    }
}
