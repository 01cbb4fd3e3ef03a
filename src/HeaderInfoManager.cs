/*
 * Fills the match header with both players' names, divisions and profile pictures, and controls
 * when the header becomes visible. Awake hides the object unless SetHeaderInfo has already run. An
 * ActiveHeader call that arrives before setup is remembered in shouldBeActive and replayed at the
 * end of SetHeaderInfo. The rival's picture is requested through FacebookFacade and applied by a
 * callback once the load event fires.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeaderInfoManager : MonoBehaviour {

    public static HeaderInfoManager instance;
    
    public Text userName;
    public Text remoteName;
    public Text userLeague;
    public Text remoteLeague;
    public Text userLeagueChampion;
    public Text remoteLeagueChampion;
    public Image userImage;
    public Image rivalImage;
    public Image userBack;
    public Image rivalBack;
    public bool rivalImageLoaded;
    public bool rivalImageSet;
    public int enemyDivison;

    private string remotePlayerFBID;
    private bool configured;
    private bool shouldBeActive;

    // Use this for initialization
    void Awake () {
        // The most recently awakened header is exposed statically so other code can reach it.
        instance = this;
        if (!configured)
        {
            gameObject.SetActive(false);
        }
    }
	
	public void SetHeaderInfo(Player homePlayer, Player awayPlayer)
    {
		userName.text = homePlayer.GetUsername().ToUpper();
		remoteName.text = awayPlayer.GetUsername().ToUpper();

		int homePlayerDivision = homePlayer.GetDivision();
        int awayPlayerDivision = awayPlayer.GetDivision();

        userBack.color = TeamsUtil.GetColorPrincipalTeam(true);
        rivalBack.color = TeamsUtil.GetColorPrincipalVisitante();

        // A division above zero shows the numbered league label, and zero or below shows the
        // champion label instead. With language "Arabian" the wording comes from I18NDictionary;
        // otherwise division 3 gives "DIVISION 3" and the champion label keeps its existing text.
        if ( homePlayerDivision > 0)
        {
            userLeagueChampion.gameObject.SetActive(false);
            if (PlayerPrefs.GetString ("Language") == "Arabian") {
				userLeague.text = I18NDictionary.Get ("division") + " " + homePlayerDivision.ToString();
			} else {
				userLeague.text = "DIVISION " + homePlayerDivision.ToString();
			}
            
        }
        else
        {
            userLeague.gameObject.SetActive(false);
            userLeagueChampion.gameObject.SetActive(true);
            if (PlayerPrefs.GetString ("Language") == "Arabian") {
				userLeagueChampion.text = I18NDictionary.Get ("legendDivision");
			}
        }

        // The rival side follows the same rule as the user side above.
        if (awayPlayerDivision > 0)
        {
            remoteLeagueChampion.gameObject.SetActive(false);
			if (PlayerPrefs.GetString ("Language") == "Arabian") {
				remoteLeague.text = I18NDictionary.Get ("division") + " " + awayPlayerDivision.ToString();
			} else {
				remoteLeague.text = "DIVISION " + awayPlayerDivision.ToString();
			}
        }
        else
        {
            remoteLeague.gameObject.SetActive(false);
            remoteLeagueChampion.gameObject.SetActive(true);
            if (PlayerPrefs.GetString ("Language") == "Arabian") {
				remoteLeagueChampion.text = I18NDictionary.Get ("legendDivision");
			}
        }

        // The user's picture is applied only if FacebookFacade already holds a sprite for that ID.
        LoadImage(FacebookFacade.userFBId, userImage);
        enemyDivison = awayPlayerDivision;

		// An empty Facebook ID skips the rival picture. The observer is registered before the load
		// request, so LoadRivalPicture is already listening however the load completes.
		if (awayPlayer.GetFacebookID() != string.Empty) 
		{
			remotePlayerFBID = awayPlayer.GetFacebookID();
			FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, LoadRivalPicture, remotePlayerFBID);
			FacebookFacade.instance.LoadRivalImage(awayPlayer.GetFacebookID());
		}
        // Setup is marked done before the deferred activation, because ActiveHeader would
        // otherwise just record the request again.
        configured = true;

        if (shouldBeActive)
        {
            ActiveHeader();
        }
    }

    /// <summary>
    /// Before SetHeaderInfo has run, only the request is stored, and the object is shown when setup
    /// finishes.
    /// </summary>
    public void ActiveHeader()
    {
        if (!configured)
        {
            shouldBeActive = true;
            return;
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Callback for FacebookFacade's LoadImage event. It uses the rival ID stored by SetHeaderInfo.
    /// </summary>
    private void LoadRivalPicture()
	{
		LoadImage(remotePlayerFBID, rivalImage);
	}

	/// <summary>
	/// A null sprite from GetImage leaves the target image unchanged.
	/// </summary>
	private void LoadImage(string userFBID, Image imageTarget)
	{
		Sprite sprite = FacebookFacade.instance.GetImage(userFBID);
		if(sprite==null){
			return;
		}
		imageTarget.sprite = sprite;
	}
}
