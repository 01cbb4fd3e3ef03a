/*
 * Runs the pack shop screen, which switches between a basic page and a premium page;
 * estoyEnPremium decides which prices, pending counts, door animators and service calls apply.
 * Buying with coins and opening a pack go through Services, which is told to report a lost session
 * so the buttons can be re-enabled. Real-money purchases go through Payments, and their callback
 * credits the pending packs. Pending counts live on User.instance, and UpdatePendingPacks
 * refreshes the labels, the open-pack button and the lock and door state from them. Multi-touch
 * stays off while the screen exists.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

using UnityEngine.UI;
using VoxelBusters.NativePlugins;
using VoxelBusters.Utility;
using System.Collections.Generic;
using System;
using SimpleJSON;

public class Packs : MonoBehaviour {
    /// <summary>
    /// Set in Awake to the latest instance; VisionFichas reads it in its Start.
    /// </summary>
    public static Packs instance;
    public GameObject padreBarra;
    public GameObject barraCoinsPrefab;
    /// <summary>
    /// Static, so the lock outlives this screen. It is cleared when a coin purchase or a pack
    /// opening starts and set back to true by ActivarBotones.
    /// </summary>
    public static bool buttonBuyPackWithCoinsAvailable = true;
    public Button backButton;
    [Header ("Control Paginas")]
    public GameObject basicPacksPage;
    public GameObject premiumPacksPage;
    public Button flechaNext;
    public Button flechaPrev;
    /// <summary>
    /// True while the premium page is shown. It selects the premium or basic branch in the buying,
    /// opening, door and button logic.
    /// </summary>
    private bool estoyEnPremium = false;

    [Header ("Elementos normales")]
    public List<Text> textPacks;
    public Text pendingPacks;
    public Button botonSobresDisponibles;
    public Text onePack;
    public Text twoPack;
    public Text sevenPack;
    public Text fiveteenPack;
    public Text fortyPack;
    public Text sixtypack;
    public Text fivePack;
    public Text twelvePack;
    public Text onePackPremium;
    public Text OpenText;
    public Text OpenTextPremium;
    [Header ("Control Puerta Normal")]
    public DoorAnimationController LeftDoor;
    public DoorAnimationController rightDoor;
    public Animator animatorLogo;
    public Animator animatorDoor;
    public GameObject locked;
    public GameObject unlocked;
    public static bool openDoorState;
    [Header ("Elementos premium")]
    public List<Text> textPacksPremium;
    public Text pendingPacksPremium;
    [Header ("Control Puerta Premium")]
    public Animator puertasPremium;

    private Payments paymentsManager;
    /// <summary>
    /// Set in OnDestroy so that any later UpdatePendingPacks call returns without touching UI
    /// objects.
    /// </summary>
    private bool destroying = false;
    private int sobreAbiertos;
    /// <summary>
    /// Multi-touch state saved in Awake and restored in OnDestroy.
    /// </summary>
    private bool previousMultiTouchStatus;

    void Awake () {
        instance = this;
        previousMultiTouchStatus = Input.multiTouchEnabled;
        Input.multiTouchEnabled = false;
    }

    public void OnDestroy() {
        destroying = true;
        Input.multiTouchEnabled = previousMultiTouchStatus;
    }

    void Start () {
        rellenaPackTitle ();
        // Payments.instance must be fetched before SetupBasica, because SetupBasica fills the
        // price labels through paymentsManager.
        paymentsManager = Payments.instance;
        AnalyticsPRINOTRA.Log_Packs ();
        GameObject barra = Instantiate (barraCoinsPrefab);
        barra.transform.SetParent (padreBarra.transform, false);
        SetupBasica ();
    }

    private void SetPackPrizesLabels () {
        // Without loaded products, the labels keep their current text.
        if (!paymentsManager.HasProducts ()) {
            return;
        }

        foreach (Text t in textPacks) {
            // Each price label's parent is named "Button" followed by a pack count. For example, a
            // parent named "Button7" yields 7, which selects the basic product with 7 packs. A
            // name that leaves non-digits after the removal makes int.Parse throw.
            int packs = int.Parse (t.transform.parent.name.Replace ("Button", string.Empty));
            PRINOTRAProduct product = paymentsManager.GetProductByType (Payments.TypeProduct.Pack, packs);
            t.text = product.GetLocalizedPrice ();
        }
    }

    private void SetPackPrizesLabelsPremium () {
        if (!paymentsManager.HasProducts ()) {
            return;
        }

        foreach (Text texto in textPacksPremium) {
            // Same naming rule as the basic labels, but the lookup is among PackPremium products.
            int packs = int.Parse (texto.transform.parent.name.Replace ("Button", string.Empty));
            PRINOTRAProduct product = paymentsManager.GetProductByType (Payments.TypeProduct.PackPremium, packs);
            texto.text = product.GetLocalizedPrice ();
        }
    }

    //Funcion que te dice cuando termina de cargar los productos
    private void DidFinishProductsRequestEvent (BillingProduct[] _regProductsList, string _error) {
        FabricReporting.ReportarError ("DidFinishProductsRequestEvent", "Error: ");
        Debug.Log (string.Format ("Billing products request finished. Error = {0}.", _error.GetPrintableString ()));
    }

    /// <summary>
    /// Checks the coin balance against the current page's price before locking anything, so a
    /// player short of coins only sees the error overlay and the buttons stay usable. Example: with
    /// 90 coins and Config.packPrice at 100 on the basic page, the overlay appears and no request
    /// is sent.
    /// </summary>
    public void BuyPackWithCoins () {
        if (!buttonBuyPackWithCoinsAvailable) {
            return;
        }

        if (estoyEnPremium) {
            if (User.instance.coins < Config.premiumPackPrice) {
                UIOverlayManager.CreateCoinsErrorOverlay (I18NDictionary.Get ("error_not_enough_coins"));
                return;
            }
        } else if (User.instance.coins < Config.packPrice) {
            UIOverlayManager.CreateCoinsErrorOverlay (I18NDictionary.Get ("error_not_enough_coins"));
            return;
        }

        // Blocks further coin purchases until ActivarBotones runs.
        Packs.buttonBuyPackWithCoinsAvailable = false;

        Services services = Services.instance;
        // If the session is lost, OnSessionLost re-enables the buttons; otherwise the lock would
        // stay set.
        services.AddObserver (Services.Events.SessionLost, OnSessionLost);

        if (estoyEnPremium) {
            services.BuyPremiumPack ();
        } else {
            services.BuyPack ();
        }
    }

    private void OnSessionLost () {
        ActivarBotones ();
    }

    /// <summary>
    /// packs selects the product by pack count within the current page's product type.
    /// BuyPackRealMoneyCB credits the packs once the payment completes.
    /// </summary>
    public void BuyProduct (int packs) {
        Payments.TypeProduct typeProduct = (estoyEnPremium) ? Payments.TypeProduct.PackPremium : Payments.TypeProduct.Pack;
        PRINOTRAProduct product = paymentsManager.GetProductByType (typeProduct, packs);
        paymentsManager.BuyProduct (product, BuyPackRealMoneyCB);
    }

    /// <summary>
    /// Adds the bought pack count to the matching pending counter on User. For example, a premium
    /// product of 5 packs with 2 premium packs already pending leaves 7. It then refreshes the
    /// labels and shows the open-pack button as usable.
    /// </summary>
    private void BuyPackRealMoneyCB (PRINOTRAProduct temporalProduct, JSONNode response) {
        if (temporalProduct.GetTypeProduct () == Payments.TypeProduct.PackPremium) {
            User.instance.pendingPacksPremium += temporalProduct.GetPacks ();
        } else {
            User.instance.pendingPacks += temporalProduct.GetPacks ();
        }
        UpdatePendingPacks ();
        botonSobresDisponibles.gameObject.SetActive (true);
        botonSobresDisponibles.interactable = true;
        AnalyticsPRINOTRA.EventClickProductButtonToBuy (temporalProduct.GetPacks (), User.instance.league);
    }

    public void OpenPack () {
        // Blocks coin purchases and disables the open-pack, back and arrow buttons until
        // ActivarBotones runs, so the page cannot change while the request is pending.
        buttonBuyPackWithCoinsAvailable = false;
        Services services = Services.instance;
        services.AddObserver (Services.Events.SessionLost, OnSessionLost);

        if (estoyEnPremium) {
            services.OpenPackPremium ();
        } else {
            services.OpenPack ();
        }
        botonSobresDisponibles.interactable = false;

        //Desactivar botones importantes:
        backButton.interactable = false;
        flechaNext.interactable = false;
        flechaPrev.interactable = false;
    }

    //workflow para abrir el sobrecillo
    public void OpenDoors () {
        if (estoyEnPremium) {
            puertasPremium.SetTrigger ("OpenPack");
            AnalyticsPRINOTRA.EventPremiumPackOpened (User.instance.league, 5);
        } else {
            animatorDoor.Play ("DoorOpen");
            AnalyticsPRINOTRA.Event_Pack_Opened (User.instance.league, 5);
        }
        PlayerPrefs.SetInt ("openPackRecently", 1); //Para saber si abrio un sobre antes de loguearse, para asi saltarse el tuto de abrir sobre
        // primerSobre reads 0 until it is first stored, so this block runs once per saved
        // preferences. It also sets SelectionTutorial, which VisionFichas.FondoNegroOnDisable
        // checks to show the line-up message.
        if (PlayerPrefs.GetInt ("primerSobre") == 0) {
            AnalyticsPRINOTRA.Open_First_Pack (User.instance.league, 5);
            AppsFlyerPRINOTRA.first_pack_opened ();
            PlayerPrefs.SetInt ("primerSobre", 1);
            PlayerPrefs.SetInt ("SelectionTutorial", 1);
        }

        // Example: a stored count of 4 becomes 5 here, which triggers the first achievement
        // report.
        sobreAbiertos = PlayerPrefs.GetInt ("sobreAbiertos");
        sobreAbiertos += 1;
        PlayerPrefs.SetInt ("sobreAbiertos", sobreAbiertos);
        if (sobreAbiertos >= 5) {
            GPGServices.ReportAchievement (GPGServices.GPGAchievement.MasPacks);
        }

        if (sobreAbiertos >= 50) {
            GPGServices.ReportAchievement (GPGServices.GPGAchievement.MasPacks2);
        }
    }

    public void UpdatePendingPacks () {
        if (destroying) {
            return;
        }

        int numPacks = User.instance.pendingPacks;
        int numPacksPremium = User.instance.pendingPacksPremium;

        pendingPacksPremium.text = numPacksPremium.ToString ();
        pendingPacks.text = numPacks.ToString ();

        // Runs before the door logic, so the open-pack button matches the current page's count.
        BotonSobresComprobacionDisponibilidad ();

        if (estoyEnPremium) {
            puertasPremium.SetBool ("HasPacks", User.instance.pendingPacksPremium > 0);
        } else {
            // On the basic page, the lock icons and logo flag follow whether any basic packs are
            // pending. The logo animator is only touched while it is active and enabled.
            if (numPacks > 0) {
                unlocked.SetActive (true);
                locked.SetActive (false);
                if (animatorLogo.isActiveAndEnabled) {
                    animatorLogo.SetBool ("HasPacks", true);
                }
            } else {
                unlocked.SetActive (false);
                locked.SetActive (true);
                if (animatorLogo.isActiveAndEnabled) {
                    animatorLogo.SetBool ("HasPacks", false);
                }
            }
            // Each door reads User.instance.pendingPacks itself inside Setup.
            LeftDoor.Setup ();
            rightDoor.Setup ();
        }
    }

    void Update () {
        // Escape is ignored while a payment is in progress. With the token overlay open it closes
        // the doors; otherwise it returns home.
        if (Input.GetKeyDown (KeyCode.Escape) && !Payments.instance.IsPaying ()) {
            if (VisionFichas.instance.IsTokenOverlayActive ()) {
                CerrarPuertas ();
            } else {
                VisionFichas.instance.LoadHome ();
            }
        }
    }

    public void CerrarPuertas () {
        // Hides the token overlay and fades the background out before the doors of the current
        // page close.
        VisionFichas.instance.FondoNegroOnDisable ();

        if (estoyEnPremium) {
            puertasPremium.SetTrigger ("OpenDone");
        } else {
            animatorDoor.Play ("DoorClose"); //Cerrar puerta animación
            animatorDoor.SetBool ("HasPressButton", false);
            if (User.instance.pendingPacks < 0) {
                unlocked.SetActive (false);
                locked.SetActive (true);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke from SetupBasica and SetupPremium. The name appears only as a
    /// string, so renaming the method requires updating those calls.
    /// </summary>
    void EsperaparaActivar () {
        BotonSobresComprobacionDisponibilidad ();
        botonSobresDisponibles.interactable = true;
    }

    /// <summary>
    /// Shows or hides the open-pack button according to the pending count of the current page only.
    /// It changes visibility, not interactability.
    /// </summary>
    public void BotonSobresComprobacionDisponibilidad () {
        if ((estoyEnPremium ? User.instance.pendingPacksPremium : User.instance.pendingPacks) > 0) {
            BotonSobresOnEnable ();
        } else {
            BotonSobresOnDisable ();
        }
    }

    public void BotonSobresOnEnable () {
        botonSobresDisponibles.gameObject.SetActive (true);
    }

    public void BotonSobresOnDisable () {
        botonSobresDisponibles.gameObject.SetActive (false);
    }

    public void ToPremiumPacks () {
        AnalyticsPRINOTRA.LogPremiumPacks ();
        basicPacksPage.SetActive (false);
        premiumPacksPage.SetActive (true);
        flechaNext.gameObject.SetActive (false);
        flechaPrev.gameObject.SetActive (true);
        // The flag is set before SetupPremium because that setup, and every later call, reads it
        // to pick premium data.
        estoyEnPremium = true;
        SetupPremium ();
    }

    public void ToBasicPacks () {
        AnalyticsPRINOTRA.Log_Packs ();
        basicPacksPage.SetActive (true);
        premiumPacksPage.SetActive (false);
        flechaNext.gameObject.SetActive (true);
        flechaPrev.gameObject.SetActive (false);
        // Cleared before SetupBasica so the shared methods fall back to the basic counters and
        // animators.
        estoyEnPremium = false;
        SetupBasica ();
    }

    private void SetupBasica () {
        // With zero or fewer basic packs, the unlocked icon and the logo flag are cleared.
        // Otherwise the count is shown and the open-pack button is checked and enabled after 0.5
        // s.
        if (User.instance.pendingPacks <= 0) {
            unlocked.SetActive (false);
            animatorLogo.SetBool ("HasPacks", false);
        } else {
            animatorLogo.SetBool ("HasPacks", true);
            locked.SetActive (false);
            unlocked.SetActive (true);
            pendingPacks.text = User.instance.pendingPacks.ToString ();
            Invoke ("EsperaparaActivar", 0.5f); //Espera a que termine el onEnable del animator para activar el boton
        }
        LeftDoor.Setup ();
        rightDoor.Setup ();
        SetPackPrizesLabels ();
    }

    private void SetupPremium () {
        // The premium page treats any non-zero pending count as having packs.
        puertasPremium.SetBool ("HasPacks", User.instance.pendingPacksPremium != 0);
        if (User.instance.pendingPacksPremium != 0) {
            pendingPacksPremium.text = User.instance.pendingPacksPremium.ToString ();
            Invoke ("EsperaparaActivar", 0.5f); //Espera a que termine el onEnable del animator para activar el boton
        }
        SetPackPrizesLabelsPremium ();
    }

    /**
    * Metodo para activar todos los botones
    */
    public void ActivarBotones () {
        botonSobresDisponibles.interactable = true;
        backButton.interactable = true;
        flechaNext.interactable = true;
        flechaPrev.interactable = true;
        // Also releases the static lock taken by BuyPackWithCoins and OpenPack.
        Packs.buttonBuyPackWithCoinsAvailable = true;
    }

    public void rellenaPackTitle () {
        // Only rewrites the titles when the stored language is "Arabian", putting the translated
        // word before the count. In every other language the titles keep their existing text.
        if (PlayerPrefs.GetString ("Language") == "Arabian") {
            onePack.text = I18NDictionary.Get ("pack") + " 1";
            twoPack.text = I18NDictionary.Get ("packs") + " 2";
            sevenPack.text = I18NDictionary.Get ("packs") + " 7";
            fiveteenPack.text = I18NDictionary.Get ("packs") + " 15";
            fortyPack.text = I18NDictionary.Get ("packs") + " 40";
            sixtypack.text = I18NDictionary.Get ("packs") + " 60";
            onePackPremium.text = I18NDictionary.Get ("pack") + " 1";
            fivePack.text = I18NDictionary.Get ("packs") + " 5";
            twelvePack.text = I18NDictionary.Get ("packs") + " 12";
            OpenText.text = I18NDictionary.Get ("open");
            OpenTextPremium.text = I18NDictionary.Get ("open");
        }
    }
}
