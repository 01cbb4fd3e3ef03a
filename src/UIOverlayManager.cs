/*
 * Creates UI overlays by loading prefabs from Resources by path, instantiating them and passing
 * the title, message, callbacks or ids to the prefab's component. Most overlays are parented under
 * the canvas returned by GetMainCanvasOverlay. The error overlay finds its parent by tag, the
 * tournament-end overlay takes the caller's parent, and several popups and reward overlays are
 * left unparented. GetMainCanvasOverlay looks up the canvas again on every call, so a transform
 * stored by SetMainCanvasOverlay is replaced when the next parented overlay is created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static class UIOverlayManager
{
    private static Transform mainTransformCanvasOverlay;
    
    /// <summary>
    /// Use this to setup the prefab sender of overlay
    /// </summary>
    /// <param name="transformCanvasOverlay">Parent of the overlay</param>
    public static void SetMainCanvasOverlay(Transform transformCanvasOverlay)
    {
        mainTransformCanvasOverlay = transformCanvasOverlay;
    }

    /// <summary>
    /// Find the parent of the overlay
    /// </summary>    
    /// <returns>Transform of the canvas where the overlay would be instantiate</returns>
    private static Transform GetMainCanvasOverlay()
    {

        // The lookup tries an object named "CanvasOverlay" first and falls back to any Canvas in
        // the scene. The fallback needs at least one Canvas to exist.
        var canvasOverlay = GameObject.Find("CanvasOverlay");
        if (canvasOverlay != null)
        {
            mainTransformCanvasOverlay = canvasOverlay.transform;
        }
        else
        {
            mainTransformCanvasOverlay = UnityEngine.Object.FindObjectOfType<Canvas>().transform;
        }

        return mainTransformCanvasOverlay;
    }

    /// <summary>
    /// The parent is set with worldPositionStays false, so the prefab keeps its own local layout
    /// under the canvas. A null callback means Close only destroys the overlay.
    /// </summary>
    public static void CreateTextOverlay(string title, string message, System.Action newCallback = null)
    {


        // instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayMessage"));

        //define properly setup gameobject
        UIOverlayPRINOTRA overlayMessage = overlay.GetComponent<UIOverlayPRINOTRA>();

        //setup parent
        overlayMessage.transform.SetParent(GetMainCanvasOverlay(), false);

        // Instance overlay with parameters
        overlayMessage.SetTitle(title);
        overlayMessage.SetMessage(message);
        // UIOverlayPRINOTRA.Close runs this callback before destroying the overlay.
        overlayMessage.SetCallBack(newCallback);
    }

    public static void CreateTextOverlayWithCancel(string title, string message, System.Action acceptCallback = null, System.Action cancelCallback = null)
    {

        // This is the two-button overlay with the prefab's default button labels.
        GenerateUIOverlayWithCancel(title, message, acceptCallback, cancelCallback);

    }

    public static void CreateTextOverlayWithYesNo(string title, string message, System.Action acceptCallback = null, System.Action cancelCallback = null)
    {

        // The yes/no overlay reuses the cancel overlay and only swaps the keys passed to the
        // accept and cancel button labels.
        UIOverlayWithCancel overlay = GenerateUIOverlayWithCancel(title, message, acceptCallback, cancelCallback);
        overlay.SetAcceptKey("btn_yes");
        overlay.SetCancelKey("btn_no");

    }

    private static UIOverlayWithCancel GenerateUIOverlayWithCancel(string title, string message, System.Action acceptCallback = null, System.Action cancelCallback = null)
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayMessageWithCancel"));

        //take over the component
        UIOverlayWithCancel overlayMessage = overlay.GetComponent<UIOverlayWithCancel>();

        // The null check only logs an error. The lines after it still use the component, so the
        // prefab must carry UIOverlayWithCancel.
        if (overlayMessage == null)
        {
            Debug.LogError("No encuentro overlay");
        }

        //setup parent
        overlayMessage.transform.SetParent(GetMainCanvasOverlay(), false);

        // Instance overlay with parameters
        overlayMessage.SetTitle(title);
        overlayMessage.SetMessage(message);
        overlayMessage.SetCallBack(acceptCallback);
        overlayMessage.SetCancelCallBack(cancelCallback);

        // The component is returned so callers such as CreateTextOverlayWithYesNo can adjust it
        // after setup.
        return overlayMessage;

    }

    /// <summary>
    /// The five repeat counts are passed to SetValues in the order mitica, legend, superstar, star,
    /// pro.
    /// </summary>
    public static void CreateTextOverlaySellRepeat(string message, bool hasRepeated, int miticaRepeat, int legendRepeat, int superstarRepeat, int starRepeat, int proRepeat, System.Action acceptCallback = null, System.Action cancelCallback = null)
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlaySellRepeat"));

        //take over the component
        UIOverlaySellRepeat overlayMessage = overlay.GetComponent<UIOverlaySellRepeat>();

        // As with the cancel overlay, the lines after this check need the UIOverlaySellRepeat
        // component to be present.
        if (overlayMessage == null)
        {
            Debug.LogError("No encuentro Overlay");
        }

        //setup parent
        overlayMessage.transform.SetParent(GetMainCanvasOverlay(), false);

        // Seteamos los paramentos con los que nos han llegado
        overlayMessage.SetMessage(message, hasRepeated);
        // Only the accept callback is handed to this overlay.
        overlayMessage.SetCallBack(acceptCallback);
        overlayMessage.SetValues(miticaRepeat, legendRepeat, superstarRepeat, starRepeat, proRepeat);
    }

    public static void CreateTextOverlaySellCard(int id, int price, System.Action acceptCallback = null, System.Action cancelCallback = null)
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlaySellCard"));

        //take over the component
        UIOverlaySellCard overlayMessage = overlay.GetComponent<UIOverlaySellCard>();
        if (overlayMessage == null)
        {
            Debug.LogError("No encuentro Overlay");
        }

        //setup parent
        overlayMessage.transform.SetParent(GetMainCanvasOverlay(), false);

        // Seteamos los paramentos con los que nos han llegado
        overlayMessage.SetCallBack(acceptCallback);
        // The price is set before iniciaCarta, and the overlay keeps it for the sale event it logs
        // when the card is sold.
        overlayMessage.priceCard(price);
        // iniciaCarta builds the card preview from the repository data for this id.
        overlayMessage.iniciaCarta(id);
    }


    /// <summary>
    /// Unlike most overlays, this one is parented to the object tagged "CanvasOverlay", so such a
    /// tagged object must exist in the scene.
    /// </summary>
    public static void CreateErrorOverlay(string message, System.Action newCallback = null)
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/ErrorGlitchOverlay"));

        //take over the component
        UIOverlayPRINOTRA overlayMessage = overlay.GetComponent<UIOverlayPRINOTRA>();

        //setup parent
        overlayMessage.transform.SetParent(GameObject.FindGameObjectWithTag("CanvasOverlay").transform, false);

        // Seteamos los paramentos con los que nos han llegado
        overlayMessage.SetMessage(message);
        overlayMessage.SetCallBack(newCallback);

    }

    public static void CreateCoinsErrorOverlay(string message, System.Action newCallback = null)
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/ErrorCoinsOverlay"));

        //take over the component
        UIOverlayPRINOTRA overlayMessage = overlay.GetComponent<UIOverlayPRINOTRA>();

        //setup parent
        overlayMessage.transform.SetParent(GetMainCanvasOverlay(), false);

        // Seteamos los paramentos con los que nos han llegado
        overlayMessage.SetMessage(message);
        overlayMessage.SetCallBack(newCallback);
    }

    /// <summary>
    /// The overlay is parented before its component receives the card id.
    /// </summary>
    public static void CreateCardRewardOverlayMessage(int cardId)
    {
        //Instanciate prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayCardRewardMessage"));

        //Setup Parent
        overlay.transform.SetParent(GetMainCanvasOverlay(), false);

        //take over component
        OverlayCardRewardMessage overlayMessage = overlay.GetComponent<OverlayCardRewardMessage>();

        //Set card
        overlayMessage.SetCard(cardId);
    }

    /// <summary>
    /// The tutorial prefab loads from a different Resources folder and needs no further setup.
    /// </summary>
    public static void CreateWelcomeLineUpMessage()
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Tutorial/WelcomeLineUpTutorial"));

        //setup parent
        overlay.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    /// <summary>
    /// The reward overlay is not parented to a canvas, and it is initialized only with the id.
    /// </summary>
    public static void CreateRewardMessage(int ID)
    {
        // Instance prefab
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayReward-Card"));

        Rewar_Ctrl_Card reward = overlay.GetComponent<Rewar_Ctrl_Card>();

        reward.Init(ID);

    }

    /// <summary>
    /// Fills the challenge overlay with the friend's name and division and keeps the request id on
    /// the overlay.
    /// </summary>
    public static void CrearOverlayReto(FacebookFriendData friend, string friendRequestIdFB)
    {
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayHasSidoRetado"));

        //setup parent
        overlay.transform.SetParent(GetMainCanvasOverlay(), false);

        UIOverlayHasSidoRetado retado = overlay.GetComponent<UIOverlayHasSidoRetado>();
        retado.PonerNombreUsuario(friend.name);
        retado.PonerRango(friend.division);

        retado.SetFBID(friendRequestIdFB);
    }

    /// <summary>
    /// The coins and card id default to 0 when the caller passes only a star count.
    /// </summary>
    public static void SeasonRewardMessage(int numeroEstrellas, int numeroCoins = 0, int IdCarta = 0)
    {
        //Toda la lógica de determinar recompensa debe estar fuera
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/SeasonReward"));

        SeasonRewardCtrl recompensaTemporada = overlay.GetComponent<SeasonRewardCtrl>();
        // Init runs before the rewards are set.
        recompensaTemporada.Init();
        recompensaTemporada.SetRecompensas(numeroEstrellas, numeroCoins, IdCarta);
    }

    /// <summary>
    /// This popup and the coin-limit popup are instantiated with no parent and no setup.
    /// </summary>
    public static void CreatePopupMejorDivision()
    {
        UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/Popups/PopupMejorDivision"));
    }

    public static void CreatePopuLimiteCoins()
    {
        UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/Popups/PopupLimiteCoins"));
    }


    /// <summary>
    /// Genera el overlay del screenshot de cromos
    /// </summary>
    /// <param name="Ids_fichas"></param>
    public static void CreateTokenFacebookScreenshoot(List<int> Ids_fichas)
    {
        // The screenshot overlay receives the list of ids through init and is left unparented.
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayScreenshotFichas"));
        FichasScreenshoot screenFichas = overlay.GetComponent<FichasScreenshoot>();
        screenFichas.init(Ids_fichas);        
    }

    public static void CrearPopupTorneos()
    {        
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/PopupTorneoUI"));
        overlay.transform.SetParent(GetMainCanvasOverlay(), false);
    }

    /// <summary>
    /// The caller chooses the parent, and Init receives the final status and the reward.
    /// </summary>
    public static void CrearOverlayFinTorneo(int finalStatusTournament, RewardPRINOTRA reward, Transform parent)
    {
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayFinalTorneo"));
        overlay.transform.SetParent(parent, false);
        overlay.GetComponent<OverlayFinalTorneo>().Init(finalStatusTournament, reward);
    }

    public static void CreateGameFaccebookScreenshoot()
    {
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/OverlayFaceGame"));
        ViralGame viralGame = overlay.GetComponent<ViralGame>();
        viralGame.Init();
    }

    /// <summary>
    /// A timeToLive of 0 keeps the spinner until DestroySpinner is called. A positive value makes
    /// it destroy itself after that many seconds. Creating a spinner removes any previous one,
    /// through the spinner's own Awake.
    /// </summary>
    public static void CreateTimedSpinner(float timeToLive = 0f)
    {


        // Instance prefab        
        GameObject overlay = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/SpinnerOverlay"));                

        overlay.transform.SetParent(GetMainCanvasOverlay(), false);

        UIOverlaySpinner overlaySpinner = overlay.GetComponent<UIOverlaySpinner>();

        overlaySpinner.Init(timeToLive);

    }

    public static void DestroySpinner()
    {
        // Unity's == null is also true for a spinner that has already been destroyed, so a
        // repeated call logs and returns here.
        if (UIOverlaySpinner.instance == null)
        {
            Debug.LogError("Trying to destroy a game object without a instance");
            return;
        }

        GameObject.Destroy(UIOverlaySpinner.instance.gameObject);

        
    }

    public static void ValoraApp()
    {
        // Nothing is shown when the config value is 0 or when the rate wrapper says a review
        // cannot be requested now.
        if (Config.mostrarRate == 0 || !PRINOTRARateMyAppWrapper.instance.CanAskForReview())
        {
            return;
        }

        UnityEngine.Object.Instantiate(Resources.Load("UI/Prefabs/RateNuevo"));
    }
}
