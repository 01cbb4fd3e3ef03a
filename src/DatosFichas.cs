using UnityEngine;

/// <summary>
/// Clase que contiene todos los datos de las 5 cartas que se reciben del servidor por cada juego, este contiene las estadisticas de cada carta
/// </summary>
public class DatosFichas : MonoBehaviour
{
    private int[] ids = new int[5];
    private int[] tops = new int[5];
    private int[] bots = new int[5];
    private int[] lefs = new int[5];
    private int[] rigs = new int[5];
    private int[] rars = new int[5];
    private string[] nombres = new string[5];
    private string[] equipos = new string[5];

    public int[] Ids { get => ids; set => ids = value; }
    public int[] Tops { get => tops; set => tops = value; }
    public int[] Bots { get => bots; set => bots = value; }
    public int[] Lefs { get => lefs; set => lefs = value; }
    public int[] Rigs { get => rigs; set => rigs = value; }
    public int[] Rars { get => rars; set => rars = value; }
    public string[] Nombres { get => nombres ; set => nombres = value; }
    public string[] Equipos { get => equipos; set => equipos = value; }

    public void ResetValues() 
    {
        for (int i = 0; i < ids.Length; ++i)
        {
            ids[i] = 0;
            tops[i] = 1;
            bots[i] = 1;
            lefs[i] = 1;
            rigs[i] = 1;
            rars[i] = 1;
            nombres[i] = string.Empty;
            equipos[i] = string.Empty;
           }
    }

}
