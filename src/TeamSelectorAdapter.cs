/*
 * The team selector: each TeamSelectorElement reports the team tapped, the confirmation shows it,
 * and confirming makes it the player's team (sent to the server and to analytics) and goes back Home.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeamSelectorAdapter : MonoBehaviour
{
    public TeamSelectorElement[] elements;
    public TeamSelectorConfirmacion confirmacion;

    private int selectedTeam;

    private void Start()
    {
        foreach (TeamSelectorElement element in elements)
        {
            element.InitElement(this);
        }
        confirmacion.gameObject.SetActive(false);
    }

    public void OnSelectElemento(int teamID)
    {
        selectedTeam = teamID;
        confirmacion.gameObject.SetActive(true);
        confirmacion.Setup(teamID);
    }

    public void Confirmar()
    {
        User.instance.SetFranchiseID(selectedTeam);
        Services.instance.SetFranchiseID();
        AnalyticsPRINOTRA.Team_Selected(selectedTeam.ToString());
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Home");
    }

    public void Cancelar()
    {
        confirmacion.gameObject.SetActive(false);
    }
}
