/*
 * Fills the end-of-tournament overlay from a final status code and a reward. Init picks a layout:
 * code 0 shows the no-win panel, while codes 1 to 3 set a medal sprite, localized texts and a pack
 * count on the win panel. RecogerPremio plays the medal animation, and CambiarEstado, reached
 * through MedallaAS, swaps the medal texts for the reward object. Both exits show a review prompt
 * at most once, and only after a won tournament, then pause Photon's message queue and load Home
 * or Packs.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OverlayFinalTorneo : MonoBehaviour {

	public Image medalla; // Sprite al que hay que cambiar la medalla.
	public Text titulo;
	public Text subtitulo;
	public Text descripcion;
	public Text numPacks;
	public GameObject win;
	public GameObject noWin;
	public GameObject rewardObject;

        /// <summary>
        /// Codes: 0 means out in the first round, 1 a semifinal loss, 2 a final loss and 3 a
        /// tournament win; any other value leaves the overlay untouched.
        /// </summary>
        public void Init(int finalStatusTournament, RewardPRINOTRA reward)
        {

            switch (finalStatusTournament)
            {
                case 0: // Derrota en la primera ronda
                    ConfigureLoseAtFirstRound();
                    break;
                case 3: // Victoria 100% !
                    ConfigureWinnerAtFinal(reward);
                    break;
                case 2: // Medalla de plata
                    ConfigureLoseAtFinal(reward);
                    break;
                case 1: // Medalla de bronce
                    ConfigureLoseAtSemifinal(reward);
                    break;
                default:           
                    break;
            }
        }

        private void ConfigureLoseAtFirstRound()
        {

				// No medal sprite or reward is set here; only the no-win panel and its two texts
				// are shown.
				win.SetActive(false);
				noWin.SetActive(true);
				titulo.text = I18NDictionary.Get("fin_tor_def_title", false);
				subtitulo.text = I18NDictionary.Get("fin_tor_def_subtitle", false);
				descripcion.text = string.Empty;
        }


        private void ConfigureWinnerAtFinal(RewardPRINOTRA reward)
        {
            // Images come from the TournamentController singleton; anillos[0] is used for the
            // winner, [1] for a final loss and [2] for a semifinal loss.
            ImagenesTorneo torneoImg = TournamentController.instance.imagesContainer;
		
            medalla.sprite = torneoImg.anillos[0];
            titulo.text = I18NDictionary.Get("fin_tor_title_1", false);
            subtitulo.text = I18NDictionary.Get("fin_tor_subtitle_1", false);
            descripcion.text = I18NDictionary.Get("fin_tor_description_1", false);

            ConfigureReward(reward);
        }

        private void ConfigureLoseAtFinal(RewardPRINOTRA reward)
        {
            ImagenesTorneo torneoImg = TournamentController.instance.imagesContainer;

            medalla.sprite = torneoImg.anillos[1];
            titulo.text = I18NDictionary.Get("fin_tor_title_2", false);
            subtitulo.text = I18NDictionary.Get("fin_tor_subtitle_2", false);
            descripcion.text = I18NDictionary.Get("fin_tor_description_2", false);

            ConfigureReward(reward);

        }

        private void ConfigureLoseAtSemifinal(RewardPRINOTRA reward)
        {

            ImagenesTorneo torneoImg = TournamentController.instance.imagesContainer;
				
            medalla.sprite = torneoImg.anillos[2];
            titulo.text = I18NDictionary.Get("fin_tor_title_3", false);
            subtitulo.text = I18NDictionary.Get("fin_tor_subtitle_3", false);
            descripcion.text = I18NDictionary.Get("fin_tor_description_3", false);

            ConfigureReward(reward);

        }

        private void ConfigureReward(RewardPRINOTRA reward)
        {
            // For example, a reward quantity of 3 shows "X3".
            numPacks.text = "X" + reward.GetQuantity();

            // This is the reverse of the first-round layout, so the same overlay object can serve
            // either outcome.
            win.SetActive(true);
            noWin.SetActive(false);
        }

        public void RecogerPremio()
        {
            // This plays the "MedallaAlfa" state directly on the win panel's Animator.
            win.GetComponent<Animator>().Play("MedallaAlfa");
        }

        public void SalirMenuPrincipal()
        {
            AskForReview();
            // Photon's message queue is paused before leaving the scene, as SalirTienda also does.
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Home");
        }

        public void SalirTienda()
        {
            AskForReview();
            PhotonNetwork.isMessageQueueRunning = false;
            SceneManager.LoadScene("Packs");
        }


        public void CambiarEstado()
        {

            // The medal panel and all three texts are hidden together, so only rewardObject
            // remains visible.
            win.SetActive(false);
            titulo.gameObject.SetActive(false);
            descripcion.gameObject.SetActive(false);
            subtitulo.gameObject.SetActive(false);
            rewardObject.SetActive(true);
        }

        private void AskForReview()
        {
            // The prompt needs a won tournament and an unset "rateaTorneo" flag; the flag is
            // written before asking, so the prompt shows at most once per device.
            if (!TournamentController.instance.isTournamentWon() || PlayerPrefs.GetInt("rateaTorneo") == 1)
            {
                return;
            }
            PlayerPrefs.SetInt("rateaTorneo", 1);
            PRINOTRARateMyAppWrapper.instance.SetPlacement("gana_torneo");
            PRINOTRARateMyAppWrapper.instance.AskForReview();
        }
    }
