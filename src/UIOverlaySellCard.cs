/*
 * A card-sale confirmation overlay. UIOverlayManager calls SetCallBack, priceCard and iniciaCarta
 * in that order. venderCarta destroys the card through CollectionServices, logs the sale with the
 * stored price and closes through cancelAction, which does not run the callback. Only Close runs
 * the callback.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlaySellCard : MonoBehaviour
{
    public Button btnAccept;
    public Button cancel;

    public Text price;

    /// <summary>
    /// The id is set by iniciaCarta and read by venderCarta.
    /// </summary>
    int idCarta;
    int monedas;

    public CardUI cardUIPrefab;
    public RectTransform parentTransform;

    public System.Action CallBackFunction = null;

    public void Close()
    {
        if (CallBackFunction != null)
        {
            CallBackFunction();
        }

        Destroy(this.gameObject);
    }

    public void SetCallBack(System.Action newCallback)
    {
        this.CallBackFunction = newCallback;
    }

    public void cancelAction()
    {
        Destroy(this.gameObject);
    }

    public void priceCard(int precioCarta)
    {
        this.price.text = precioCarta.ToString();
        this.monedas = precioCarta;
    }

    public void iniciaCarta(int id)
    {
        CardUI card = Instantiate<CardUI>(cardUIPrefab);
        card.transform.SetParent(parentTransform, false);
        // Removing the EventTrigger keeps the preview card from reacting to pointer events.
        Destroy(card.GetComponent<UnityEngine.EventSystems.EventTrigger>());
        
        CardData cardData = CardRepository.Instance.GetCardData(id);

        card.Init(cardData, true, true);

        this.idCarta = id;
    }
    public void venderCarta()
    {
        CollectionServices.GetInstance().DestroyCard(idCarta);

        // The sale is logged with the price stored by priceCard.
        AnalyticsPRINOTRA.Event_Player_Sold(1, monedas, 1);
        this.cancelAction();
    }

    public delegate void Object();
}
