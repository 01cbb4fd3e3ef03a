/*
 * Each time it is enabled, the join-tournament overlay first loads the tournament payment bundle
 * and the reward list, then shows exactly one of three layouts. The layouts are locked with the
 * minimum league, free entry, or paid entry with real-money and coin prices. Paying with coins
 * registers through ServicesTournament behind a timed spinner. Paying with real money goes through
 * Payments.BuyProduct, whose callback registers with the purchase response and logs analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using System.Collections.Generic;

/// <summary>
/// Clase que gestiona el overlay (capa) de confirmación de unirse a un torneo.
/// Permite seleccionar monedas/reales y acceder a la tienda de dinero real.
/// </summary>
public class PopupOverlay : MonoBehaviour {
    /// <summary>
    /// Awake assigns this, so the most recently awoken overlay replaces any earlier one.
    /// </summary>
    public static PopupOverlay instance;

    public Text realmoneyPriceText;
    public Text coinsPriceText;
    public Text recompensa1;
    public Text recompensa2;
    public Text recompensa3;

    public GameObject btnFree;
    public Button btnCoins;
    public Button btnMoney;

    /// <summary>
    /// Refreshed on every OnEnable; both the price text and PagarDinero read it.
    /// </summary>
    private PRINOTRAProduct temporalProduct;
    private int coinsNecesarios;

    public GameObject lockedBlock;
    public Text lockedMessage;

    private void Awake () {
        instance = this;
    }

    private void OnEnable () {
        // Product and rewards are set up before the layout is chosen, because the paid view reads
        // the product's localized price.
        ConfigureTemporalProduct();
        ConfigureRewards();

        if(!User.instance.CanAccessTournament()) { // sin acceso a torneos
            ConfigureLockedTournamentView ();
        } else {
            // FreeTournament is only checked once access is granted; the locked view takes
            // priority.
            if(User.instance.FreeTournament) { // torneo gratis
                ConfigureFreeTournamentView ();
            }else { //torneo de pago
                ConfigurePayTournamentView ();
            }
        }
    }

    private void ConfigureLockedTournamentView () {
        // The localized text and the minimum league number are joined with no separator.
        lockedMessage.text = (I18NDictionary.Get("texto_lock")) + Config.tournamentMinLeague.ToString();
        lockedBlock.gameObject.SetActive (true);
        btnCoins.gameObject.SetActive(false);
        btnMoney.gameObject.SetActive(false);
    }

    private void ConfigureFreeTournamentView () {
        btnFree.gameObject.SetActive(true);
        btnCoins.gameObject.SetActive(false);
        btnMoney.gameObject.SetActive(false);
    }

    private void ConfigurePayTournamentView () {
        btnFree.gameObject.SetActive(false);
		btnCoins.gameObject.SetActive (true);
		btnMoney.gameObject.SetActive (true);
		
        realmoneyPriceText.text = temporalProduct.GetLocalizedPrice();
        // The coin price comes from Config.tournamentRegisterPrice, the same value PagarCoins
        // checks against.
        coinsPriceText.text = Config.tournamentRegisterPrice.ToString();
    }

    private void ConfigureTemporalProduct () {
        Payments payments = Payments.instance;
        temporalProduct = payments.GetTournamentPaymentBundle();
		
    }

    private void ConfigureRewards () {
        List<RewardPRINOTRA> rewards = Tournament.GetRewardList();
		// For the "Arabian" language, the localized label comes before the quantity: the first
		// reward uses the singular "pack" key and the others "packs". Other languages show
		// quantity then name, such as "3 " followed by the reward name. At least three rewards are
		// required.
		if(PlayerPrefs.GetString ("Language") == "Arabian") {
			recompensa1.text = I18NDictionary.Get("pack", false) + " " + rewards[0].GetQuantity();
			recompensa2.text = I18NDictionary.Get("packs", false) + " " +rewards[1].GetQuantity();
			recompensa3.text = I18NDictionary.Get("packs", false) + " " +rewards[2].GetQuantity();
		}else {
			recompensa1.text = rewards[0].GetQuantity() + " " + rewards[0].GetName();
			recompensa2.text = rewards[1].GetQuantity() + " " + rewards[1].GetName();
			recompensa3.text = rewards[2].GetQuantity() + " " + rewards[2].GetName();
		}
    }

    public void PagarCoins () {
        coinsNecesarios = Config.tournamentRegisterPrice;
		// A free tournament bypasses the balance check; otherwise the user needs at least the
		// register price in coins.
		if(User.instance.coins >= coinsNecesarios || User.instance.FreeTournament) {
            UIOverlayManager.CreateTimedSpinner();
            ServicesTournament.GetInstance().Register();
        } else {
            //Lanzar overlay diciendo que no se tienen suficientes monedas
            UIOverlayManager.CreateCoinsErrorOverlay(I18NDictionary.Get("error_not_enough_coins"));
        }
    }

    public void PagarDinero () {
        // The purchase callback is wrapped explicitly as an Action taking the product and the JSON
        // response.
        Payments.instance.BuyProduct(
            temporalProduct,
            new System.Action<PRINOTRAProduct, JSONNode>(ProcessFinishProductBought)
        );
    }

    public void CerrarOverlay () {
        Destroy(gameObject);
    }

    public void ProcessFinishProductBought(PRINOTRAProduct product, JSONNode response) {
        // Registration receives the purchase response; analytics then reports the league, or the
        // legend rank once the user is in the maximum division.
        ServicesTournament.GetInstance().RegisterWithPaymentCB(response);
        if (!DivisionManager.instance.IsMaxDivision(User.instance.league))
        {
            AnalyticsPRINOTRA.Enter_Tournament_Payment(User.instance.league);
        }
        else
        {
            AnalyticsPRINOTRA.Enter_Tournament_Payment(User.instance.legendRank);
        }
    }
}
