/*
 * Kept across scenes: the colours and effects of each card rarity, the textures of the rarities
 * for the 3D cards, and the coins a card of each rarity sells for (set by Config from the server).
 * Rarities are 1-based: rarity 1 reads entry 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class RarityDontDestroy : MonoBehaviour
{
    /// <summary>
    /// Numbered from 1 like card rarities, so Pro is rarity 1 and SuperMitica is rarity 6. These
    /// values are also the keys of the sale prices.
    /// </summary>
    public enum Types
    {
        Pro = 1,
        Star,
        Superstar,
        Legend,
        Mitica,
        SuperMitica
    }

    /// <summary>
    /// Serializable, so each rarity's colours and shiny materials can be set in the inspector.
    /// </summary>
    [Serializable]
    public class ColoresCartaRarezas
    {
        public Color colorBase = Color.white;
        public Color colorPerlasShiny = Color.white;
        public Color fondo = Color.white;
        public Color fondoCabeceraShiny = Color.white;
        public Color fondoCaraBloqueado = Color.white;
        public Color fondoPosicionShiny = Color.white;
        public Color fondoShinyNorm = Color.white;
        public Color letra = Color.white;
        public Color posicion = Color.white;
        public Color textoNombreJugadorShiny = Color.white;
        public Color textoPosicionShiny = Color.white;
        public Material efectoShiny = new Material();
        public Material efectoShinyStats = new Material();
    }

    public static RarityDontDestroy instance;

    /// <summary>
    /// Six entries, one for each rarity from 1 to 6; GetColoresRareza reads entry rarity - 1.
    /// </summary>
    public ColoresCartaRarezas[] coloresRarezas = Enumerable.Range(0, 6).Select(i => new ColoresCartaRarezas()).ToArray();
    public ColoresCartaRarezas coloresBloqueado = new ColoresCartaRarezas();
    /// <summary>
    /// These token arrays are indexed directly by getColorRarezaToken and getColorFondoRarezaToken,
    /// with no shift or clamp.
    /// </summary>
    public Color[] coloresToken = Enumerable.Repeat(Color.white, 6).ToArray();
    public Color[] coloresTokenShiny = Enumerable.Repeat(Color.white, 6).ToArray();
    public Color[] coloresFondoToken = Enumerable.Repeat(Color.white, 6).ToArray();
    public Texture2D[] rarezas;

    private Dictionary<Types, int> prices = new Dictionary<Types, int>();

    private void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public ColoresCartaRarezas GetColoresRareza(int rarity)
    {
        // A rarity out of range falls back to the nearest entry. With six entries, rarity 3 reads
        // entry 2, rarity 0 reads entry 0, and rarity 9 reads entry 5.
        return coloresRarezas[Mathf.Clamp(rarity - 1, 0, coloresRarezas.Length - 1)];
    }

    public ColoresCartaRarezas GetColoresBloqueado()
    {
        return coloresBloqueado;
    }

    /// <summary>
    /// index is used as given, unlike GetColoresRareza, so the caller must pass an index the arrays
    /// hold.
    /// </summary>
    public Color getColorRarezaToken(int index, bool shiny)
    {
        return shiny ? coloresTokenShiny[index] : coloresToken[index];
    }

    public Color getColorFondoRarezaToken(int index)
    {
        return coloresFondoToken[index];
    }

    public void SetPrice(Types type, int price)
    {
        // A later price for the same rarity overwrites the earlier one.
        prices[type] = price;
    }

    public int GetPrice(Types type)
    {
        int price;
        // A rarity whose price was never set sells for 0.
        return prices.TryGetValue(type, out price) ? price : 0;
    }
}
