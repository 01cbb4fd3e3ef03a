/*
 * The game's rate pop-up: rate now, remind later, or never ask again. "Never" is kept in
 * PlayerPrefs ("rate_never"), and the pop-up is not offered again.
 */
using UnityEngine;

public class RateNuevo : MonoBehaviour
{
    public static RateNuevo instance;

    private void Awake()
    {
        instance = this;
        if (PlayerPrefs.GetInt("rate_never") == 1)
        {
            Destroy(gameObject);
        }
    }

    public void Valorar()
    {
        PRINOTRARateMyAppWrapper.instance.Valorar();
        Destroy(gameObject);
    }

    public void MasTarde()
    {
        PRINOTRARateMyAppWrapper.instance.MasTarde();
        Destroy(gameObject);
    }

    public void NoMostrarMas()
    {
        PlayerPrefs.SetInt("rate_never", 1);
        Destroy(gameObject);
    }
}
