/*
 * Controls the account menu. On Start it places the buttons in fixed slots and sets the sound
 * toggle to match the stored master setting. Each time the menu is enabled, it refreshes the
 * Facebook buttons, the highlighted language and the account name. A language change is saved to
 * PlayerPrefs and only raises a flag saying Home needs a reset, which callers read through
 * ShouldResetHome.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class AccountManager : MonoBehaviour {
	public RectTransform[] btnPositions;
	public GameObject languageHolder;
	public GameObject facebookConnectButton;
	public GameObject facebookLogoutButton;
	public GameObject languageMore;
	public GameObject soundOnButton;
	public GameObject soundOffButton;
	public Button GoogleRankingButton;
	public Button GoogleLogrosButton;
	public Button GooglePSLogout;
	public Button btnMoreApps;

	public List<Image> buttonLanguages;
	public Color ButtonLanguageOn;
	public Color ButtonLanguageOff;
	public Color LanguageTextColorOn;
	public Color LanguageTextColorOff;

	public Text nameAccount;

    private bool reiniciaHome = false;
    private bool soundOn;

	void Start () {
		FillButtonPositions ();

		if (SoundManager.IsMasterSoundActive ()) {
			soundOnButton.SetActive (true);
			soundOffButton.SetActive (false);
			soundOn = true;
		} else {
			soundOnButton.SetActive (false);
			soundOffButton.SetActive (true);
			soundOn = false;
		}
	}

	private void FillButtonPositions() {
		// Slots start at index 1, so btnPositions[0] is never used, and the array needs at least
		// eight entries for the seven groups.
		int currentPosition = 1;

		// Each pair shares a slot because only one button of the pair is active at a time: logout
		// or connect, and sound on or off.
		SetButtonPosition (new GameObject[]{ facebookLogoutButton, facebookConnectButton }, ref currentPosition);
		SetButtonPosition (new GameObject[]{ GoogleLogrosButton.gameObject }, ref currentPosition);
		SetButtonPosition (new GameObject[]{ soundOnButton, soundOffButton }, ref currentPosition);
		SetButtonPosition (new GameObject[]{ languageMore }, ref currentPosition);
		SetButtonPosition (new GameObject[]{ GoogleRankingButton.gameObject }, ref currentPosition);
		SetButtonPosition (new GameObject[]{ btnMoreApps.gameObject }, ref currentPosition);
		SetButtonPosition (new GameObject[]{ GooglePSLogout.gameObject }, ref currentPosition);
	}

	private void SetButtonPosition(GameObject[] buttons, ref int position) {
		foreach (GameObject button in buttons) {
			button.transform.position = btnPositions [position].position;
		}
		position++;
	}

	void OnEnable() {
		UpdateFacebookButtons ();
		ActiveButtonLanguage(PlayerPrefs.GetString("Language"));
		nameAccount.text = User.instance.name;
	}

	public void UpdateFacebookButtons() {
		if (User.instance.HasFacebook ()) {
			facebookConnectButton.SetActive (false);
			facebookLogoutButton.SetActive (true);
		} else {
			facebookConnectButton.SetActive (true);
			facebookLogoutButton.SetActive (false);
		}
	}

	public void OpenLanguageSelector() {
		ActiveButtonLanguage(PlayerPrefs.GetString("Language"));
		languageHolder.SetActive (true);
	}

	public void CloseLanguageSelector() {
		languageHolder.SetActive (false);
	}

	/// <summary>
	/// The toggle flips the local soundOn flag, not a fresh read from SoundManager, so it relies on
	/// Start having set that flag. The SoundMenu found in the scene is then muted or unmuted to
	/// match.
	/// </summary>
	public void SoundButton() {
		soundOn = !soundOn;
		SoundManager.SetMasterSoundActive (soundOn);
		soundOnButton.SetActive (soundOn);
		soundOffButton.SetActive (!soundOn);

		FindObjectOfType<SoundMenu> ().Mute (!soundOn);
	}

	public void MoreGamesButton() {
		ChartboostPRINOTRA.ShowMoreGames();
	}

	public void ChangeLanguageTo(string newLanguage) {
		// The reset flag is only raised when the language actually changes, and nothing in this
		// class clears it afterwards.
		if (PlayerPrefs.GetString ("Language") != newLanguage) {
			reiniciaHome = true;
		}
		PlayerPrefs.SetString ("Language", newLanguage);
		ActiveButtonLanguage (newLanguage);
		CloseLanguageSelector ();
	}

    public bool ShouldResetHome() {
        return reiniciaHome;
    }

	private void ActiveButtonLanguage(string language) {
		foreach (Image language_button in buttonLanguages) {
			// Buttons are matched by GameObject name, so each Image must be named exactly like the
			// stored language string. If no name matches, every button shows as off.
			if (language_button.name == language) {
				ChangeLanguageButton (language_button, true);
			} else {
			ChangeLanguageButton (language_button, false);
			}
		}
	}

	public void ChangeLanguageButton(Image button, bool active) {
		// Expects a Text component somewhere among the button's children.
		Text text = button.GetComponentInChildren<Text>();
		if (active) {
			text.color = LanguageTextColorOn;
			button.color = ButtonLanguageOn;
		} else {
			text.color = LanguageTextColorOff;
			button.color = ButtonLanguageOff;
		}
	}
}
