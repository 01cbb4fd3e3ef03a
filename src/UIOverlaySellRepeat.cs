/*
 * Runs a confirm dialog for selling repeated cards. SetValues fills per-rarity counts and coin
 * totals from RarityDontDestroy prices and keeps the card and coin totals in fields. venderCartas
 * then asks CollectionServices to destroy repeats, logs the sale and destroys the dialog. Close
 * runs an optional callback before destroying, while cancelAction and a sale destroy without
 * calling it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class UIOverlaySellRepeat : MonoBehaviour {
	public Text message;
	public Button btnAccept;
	public Button btnCancel;
	public Text numberMitica;
	public Text coinsMitica;
	public Text numberLegend;
	public Text coinsLegend;
	public Text numberSuperstar;
	public Text coinsSuperstar;
	public Text numberStar;
	public Text coinsStar;
	public Text numberPro;
	public Text coinsPro;

	public delegate void Object();

	public System.Action CallBackFunction;

	public Text coins;

	private int jugadoresParaVender;
	private int monedasConseguidas;

	public void Close()
    {
		if (CallBackFunction != null) {
			CallBackFunction ();
		}
		Destroy (gameObject);
	}

	public void SetMessage(string msg, bool hasRepeated)
    {
		// Show different message if repeated not exist
		if (hasRepeated)
			message.text = I18NDictionary.Get("collection_are_you_sure", false);
		else
			message.text = I18NDictionary.Get("collection_no_repeated_cards", false);
	}

	/// <summary>
	/// Replaces any earlier callback.
	/// </summary>
	public void SetCallBack(System.Action newCallback)
    {
		CallBackFunction = newCallback;
	}

	public void cancelAction()
    {
		Destroy (gameObject);
	}

	public void SetValues(int mitica, int legend, int superstar, int star, int pro)
    {
		numberMitica.text = mitica.ToString ();
		numberLegend.text = legend.ToString ();
		numberSuperstar.text = superstar.ToString ();
		numberStar.text = star.ToString ();
		numberPro.text = pro.ToString ();

		// Total card count; venderCartas does nothing unless SetValues has set this above zero.
		jugadoresParaVender = mitica + legend + superstar + star + pro;

		RarityDontDestroy rarityDont = RarityDontDestroy.instance;

		int priceMitica = rarityDont.GetPrice (RarityDontDestroy.Types.Mitica);
		int priceLegend = rarityDont.GetPrice (RarityDontDestroy.Types.Legend);
		int priceSuperstar = rarityDont.GetPrice (RarityDontDestroy.Types.Superstar);
		int priceStar = rarityDont.GetPrice (RarityDontDestroy.Types.Star);
		int pricePro = rarityDont.GetPrice (RarityDontDestroy.Types.Pro);

		coinsMitica.text = (mitica * priceMitica).ToString ();
		coinsLegend.text = (legend * priceLegend).ToString();
		coinsSuperstar.text = (superstar * priceSuperstar).ToString();
		coinsStar.text = (star * priceStar).ToString();
		coinsPro.text = (pro * pricePro).ToString();

		// Example: 2 mitica at price 100 and 1 pro at price 20 give 220 coins; the same products
		// fill each rarity's line.
		monedasConseguidas = (mitica * priceMitica) + (legend * priceLegend) + (superstar * priceSuperstar) + (star * priceStar) + (pro * pricePro);
		coins.text = monedasConseguidas.ToString ();
	}

	public void venderCartas()
    {
		if (jugadoresParaVender > 0) {
			CollectionServices.GetInstance ().DestroyRepeatedCards ();

			// The card total is passed twice, as the first and third arguments.
			AnalyticsPRINOTRA.Event_Player_Sold (jugadoresParaVender, monedasConseguidas, jugadoresParaVender);

			cancelAction ();
		}
	}
}
