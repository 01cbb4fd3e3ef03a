/*
 * Keeps a saved percentage chance, under the x2CoinsPro preference, of offering a double-coins
 * video, and shows that offer. End screens raise the chance after each match and roll it through
 * RandomDoubleCoin; Btn_2x resets it to zero and plays the video.
 */
using UnityEngine;

public class DoubleCoin : MonoBehaviour
{
    public static DoubleCoin instance;

    public GameObject btnDoubleCoin;

    private OptionsManager optionsManager;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        optionsManager = OptionsManager.instance;
    }

    public void ComprovarDoubleCoin()
    {
        if (RandomDoubleCoin())
        {
            btnDoubleCoin.SetActive(true);
        }
    }

    public void AñadirProbabilidad2x(int prov)
    {
        int p = PlayerPrefs.GetInt("x2CoinsPro");
        p += prov;
        PlayerPrefs.SetInt("x2CoinsPro", p);
    }

    public void Btn_2x()
    {
		bool musicOn = false;
		// If music is on, it is switched off before the video call and switched back on once
		// ShowVideo returns.
		if (optionsManager.musicON) {
			optionsManager.SwitchMusic ();
			musicOn = true;
		}

		PlayerPrefs.SetInt("x2CoinsPro", 0);
        FyberPRINOTRA.instance.ShowVideo(FyberPRINOTRA.DoubleCoinsCallback);

		if (musicOn) {
			optionsManager.SwitchMusic ();
		}
    }

    public bool RandomDoubleCoin()
    {
        // Range(1, 100) gives 1 to 99, so a chance of 99 or more always shows the offer and 0 or
        // less never does.
        int randomPercentage = UnityEngine.Random.Range(1, 100);
        bool show;
        if (randomPercentage <= PlayerPrefs.GetInt("x2CoinsPro"))
        {
            show = true;

            // Analytics gets the league when it is positive, otherwise the legend rank.
            if (User.instance.league > 0)
            {
                AnalyticsPRINOTRA.Show_double_finish_game(User.instance.league);
            }
            else
            {
                AnalyticsPRINOTRA.Show_double_finish_game(User.instance.legendRank);
            }
        }
        else
        {
            show = false;
        }

        return show;
    }

    static System.Action wo;
}
