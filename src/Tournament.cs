using System;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;
using LionFramework.UI;

public class Tournament
{
	// Indica el estado del torneo
	public static TournamentStatus status = TournamentStatus.unregistered;

	// Indica la ronda del torneo en la que nos encontramos
	public static TournamentRound round = TournamentRound.quarterFinals;

	// Indica el resultado de la ronda correspondiente
	public static TournamentRoundStatus roundStatus = TournamentRoundStatus.notPlayed;

	public static List<string> rivalImages;
	private static List<RewardPRINOTRA> rewardList = new List<RewardPRINOTRA> ();

	public static Dictionary<int,CardData> lineup;

	/// <summary>
	/// Método para derivar las variables de sesión locales a  partir del json de la respuesta del servicio
	/// </summary>
	/// <param name="data">Datos del json de la respuesta del servicio</param> 
	public static void Init (JSONNode data)
	{
		// Inicialización de la ronda en la que se encuentra el usuario
		Tournament.round = (TournamentRound)int.Parse (data ["round"].Value);

		// Inicialización del estado de la ronda en la que se encuentra el usuario
		Tournament.roundStatus = (TournamentRoundStatus)int.Parse (data ["round_status"].Value);

		// Inicialización del estado del torneo
		Tournament.status = (TournamentStatus)int.Parse (data ["status"].Value);

		// Inicialización de las imágenes de los rivales en el torneo
		string fbIDs = data ["id_fb_rivals"].Value;
		string[] rivalIDs = fbIDs.Split (new string[] { "," }, StringSplitOptions.RemoveEmptyEntries);

		rivalImages = new List<string>();
		foreach (string rivalID in rivalIDs) {
			rivalImages.Add(rivalID);
		}
	}

	/// <summary>
	/// Método que añade una recompensa
	/// </summary>
	/// <param name="type">Tipo de recompensa</param>
	/// <param name="quantity">Cantidad de recompensa</param>
	public static void AddReward (RewardTypes type, int quantity)
	{
		rewardList.Add (new RewardPRINOTRA (type, quantity));
	}

	/// <summary>
	/// Método que devuelve una recompensa en concreto
	/// </summary>
	/// <param name="position">Posición de la recompensa</param>
	/// <returns>RewardPRINOTRA</returns>
	public static RewardPRINOTRA GetReward (int position){
		return rewardList[position];
	}

	/// <summary>
	/// Método que devuelve la lista de recompensas
	/// </summary>
	/// <returns>Lista con las recompensas</returns>
	public static List<RewardPRINOTRA> GetRewardList(){
		return rewardList;
	}

	/// <summary>
	/// Método que indica que el estado del torneo pasa a inscrito
	/// </summary>
	public static void SignIn ()
	{
		// Nuevo estado de la ronda: no jugada
		Tournament.roundStatus = TournamentRoundStatus.notPlayed;

		// El usuario comienza en la ronda de cuartos
		Tournament.round = TournamentRound.quarterFinals;

		// El torneo pasa a estado inscrito
		Tournament.status = TournamentStatus.registered;
	}

	/// <summary>
	/// Método que indica que se ha ganado el partido correspondiente
	/// </summary>
	public static void WinMatch ()
	{
		// Cambiar estado de la ronda: ganada
		Tournament.roundStatus = TournamentRoundStatus.won;

		// Si no es la final cambiamos a la siguiente ronda
		if (Tournament.round < TournamentRound.final) {
			Tournament.round = (TournamentRound)((int)Tournament.round + 1);

			// Nuevo estado de la ronda: no jugada
			Tournament.roundStatus = TournamentRoundStatus.notPlayed;
		}
	}

	/// <summary>
	/// Método que indica que se ha empatado el partido correspondiente
	/// </summary>
	public static void DrawMatch ()
	{
		// Cambiar estado de la ronda: no jugada
		Tournament.roundStatus = TournamentRoundStatus.notPlayed;
	}

	/// <summary>
	/// Método que indica que se ha perdido el partido correspondiente
	/// </summary>
	public static void LoseMatch ()
	{

		// Cambiar estado de la ronda: perdida
		Tournament.roundStatus = TournamentRoundStatus.lost;
	}

	/// <summary>
	/// Método que indica que el estado del torneo pasa a no inscrito
	/// </summary>
	public static void CollectReward ()
	{
		// El torneo pasa a estado no inscrito
		Tournament.status = TournamentStatus.unregistered;

		GPGServices.AddTournamentPlayed ();
	}
}

/// <summary>
/// Tiene la información sobre la interfaz de la escena del torneo
/// </summary>
public class TournamentController : MonoBehaviour {

	public static TournamentController instance;
	public Transform mainCanvasOverlay;

	// Referencia de la plantilla
	public LineUpCardUI[] lineUpCards;

	public ImagenesTorneo imagesContainer;

	// Referencias a los textos info 
	public Text phaseText;

	// Control del partido jugado
	public ServicesTournament servicesTournament;

	//Sección de rivales en el torneo
	[Header("Rivals on Path")]
	public Image MatchPathIzquierda;
	public Image MatchIzquierda;
	public Image PathIzquierda;
	public Image MatchPathCentral;
	public Image MatchCentral;
	public Image MatchPathDerecha;
	public Image MatchDerecha;
	public Image PathDerecha;

	// Sección de los resultados de los partidos
	[Header("Matches Status")]
	public GameObject ticDerecho;
	public GameObject crossDerecho;
	public GameObject ticCentral;
	public GameObject crossCentral;
	public GameObject ticIzquierdo;
	public GameObject crossIzquierdo;

	[Header("Image Path")]
	public Image matchPathIzqPhoto;
	public Image matchPathCenPhoto;
	public Image matchPathDerPhoto;
	public Image matchIzqPhoto;
	public Image matchCenPhoto;
	public Image matchDerPhoto;

	// Sección de los botones del juego
	[Header("Buttons")]
	public Button jugarPartido;
	public Button recogerRecompensa;

	//Panel de recompensas
	public Transform rewardsParent;
	public WelcomeToTheTournament welcomeAnimationRoot;
	public List<RewardUIController> rewardUIList;

	private bool torneoGanado;
	private List<KeyValuePair<int, CardData>> localLineUp;
	private List<KeyValuePair<int, CardData>> localCollection;

	/// <summary>
	/// Se inicializan las variables
	/// </summary>
	void Awake(){
		instance = this;
		UIOverlayManager.SetMainCanvasOverlay(mainCanvasOverlay.transform);
	}

	/// <summary>
	/// Called in the first frame update.
	/// Se recogen las ogbjetos de donde se tiene que cambiar la infromación.
	/// </summary>
	void Start () {
		// Carga una copia de la lista de cartas para utilizar en el Renderizado.
		localCollection = new List<KeyValuePair<int, CardData>>(User.instance.collection.ToList());

		// Ordenamiento de las listas
		SortLists();

		// Se establece el estado del torneo
		CambiarEstadoMatch(Tournament.round, Tournament.roundStatus);

		servicesTournament = ServicesTournament.GetInstance ();

		// Carga de la imagen
		LoadImage(FacebookFacade.userFBId, matchIzqPhoto);
		LoadImage(FacebookFacade.userFBId, matchCenPhoto);
		LoadImage(FacebookFacade.userFBId, matchDerPhoto);
		LoadImgEnemyTorneos();

		SetupRewards();
	}

	/// <summary>
	/// Will configure the three rewards UIs.
	/// </summary>
	void SetupRewards(){
		rewardUIList[0].SetReward(Tournament.GetReward(0));
		rewardUIList[1].SetReward(Tournament.GetReward(1));
		rewardUIList[2].SetReward(Tournament.GetReward(2));
	}

	/// <summary>
	/// Update is called once per frame
	/// Update llamado cada frame
	/// </summary>
	void Update()
	{
		// Set back button action
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			if(UIOverlayHasSidoRetado.instance != null)
			{
				UIOverlayHasSidoRetado.instance.RechazarReto();
			}
			else
			{
				GoHome();
			}
		}
	}

	/// <summary>
	/// Se recogen las cartas que tiene el usuario y se llena el disposivo que se agrega a la escena
	/// local variable la cola se hace con solo tipos de carta (Tiene que tener todas las características de la carta)
	/// El bucle se hace para rellenar todos los huecos en el dispositivo.
	/// Se realiza la llamada a la función que carga la imagen y el texto.
	/// </summary>
	public void FillLineUp(){

		for (int i = 0; i < lineUpCards.Count (); i++) {
			if (i < localLineUp.Count) {
				lineUpCards [i].Init (localLineUp.ElementAt (i).Value);
			} else { 
				lineUpCards [i].Init (null);
			}
			lineUpCards [i].UpdateInterfaceData ();
		}
	}

	public void FillSpecificLineUp(int i){
		lineUpCards [i].GetComponent<Animator> ().enabled = true;
		lineUpCards [i].Init (localLineUp.ElementAt (i).Value);
	}

	/// <summary>
	/// Función para ordenar la cola y la colección del jugador siguiendo el criterio establecido por rareza y por fuerza (un poder mayor que otro)
	/// Esto se hace antes de cargar la cola en el área del dispositivo.
	/// </summary>
	void SortLists()
	{
		// Añadir las cartas desde el Diccionario
		localCollection = localCollection.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();

		// Debe cargar las cartas desde el diccionario
		localLineUp = new List<KeyValuePair<int, CardData>>(User.instance.tournamentLineUpCards.ToList());

		// Colección - Debe cargar las cartas desde la coleccion
		localLineUp = localLineUp.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();

		if (PlayerPrefs.HasKey ("startTournament")) {
			welcomeAnimationRoot.gameObject.SetActive (true);
			welcomeAnimationRoot.Init (localLineUp);
			PlayerPrefs.DeleteKey ("startTournament");
		} else {
			FillLineUp ();
		}

	}

	/// <summary>
	/// Función que redirige al menú/home.
	/// Se desconecta de photon y desactiva la administración remota de mensajes.
	/// Se carga la escena llamada home
	/// </summary>
	public void GoHome ()
	{
		PhotonNetwork.isMessageQueueRunning = false;
		UnityEngine.SceneManagement.SceneManager.LoadScene ("Home");
	}

	/// <summary>
	///  Método que coge la ronda y el estado actual para cambiar la imagen de la pantalla del torneo
	/// </summary>
	/// <param name="partido">Numero de la ronda</param>
	/// <param name="resultado">Estado de la ronda</param>
	public void CambiarEstadoMatch(TournamentRound partido, TournamentRoundStatus resultado)
	{
		// Cambiar el texto de la fase de forma dinámica.
		SetPhaseText(partido);

		if (partido == TournamentRound.quarterFinals)
		{
			if (resultado == TournamentRoundStatus.notPlayed)
			{
				SetQuarterFinalsStatus (TournamentRoundStatus.notPlayed);
			}
			else if (resultado == TournamentRoundStatus.lost){
				SetButtonGetReward();
				SetQuarterFinalsStatus (TournamentRoundStatus.lost);
					
				// Analytics
				MandarEventoFinish(TournamentRound.quarterFinals, TournamentRoundStatus.lost);
			}

		}
		else if (partido == TournamentRound.semiFinals)
		{
			// Siempre ganas en cuartos si estas aquí
			SetQuarterFinalsStatus (TournamentRoundStatus.won);

			// Sabes el resultado de el semifinal
			if (resultado == TournamentRoundStatus.notPlayed)
			{
				SetSemifinalStatus (TournamentRoundStatus.notPlayed);
			}
			else if (resultado == TournamentRoundStatus.lost){
				SetButtonGetReward();
				SetSemifinalStatus (TournamentRoundStatus.lost);

				// Analytics
				MandarEventoFinish(TournamentRound.semiFinals, TournamentRoundStatus.lost);
			}
		}
		else if (partido == TournamentRound.final)
		{
			// Ganas el semifinal
			SetQuarterFinalsStatus (TournamentRoundStatus.won);
			SetSemifinalStatus (TournamentRoundStatus.won);
	
			// Mostrar el estado de la final
			if (resultado == TournamentRoundStatus.won) 
			{
				this.SetButtonGetReward ();
				SetFinalStatus (TournamentRoundStatus.won);

				// Analytics
				MandarEventoFinish(TournamentRound.final, TournamentRoundStatus.won);

				torneoGanado = true;
			}
			else if (resultado == TournamentRoundStatus.lost) 
			{
				this.SetButtonGetReward ();
				SetFinalStatus (TournamentRoundStatus.lost);
				// Analytics
				MandarEventoFinish(TournamentRound.final, TournamentRoundStatus.lost);
			} 
			else if (resultado == TournamentRoundStatus.notPlayed) 
			{
				SetFinalStatus (TournamentRoundStatus.notPlayed);
			}
		}
	}

	public bool isTournamentWon () {
		return torneoGanado;
	}

	/// <summary>
	/// Cambia los botónes de la interfaz para poder coger los premios/recomepnsas.
	/// PLay - Oculto
	/// CollectReward - Activado.
	/// </summary>
	public void SetButtonGetReward()
	{
		jugarPartido.gameObject.SetActive(false);
		if(!HasWonAnyReward())
		{
			recogerRecompensa.GetComponentInChildren<I18N>(true).key = "bt_continue";
		}
		recogerRecompensa.gameObject.SetActive(true);
	}

	/// <summary>
	/// Devuelve si el usuario ha ganado algun premio del torneo. 
	/// </summary>
	bool HasWonAnyReward()
	{
		return Tournament.round != TournamentRound.quarterFinals;
	}

	/// <summary>
	///  Método que recoge el estado de la ronda de cuartos de final para cambiar la imagen del torneo
	/// </summary>
	/// <param name="status">Estado de la ronda</param>
	public void SetQuarterFinalsStatus(TournamentRoundStatus status)
	{
		RewardUIController rewardController = rewardUIList[0];
		// Si es que todavía no ha jugado
		if (status == TournamentRoundStatus.notPlayed) {
			MatchIzquierda.sprite = imagesContainer.path_current;
			MatchPathIzquierda.sprite = imagesContainer.match_current;
			rewardController.ActivatePadlockAnimation();
			matchIzqPhoto.color = new Color (1, 1, 1, 1);
		} 
		// Si es que ha ganado la ronda de cuartos de final
		if (status == TournamentRoundStatus.won) 
		{
			MatchIzquierda.sprite = imagesContainer.path_won;
			MatchPathIzquierda.sprite = imagesContainer.match_won;
			rewardController.SetAsWon();
			ticIzquierdo.SetActive (true);
			matchIzqPhoto.color = new Color (1, 1, 1, 0);
			matchPathIzqPhoto.color = new Color (1, 1, 1, 1);
		}
		// Si es que ha perdido la ronda de cuartos de final
		if (status == TournamentRoundStatus.lost) 
		{
			MatchIzquierda.sprite = imagesContainer.path_current;
			MatchPathIzquierda.sprite = imagesContainer.match_lost;
			rewardController.SetAsLost();
			crossIzquierdo.SetActive (true);
			matchIzqPhoto.color = new Color (1, 1, 1, 1);
			matchPathIzqPhoto.color = new Color (1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Método que recoge el estado de la ronda de semifinales para cambiar la imagen del torneo
	/// </summary>
	/// <param name="status">Estado de la ronda</param>
	public void SetSemifinalStatus(TournamentRoundStatus status)
	{
		RewardUIController rewardController = rewardUIList[1];
		// Si es que todavía no ha jugado
		if (status == TournamentRoundStatus.notPlayed) 
		{
			MatchCentral.sprite = imagesContainer.path_current;
			MatchPathCentral.sprite = imagesContainer.match_current;
			rewardController.ActivatePadlockAnimation();
			PathIzquierda.sprite = imagesContainer.dot_path_current;
			matchCenPhoto.color = new Color (1, 1, 1, 1);
		} 
		// Si es que ha ganado la ronda de semifinal
		if (status == TournamentRoundStatus.won) 
		{
			MatchCentral.sprite = imagesContainer.path_won;
			MatchPathCentral.sprite = imagesContainer.match_won;
			rewardController.SetAsWon();
			PathIzquierda.sprite = imagesContainer.dot_path_won;
			ticCentral.SetActive (true);
			matchCenPhoto.color = new Color (1, 1, 1, 0);
			matchPathCenPhoto.color = new Color (1, 1, 1, 1);
		}
		// Si es que ha perdido la ronda de semifinal
		if (status == TournamentRoundStatus.lost) 
		{
			MatchCentral.sprite = imagesContainer.path_current;
			MatchPathCentral.sprite = imagesContainer.match_lost;
			rewardController.SetAsLost();
			PathIzquierda.sprite = imagesContainer.dot_path_current;
			crossCentral.SetActive (true);
			matchCenPhoto.color = new Color (1, 1, 1, 1);
			matchPathCenPhoto.color = new Color (1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Método que recoge el estado de la ronda de final para cambiar la imagen del torneo
	/// </summary>
	/// <param name="status">Estado de la ronda</param>
	public void SetFinalStatus(TournamentRoundStatus status)
	{
		RewardUIController rewardController = rewardUIList[2];
		// Si es que todavía no ha jugado
		if (status == TournamentRoundStatus.notPlayed) 
		{
			MatchDerecha.sprite = imagesContainer.path_current;
			MatchPathDerecha.sprite = imagesContainer.match_current;
			rewardController.ActivatePadlockAnimation();
			PathDerecha.sprite = imagesContainer.dot_path_current;
			matchDerPhoto.color = new Color (1, 1, 1, 1);
		} 
		// Si es que ha ganado la ronda de final
		if (status == TournamentRoundStatus.won) 
		{
			MatchDerecha.sprite = imagesContainer.path_won;
			MatchPathDerecha.sprite = imagesContainer.match_won;
			rewardController.SetAsWon();
			PathDerecha.sprite = imagesContainer.dot_path_won;
			ticDerecho.SetActive (true);
			matchDerPhoto.color = new Color (1, 1, 1, 0);
			matchPathDerPhoto.color = new Color (1, 1, 1, 1);
		}
		// Si es que ha perdido la ronda de final
		if (status == TournamentRoundStatus.lost) 
		{
			MatchDerecha.sprite = imagesContainer.path_current;
			MatchPathDerecha.sprite = imagesContainer.match_lost;
			rewardController.SetAsLost();
			PathDerecha.sprite = imagesContainer.dot_path_current;
			crossDerecho.SetActive (true);
			matchDerPhoto.color = new Color (1, 1, 1, 1);
			matchPathDerPhoto.color = new Color (1, 1, 1, 1);
		}
	}

	/// <summary>
	/// Método que empieza el partido
	/// </summary>
	public void PlayMatch()
	{
		// Hacer el partido
		PhotonManager.instance.StartTournamentMatch();
	}

	/// <summary>
	/// Texto auxiliar para establecer el texto correcto de fase/ronda.
	/// </summary>
	/// <param name="round"></param>
	public void SetPhaseText(TournamentRound round){
		string key = "text_Final";
		if (round == TournamentRound.quarterFinals) {
			key = "text_cuartos";
		} else if (round == TournamentRound.semiFinals) {
			key = "text_SemiFinal";
		}
		phaseText.text = I18NDictionary.Get (key, false);
	}

	/// <summary>
	/// Método que recoge las recompensas del torneo
	/// </summary>
	public void GetReward()
	{
		servicesTournament.ReceiveReward();
	}

	public void RewardOverlay(RewardPRINOTRA reward){
		UIOverlayManager.CrearOverlayFinTorneo(GetNumWins(), reward, rewardsParent);
	}

	public int GetNumWins(){
		int wins = (int)Tournament.round;
		if(Tournament.roundStatus != TournamentRoundStatus.won)
			wins--;
		return wins;
	}

	public void SetEnemyPhoto(string enemyID)
	{
		// Cargar env los rivales
		int i = 0;
		foreach (string rivalID in Tournament.rivalImages) {
			if (rivalID == enemyID) {
				switch (i) {
				case 0:
					{
						LoadImage (rivalID, matchPathIzqPhoto.GetComponentInChildren<Image>());
						break;
					}
				case 1:
					{
						LoadImage (rivalID, matchPathCenPhoto.GetComponentInChildren<Image>());
						break;
					}
				case 2:
					{
						LoadImage (rivalID, matchPathDerPhoto.GetComponentInChildren<Image>());
						break;
					}
				default:
					break;
				}
			}
			i++;
		}
	}

	public void MandarEventoFinish (TournamentRound round, TournamentRoundStatus resultadoFinal = TournamentRoundStatus.lost)
	{
		int liga;
		if (DivisionManager.instance.IsMaxDivision(User.instance.league)) {
			liga = User.instance.legendRank; 
		} else {
			liga = User.instance.league;
		}

		// Mandar evento si ha quedado por cuartos de final, Semifinales, Final o si a ganado
		if (round == TournamentRound.quarterFinals)
		{
			AnalyticsPRINOTRA.Finished_Tournament(liga, 0, 0);
		}
		else if (round == TournamentRound.semiFinals)
		{
			AnalyticsPRINOTRA.Finished_Tournament(liga, 1, 1);
		}
		else if (resultadoFinal == TournamentRoundStatus.lost)
		{
			AnalyticsPRINOTRA.Finished_Tournament(liga, 2, 3);
		}
		else
		{
			AnalyticsPRINOTRA.Finished_Tournament(liga, 3, 5);
		}
	}
	void LoadImgEnemyTorneos()
	{
		foreach (string rivalID in Tournament.rivalImages) {
			// Evitar que pete el sistema
			if (string.IsNullOrEmpty (rivalID) || rivalID == "0") {
				continue;
			}
			FacebookFacade.instance.AddObserver(FacebookFacade.Events.LoadImage, LoadRivalPicture, rivalID);
			FacebookFacade.instance.LoadRivalImage (rivalID);
		}
	}

	void LoadRivalPicture()
	{
		// Cargar env los rivales
		foreach (string rivalID in Tournament.rivalImages) {
			if(string.IsNullOrEmpty(rivalID) || rivalID == "0") {
				continue;
			}
			SetEnemyPhoto (rivalID);
			FacebookFacade.instance.RemovePicture (rivalID);
		}
	}

	void LoadImage(string userFBID, Image imageTarget)
	{
		Sprite picture = FacebookFacade.instance.GetImage(userFBID);

		if (picture == null) {
			return;
		}

		imageTarget.sprite = picture;
	}
}
