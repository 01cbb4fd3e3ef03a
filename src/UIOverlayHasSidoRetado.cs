/*
 * Overlay for a received challenge. On Awake it registers as the static instance and hides the
 * banner. Accepting passes the stored Facebook id to FriendRequestManager, while rejecting cancels
 * the request, brings the banner back and destroys the overlay.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIOverlayHasSidoRetado : MonoBehaviour {

    public static UIOverlayHasSidoRetado instance;
    public Text nombreUsuario;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;

    string ID;

    void Awake()
    {
        instance = this;
        if (Banner.instance != null)
        {
            Banner.instance.OcultarBanner();
        }
    }

    public void AceptarReto()
    {
        FriendRequestManager.GetInstance().AcceptMatchRequest(ID);
    }

    public void RechazarReto()
    {
        FriendRequestManager.GetInstance().CancelRequest();
        if (Banner.instance != null)
        {
            Banner.instance.MostrarBanner();
        }
        // The instance is cleared first because Destroy takes effect later, and other code treats
        // a non-null instance as an overlay on screen.
        instance = null;
        GameObject.Destroy(this.gameObject);
    }

    public void PonerNombreUsuario(string nombre)
    {
        nombreUsuario.text = nombre;
    }

    /// <summary>
    /// The top division shows only its image. Any other division shows the tinted badge with its
    /// number in white.
    /// </summary>
    public void PonerRango(int division)
    {
        DivisionManager divManager = DivisionManager.instance;
        if (divManager.IsMaxDivision(division))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);
            divisionText.gameObject.SetActive(false);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.color = divManager.GetColor(division);
            divisionText.text = division.ToString();
            divisionText.color = Color.white;
        }
    }

    /// <summary>
    /// FriendRequestManager calls this to point an existing overlay at a new request.
    /// </summary>
    public void SetFBID(string friendRequestIdFB)
    {
        ID = friendRequestIdFB;
    }
}
