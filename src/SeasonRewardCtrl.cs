/*
 * Runs the end-of-season reward screen. Init must run first because it creates the reward list and
 * counter; SetRecompensas then stores the star, coin and card amounts, queues one prefab for each
 * nonzero amount (stars, then coins, then card) and shows one slot button per queued prefab. Each
 * Abrir_Recompensa_N plays a slot explosion, and Fin_animacion_explosion(N) instantiates the Nth
 * queued prefab; once every queued prefab is out, the continue button appears. Continuar either
 * plays the star reward's animation or goes straight to the level-up section, and
 * ComenzarTemporada applies the stored rewards to User, sends analytics and destroys this object.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


public class SeasonRewardCtrl : MonoBehaviour {

    /// <summary>
    /// Set in Awake; if several controllers exist, the last one to wake is kept.
    /// </summary>
    public static SeasonRewardCtrl instance;

    public GameObject _inicio;
    public GameObject _recompensa;
    public LevelUpReward _levelUp;
    public GameObject _shadow;
    public GameObject _boton_Continuar;
    public GameObject _bg_de_recompensas;

    public ParticleSystem particlesSystem;
    public Image topDivisionImage;
    public Image normalDivisionImage;
    public Text divisionText;
    
    public Animator _recompensa_1;
    public Animator _recompensa_2;
    public Animator _recompensa_3;

    public GameObject recompensaCoinPrefab;
    public GameObject recompensaStarPrefab;
    public GameObject recompensaPlayerPrefab;

    /// <summary>
    /// Filled by SetRecompensas; entries 0 to 2 map to slots 1 to 3, so list order decides which
    /// slot shows which reward.
    /// </summary>
    private List<GameObject> recompensas;
    private int _Cantidad_de_Estrellas;
    public int cantidadEstrellas
    {
        get
        {
            return _Cantidad_de_Estrellas;
        }
    }
    private int _Cantidad_de_Coins;
    public int cantidadCoins
    {
        get
        {
            return _Cantidad_de_Coins;
        }
    }
    private int _Id_de_la_Carta;
    public int IdCard
    {
        get { return _Id_de_la_Carta; }
    }

    /// <summary>
    /// Set in Fin_animacion_explosion; whenever stars were granted, _reward1 is the star reward,
    /// because the star prefab is always queued first.
    /// </summary>
    private Animator _reward1;
    private Animator _reward2;
    private Animator _reward3;

    DivisionManager divisionManager;

    /// <summary>
    /// Counts finished explosions since Init and is compared with the queue length to tell when all
    /// rewards are out.
    /// </summary>
    int elementsOpen;

    /// <summary>
    /// Target league and stars from SetDiv, written to User only in ComenzarTemporada.
    /// </summary>
    int divFinal;
    int estrellasFinal;

    void Awake()
    {
        instance = this;
    }

    public void Init()
    {
        elementsOpen = 0;
        // Init must run before SetRecompensas, which adds to this list.
        recompensas = new List<GameObject>();

        divisionManager = DivisionManager.instance;
        // The particle colour uses the same league-colour lookup as the division logo below.
        particlesSystem.startColor = divisionManager.GetColor(User.instance.maxLeague);

        ColocarLogoDivision();
    }

    public void SetDiv(int division, int stars)
    {
        divFinal = division;
        estrellasFinal = stars;
    }

    public void ChargeReward()
    {
        _inicio.SetActive(false);
        _shadow.SetActive(false);
        _recompensa.SetActive(true);
        _bg_de_recompensas.SetActive(true);
        _recompensa_1.SetInteger("Id", 0);
        _recompensa_2.SetInteger("Id", 1);
        _recompensa_3.SetInteger("Id", 2);
    }
    public void Continuar()
    {
        // With stars granted, this uses _reward1, so the first explosion must already have
        // finished; the other rewards are hidden while the star plays. With no stars, the level-up
        // section opens directly.
        if (_Cantidad_de_Estrellas > 0)
        {
            _boton_Continuar.SetActive(false);
            _reward1.enabled = true;
            _reward1.Play("estaranimation");
            if (_reward2 != null)
            {
                _reward2.gameObject.SetActive(false);
            }
            if (_reward3 != null)
            {
                _reward3.gameObject.SetActive(false);
            }
        }
        else
        {
            iniciar_suma_niveles();
            _levelUp.HideStarsAndStartFinishSection();
        }
    }

    public void iniciar_suma_niveles() // Cuando se da click en Next de la recompensa de las estrellitas se ejecuta esta función
    {
        _recompensa.SetActive(false);
        _levelUp.gameObject.SetActive(true);

    }

    public void SetRecompensas(int N_Stars, int N_Coins = 0, int id_card = 0) {
       
        _Cantidad_de_Estrellas = N_Stars;
        _Cantidad_de_Coins = N_Coins;
        _Id_de_la_Carta = id_card;
        

        // Example: SetRecompensas(0, 500, 12) queues the coin prefab and then the player prefab,
        // so slot 1 shows coins, slot 2 the card, and slot 3 stays hidden.
        if (N_Stars > 0)
        {
            recompensas.Add(recompensaStarPrefab);
        }
        if (N_Coins > 0)
        {
            recompensas.Add(recompensaCoinPrefab);
        }
        if (id_card > 0)
        {
            recompensas.Add(recompensaPlayerPrefab);
        }

        Dibujar_botones();


    }
    
    // Explosiones e instanciacion de premios ///////////////
    public void Abrir_Recompensa_1() {

        _recompensa_1.Play("Explosión_pelota");
        
    }
     public void Abrir_Recompensa_2() {
        
        if (_recompensa_2 != null) {

            _recompensa_2.Play("Explosión_pelota");

        }
        
    }
     public void Abrir_Recompensa_3() {

        if (_recompensa_3 != null)
        {

            _recompensa_3.Play("Explosión_pelota");

        }
        
    }

     public void Fin_animacion_explosion(int i) {
        
        elementsOpen++;

        // i is the one-based slot number and reads queue entry i-1, so at least i prefabs must be
        // queued.
        if (i == 1) {
            
            GameObject reward = Instantiate(recompensas[0], _recompensa_1.transform.position, _recompensa_1.transform.rotation);
            reward.transform.SetParent(_recompensa.transform);
            // Local scale is reset after reparenting so the reward follows the parent's scale
            // instead of keeping its world scale.
            reward.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            _reward1 = reward.GetComponent<Animator>();

        }
        if(i == 2)
        {
            
            GameObject reward = Instantiate(recompensas[1], _recompensa_2.transform.position, _recompensa_2.transform.rotation);
            reward.transform.SetParent(_recompensa.transform);
            reward.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            _reward2 = reward.GetComponent<Animator>();

        }
        if(i == 3)
        {
            // Unlike slots 1 and 2, only the slot's position is copied here; the rotation stays
            // the prefab's own.
            GameObject reward = Instantiate(recompensas[2]);
            reward.transform.SetParent(_recompensa.transform);
            reward.transform.position = _recompensa_3.transform.position;
            reward.transform.localScale = new UnityEngine.Vector3(1f, 1f, 1f);
            _reward3 = reward.GetComponent<Animator>();
        }

        // In the example above, the second explosion brings elementsOpen to 2, which equals the
        // queue length, so the continue button appears.
        if (elementsOpen >= recompensas.Count) {

            Detectar_desbloqueos();

        }
        

    }

    public void ComenzarTemporada()
    {

        UserHeaderInfo userHeaderInfo = UserHeaderInfo.instance;

        // Sumar Coins
        if (_Cantidad_de_Coins > 0)
        {

            User.instance.coins += _Cantidad_de_Coins;

        }

        // A card id of zero means no card, the same test SetRecompensas uses.
        if (_Id_de_la_Carta > 0)
        {

            AddPlayerToCollection(_Id_de_la_Carta);

        }

        // Comenzar Temporada
        DivisionManager divisionManager = DivisionManager.instance;


        // League and stars change only when stars were granted.
        if (_Cantidad_de_Estrellas > 0)
        {
            // si es recompensa de leyenda hago esto
            if (divisionManager.IsMaxDivision(User.instance.maxLeague))
            {
                // At max division the user stays on this screen: User is updated in place and the
                // header's star icons are cleared before the header is refreshed.
                User.instance.league = divFinal;
                User.instance.maxLeague = divFinal;
                User.instance.stars = estrellasFinal;

                DestroyChildren(userHeaderInfo.divStars);

                userHeaderInfo.SetHeaderInfo();
            }
            else
            {
                User.instance.league = divFinal;
                User.instance.stars = estrellasFinal;

                // Otherwise Photon message handling is paused before Home loads; the lines below
                // still run, since LoadScene completes only after this frame.
                PhotonNetwork.isMessageQueueRunning = false;

                SceneManager.LoadScene("Home");
            }
        }

        // This reads maxLeague after the branch above may have set it to divFinal; at max division
        // the legend rank is reported in place of the league.
        if (divisionManager.IsMaxDivision(User.instance.maxLeague))
        {
            AnalyticsPRINOTRA.Event_Get_Price_End_Season(User.instance.legendRank, _Cantidad_de_Coins, User.instance.coins, User.instance.collection.Count, 1);
        }
        else
        {
            AnalyticsPRINOTRA.Event_Get_Price_End_Season(User.instance.maxLeague, _Cantidad_de_Coins, User.instance.coins, User.instance.collection.Count, 1);
        }

          Destroy(gameObject);
    }

    void Dibujar_botones() {

        if (HasRewardNumber(0)) {
            _recompensa_1.gameObject.SetActive(true);
        }
        if (HasRewardNumber(1))
        {
            _recompensa_2.gameObject.SetActive(true);
        }
        if (HasRewardNumber(2))
        {
            _recompensa_3.gameObject.SetActive(true);
        }
    }

    bool HasRewardNumber(int position)
    {

        // A slot is shown only if the queue reaches that index and the prefab stored there is
        // assigned.
        return recompensas.Count > position && recompensas[position] != null;

    }

    void Detectar_desbloqueos() {

        _bg_de_recompensas.SetActive(false);
        _boton_Continuar.SetActive(true);
        
    }

    void ColocarLogoDivision()
    {
        // At max division the top image shows the legend rank; otherwise the normal image is
        // tinted with the league colour and shows the league number in white.
        if (divisionManager.IsMaxDivision(User.instance.maxLeague))
        {
            topDivisionImage.gameObject.SetActive(true);
            normalDivisionImage.gameObject.SetActive(false);

            divisionText.text = User.instance.legendRank.ToString();
        }
        else
        {
            topDivisionImage.gameObject.SetActive(false);
            normalDivisionImage.gameObject.SetActive(true);

            Color divisionColor = divisionManager.GetColor(User.instance.maxLeague);
            normalDivisionImage.color = divisionColor;

            divisionText.text = User.instance.maxLeague.ToString();
            divisionText.color = Color.white;
        }
    }

    void DestroyChildren(GameObject go)
    {
        var children = new List<GameObject>();

        // All children are gathered first, and only then is each one destroyed.
        foreach (Transform child in go.transform) children.Add(child.gameObject);

        children.ForEach(child => Destroy(child));
    }

    void AddPlayerToCollection(int id)
    {
        User.instance.AddPlayer(id, false);
    }
}
