/*
 * Shows the coin's side in two stages sharing modeloActual: Cambio swaps the neutral model for the
 * blue or lilac coin, then SegundoCambio swaps that for the matching spin animation. Set valor
 * before either call, and call Cambio first.
 */
using UnityEngine;

public class MonedaData : MonoBehaviour
{
    //Modelo de monedad
    public GameObject MonedaAzul;
    //Modelo de moneda
    public GameObject MonedaLila;
    //Modelo de moneda base
    public GameObject MonedaBase;
    //Modelo de animacion de moneda
    public GameObject RotateLila;
    public GameObject RotateAzul;

    //Va determinar el lado de la moneda
    public int valor;
    //Variable auxiliar
    GameObject modeloActual;

    //Asigna a esta moneda con dicha morfologia
    public void Cambio()
    {
        //Destruye la moneda base
        if (MonedaBase)
        {
            Destroy(MonedaBase);
        }

        // Only 1 (blue) and -1 (lilac) spawn a model; any other valor leaves modeloActual unchanged.
        switch (valor)
        {
            //Instanciar la moneda azul
            case 1:
                modeloActual = Instantiate(MonedaAzul, transform.position, transform.rotation);
                // Parenting makes the model follow this coin and be removed with it.
                modeloActual.transform.SetParent(transform);
                break;

            //Instanciar la moneda lila
            case -1:
                modeloActual = Instantiate(MonedaLila, transform.position, transform.rotation);
                modeloActual.transform.SetParent(transform);
                break;

            default:
                break;
        }

    }

    //Animacion de la segunda parte de la moneda
    public void SegundoCambio()
    {
        //Destruye la primera parte de la animacion
        Destroy(modeloActual);

        // modeloActual was destroyed above, so any valor besides 1 or -1 leaves no model showing.
        switch (valor)
        {
            //Instanciar la moneda azul
            case 1:
                modeloActual = Instantiate(RotateAzul, transform.position, transform.rotation);
                modeloActual.transform.SetParent(transform);
                break;

            //Instanciar la moneda lila
            case -1:
                modeloActual = Instantiate(RotateLila, transform.position, transform.rotation);
                modeloActual.transform.SetParent(transform);
                break;

            default:
                break;
        }
    }
    
    //Destruir la moneda
    public void Destroy_All()
    {
        // Also removes every child model spawned by the two swap methods.
        Destroy(gameObject);
    }
}
