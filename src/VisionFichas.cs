/*
 * Drives the pack-opening overlay, where drawn cards are shown one at a time. SetPlayerData stores
 * each card and textures the next hidden token. FondoNegroOnEnable shows the overlay at position 1
 * and fades the black background in. While the overlay is active, horizontal swipes move _indice,
 * and each move flips tokens and refreshes the name, team and rarity-colored particles through
 * UpdateCardPositions. FondoNegroOnDisable resets the position, hides the tokens, clears the cards
 * and fades out. Positions are 1-based: position n shows stored card n-1 and token child n-1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class VisionFichas : MonoBehaviour {
    private const int DEFAULT_TOKENS_POSITION = 1;

    public static VisionFichas instance;
    public GameObject _salida_fichas;                   //Fichas ocultas, el deco del sobre
    public List<TokenTextureController> _Fichas_ocultas; //lista de fichas sin destapar
    public ParticleSystem _sistema_particulas_principal;
    public ParticleSystem _sistema_particulas_secundario;
    public GameObject _decoInfo;                        //Objeto que contiene toda la decoración del fondo
    public Image _fondo_negro;                          //Fondo negro que aparece al final de la secuencia de sobres
    private Packs packsManager;
    public GameObject _escenaFichas;                    //Objeto que contiene todos los objetos visibles en esta pantalla
    public Text _Nombre;
    public Text _NombreEquipo;
    public Image _Decoracion;
    public Animator animatorLogo;
    public Animator tokensParent;
    private int _indice; //indice de la carta selecionada a enseñar
    /// <summary>
    /// Position before the last move, kept so the token turned away can be flipped back.
    /// </summary>
    private int previousIndex;
    private bool _Fondo_negro_onEnable;
    /// <summary>
    /// Multiplier on the seconds elapsed since _starTime for both fades; at 1.0, a fade completes
    /// one second after it starts.
    /// </summary>
    private float _velocidad_de_transicion_de_color = 1.0f;
    /// <summary>
    /// Start time of the current fade, set by FondoNegroOnEnable and FondoNegroOnDisable.
    /// </summary>
    private float _starTime;
    private bool _Block_Rareza;
    private bool sobreAbierto;
    public bool Sobre_On {
        get {
            return sobreAbierto;
        }
    }

    private SoundManager sound;

    private Vector2 _toquePosIni;
    private Vector2 _toquePosFin;
    private List<CardData> playerDataList;
    private GameObject ControlTextura;

    void Awake () {
        instance = this;
        // Created in Awake, before any Start runs.
        playerDataList = new List<CardData> ();
    }
    void Start () {
        sound = SoundManager.instance;
        _indice = DEFAULT_TOKENS_POSITION;
        previousIndex = DEFAULT_TOKENS_POSITION;
        packsManager = Packs.instance;
    }

    /// <summary>
    /// For each move: hide the decoration, optionally flip tokens and wait 0.15 s, move the tokens
    /// animator to the new position, and wait 0.3 s. It then shows the card data only for positions
    /// 1 to 5 and brings the decoration back.
    /// </summary>
    private IEnumerator UpdateCardPositions (bool FlipTokens = false) {
        DesactivarDecoracion ();
        if (FlipTokens) {
            FlipTokenDisplayed ();
            yield return new WaitForSeconds (0.15f);
        }
        if (tokensParent.isActiveAndEnabled)
            tokensParent.SetInteger ("position", _indice);
        yield return new WaitForSeconds (0.3f);
        if (!_Block_Rareza && _indice >= 1 && _indice <= 5) {
            DrawPlayerDataOverlay ();
        }
        ActivarDecoracion ();
    }

    private CardData GetPlayerData (int position) {
        // Returns null for an index outside the list, so callers must check. For example, index 3
        // with only 3 cards stored returns null.
        if (playerDataList.Count <= position || position < 0) {
            return null;
        }
        return playerDataList[position];
    }

    private void MoveForwardPosition () {
        ChangeCardPosition (true);
    }

    private void MoveBackwardPosition () {
        ChangeCardPosition (false);
    }

    private void ChangeCardPosition (bool forward) {
        // _indice is not bounded here. Update only calls this while the result stays between 1 and
        // the number of hidden tokens.
        previousIndex = _indice;
        if (forward) {
            _indice++;
        } else {
            _indice--;
        }
        sound.PlayFx (3);
        StartCoroutine (UpdateCardPositions (true));
    }

    void Update () {
        // Only while the overlay is active. The first touch's start point is stored on Began, and
        // a swipe is judged when the touch ends or is canceled.
        if (_Fondo_negro_onEnable) {
            bool toquePantalla = false;
            if (Input.touchCount > 0) {
                Touch touch = Input.GetTouch (0);
                switch (touch.phase) {
                    case TouchPhase.Began:
                        _toquePosIni = touch.position;
                        break;

                    case TouchPhase.Ended:
                    case TouchPhase.Canceled:
                        _toquePosFin = touch.position;
                        toquePantalla = true;
                        break;
                }
            }

            // A right-to-left swipe of at least a fifth of the screen width moves forward, but
            // never past the last hidden token. Example: on a 1080-pixel-wide screen the threshold
            // is 216, so a swipe from x=800 to x=500 (300 pixels) advances.
            if (_indice < _Fichas_ocultas.Count && toquePantalla &&
                _toquePosIni.x > _toquePosFin.x &&
                Mathf.Abs (_toquePosFin.x - _toquePosIni.x) >= Screen.width / 5) {
                MoveForwardPosition ();
            }
            // A left-to-right swipe of the same length moves back, but never below position 1.
            if (_indice > 1 && toquePantalla &&
                _toquePosIni.x < _toquePosFin.x &&
                _toquePosFin.x - _toquePosIni.x >= Screen.width / 5) {
                MoveBackwardPosition ();
            }
        }
    }

    public void ControlDeEstado_salida_fichas (bool active) {
        _salida_fichas.SetActive (active);
    }

    public void ControlDeEstado_fichas_sacadas (bool active) {
        // Showing the tokens snaps the tokens animator to the current position and marks the pack
        // as open for Sobre_On. Every call refreshes the pending counts in Packs, and the main
        // particles follow the same active state.
        tokensParent.gameObject.SetActive (active);
        if (active) {
            tokensParent.SetInteger ("position", _indice);
            sobreAbierto = true;
        }
        packsManager.UpdatePendingPacks ();
        _sistema_particulas_principal.gameObject.SetActive (active);
    }

    public void FondoNegroOnEnable () {
        // Resets to the first card and records the fade start before both coroutines start, since
        // both read these values.
        _indice = DEFAULT_TOKENS_POSITION;
        _starTime = Time.time;
        _escenaFichas.SetActive (true);
        _Fondo_negro_onEnable = true;

        StartCoroutine (UpdateCardPositions (false));
        StartCoroutine (AnimationShowBlackBackground ());
    }

    public void FondoNegroOnDisable () {
        _starTime = Time.time;
        _escenaFichas.SetActive (false);
        _Fondo_negro_onEnable = false;
        // The current token's doRotation trigger is reset before _indice returns to 1, because
        // that token is found from the old index.
        Animator animatorFicha = tokensParent.transform.GetChild (_indice - 1).GetComponent<Animator> ();
        animatorFicha.ResetTrigger ("doRotation");
        previousIndex = DEFAULT_TOKENS_POSITION;
        _indice = DEFAULT_TOKENS_POSITION;

        // Hiding the tokens also refreshes the pending pack counts in Packs.
        ControlDeEstado_fichas_sacadas (false);
        sobreAbierto = false;
        // Emptying the list makes the next pack's SetPlayerData calls fill the tokens from the
        // first one again.
        playerDataList.Clear ();

        StartCoroutine (AnimationHideBlackBackground ());
        // SelectionTutorial is set by Packs.OpenDoors when the first pack is opened.
        if (PlayerPrefs.GetInt ("SelectionTutorial") == 1) {
            UIOverlayManager.CreateWelcomeLineUpMessage ();
        }
    }

    //Funcion para volver a lobbies
    public void LoadHome () {
        Home.instance.LoadHome ();
        sound.PlayFx (1);
    }

    // Funcion para volver a la pantalla de seleccion de partidos. Las cartas se perderán.
    public void GoSelection () {
        // Pauses Photon's message dispatch before the scene load, so incoming messages are not
        // processed while the scene changes.
        PhotonNetwork.isMessageQueueRunning = false;
        SceneManager.LoadScene ("Selection");
    }

    public void CompartirFacebook()
    {
        List<int> ids = new List<int> ();
        // Shares the ids of every card stored for the current pack, in the order they were added.
        foreach (CardData card in playerDataList) {
            ids.Add (card.Id);
        }
        UIOverlayManager.CreateTokenFacebookScreenshoot (ids);
        
        // Analytics receives the league when it is above zero, and the legend rank otherwise.
        if (User.instance.league > 0) {
            AnalyticsPRINOTRA.Event_Shared_pack_opened (User.instance.league);
        } else {
            AnalyticsPRINOTRA.Event_Shared_pack_opened (User.instance.legendRank);
        }

        // The review prompt is requested 1.5 s later through Invoke by method name.
        Invoke ("waitForAskForReview", 1.5f);
    }

    void waitForAskForReview () {
        PRINOTRARateMyAppWrapper.instance.SetPlacement ("compartir_sobre");
        PRINOTRARateMyAppWrapper.instance.AskForReview ();
    }

    public void SetPlayerData (CardData cardData) {
        // Cards beyond the number of hidden tokens are still stored for sharing and the overlay,
        // but get no token texture. For example, with 5 tokens the sixth card lands at index 5 and
        // the method returns.
        playerDataList.Add (cardData);
        int i = playerDataList.Count - 1;
        
        if (i >= _Fichas_ocultas.Count) {
            return;
        }
        
        TokenTextureController card = _Fichas_ocultas[i];
        card.asignaTextura (
            cardData.Id,
            cardData.Top,
            cardData.Bottom,
            cardData.Left,
            cardData.Right,
            cardData.Rarity,
            cardData.Shiny
        );
        card.SetColorBorder (User.instance.GetFranchiseID ());
    }

    IEnumerator AnimationShowBlackBackground () {
        // Color.Lerp clamps its factor at 1, so by the time _colorTime reaches 1 the alpha is 0.9
        // and the loop ends; at the default speed, that is one second after _starTime.
        while (_fondo_negro.color.a < 0.9f) {
            yield return new WaitForEndOfFrame ();
            float _colorTime = (Time.time - _starTime) * _velocidad_de_transicion_de_color;
            _fondo_negro.color = Color.Lerp (new Color (0, 0, 0, 0), new Color (0, 0, 0, 0.9f), _colorTime);
        }
    }

    IEnumerator AnimationHideBlackBackground () {
        // Same timing in reverse; the loop ends once the alpha reaches 0.
        while (_fondo_negro.color.a > 0) {
            yield return new WaitForEndOfFrame ();
            float _colorTime = (Time.time - _starTime) * _velocidad_de_transicion_de_color;
            _fondo_negro.color = Color.Lerp (new Color (0, 0, 0, 0.9f), new Color (0, 0, 0, 0f), _colorTime);
        }
    }

    private void DrawPlayerDataOverlay () {
        // The card for position _indice is stored at index _indice - 1. If that card has not been
        // added yet, nothing on screen changes.
        CardData cardData = GetPlayerData (_indice - 1);
        if (cardData == null) {
            return;
        }

        _Nombre.text = cardData.Name.ToUpper ();
        _Nombre.color = TeamsUtil.GetColorPrincipalTeam ();
        _NombreEquipo.text = cardData.Team;
        _Decoracion.color = TeamsUtil.GetColorPrincipalTeam ();
        ControlColorRareza (cardData.Rarity, cardData.Shiny);
    }

    private void DesactivarDecoracion () {
        _sistema_particulas_principal.gameObject.SetActive (false);
        _decoInfo.SetActive (false);
    }

    private void ActivarDecoracion () {
        _sistema_particulas_principal.gameObject.SetActive (true);
        _decoInfo.SetActive (true);
    }    

    private void ControlColorRareza (int rarity, bool isShiny) {
        // Both particle systems take one color from the rarity palette: the base color for normal
        // cards and the shiny background color for shiny ones.
        Color colorPrimario;
        if (!isShiny) {
            RarityDontDestroy.ColoresCartaRarezas coloresRareza = RarityDontDestroy.instance.GetColoresRareza (rarity);
            colorPrimario = coloresRareza.colorBase;
        } else {
            RarityDontDestroy.ColoresCartaRarezas coloresShiny = RarityDontDestroy.instance.GetColoresRareza (rarity);
            colorPrimario = coloresShiny.fondoShinyNorm;
        }
        _sistema_particulas_principal.startColor = colorPrimario;
        _sistema_particulas_secundario.startColor = colorPrimario;
    }

    public bool IsTokenOverlayActive() {
        return _escenaFichas.GetActive ();
    }

    public void FlipTokenDisplayed () {
        // Skips when the tokens parent has fewer children than the position. Otherwise it flips
        // the previous token back when the position changed, then flips the new one, each found at
        // child index position - 1.
        if (tokensParent.transform.childCount < _indice) {
            return;
        }

        if (previousIndex != _indice) {
            Animator animatorPreviousFicha = tokensParent.transform.GetChild (previousIndex - 1).GetComponent<Animator> ();
            animatorPreviousFicha.SetTrigger ("doRotation");
        }
        Animator animatorFicha = tokensParent.transform.GetChild (_indice - 1).GetComponent<Animator> ();
        animatorFicha.SetTrigger ("doRotation");
    }

    /// <summary>
    /// Only re-enables the main particle system.
    /// </summary>
    public void Activar_particulas_rarezas () {
        ActivarSol ();
    }

    private void ActivarSol () {
        _sistema_particulas_principal.gameObject.SetActive (true);
    }
}
