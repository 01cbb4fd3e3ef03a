/*
 * GoHome loads the scene named Home, which takes the player back from the congratulations screen.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class OverlayEnhorabuena : MonoBehaviour
{
    public void GoHome()
    {
        Application.LoadLevel("Home");
    }
}
