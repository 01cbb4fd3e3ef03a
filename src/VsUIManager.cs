/*
 * Shows the versus overlay at match start. Show fills in both names in upper case, their pictures
 * and division badges, starts the animators, then runs a coroutine. The coroutine hides the
 * overlay after 3.5 seconds and tells GameManager it is done. Pictures arrive later: for each
 * player with a Facebook ID, LoadPicture is registered for the image-loaded event and a load is
 * requested. Each callback refreshes both pictures. The players are kept in fields because
 * LoadPicture runs after Show returns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class VsUIManager : MonoBehaviour {

    // User Player
    [Header("Home User")]
    public Text userName;
    public Image maskUser;
    public Image userDivisionContainer;
    public Animator userAnimator;

    // Remote User
    [Header("Away User")]
    public Text remoteName;
    public Image maskRival;
    public Image rivalDivisionContainer;
    public Animator remoteAnimator;

    // Player data
    Player userPlayer;
    Player remotePlayer;

    public void Show(Player userPlayer, Player remotePlayer)
    {
        // Returns when already visible, so repeated calls don't register observers or start the
        // coroutine again.
        if (this.gameObject.GetActive()) return;

        this.userPlayer = userPlayer;
        this.remotePlayer = remotePlayer;

        ConfigureUIPlayer(userPlayer, maskUser);
        ConfigureUIPlayer(remotePlayer, maskRival);
        
        // Activated before StartCoroutine, because Unity cannot start a coroutine on an inactive
        // object.
        gameObject.SetActive(true);
        userName.text = userPlayer.GetUsername().ToUpper();
        remoteName.text = remotePlayer.GetUsername().ToUpper();

        ConfiguratePlayerDivision(userPlayer.GetDivision(), userDivisionContainer);
        ConfiguratePlayerDivision(remotePlayer.GetDivision(), rivalDivisionContainer);

        // Only the home animator gets localUser set; both animators get play.
        userAnimator.SetBool("localUser", true);
        userAnimator.SetBool("play", true);
        remoteAnimator.SetBool("play", true);

        StartCoroutine(ShowVsUI());
    }

    void ConfigureUIPlayer(Player player, Image maskUser)
    {
        // An empty Facebook ID skips the request, so that slot keeps its current sprite.
        if (player.GetFacebookID() != string.Empty)
        {
            FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, LoadPicture, player.GetFacebookID());
            FacebookFacade.instance.LoadRivalImage(player.GetFacebookID());
        }

        // Color mask
        maskUser.color = TeamsUtil.GetColorPrincipalTeam(true);
    }

    void LoadImage(string userFBID, Image imageTarget)
    {
        Sprite userImage = FacebookFacade.instance.GetImage(userFBID);

        // A missing image leaves the sprite unchanged; a later load event tries again.
        if (userImage == null) return;

        imageTarget.sprite = userImage;
    }

    void ConfiguratePlayerDivision(int userDivision, Image divisionContainer)
    {
        DivisionManager divisionManager = DivisionManager.instance;
        // Expects a child named DivisionText here and, for the max division, a sibling named
        // TopDivision under the container's parent. Find returns null if either is missing, and
        // the next call then throws.
        Text divisionText = divisionContainer.transform.Find("DivisionText").GetComponent<Text>();

        if (divisionManager.IsMaxDivision(userDivision))
        {
            // Leyenda stars
            divisionContainer.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);

            GameObject divisionTop = divisionContainer.transform.parent.Find("TopDivision").gameObject;
            divisionTop.gameObject.SetActive(true);
            return;
        }

        Color divisionColor = divisionManager.GetColor(userDivision);
        divisionContainer.color = divisionColor;

        divisionText.text = userDivision.ToString();
    }

    IEnumerator ShowVsUI()
    {
        // Once the delay ends, FinishVSOverlay is called before the overlay deactivates itself.
        yield return new WaitForSeconds(3.5f);
        
        GameManager.instance.FinishVSOverlay();
        this.gameObject.SetActive(false);
    }

    void LoadPicture()
    {
        // Both slots are refreshed on each event, since the callback does not say whose image
        // arrived.
        Image userImage = maskRival.transform.Find("UserPicture").GetComponent<Image>();
        LoadImage(remotePlayer.GetFacebookID(), userImage);

        userImage = maskUser.transform.Find("UserPicture").GetComponent<Image>(); 
        LoadImage(userPlayer.GetFacebookID(), userImage);
    }
}
