/*
 * Runs the in-match options panel and the music and effects toggles. Start closes the panel and
 * aligns the flags, button sprites and background sound objects with SoundManager's stored
 * settings. Each switch flips its flag, updates the sprite and writes the value back to
 * SoundManager. The panel opens only once GameManager reports that the game has started.
 */
using UnityEngine;
using UnityEngine.UI;

public class OptionsManager: MonoBehaviour
{
	public static OptionsManager instance;
	public GameObject musicBtn;
	public GameObject effectsBtn;
	public GameObject optionsPanel;
	public GameObject backgroundSound;
	public GameObject radar;
	public Sprite btnON;
	public Sprite btnOFF;
	public SoundGameManager SM;

	public bool musicON=true;
	public bool effectsON=true;

	void Awake(){
		instance=this;
	}

	/// <summary>
	/// Both flags default to on and are turned off only where SoundManager reports the setting as
	/// inactive.
	/// </summary>
	void Start(){
		ContinueGame();
		musicON = true;
		effectsON = true;

		if (!SoundManager.IsMusicActive())
		{
			musicON = false;
			musicBtn.GetComponent<Image>().sprite = btnOFF;
			backgroundSound.SetActive(false);
			radar.SetActive(false);
		}

		if (!SoundManager.IsEffectsActive())
		{
			effectsON = false;
			effectsBtn.GetComponent<Image>().sprite = btnOFF;
		}
	}

	public void SwitchMusic(){
		if(musicON){
			musicBtn.GetComponent<Image>().sprite = btnOFF;
			musicON = false;
			backgroundSound.SetActive(false);
		}else{
			musicBtn.GetComponent<Image>().sprite = btnON;
			musicON =true;
			backgroundSound.SetActive(true);
		}
		SoundManager.SetMusicActive(musicON);

		// PlayMusic(0) runs on every switch, whether music was just turned on or off.
		SM.PlayMusic(0);
	}

	public void SwitchEffects(){
		if(effectsON){
			effectsBtn.GetComponent<Image>().sprite = btnOFF;
			effectsON = false;
		}else{
			effectsBtn.GetComponent<Image>().sprite = btnON;
			effectsON=true;
		}
		SoundManager.SetEffectActive(effectsON);
	}

	public void QuitGame(){
		GameManager.instance.QuitMatch();
		optionsPanel.SetActive(false);
	}

	public void ContinueGame(){
		optionsPanel.SetActive(false);
	}

	public void OpenOptionsPanel(){
		if (GameManager.instance.gameStarted == false)
			return;
		optionsPanel.SetActive(true);
	}

	/// <summary>
	/// Closes the panel if it is shown, otherwise tries to open it, which is ignored before the
	/// game starts.
	/// </summary>
	public void BotonBack(){
		if(optionsPanel.gameObject.activeInHierarchy){
			ContinueGame();
		}else{
			OpenOptionsPanel();
		}
	}

}
