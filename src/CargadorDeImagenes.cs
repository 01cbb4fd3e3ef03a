using UnityEngine;

/// <summary>
/// Este script contiene las texturas globales, los numeros y las rarezas que se usan para pintar las cartas.
/// </summary>
public class CargadorDeImagenes : MonoBehaviour
{
    public bool _debug;

    [Header("Texturas globales")]
    public Texture2D FondoAzul;
    public Texture2D FondoLila;
    public Texture2D TotalTransparent;
    public Texture2D escudo;

    [Header("Texturas Normales")]
    public Texture2D[] _NumerosSuperiores = new Texture2D[10];
    public Texture2D[] _NumerosInferiores = new Texture2D[10];
    public Texture2D[] _NumerosDerecha = new Texture2D[10];
    public Texture2D[] _NumerosIzquierda = new Texture2D[10];

    [Header("Texturas enemigas")]
    public Texture2D[] _E_NumerosSuperiores = new Texture2D[10];
    public Texture2D[] _E_NumerosInferiores = new Texture2D[10];
    public Texture2D[] _E_NumerosDerecha = new Texture2D[10];
    public Texture2D[] _E_NumerosIzquierda = new Texture2D[10];

    //Imagenes de la rareza
    public Texture2D[] Rarezas = new Texture2D[4];

    private void Awake()
    {

    }

}
