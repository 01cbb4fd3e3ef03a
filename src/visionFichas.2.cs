/*
 * Drives the pack-opening reveal screen. The five cards of a pack are filled from DatosFichas into
 * hidden card objects, then a selection index moved by swipes or arrow keys decides each frame the
 * card animator flags, the particle colour and the name and team labels. A black backdrop fades in
 * or out from a start time set by FondoNegroOnEnable and FondoNegroOnDisable, and closing also
 * resets the index, doors, card data and lock state. Sharing a screenshot logs analytics and,
 * after a delay, sets a static flag.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class visionFichas:MonoBehaviour
{
	public bool _Debug;
	/// <summary>
	/// -1 means no card is selected; Update only applies rarity colour and labels for values 0 to
	/// 4, matching the five-entry arrays.
	/// </summary>
	private int _indice;

	public int Indice {
		get { return this._indice; }
		set { this._indice = value; }
	}
    
	public GameObject _salida_fichas;
	public GameObject[] _Fichas;
	public GameObject[] _Fichas_ocultas;
	public GameObject[] _Hijos;
	public ParticleSystem _sistema_particulas_principal;
	public ParticleSystem _sistema_particulas_secundario;
	public Color blanco;
	public Color azul;
	public Color verde;
	public Color dorado;
	public Image _fondo_negro;
	public GameObject _escenaFichas;
	public Text _Nombre;
	public Text _Equipo;
	public GameObject _Btn_salir;
	/// <summary>
	/// Multiplies elapsed seconds in the fades, so 1 completes a fade in one second and 2 in half a
	/// second.
	/// </summary>
	private float _velocidad_de_transicion_de_color=1f;
	private bool _Fondo_negro_onEnable;

	public bool FNOnEnabled {
		get { return this._Fondo_negro_onEnable; }
		set { this._Fondo_negro_onEnable = value; }
	}

	/// <summary>
	/// Time the current fade began; both fade directions measure progress from it.
	/// </summary>
	private float _starTime;
	private Vector2 _toquePosIni;
	private Vector2 _toquePosFin;

	private DatosFichas datosFichas;

	public float VTranColor {
		get { return this._velocidad_de_transicion_de_color; }
		set { this._velocidad_de_transicion_de_color = value; }
	}

	public GameObject _Puertas;
	public GameObject _Packs;
	private Packs packsManager;
	/// <summary>
	/// When set (toggled with U), particles use _Falsa_Rareza instead of the selected card's
	/// rarity.
	/// </summary>
	private bool _Block_Rareza;
	/// <summary>
	/// Kept between 1 and 5 by the J and K keys; 5 matches no colour case, so the previous colour
	/// stays.
	/// </summary>
	private int _Falsa_Rareza=1;
    private int[] RarezasFichas = new int[5];
	private int[] Ids_fichas = new int[5];

	private bool sobre_avierto;
	private SoundManager sound;

	private AsyncOperation async;
	public static bool rateaLaApp=false;
	private GameObject ControlTextura;
	private GameObject arrayCaras;
    public GameObject locked;
    public GameObject unlocked;
	public GameObject doorON;
	public GameObject doorOFF;
	public Animator animatorLogo;

	public bool Sobre_On {
		get { return this.sobre_avierto; }
	}

	// Use this for initialization
	void Start ()
	{
		sound = FindObjectOfType<SoundManager> ();
		this._indice = -1;
		datosFichas = this.GetComponent<DatosFichas> ();
		packsManager = FindObjectOfType<Packs> ();
		arrayCaras = GameObject.Find ("Caras");

      
	}
	
	// Update is called once per frame
	void Update ()
	{
		ControlPosiciones ();
		if (_Block_Rareza) {
			ControlColorRareza (_Falsa_Rareza);
		} else if (_indice >= 0 && _indice < 5) {
			ControlColorRareza (RarezasFichas [_indice]);
			BotonesYTextoDeLasFichas ();
		}
		if (_Fondo_negro_onEnable) {
			Aparecer_fondo_Negro ();

			//************ Movil *******************
			if (Input.touchCount > 0) {
				Touch theTouch = Input.GetTouch (0);

				bool tapFinal = false;


				switch (theTouch.phase) {
				case TouchPhase.Began:
					_toquePosIni = theTouch.position;
					break;
				case TouchPhase.Ended:
				case TouchPhase.Canceled:
					_toquePosFin = theTouch.position;

					tapFinal = true;
					break;
				}
				// A leftward swipe of at least a fifth of the screen width advances; e.g. on a
				// 1080-pixel screen it must travel 216 pixels. The start position is the one
				// stored on an earlier Began phase.
				if (this._indice < _Fichas.Length - 1 && tapFinal == true) {
					if (_toquePosIni.x > _toquePosFin.x && Mathf.Abs (_toquePosFin.x - _toquePosIni.x) >= Screen.width / 5) {
						this._indice ++;
					   
						DesactivarSol ();
						sound.PlayFx (3);
					}
				}
				// A rightward swipe of the same length moves back, never below 0.
				if (this._indice > 0 && tapFinal == true) {
					if (_toquePosIni.x < _toquePosFin.x && _toquePosFin.x - _toquePosIni.x >= Screen.width / 5) {
						this._indice --;
						DesactivarSol ();
						sound.PlayFx (3);
                    
					}
				}

			}
			//************ Movil *******************
			if (_indice > 0 && Input.GetKeyUp (KeyCode.RightArrow)) {
				this._indice --;
				DesactivarSol ();
			}
			if (_indice < _Fichas.Length - 1 && Input.GetKeyUp (KeyCode.LeftArrow)) {
				this._indice ++;
				DesactivarSol ();
			}
          
			if (Input.GetKeyUp (KeyCode.U)) {
				if (_Block_Rareza) {
					_Block_Rareza = false;
				} else {
					_Block_Rareza = true;
				}
			}
			if (_Falsa_Rareza < 5 && Input.GetKeyUp (KeyCode.J)) {
				_Falsa_Rareza++;
			}
			if (_Falsa_Rareza > 1 && Input.GetKeyUp (KeyCode.K)) {
				_Falsa_Rareza--;
			}
		} else {
			hide_fondo_Negro ();
		}
       

	}

	//***************VISIONFICHAS

	public void ControlDeEstado_salida_fichas (bool active)
	{
		_salida_fichas.SetActive (active);
	
	}

	public void ControlDeEstado_fichas_sacadas (bool active)
	{
        
		// i runs alongside the foreach so the i-th hidden card takes the i-th entries of every
		// DatosFichas array, which must be at least as long as _Fichas_ocultas.
		int i = 0;
		// No card is selected until the user swipes, so Update skips colours and labels meanwhile.
		this._indice = -1;
		foreach (GameObject _F in _Fichas_ocultas) {
			_Fichas_ocultas [i].SetActive (active);
			if (active) {
				Debug.Log (_F.ToString ());
				Texture2D face = arrayCaras.GetComponent<FaceLoader> ().GetPlayerfaceTexture (datosFichas.Ids [i]);
				_Fichas_ocultas [i].GetComponent<TextureGeneratorPacks> ().asignaTextura (true, datosFichas.Tops [i], datosFichas.Bots [i], datosFichas.Lefs [i], datosFichas.Rigs [i], datosFichas.Rars [i], face);
				_Fichas_ocultas [i].GetComponent<TextureGeneratorPacks>().ProtectedOnEnable (false);
				RarezasFichas [i] = datosFichas.Rars [i];
				Ids_fichas [i] = datosFichas.Ids [i];
			}
			i++;
		
		}
        
		_Packs.GetComponent<Packs> ().UpdatePendingPacks ();

		_sistema_particulas_principal.gameObject.SetActive (active);
		// Set true even when hiding; FondoNegroOnDisable clears it after this call returns.
		sobre_avierto = true;
	}
	
	public void FondoNegroOnEnable ()
	{
		// Restarting the clock makes Aparecer_fondo_Negro fade from transparent.
		_starTime = Time.time;
		_escenaFichas.SetActive (true);
		this._Fondo_negro_onEnable = true;
	}

	public void FondoNegroOnDisable ()
	{
		this._starTime = Time.time;
		_indice = -1;
		_escenaFichas.SetActive (false);
		this._Fondo_negro_onEnable = false;
		_Puertas.GetComponent<Animator> ().Play ("DoorClose");
		_Puertas.GetComponent<Animator> ().SetBool ("HasPressButton", false);
		// Must run before sobre_avierto is cleared below, since this call sets it true.
		ControlDeEstado_fichas_sacadas (false);

		doorON.SetActive (false);
		doorOFF.SetActive (false);
		sobre_avierto = false;
		datosFichas.ResetValues ();
		
		Debug.Log("Se han activado los botones de la pantalla de sobres");
      
		// The lock visuals are swapped only when the pending count is negative.
		if (User.pendingPacks < 0) {
			unlocked.SetActive (false);
			locked.SetActive (true);
			Debug.Log ("desactivar puertaON");
			doorON.SetActive (false);
		}


		if (PlayerPrefs.GetInt ("SelectionTutorial") == 1) {
			UIOverlayManager.CreateWelcomeLineUpMessage ();
		}

	}

	public void LoadHome ()
	{
		sound.PlayFx (1);
		Application.LoadLevel ("Home");
	}

	public void GoSelection ()
	{
		Application.LoadLevel ("Selection");
	}

	public void Activar_particulas_rarezas ()
	{
		ActivarSol ();
	}

	public void CompartirFacebook ()
	{
		UIOverlayManager.CreateTokkenFaccebookScreenshoot (Ids_fichas [0], Ids_fichas [1], Ids_fichas [2], Ids_fichas [3], Ids_fichas [4]);

		// Reports league when positive, otherwise the legend rank.
		if (User.league > 0) {
			AnalyticsPRINOTRA.Event_Shared_pack_opened (User.league);
		} else {
			AnalyticsPRINOTRA.Event_Shared_pack_opened (User.legendRank);
		}

		StartCoroutine (esperaParaRatear ());

	}
	
	/// <summary>
	/// For each card relative to the index: cards before it get Izq and Derder with Der cleared,
	/// plus Izqizq if two or more before; cards after get Der, plus Derder if two or more after;
	/// the selected card clears all four. E.g. index 2: card 0 Izq, Izqizq, Derder; card 1 Izq,
	/// Derder; card 3 Der; card 4 Der, Derder. At -1 every card counts as after.
	/// </summary>
	private void ControlPosiciones ()
	{
		int i = 0;
		foreach (GameObject _F in _Fichas) {
			if (_indice > i) {
				_Fichas [i].GetComponent<Animator> ().SetBool ("Izq", true);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Der", false);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Derder", true);
				if (_indice > i + 1) {
					_Fichas [i].GetComponent<Animator> ().SetBool ("Izqizq", true);
					_Fichas [i].GetComponent<Animator> ().SetBool ("Der", false);
					_Fichas [i].GetComponent<Animator> ().SetBool ("Derder", true);
				
				} else
					_Fichas [i].GetComponent<Animator> ().SetBool ("Izqizq", false);

			} else if (_indice < i) {
				_Fichas [i].GetComponent<Animator> ().SetBool ("Der", true);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Izq", false);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Izqizq", false);
				if (_indice < i - 1) {
					_Fichas [i].GetComponent<Animator> ().SetBool ("Derder", true);
					_Fichas [i].GetComponent<Animator> ().SetBool ("Izq", false);
					_Fichas [i].GetComponent<Animator> ().SetBool ("Izqizq", false);
				} else
					_Fichas [i].GetComponent<Animator> ().SetBool ("Derder", false);
                
                
			} else {
				_Fichas [i].GetComponent<Animator> ().SetBool ("Izqizq", false);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Izq", false);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Der", false);
				_Fichas [i].GetComponent<Animator> ().SetBool ("Derder", false);
			}
			i++;
		}
	}
	
	private void Aparecer_fondo_Negro ()
	{    
		// Color.Lerp clamps progress to 0..1, so alpha holds at 0.9 once 1 / speed seconds have
		// passed.
		float prog_Aparecer_fondo_negro = (Time.time - this._starTime) * this._velocidad_de_transicion_de_color;
		Color _colorFondoNegro = Color.Lerp (new Color (0f, 0f, 0f, 0f), new Color (0f, 0f, 0f, 0.9f), prog_Aparecer_fondo_negro);
		this._fondo_negro.color = _colorFondoNegro;
		if (_Debug)
			Debug.Log ("Time.time = " + Time.time.ToString ());
	}
	
	private void BotonesYTextoDeLasFichas ()
	{

		_Nombre.text = datosFichas.Nombres [this.Indice];
		_Equipo.text = datosFichas.Equipos [this.Indice];

	}

	private void hide_fondo_Negro ()
	{
		float prog_Aparecer_fondo_negro = (Time.time - this._starTime) * this._velocidad_de_transicion_de_color;
		// Runs every frame while the flag is off, taking alpha from 0.9 to 0 measured from the
		// last start time.
		Color _colorFondoNegro = Color.Lerp (new Color (0f, 0f, 0f, 0.9f), new Color (0f, 0f, 0f, 0f), prog_Aparecer_fondo_negro);
		this._fondo_negro.color = _colorFondoNegro;
		if (_Debug)
			Debug.Log ("Time.time = " + Time.time.ToString ());
	}
   
	private void DesactivarSol ()
	{
		this._sistema_particulas_principal.gameObject.SetActive (false);
	}

	private void ActivarSol ()
	{
		_sistema_particulas_principal.gameObject.SetActive (true);
	}

	/// <summary>
	/// Rarities 1 to 4 map to white, blue, green and gold on both particle systems; any other value
	/// leaves their start colours unchanged.
	/// </summary>
	private void ControlColorRareza (int a)
	{
		switch (a) {
		case 1:
			this._sistema_particulas_principal.startColor = blanco;
			this._sistema_particulas_secundario.startColor = blanco;
			break;
		case 2:
			this._sistema_particulas_principal.startColor = azul;
			this._sistema_particulas_secundario.startColor = azul;
			break;
		case 3:
			this._sistema_particulas_principal.startColor = verde;
			this._sistema_particulas_secundario.startColor = verde;
			break;
		case 4:
			this._sistema_particulas_principal.startColor = dorado;
			this._sistema_particulas_secundario.startColor = dorado;
			break;
        }     
    }

	void PuertasOnEnable ()
	{
	}
    
	void PuertasOnDisable ()
	{
	}

	/// <summary>
	/// Waits 1.5 seconds after sharing, then raises the static flag and sets the analytics
	/// placement.
	/// </summary>
	public System.Collections.IEnumerator esperaParaRatear ()
	{
		yield return new WaitForSeconds (1.5f);
		rateaLaApp = true;
		MandaEventoShow ();
	}

	public void ActivarBotones ()
	{
		packsManager.botonSobresDisponibles.interactable = true;
		packsManager.backButton.interactable = true;
	}

	void MandaEventoShow ()
	{

		// Only records the placement; no event is sent here.
		AnalyticsPRINOTRA.placement = "compartir_sobre";

	
	}
}
