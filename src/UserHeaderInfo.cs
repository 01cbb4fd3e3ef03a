/*
 * Fills the user header with the division badge, star row, coin count and daily-reward indicators.
 * Start caches DivisionManager before calling SetHeaderInfo, because its helpers read
 * divisionManager. At the top division the badge becomes a top image with the legend rank and the
 * stars are hidden. Otherwise the badge is coloured and numbered by league. Update refreshes the
 * daily-reward countdown every frame and hides both indicators outside the Home scene.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UserHeaderInfo : MonoBehaviour
{
    public static UserHeaderInfo instance;

    public GameObject divStars;
    public GameObject starPrefab;
    public GameObject starVoidPrefab;

    public Text coins;
    public Image topDivisionImage;
    public Image normalDivisionImage;

    public Text divisionText;
    public Text legentScoreText;

    public rectTransformRedimensioner containerStars;

    public GameObject dailyRewardsReady;
    public GameObject dailyRewardsWaiting;
    public Text dailyRewardsRemainingTime;

    private DivisionManager divisionManager;

    #region Monobehaviour Methods

    private void Awake()
    {
        UserHeaderInfo.instance = this;
    }

    void Start()
    {
        divisionManager = DivisionManager.instance;
        SetHeaderInfo();
    }

    void Update()
    {
        // When daily rewards are closed, Update does no work.
        if (!Config.areDailyRewardsOpen)
        {
            return;
        }

        DailyRewardsManager data = User.instance.dailyRewardsData;

        if (data.IsWaiting())
        {
            dailyRewardsRemainingTime.text = data.nextDay.RemainingToCompactString();
            // Once nextDay has passed, the indicator switches from waiting to ready.
            if (data.nextDay < DateTime.Now)
            {
                dailyRewardsReady.SetActive(true);
                dailyRewardsWaiting.SetActive(false);
            }
        }

        // This check runs after the countdown, so scenes other than Home always end the frame with
        // both indicators hidden.
        if (SceneManager.GetActiveScene().name != "Home")
        {
            dailyRewardsReady.SetActive(false);
            dailyRewardsWaiting.SetActive(false);
        }
    }

    #endregion

    public void SetHeaderInfo()
    {
        ColocarLogoDivision();
        SetupStars();
        SetupDailyRewards();
        coins.text = "x" + User.instance.coins;

        // The container is sized at the end of the frame, after the text and stars set above are
        // in place.
        StartCoroutine(ConfigureContainer());
    }

    private IEnumerator ConfigureContainer()
    {
        yield return new WaitForEndOfFrame();

        if (divisionManager.IsMaxDivision(User.instance.league))
        {

            // At the top division the container is sized from the legend text's width instead of a
            // star count.
            containerStars.SetupLegend(legentScoreText.GetComponent<RectTransform>().sizeDelta.x);
        }
        else
        {
            containerStars.SetupStars(DivisionData.GetNumStarsInLeague(User.instance.league));
        }
    }

    private void ColocarLogoDivision()
    {
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);

            divisionText.gameObject.SetActive(false);

            // The legend rank is shown as the number followed by "º".
            legentScoreText.text = User.instance.legendRank.ToString() + "º";
            legentScoreText.gameObject.SetActive(true);
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);

            Color color = divisionManager.GetColor(User.instance.league);
            normalDivisionImage.color = color;

            divisionText.gameObject.SetActive(true);
            divisionText.text = User.instance.league.ToString();
            divisionText.color = Color.white;
            legentScoreText.gameObject.SetActive(false);
        }
    }

    public void SetupStars()
    {
        // The top division hides the whole star row and creates no stars.
        if (divisionManager.IsMaxDivision(User.instance.league))
        {
            divStars.gameObject.SetActive(false);
            return;
        }

        int estrellasPorPintar = User.instance.stars;
        // The empty count is the league's star count minus the earned stars. For 2 of 5, it draws
        // 2 filled and 3 void stars.
        int estrellasSinPintar = DivisionData.GetNumStarsInLeague(User.instance.league) - estrellasPorPintar;

        for (int i = 0; i < estrellasPorPintar; i++)
        {
            var star = Instantiate(starPrefab, divStars.transform.position, divStars.transform.rotation);
            star.transform.SetParent(divStars.transform, false);

            // The star's world x and y are kept and assigned to its local position with z set to
            // 0.
            Vector3 position = star.transform.position;
            position = new Vector3(position.x, position.y, 0);
            star.transform.localPosition = position;


        }


        for (int i = 0; i < estrellasSinPintar; i++)
        {
            var star = Instantiate(starVoidPrefab, divStars.transform.position, divStars.transform.rotation);
            star.transform.SetParent(divStars.transform, false);

            Vector3 position = star.transform.position;
            position = new Vector3(position.x, position.y, 0);
            star.transform.localPosition = position;

        }

    }

    public void UpdateCoins()
    {
        // Uses the same "x" prefix as SetHeaderInfo, for callers that change coins after the
        // header is built.
        coins.text = "x" + User.instance.coins;
    }

    public void SetupDailyRewards()
    {
        bool isHomeSection = Home.instance.IsHomeSection();

        // Ready shows only when rewards are open, the home section is active and the user is not
        // waiting. Waiting shows under the same conditions when the user is waiting, so at most
        // one is visible.
        dailyRewardsReady.SetActive(Config.areDailyRewardsOpen && isHomeSection && !User.instance.dailyRewardsData.IsWaiting());
        dailyRewardsWaiting.SetActive(Config.areDailyRewardsOpen && isHomeSection && User.instance.dailyRewardsData.IsWaiting());
    }

    public void ShowPremiosLeyenda()
    {
        UIOverlayManager.CreatePopupMejorDivision();
    }
}
