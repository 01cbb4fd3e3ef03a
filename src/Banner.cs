/*
 * The banner ad at the foot of Home's screens. No ad network is linked into this build, so the
 * banner only keeps whether it should show; DisableAdvertisement (ads turned off by the server)
 * keeps it hidden.
 */
using UnityEngine;

public class Banner
{
    private static Banner _instance;

    public static Banner instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new Banner();
            }
            return _instance;
        }
    }

    private static bool disabled;

    public bool visible { get; private set; }

    public static void DisableAdvertisement()
    {
        disabled = true;
        instance.OcultarBanner();
    }

    public void MostrarBanner()
    {
        visible = !disabled;
    }

    public void OcultarBanner()
    {
        visible = false;
    }
}
