/*
 * Persistent singleton that maps a division number to a colour using ranges set in the inspector,
 * and flags the divisions that open a tutorial popup. Awake keeps it across scene loads and
 * publishes it through instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DivisionManager : MonoBehaviour
{

    [Serializable]
    public struct ColorDivisionRange
    {
        public int min;
        public int max;
        public Color color;
    }

    public static DivisionManager instance;

    public List<ColorDivisionRange> rangeDivision;

    [Tooltip("Divisiones en las que al subir por primera vez mostraremos un popup tutorial")]
    public int[] divisionesConPopup;

    void Awake()
    {
        DontDestroyOnLoad(this);
        instance = this;
    }

    public Color GetColor(int userDivision) {

        foreach (ColorDivisionRange rango in rangeDivision)
        {

            // A range matches when max <= division <= min, so min holds the larger bound; e.g. min
            // 10 and max 5 covers divisions 5 to 10. The first matching range wins.
            if (rango.max <= userDivision && rango.min >= userDivision)
            {
                return rango.color;
            }

        }
        
        // When no range matches, the result is a zero colour, which is transparent black.
        return new Color();
    }

    public bool IsMaxDivision(int userDivision)
    {
        // Division 0 counts as the top division.
        if (userDivision == 0) {
            return true;
        }
        return false;
    }

    public bool IsMaxRange(int userDivision) {
        // Checks only the last range in the list, using the same max/min rule as GetColor.
        ColorDivisionRange rango = rangeDivision[rangeDivision.Count - 1];
        return rango.max <= userDivision && rango.min >= userDivision;
    }

    public bool IsDivisionConPopup(int userDivision) {
        return divisionesConPopup.Contains(userDivision);
    }
}
