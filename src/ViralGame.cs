/*
 * Builds a share card showing the user's league, then opens the Facebook share at once. Init picks
 * the legend layout (rank text) for the max division, or the normal layout (league number, color
 * and star row) otherwise. It then shows the Android store icon and calls ShareScreenshotOnFB, so
 * the screenshot captures this layout. When sharing ends, a division-up event is sent if the
 * progression manager reports a league rise. After that, the base class sends its events and
 * destroys the object.
 */
using System.Collections.Generic;
using VoxelBusters.NativePlugins;
using UnityEngine;
using UnityEngine.UI;

public class ViralGame : AbstractShareMatch {

    public List<Image> estrellas;
    public Text legendText;
    public GameObject normalLeague;
    public GameObject legendLeague;
    public Sprite fullStar;
    public Sprite voidStar;

    public Image divisionImage;
    public Text divisionText;
    public Image topDivisionImage;

    public GameObject AppleStoreIcon;
    public GameObject AndroidStoreIcon;

    ProgressionManager progressionManager;

    public void Init()
    {
        // Cached for FinishedSharing, which checks it for null before reading ligaUp.
        progressionManager = ProgressionManager.instance;
        DivisionManager divisionManager = DivisionManager.instance;

        if (!divisionManager.IsMaxDivision(User.instance.league))
        {
            SetupNormalDivision();
        }
        else 
        {
            SetupTopDivision();
        }

        AndroidStoreIcon.SetActive (true);
        AppleStoreIcon.SetActive (false);

        ShareScreenshotOnFB();
    }

    void SetupTopDivision()
    {
        normalLeague.SetActive(false);
        legendLeague.SetActive(true);

        legendText.text = User.instance.legendRank.ToString();
    }

    void SetupNormalDivision()
    {
        normalLeague.SetActive(true);
        legendLeague.SetActive(false);

        ConfigurateDivision();

        // Example: with 3 stars in the league and 2 user stars, images 0 and 1 get fullStar, image
        // 2 gets voidStar, and images from 3 on are hidden.
        int numStarsInDivision = DivisionData.GetNumStarsInLeague(User.instance.league);
        int index = 0;

        foreach (Image image in estrellas)
        {
            if (index < numStarsInDivision)
            {
                // Actived
                image.gameObject.SetActive(true);

                // We need two different icons -> full/void star
                if (index < User.instance.stars)
                {
                    image.sprite = fullStar;
                }
                else
                {
                    image.sprite = voidStar;
                }
            }
            else
            {
                // disabled
                image.gameObject.SetActive(false);
            }
            ++index;
        }
    }

    void ConfigurateDivision()
    {
        DivisionManager divisionManager = DivisionManager.instance;

        // Max division hides the numbered badge and shows the top-division image instead.
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
            divisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
            topDivisionImage.gameObject.SetActive(true);
            return;
        }

        // The badge is tinted with the league's color and labelled with its number.
        Color divisionColor = divisionManager.GetColor(User.instance.league);
        divisionImage.color = divisionColor;

        divisionText.text = User.instance.league.ToString();
    }
    protected override void FinishedSharing(eShareResult _result)
    {
        // The division-up event is sent before calling the base, because the base may destroy this
        // object.
        if (progressionManager != null && progressionManager.ligaUp)
        {
            AnalyticsPRINOTRA.Event_Shared_division_up (GetUserRankingOrDivision());
        }
        base.FinishedSharing(_result);
    }
}
