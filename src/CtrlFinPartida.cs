/*
 * Static helpers that put one of four end-of-match screens on the given canvas. Each loads its
 * prefab from Resources, instantiates it, parents it under the canvas and then hands the match
 * results to that screen's SetData, which fills in texts, rewards and buttons.
 */
using UnityEngine;
using UnityEngine.UI;




public class CtrlFinPartida : MonoBehaviour {

    
        
	//Coloca en el canvas la pantalla de partida finalizada
	public static void LoadNormal (int result, int flips, bool disconnection, Transform canvasOverlay)
    {
        // Parenting with worldPositionStays false keeps the prefab's own local layout under the
        // canvas; SetData runs only once the screen is in place.
        GameObject finalScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenNormal"));
        finalScreen.transform.SetParent(canvasOverlay, false);
        finalScreen.GetComponent<FinalScreenNormal>().SetData(result, flips, disconnection);
    }

    public static void LoadFriend(int result, int flips, int userDiv,int friendDiv, bool disconnection, Transform canvasOverlay)
    {
        // The friends variant also passes the user's and the friend's divisions.
        GameObject finalScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenFriends"));
        finalScreen.transform.SetParent(canvasOverlay, false);
        finalScreen.GetComponent<FinalScreenFriends>().SetData(result, flips, userDiv,friendDiv, disconnection);
    }

    public static void LoadTournament(int result, int flips, TournamentRound round, bool disconnection, Transform canvasOverlay)
    {
        GameObject finalScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenTournament"));
        finalScreen.transform.SetParent(canvasOverlay, false);
        finalScreen.GetComponent<FinalScreenTournament>().SetData(result, flips, round, disconnection);
    }

    public static void LoadLegend(int result, int flips, int rankVar, bool disconnection, Transform canvasOverlay)
    {
        // The legend variant passes rankVar, the rank change the screen counts through.
        GameObject finalScreen = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenLegend"));
        finalScreen.transform.SetParent(canvasOverlay, false);
        finalScreen.GetComponent<FinalScreenLegend>().SetData(result, flips, rankVar, disconnection);
    }
}
