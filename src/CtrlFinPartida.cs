using UnityEngine;
using UnityEngine.UI;




public class CtrlFinPartida : MonoBehaviour {

    
        
	//Coloca en el canvas la pantalla de partida finalizada
	public static void LoadNormal (int result, int flips, bool disconnection, Transform canvasOverlay)
    {
        GameObject imagenFad = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenNormal"));
        imagenFad.transform.SetParent(canvasOverlay, false);
        imagenFad.GetComponent<FinalScreenNormal>().SetData(result, flips, disconnection);
    }

    public static void LoadFriend(int result, int flips, int userDiv,int friendDiv, bool disconnection, Transform canvasOverlay)
    {
        GameObject imagenFad = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenFriends"));
        imagenFad.transform.SetParent(canvasOverlay, false);
        imagenFad.GetComponent<FinalScreenFriends>().SetData(result, flips, userDiv,friendDiv, disconnection);
    }

    public static void LoadTournament(int result, int flips, TournamentRound round, bool disconnection, Transform canvasOverlay)
    {
        GameObject imagenFad = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenTournament"));
        imagenFad.transform.SetParent(canvasOverlay, false);
        imagenFad.GetComponent<FinalScreenTournament>().SetData(result, flips, round, disconnection);
    }

    public static void LoadLegend(int result, int flips, int rankVar, bool disconnection, Transform canvasOverlay)
    {
        GameObject imagenFad = (GameObject)Instantiate(Resources.Load("UI/Prefabs/FinalGame/FinalScreenLegend"));
        imagenFad.transform.SetParent(canvasOverlay, false);
        imagenFad.GetComponent<FinalScreenLegend>().SetData(result, flips, rankVar, disconnection);
    }
}
