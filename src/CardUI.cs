/*
 * Renders a card prefab from a CardData and routes pointer input to one of two sibling
 * controllers. Init stores the data and derives scene flags from the active scene name, or in Home
 * from whether the LineupHolder and CollectionHolder objects are active. It then initialises both
 * controllers with this component, looks up the rarity colour set once, and passes it to each
 * visual step in a fixed order. Locked cards (isActive false) use the locked colour set and show
 * no stats or shiny effects. The Begin/Pointer handlers depend on the scene flags, so they only do
 * anything after Init or InitIngameData has run.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Unity adds both controllers whenever this component is added, so the GetComponent lookups in
/// Init and InitIngameData find them.
/// </summary>
[RequireComponent(typeof(IngameCardController))]
[RequireComponent(typeof(SelectionCardController))]
public class CardUI : MonoBehaviour {
	#region Public Objects

	[Header("GruposVisibilidad")]

	public GameObject CaraA;
	public GameObject CaraB;

	/// <summary>
	/// InitInitActivado toggles these two in opposite directions: the first shows for active cards,
	/// the second for locked ones.
	/// </summary>
	public GameObject PiezasActivado;
	public GameObject PiezasBloqueado;

	[Header("Cabecera")]
	public Text nameText;
	public Image headerBackShiny;

	[Header("Fondo")]
	public GameObject BackgroundTint;

	[Header("Stats")]
	public Text topText;
	public Text bottomText;
	public Text leftText;
	public Text rightText;
	public Image statsStroke;

	[Header("Stats Shiny")]
	public Image fondoShinyNorm;

	[Header("Caras")]
	public Image faceSprite;
	public Image faceLockedSprite;
	public Image faceLockedBackground;
	public Image faceLockedMarco;

	[Header("Posicion")]
	public Text positionText;
	public Image bgPosicion;

	[Header("Counter")]
	public Text counterText;
	public Image counterSprite;
	public GameObject counterBlock;

	[Header("New")]
	public GameObject newIcon;
	public RuntimeAnimatorController arabeController;
	public RuntimeAnimatorController chinoController;

	[Header("Otros")]
	public GameObject glowLines;
	public GameObject numberGlowLines;

	/// <summary>
	/// InitPerlasRareza shows only the entries whose index is below the card's rarity, so the
	/// number of visible pearls equals the rarity, capped at the array length.
	/// </summary>
	public Image[] imgPerlasRareza = new Image[5];

	public Text teamNameOwned;

	/// <summary>
	/// After InitShiny exactly one of these three groups is active: nonShinyPieces for non-shiny
	/// cards, shinyPiecesMaxRarity for shiny cards of rarity 4 or more, shinyPieces for other shiny
	/// cards.
	/// </summary>
	public List<GameObject> nonShinyPieces;
	public List<GameObject> shinyPieces;
	public List<GameObject> shinyPiecesMaxRarity;

	public Image efectoShinyBase;
	public Image efectoShinyStats;

	#endregion

	private IngameCardController ingameController;
	private SelectionCardController selectionController;

	#region Public variables
	/// <summary>
	/// Detail views leave the duplicate counter untouched and never show the new-card marker.
	/// </summary>
	[HideInInspector]
	public bool isDetail;
	/// <summary>
	/// False renders the card as locked: locked colours and face, no stat values, no shiny effect
	/// and no selling.
	/// </summary>
	[HideInInspector]
	public bool isActive;
	#endregion

	#region Private State Vars
	/// <summary>
	/// Set by Init; the getters, CartaPulsada and every Init step read it, so they need Init to
	/// have run first.
	/// </summary>
	private CardData data;

	#endregion

	/// <summary>
	/// Flags that show which scene we are in, so we can avoid unnecessary calculations
	/// </summary>
	[HideInInspector]
	public bool isIngame;
	[HideInInspector]
	public bool isSeleccion;
	[HideInInspector]
	public bool isColeccion;

	/// <summary>
	/// In-game entry point: always detail and active, and the owner is set only after Init has
	/// fetched and initialised the ingame controller.
	/// </summary>
	public void Init(Player player, CardData data) {
		Init (data, true, true);
		ingameController.SetOwner (player);
	}
		
	/// <summary>
	/// Data and scene flags are set before the controllers' Init and the visual steps, which read
	/// them; InitShiny runs after InitPlayerData so shiny colours replace the plain ones on the
	/// shared text and background fields.
	/// </summary>
	public void Init (CardData cd, bool detail, bool active = false) {
		data = cd;
		InitSceneFlags (detail, active);
		if (ingameController == null) {
			ingameController = this.GetComponent<IngameCardController> ();
		}
		ingameController.Init (this);

		if (selectionController == null)
		{
			selectionController = this.GetComponent<SelectionCardController>();
		}
		selectionController.Init(this);

		// Fetched once and shared by every step below; the steps that draw locked cards fetch the
		// locked colour set themselves.
		RarityDontDestroy.ColoresCartaRarezas colores = RarityDontDestroy.instance.GetColoresRareza(cd.Rarity);
		InitActivado();
		InitFondos(cd.Rarity, colores);
		InitFaces(cd.Id, colores);
		InitPerlasRareza(cd.Rarity, colores);
		InitCounter(colores);
		InitNewIcon();
		InitPlayerData(colores);
		InitShiny (colores);		
	}

	/// <summary>
	/// Game and Tutorial count as in-game. In Home, selection and collection are panels inside one
	/// scene, so the flags follow whether their holder objects are active; when Find returns null
	/// the dereference throws and the catch turns it into false.
	/// </summary>
	private void InitSceneFlags(bool detail, bool active) {
		isDetail = detail;
		isActive = active;

		string activescene = SceneManager.GetActiveScene().name;
		isIngame = (activescene.Equals("Game") || activescene.Equals("Tutorial"));

		if (activescene.Equals("Home")) {
			try {
				var lineupHolderObj = GameObject.Find ("LineupHolder");
				isSeleccion = lineupHolderObj.gameObject.activeInHierarchy;
			} catch {
				isSeleccion = false;
			}
			try {
				var collectionHolderObj = GameObject.Find ("CollectionHolder");
				isColeccion = collectionHolderObj.gameObject.activeInHierarchy;
			} catch {
				isColeccion = false;
			}
		} else {
			isSeleccion = activescene.Equals ("Selection");
			isColeccion = activescene.Equals ("Collection");
		}
	}

	#region Init Functions

	private void InitActivado() {
		PiezasActivado.SetActive (isActive);
		PiezasBloqueado.SetActive (!isActive);
	}

	private void InitPerlasRareza(int rareza, RarityDontDestroy.ColoresCartaRarezas colores) {
		// Example: rarity 3 shows indices 0, 1 and 2 and hides 3 and 4; the colour is still set on
		// the hidden ones.
		for (int i = 0; i < imgPerlasRareza.Length; i++) {
			bool activarPerlaActual = (i < rareza);
			imgPerlasRareza [i].gameObject.SetActive (activarPerlaActual);
			if (IsShinyActive ()) {
				imgPerlasRareza[i].color = colores.colorPerlasShiny;
			} else {
				imgPerlasRareza [i].color = colores.colorBase;
			}
		}
	}

	/// <summary>
	/// Locked cards tint the background with the locked colour set, but the stats stroke always
	/// uses the rarity colour.
	/// </summary>
	private void InitFondos(int rareza, RarityDontDestroy.ColoresCartaRarezas colores) {
		if (!isActive) {
			RarityDontDestroy.ColoresCartaRarezas coloresBloqueado = RarityDontDestroy.instance.GetColoresBloqueado();
			TintChildren (BackgroundTint.transform, coloresBloqueado.fondo);
		} else {
			TintChildren (BackgroundTint.transform, colores.fondo);
		}
		statsStroke.color = colores.colorBase;
	}

	/// <summary>
	/// Active cards show the face on faceSprite; locked cards put the same face on
	/// faceLockedSprite, with a locked background and a rarity-coloured frame.
	/// </summary>
	private void InitFaces(int idJugador, RarityDontDestroy.ColoresCartaRarezas colores) {
		if (isActive) {
			faceSprite.sprite = FaceLoader.instance.GetPlayerface(idJugador);
		} else {
			faceLockedBackground.color = colores.fondoCaraBloqueado;
			faceLockedSprite.sprite = FaceLoader.instance.GetPlayerface(idJugador);
			faceLockedMarco.color = colores.colorBase;

		}
	}


	#endregion

	#region Tinting

	/// <summary>
	/// Tints all first-level children that have an image
	/// </summary>
	/// <param name="parent">Transform of the parent to retrieve the children from</param>
	/// <param name="color">The color to set them to</param>
	private void TintChildren(Transform parent, Color color) {
		// Iterating a Transform visits only its direct children, so images deeper in the hierarchy
		// keep their colour.
		foreach (Transform child in parent) {
			var img = child.gameObject.GetComponent<Image> ();

			if (img != null) {
				img.color = color;
			}
		}
	}

	#endregion

	#region Counter
	/// <summary>
	/// The badge appears only when more than one copy is owned, e.g. counter 3 shows "x3", while a
	/// counter of 0 or 1 hides it.
	/// </summary>
	private void InitCounter(RarityDontDestroy.ColoresCartaRarezas colores) {
		if (isDetail) {
			return;
		}
		if(data.counter > 1) {
			counterBlock.gameObject.SetActive (true);
			counterSprite.color = colores.colorBase;
			counterText.text = "x" + data.counter;
		} else {
			counterBlock.gameObject.SetActive (false);
		}
	}
	#endregion

	/// <summary>
	/// Acts only in selection views. The card is removed from the user's new list as soon as the
	/// marker is shown, so the next Init of the same card shows no marker or glow.
	/// </summary>
	private void InitNewIcon() {
		if (isSeleccion) {
			var user = User.instance;

			if (user.IsNewCard (data.Id) && isActive && !isDetail) {
				ShowCardGlow ();
				newIcon.SetActive (true);
				user.RemoveNewCard (data.Id);
				NewIconLanguage ();
			} else {
				HideCardGlow ();
				newIcon.SetActive (false);
			}

		}
	}

	/// <summary>
	/// Only these two languages swap the badge animation; any other language keeps the Animator's
	/// current controller.
	/// </summary>
	private void NewIconLanguage() {
		if (PlayerPrefs.GetString("Language") == "Arabian") {
			newIcon.gameObject.GetComponent<Animator> ().runtimeAnimatorController = arabeController;
		}
		if (PlayerPrefs.GetString("Language") == "Chinese") {
			newIcon.gameObject.GetComponent<Animator> ().runtimeAnimatorController = chinoController;
		}
	}

	/// <summary>
	/// A locked card never looks shiny, even when its data is marked shiny.
	/// </summary>
	private bool IsShinyActive() {
		return isActive && data.Shiny;
	}

	/// <summary>
	/// Everything is switched off first, then one group is turned back on. Example: shiny and
	/// rarity 4 enables shinyPiecesMaxRarity, shiny and rarity 3 enables shinyPieces, and non-shiny
	/// enables nonShinyPieces.
	/// </summary>
	private void InitShiny(RarityDontDestroy.ColoresCartaRarezas colores) {
		bool isShiny = IsShinyActive ();

		bool hasMaxRarity = data.Rarity >= 4;
		bool isShinyAndMaxRarity = isShiny && hasMaxRarity;

		DisableAllShinyRelated ();
		if (isShiny && !isShinyAndMaxRarity) {
			foreach (GameObject go in shinyPieces) {
				go.SetActive (true);
			}
		}

		if (!isShiny) {
			foreach (GameObject go in nonShinyPieces) {
				go.SetActive (true);
			}
		}

		if (isShinyAndMaxRarity) {
			foreach (GameObject go in shinyPiecesMaxRarity) {
				go.SetActive (true);
			}
		}

		// These assignments overwrite the name, position and team colours that InitPlayerData set
		// earlier from the plain palette.
		if (isShiny) {
			nameText.color = colores.textoNombreJugadorShiny;
			headerBackShiny.color = colores.fondoCabeceraShiny;
			fondoShinyNorm.color = colores.fondoShinyNorm;
			efectoShinyBase.GetComponent<OrbAnimator> ().SetMaterial (colores.efectoShiny);
			efectoShinyStats.GetComponent<OrbAnimator> ().SetMaterial (colores.efectoShinyStats);
			bgPosicion.color = colores.fondoPosicionShiny;
			positionText.color = colores.textoPosicionShiny;
			teamNameOwned.color = colores.textoPosicionShiny;
		}
	}

	private void DisableAllShinyRelated() {
		foreach (GameObject go in shinyPieces) {
			go.SetActive (false);
		}

		foreach (GameObject go in nonShinyPieces) {
			go.SetActive (false);
		}

		foreach (GameObject go in shinyPiecesMaxRarity) {
			go.SetActive (false);
		}
	}


	#region Generic Init Functions
	/// <summary>
	/// A stat of 10 is shown as the letter A; every other value, including values above 10, is
	/// printed as a number.
	/// </summary>
	private void SetValue(Text campo, int valor) {
		if(valor == 10) {
			campo.text = "A";
		} else {
			campo.text = "" + valor;
		}
	}

	/// <summary>
	/// Locked cards keep whatever stat text the prefab already had and hide the position
	/// background; name, position and team text are filled in both cases.
	/// </summary>
	private void InitPlayerData(RarityDontDestroy.ColoresCartaRarezas colores) {
		if(isActive) {
			SetValue(topText, data.Top);
			SetValue(leftText, data.Left);
			SetValue(bottomText, data.Bottom);
			SetValue(rightText, data.Right);

			nameText.color = colores.colorBase;
			positionText.color = colores.letra;
			teamNameOwned.color = colores.letra;
			bgPosicion.color = colores.posicion;
			bgPosicion.gameObject.SetActive (true);
		} else {
			RarityDontDestroy.ColoresCartaRarezas colorBloqueado = RarityDontDestroy.instance.GetColoresBloqueado ();
			nameText.color = colorBloqueado.colorBase;
			positionText.color = colorBloqueado.letra;
			teamNameOwned.color = colorBloqueado.letra;
			bgPosicion.gameObject.SetActive (false);
		}

		nameText.text = "" + data.Name;
		positionText.text = data.PositionString;
		teamNameOwned.text = data.TeamName;
	}
	#endregion

	#region External getters

	/// <summary>
	/// These getters read the stored CardData and need Init to have run first.
	/// </summary>
	public CardData getCardData() {
		return data;
	}


	public int getTopAttack() {
		return data.Top;
	}
	public int getBottomAttack() {
		return data.Bottom;
	}
	public int getLeftAttack() {
		return data.Left;
	}
	public int getRightAttack() {
		return data.Right;
	}

	public void ShowCardGlow() {
		glowLines.SetActive (true);
	}
	public void HideCardGlow() {
		glowLines.SetActive (false);
	}
	public void ShowCardGlowNumber(){
		numberGlowLines.SetActive (true);
	}
	public void HideCardGlowNumber(){
		numberGlowLines.SetActive (false);
	}

	/// <summary>
	/// Acts only in the collection, and only for an active card with at least one duplicate. The
	/// rarity is cast to RarityDontDestroy.Types to look up the sell price that Config stores at
	/// startup.
	/// </summary>
	public void CartaPulsada() {
		if (!isColeccion)
        {
			return;
        }
			if (data.counter > 1 && isActive) {
				int price = RarityDontDestroy.instance.GetPrice((RarityDontDestroy.Types)data.Rarity);
				UIOverlayManager.CreateTextOverlaySellCard(data.Id, price);
			}
	}

	#endregion


	#region Interactivity

	/// <summary>
	/// Each input handler forwards to the selection controller in selection views and to the ingame
	/// controller in Game or Tutorial; in any other scene the input is ignored.
	/// </summary>
	public void BeginDrag() {
		if(isSeleccion) {
			selectionController.BeginDrag ();
		}
		if(isIngame) {
			ingameController.BeginDrag ();
		}
	}

	public void PointerDown() {
		if(isSeleccion) {
			selectionController.PointerDown ();
		}
		if(isIngame) {
			ingameController.PointerDown ();
		}
	}

	public void PointerUp() {
		if(isSeleccion) {
			selectionController.PointerUp ();
		}
		if(isIngame) {
			ingameController.PointerUp ();
		}
	}

	#endregion

	#region Ingame

	/// <summary>
	/// Resets the flags to active and non-detail without touching data, and fetches the ingame
	/// controller here in case Init has not run yet.
	/// </summary>
	public void InitIngameData(GameManager _gameManager, HandManager _handManager, RectTransform _handPosition) {
		if (ingameController == null) {
			ingameController = this.GetComponent<IngameCardController> ();
		}
		InitSceneFlags(false, true);
		ingameController.Init (_gameManager, _handManager, _handPosition);
	}

	/// <summary>
	/// The methods below forward to the ingame controller, which must already have been fetched by
	/// Init or InitIngameData.
	/// </summary>
	public void MoveToHand() {
		ingameController.MoveToHand ();
	}

	public void StartEntradaConFlip() {
		ingameController.StartEntradaConFlip ();
	}

	public void StartEntradaSinFlip() {
		ingameController.StartEntradaSinFlip ();
	}

	public Player GetOwner() {
		return ingameController.GetOwner();
	}

	public void SetHandPosition(RectTransform _handPosition) {
		ingameController.SetHandPosition (_handPosition);
	}

	public void SetCardBlocked(bool isBlocked) {
		ingameController.SetCardBlocked (isBlocked);
	}

	#endregion
}
