/*
 * Maps a league number to how many stars fill it: leagues 15 to 20 need 2, 9 to 14 need 3, 5 to 8
 * need 4 and 1 to 4 need 5.
 */
using UnityEngine;

public class DivisionData
{
    public static int GetNumStarsInLeague(int league)
    {
        switch (league)
        {
            case 20: return 2;
            case 19: return 2;
            case 18: return 2;
            case 17: return 2;
            case 16: return 2;
            case 15: return 2;
            case 14: return 3;
            case 13: return 3;
            case 12: return 3;
            case 11: return 3;
            case 10: return 3;
            case 9: return 3;
            case 8: return 4;
            case 7: return 4;
            case 6: return 4;
            case 5: return 4;
            case 4: return 5;
            case 3: return 5;
            case 2: return 5;
            case 1: return 5;
        }

        // Any other value, such as 0 or a negative league, also gets 5.
        return 5;
    }
}
