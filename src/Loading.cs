/*
 * Startup script that sets up localisation, Photon, Facebook, ads and attribution, then switches
 * to the Entrada scene while the Game scene loads in the background without activating. Start
 * calls these steps in a fixed order, and each step is a virtual method that a subclass can
 * replace.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine;
using Facebook.Unity;

public class Loading : MonoBehaviour
{
    protected virtual void Start() {
        I18NDictionary.InitXML();
        // Keeps the device screen from dimming while the app runs.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        Services.instance.getURL();
        PlayerPrefs.SetInt("initiateAnimCofre", 0);
        PreparePhoton();
        PrepareFacebook();
        PrepareAds();
        PrepareScenes();
    }

    protected virtual void PrepareScenes() {
        // The coroutine is started by its name string, so renaming CargaEscenas stops it from
        // being found.
        StartCoroutine("CargaEscenas");
        // Pausing Photon's message queue before the scene change holds incoming network messages
        // in the queue instead of dispatching them.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene("Entrada");
    }

    protected virtual void PreparePhoton() {
        Instantiate(Resources.Load("Networking/PhotonManager"));
    }

    protected virtual void PrepareFacebook() {
        if (!FB.IsInitialized) {
            // Initialize the Facebook SDK
            FB.Init(InitCallback, OnHideUnity);
        }
        else {
            // Already initialized, signal an app activation App Event
            FB.ActivateApp();

            FacebookFacade.instance.ProcessDeepLinks();
        }
    }

    protected virtual void PrepareAds() {
        AppsFlyerStart.Setup();
        ChartboostPRINOTRA.ResetInterstitial();

        // Get ADS UUID
        AdsUUIDGet.RequestAdsUUID();

        // Appsflier Registration
        AppsFlyerPRINOTRA.RegistrationEvent();
    }

    IEnumerator CargaEscenas()
    {
        AsyncOperation loadGame = SceneManager.LoadSceneAsync("Game");
        // With activation off, the Game scene loads only up to about 90 percent and stays hidden
        // until allowSceneActivation becomes true, so this yield does not complete before then.
        loadGame.allowSceneActivation = false;
        yield return loadGame;
    }

    private void InitCallback()
    {
        if (FB.IsInitialized)
        {
            // Signal an app activation App Event
            FB.ActivateApp();

            FacebookFacade.instance.ProcessDeepLinks();
        }
    }

    private void OnHideUnity(bool isGameShown)
    {
        if (!isGameShown)
        {
            // Pause the game - we will need to hide
            Time.timeScale = 0;
        }
        else
        {
            // Resume the game - we're getting focus again
            Time.timeScale = 1;
        }
    }
}
