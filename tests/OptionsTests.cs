/*
 * Covers settings and small UI flows: choosing a language, muting from the account panel and from
 * in-match options, the rate pop-up's Never choice, a team choice reaching the server, and the
 * back key confirmation at home. AccountOpen is shared setup for the account panel tests.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class OptionsTests
{
    /// <summary>
    /// Logs in, reloads home, opens the account panel and waits two seconds for it to appear.
    /// </summary>
    static Home AccountOpen()
    {
        World.Login();
        World.ReloadAtHome();
        Home.instance.OpenAccount();
        World.Run(2f);
        return Home.instance;
    }

    [Fact]
    public void ALanguageChosenInTheAccountPanelRetranslatesHomeFallingBackToEnglish()
    {
        AccountOpen();
        Host.Commands.Tap("Spanish");
        Home.instance.CloseAccount();
        World.Run(1f);

        Assert.Equal("JUGAR", GameObject.Find("PlayButton").GetComponentInChildren<Text>().text);
        // A tip with no Spanish text must still read in English.
        Assert.Equal("A card flips a rival card when its facing side is higher", I18NDictionary.Get("consejo_1"));
    }

    [Fact]
    public void MutingInTheAccountPanelSilencesTheMusicAndTheEffects()
    {
        AccountOpen();
        Assert.True(SoundMenu.instance.audio.isPlaying);
        Host.Commands.Tap("SoundOnButton");
        // An effect played after muting must not sound.
        SoundManager.instance.PlayFx(0);

        Assert.False(SoundMenu.instance.audio.isPlaying);
        Assert.False(SoundManager.instance.effects[0].isPlaying);
        // The mute is stored in PlayerPrefs as master_sound 0.
        Assert.Equal(0, PlayerPrefs.GetInt("master_sound"));
    }

    [Fact]
    public void TheMatchOptionsSwitchTheMusicAndTheEffects()
    {
        World.Login();
        World.Game();
        World.Run(1f);
        OptionsManager options = OptionsManager.instance;
        AudioSource music = options.backgroundSound.GetComponent<AudioSource>();
        Assert.True(music.isPlaying);

        // Both are switched off, then music alone is switched back on, so the two toggles are
        // independent.
        options.SwitchMusic();
        options.SwitchEffects();
        SoundManager.instance.PlayFx(0);
        Assert.False(music.isPlaying);
        Assert.False(SoundManager.IsMusicActive());
        Assert.False(SoundManager.instance.effects[0].isPlaying);

        options.SwitchMusic();
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void NeverInTheRatePopUpStopsItComingBack()
    {
        World.Login();
        PRINOTRARateMyAppWrapper.instance.AskForReview();
        Assert.NotNull(Object.FindObjectOfType<RateNuevo>());
        Host.Commands.Tap("NeverButton");
        // Asking again after Never must show no pop-up.
        PRINOTRARateMyAppWrapper.instance.AskForReview();
        World.Run(0.5f);

        Assert.Null(Object.FindObjectOfType<RateNuevo>());
        Assert.Equal(1, PlayerPrefs.GetInt("rate_never"));
    }

    [Fact]
    public void AConfirmedTeamIsSentToTheServerAndTintsHome()
    {
        World.Login();
        World.ReloadAtHome();
        UnityEngine.SceneManagement.SceneManager.LoadScene("TeamSelector");
        World.Run(0.5f);
        Host.Commands.Tap("Team2");
        Host.Commands.Tap("ConfirmButton");
        // Waits until home is back and the server account holds franchise 2.
        Assert.True(World.RunUntil(() => World.Scene == "Home" && World.Account().id_franchise == 2, 3));

        Assert.Equal(TeamsUtil.GetColorPrincipalTeam(), Object.FindObjectOfType<NBATeamTint>().GetComponent<Image>().color);
    }

    [Fact]
    public void TheBackKeyAtHomeAsksBeforeLeaving()
    {
        World.Login();
        World.ReloadAtHome();
        Input.PressKey(KeyCode.Escape);
        World.Run(0.5f);
        Host.Commands.Tap("CancelButton");
        // Cancel closes the overlay without quitting.
        Assert.True(UIOverlayWithCancel.instance == null);

        Input.PressKey(KeyCode.Escape);
        World.Run(0.5f);
        bool quit = false;
        // The handler is subscribed before Accept so the quit is caught.
        Application.quitting += () => quit = true;
        Host.Commands.Tap("AcceptButton");
        Assert.True(quit);
    }
}
