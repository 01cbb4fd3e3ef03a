/*
 * Keeps one persistent object that signs the player in to the device's game services and reports
 * their progress. The sign-in button is hidden once the player is signed in, and the object opens
 * the achievements and leaderboard screens. Awake lets only the newest instance survive scene
 * loads, and Start checks the sign-in state once. The static achievement methods each write their
 * identifier into the shared logroID before reporting progress, so logroID always holds the last
 * achievement reported. CompruebaLogrosTorneo keeps a tournament count in PlayerPrefs and reports
 * achievements when that count passes its thresholds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using VoxelBusters.NativePlugins.UtilityScripts;
using VoxelBusters.NativePlugins;

public class Autenticacion : MonoBehaviour
{
    public Button mando;
    public Button logros;
    public Button ranking;
    public static int torneosJugados;

    public static Autenticacion instance = null;
    public static string logroID=string.Empty;
    public bool unaVez = true;
    void Awake()
    {
        // When an older instance exists, the older object is destroyed and this newer one is kept,
        // not the other way round.
        if (instance != null && instance != this)
        {
            Debug.Log("Destroyingggggg: " + instance.ToString());
            Destroy(instance.gameObject);
        }
        instance = this;

        // Survives scene changes, so the buttons wired here and the static instance stay valid
        // across scenes.
        DontDestroyOnLoad(this.gameObject);
    }
    void Start()
    {
        StartCoroutine(CheckIfLoggedIn());
       
    }
    public void LoginGooglePlay()
    {

        // On success the sign-in button mando is hidden. On failure only a log is written, and the
        // button stays visible so the player can try again.
        NPBinding.GameServices.LocalUser.Authenticate((_success, _error) =>
        {
            if (_success)
            {
                Debug.Log("Sign-In Successfully");

                Debug.Log("Local User Details : " + NPBinding.GameServices.LocalUser.ToString());

                mando.gameObject.SetActive(false);
            }
            else
            {
                Debug.Log("Sign-In Failed with error " + _error);

            }
        });
    }

    public void mostrarLogros()
    {
        NPBinding.GameServices.ShowAchievementsUI((_error) =>
        {
            if (_error == null)
            {
                Debug.Log("Closed achievements UI.");
            }
            else
            {
                Debug.Log("Error = " + _error);
            }
        });
    }
    IEnumerator CheckIfLoggedIn()
    {
        // The body clears unaVez, so the loop runs at most once. If the user is not yet signed in
        // when Start runs, this does nothing and the button stays visible.
        while (NPBinding.GameServices.LocalUser.IsAuthenticated&&unaVez)
        {
            mando.gameObject.SetActive(false);
            unaVez = false;
            yield return new WaitForSeconds(2f);

        }
    }
    public void MostrarRanking()
    {
        // Opens the all-time leaderboard UI with no completion callback.
        NPBinding.GameServices.ShowLeaderboardUI("LEADERBOARD_ID_VICTORIAS", eLeaderboardTimeScope.ALL_TIME, null);
    }
    public static void mandarVictorias(int victorias)
    {
        // Sends the win count to the leaderboard through its global ID, with no callback. The
        // result is neither checked nor retried.
        NPBinding.GameServices.ReportScoreWithGlobalID("Ranking de Victorias", victorias, null);
    }

    /// <summary>
    /// This and the methods below share one pattern: set logroID, then report progress 1 for it.
    /// Their callbacks ignore both the status and any error.
    /// </summary>
    public static void LogroDivision15()
    {
        logroID = "ACHIEVEMENT_ID_DIVISION15";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroColeccionista()
    {
        logroID = "ACHIEVEMENT_ID_COLECCIONISTA";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroJugon()
    {
        logroID = "ACHIEVEMENT_ID_JUGON";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroAmistad()
    {
        logroID = "ACHIEVEMENT_ID_AMISTAD";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroTodoONada()
    {
        logroID = "ACHIEVEMENT_ID_TODO_O_NADA";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroMasPacks()
    {
        logroID = "ACHIEVEMENT_ID_MAS_PACKS";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroDivision5()
    {
        logroID = "ACHIEVEMENT_ID_DIVISION5";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroSuperColeccionista()
    {
        logroID = "ACHIEVEMENT_ID_SUPER_COLECCIONISTA";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroJugonII()
    {
        logroID = "ACHIEVEMENT_ID_JUGON_II";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroMasPacksII()
    {
        logroID = "ACHIEVEMENT_ID_MAS_PACKS_II";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroAmistadII()
    {
        logroID = "ACHIEVEMENT_ID_AMISTAD_II";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void LogroTodoONadaII()
    {
        logroID = "ACHIEVEMENT_ID_TODO_O_NADA_II";
        NPBinding.GameServices.ReportProgress(logroID, 1, (_status, _error) =>
        {
            return;
        });
    }
    public static void CompruebaLogrosTorneo()
    {
        torneosJugados = PlayerPrefs.GetInt("torneosJugados");
        torneosJugados++;
        PlayerPrefs.SetInt("torneosJugados", torneosJugados);
        if (torneosJugados >= 1)
            LogroTodoONada();
        if (torneosJugados >= 10)
            LogroTodoONadaII();
    }
}
