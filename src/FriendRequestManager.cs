/*
 * A lazily created singleton, not a MonoBehaviour, that tracks one outgoing and one incoming
 * friend challenge. To send, it creates a Photon private match, notifies the friend through
 * Services, and loads the Game scene once a player connects. For an incoming request it shows the
 * challenge overlay; accepting joins the private match, and joining leads to the Game scene while
 * a failure shows an error. CancelRequest and FinishRequest clear both kinds of state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class FriendRequestManager{

    /// <summary>
    /// Set while an incoming challenge is on screen or being accepted. While it is set, new
    /// incoming requests are ignored.
    /// </summary>
    bool retado = false;
    /// <summary>
    /// The row that sent the outgoing challenge. A non-null value means a request is being sent.
    /// </summary>
    Amigo friendRequesting;

    private static FriendRequestManager instance = null;

    /// <summary>
    /// Holds the friend's Facebook id for the current request, whether it was sent or received.
    /// </summary>
    string friendRequestIdFB;

    public static FriendRequestManager GetInstance()
    {
        if (instance == null)
        {
            instance = new FriendRequestManager();
        }
        return instance;
    }

    void ShowReceivedRequest()
    {
        // The overlay is never shown in the Game, Tutorial, Loading or TeamSelector scenes. There
        // the request is dropped, but its id is still stored.
        if (!IsReadyDisplayMessage())
        {
            return;
        }
        FacebookFriendData friend = FacebookFacade.GetFriendData(friendRequestIdFB);
        if (friend==null)
        {
            UIOverlayManager.CreateErrorOverlay("Friend not found; ID =#" + friendRequestIdFB + "#", null);
            return;
        }
        retado = true;
        // If an overlay is already on screen it is reused and pointed at the new id.
        if (UIOverlayHasSidoRetado.instance == null)
        {
            UIOverlayManager.CrearOverlayReto(friend, friendRequestIdFB);
        }
        else
        {
            //No eliminar, es para el caso de que está viendo una Solicitud de Reto y recibe una nueva.
            UIOverlayHasSidoRetado.instance.SetFBID(friendRequestIdFB);
        }
    }

    private bool IsReadyDisplayMessage()
    {
        string currentSceneName = SceneManager.GetActiveScene().name;
        if (currentSceneName.Equals("Game") || currentSceneName.Equals("Tutorial") || currentSceneName.Equals("Loading") || currentSceneName.Equals("TeamSelector") )
        {
            return false;
        }
        return true;
    }

    public void ReceiveMatchRequest(string fbID)
    {
        // Requests are ignored while another incoming challenge is active or while a payment is in
        // progress.
        if (retado || Payments.instance.IsPaying()){
            return;
        }
        friendRequestIdFB = fbID;
        ShowReceivedRequest();
    }

    public bool SendMatchRequest(string ID, Amigo friendRequesting)
    {
        friendRequestIdFB = ID;
        this.friendRequesting = friendRequesting;
        PhotonManager photonManager = PhotonManager.instance;
        if (photonManager.CreatePrivateMatch(ID))
        {
            // The observer is added before the friend is notified, so the host reacts when the
            // friend connects.
            photonManager.AddObserver(PhotonManager.Events.PlayerConnected, OnFrientAcceptedRequest);
            Services.instance.SendMatchRequest(ID);
            return true;
        }
        return false;
    }

    private void OnFrientAcceptedRequest()
    {
        // Shared by both sides: the sender reaches it on PlayerConnected and the receiver on
        // JoinedRoom.
        if (!NetworkManager.instance.IsReadyToStartMatch()){
            CancelRequest();
            UIOverlayManager.CreateErrorOverlay("Match is no longer available", null);
            return;
        }
        // Photon message dispatch is paused before the scene change.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Game");
    }

    private void OnFailedFrientAcceptedRequest()
    {
        if (UIOverlayHasSidoRetado.instance != null)
        {
            UIOverlayHasSidoRetado.instance.RechazarReto();
            
            UIOverlayManager.CreateErrorOverlay("Match is no longer available", null);
        }
        UIOverlayManager.DestroySpinner();
    }

    public void AcceptMatchRequest(string ID)
    {
        UIOverlayManager.CreateTimedSpinner(0f);
        PhotonManager photonManager = PhotonManager.instance;
        // Both observers are added before the join, so the outcome is handled either way.
        photonManager.AddObserver(PhotonManager.Events.JoinedRoom, OnFrientAcceptedRequest);
        photonManager.AddObserver(PhotonManager.Events.FailedJoinRoom, OnFailedFrientAcceptedRequest);
        // A join that fails at once clears the state and runs the failure handler, which removes
        // the spinner.
        if (!photonManager.JoinPrivateMatch(ID))
        {
            friendRequesting = null;
            retado = false;
            OnFailedFrientAcceptedRequest();
            
        }
    }

    public void CancelRequest()
    {
        friendRequesting = null;
        retado = false;
        // The received-challenge overlay is hidden only when no private match is active.
        if (!PhotonManager.isPrivateMatch && UIOverlayHasSidoRetado.instance != null){
            UIOverlayHasSidoRetado.instance.gameObject.SetActive(false);
        }
        PhotonManager.instance.CancelPrivateMatch();
    }

    public void CancelRequestingMatch()
    {
        // Needs an outgoing request to be in progress; otherwise `friendRequesting` is null.
        friendRequesting.CancelarReto();
    }

    public void FinishRequest()
    {
        retado = false;
        friendRequesting = null;
    }

    public bool IsSendingARequest()
    {
        return friendRequesting != null;
    }

    public bool IsAcceptingARequest()
    {
        return retado;
    }
}
