/*
 * Shows one line-up slot, either empty or as a card with a rarity strip, the player face and a
 * name coloured by rarity. Pointer callbacks drive a gesture: holding for bigCardTimer seconds, or
 * starting a drag, spawns an enlarged card preview that Update keeps positioned. Outside the
 * "Torneo" scene, every gesture is gated by album.canRemoveCardsFromLineUp(). There, releasing the
 * preview in the upper half of the screen, or tapping with no preview, removes the card through
 * album.RemoveCardLineUp; other releases restore the slot. In "Torneo", the preview is anchored to
 * the slot and a release always restores it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.SceneManagement;
using SimpleJSON;

public class LineUpCardUI : MonoBehaviour {

	/// <summary>
	/// The three constants map the screen aspect onto a 0..1 ratio: aspectdiff is 0.75 minus
	/// 0.5625, so 16:9 gives 0 and 4:3 gives 1.
	/// </summary>
	private const float aspect16_9 = 0.5625f;
	private const float aspect4_3 = 0.75f;
	private const float aspectdiff = 0.1875f;

	// datos de la carta a mostrar
	public CardData data;
	// textos
	public Text nameText;
	// imagenes
	public Image backSprite;
	public Image faceSprite;
	// gestor del album
	public albumController album;
	// bocadillo de carta grande
	public GameObject canvas;
	public GameObject cardPrefab;
	private GameObject bigCard;
	/// <summary>
	/// The pointer must stay down this many seconds before Update spawns the preview.
	/// </summary>
	private float bigCardTimer = 0.2f;
	private bool pointerPressed;
	private float pointerPressedTimer;
	private bool dragFlag;
	/// <summary>
	/// dragAdjust is the preview offset at 16:9, and dragAdjustRate3_4 is the offset at 4:3; the
	/// tournament scene interpolates between them.
	/// </summary>
	public Vector2 dragAdjust;
	public Vector2 dragAdjustRate3_4;
	public float dragScale;

	// Arrays de imagenes
	private ImagenesAlineacion imagenesAlineacion;
	private FaceLoader faceLoader;

	void Awake() {
		// The loader is cached in Awake so that Init, which can run before Start, can already
		// fetch faces.
		faceLoader = FaceLoader.instance;
	}

	public void Start() {

		imagenesAlineacion = ImagenesAlineacion.instance;

		if (imagenesAlineacion == null || faceLoader == null) {
			Debug.LogError ("ERROR: no se pueden obtener imagenes");
		}
	}

	public void Init(CardData cd) {
		data = cd;
		UpdateInterfaceData();
	}

	public void UpdateInterfaceData() {
		if (data == null) {	
			ShowEmptySlot ();
		}  else {
			ShowFullSlot ();
		}
	}
	private void ShowEmptySlot () {
		// Rarity index 0 of the line-up sprite array doubles as the empty-slot background.
		backSprite.sprite = GetSlotByRarity (0);
		faceSprite.gameObject.SetActive(false);
		nameText.text = string.Empty;
	}

	private void ShowFullSlot () {
		backSprite.sprite = GetSlotByRarity (data.Rarity);
		Sprite face = faceLoader.GetPlayerface (data.Id);
		// If the card's id has no face, the face for id 0 is used instead.
		if(face == null){
			face = faceLoader.GetPlayerface(0);
		}
		faceSprite.sprite = face;
		faceSprite.gameObject.SetActive(true);
		nameText.text = data.Name;
		nameText.color = RarityDontDestroy.instance.GetColoresRareza (data.Rarity).colorBase;
	}

	// Metodo: GetSlotByRarity
	// Descripción: Devuelve la imagen de la franja roja/amarilla/verde en base a la rareza
	// Parámetros: posición en el array (id de rareza)
	// Devueve: Sprite de la imagen correspondiente
	private Sprite GetSlotByRarity(int rarity) {
		if (imagenesAlineacion == null) {
			// The sprite set is fetched lazily, because Init can reach this method before Start
			// has cached it.
			imagenesAlineacion = ImagenesAlineacion.instance;
		}
		return imagenesAlineacion.imagenesAlineacionSprite [rarity];
	}

	public void ShowBigCard() {
		bigCard = Instantiate (cardPrefab);
		bigCard.GetComponent<CardUI> ().Init (data, true, true);
		// The preview is parented to the enclosing Canvas so that it draws above the line-up
		// slots.
		bigCard.transform.SetParent (GetComponentInParent<Canvas> ().transform);
		bigCard.transform.localScale = new Vector3 (dragScale, dragScale, dragScale);
		UpdateBigCardPosition ();
	}

	public void Update() {
		
		if(!IsOnTournamentScene() && !album.canRemoveCardsFromLineUp())
			return;
		if(data == null)
			return;
		
		// The hold timer only runs while no preview exists; !bigCard also counts a destroyed
		// preview as absent.
		if (pointerPressed && !bigCard) {
			pointerPressedTimer += Time.deltaTime;
			if (pointerPressedTimer >= bigCardTimer) {
				ShowBigCard ();
			}
		}

		if (dragFlag) {
			UpdateBigCardPosition ();
		}
	}

	private float CalculateActualRatio()
	{
		// For example, an aspect of 0.65625 gives (0.65625 - 0.5625) / 0.1875 = 0.5; Vector2.Lerp
		// clamps values outside 0..1.
		return (Camera.main.aspect - aspect16_9) / aspectdiff;
	}

	private Vector2 GetScaledValue(Vector2 from, Vector2 to)
	{
		return Vector2.Lerp(from, to, CalculateActualRatio());
	}

	private void UpdateBigCardPosition () {
		Vector2 pos,adjust;
		// The touch is read first in both branches, so an active touch is required even when the
		// tournament branch overwrites it.
		pos = Input.GetTouch(0).position;
		if(IsOnTournamentScene()) {
			// In the tournament scene, the preview sits at the slot itself, offset by the
			// aspect-scaled adjustment, rather than following the finger.
			pos = transform.position;
			adjust = GetScaledValue(dragAdjust, dragAdjustRate3_4);
		} else {
			adjust = dragAdjust;
		}
		bigCard.transform.position = pos + adjust;
	}

	public void BeginDrag() {
		if(data == null)
			return;

		// dragFlag is set before the gate, but Update applies the same gate, so no repositioning
		// happens when removal is not allowed.
		dragFlag = true;

		if(!IsOnTournamentScene() && !album.canRemoveCardsFromLineUp())
			return;
		
		// The slot is shown empty while its card is dragged; HideBigCardAndRefillLineUpSlot puts
		// the card back.
		ShowEmptySlot ();
		if (!bigCard) {
			ShowBigCard ();
		}
	}

	public void PointerDown () {
		pointerPressed = true;
		
		if(!IsOnTournamentScene() && !album.canRemoveCardsFromLineUp())
			return;
		
		// The timer restarts on each press, so a new hold needs the full bigCardTimer again.
		pointerPressedTimer = 0;

		// Album swiping is blocked during the press so that the drag does not also page the album;
		// PointerUp unblocks it.
		if(!IsOnTournamentScene())
			album.swipeBlocked = true;
	
		// The "Alineacion" preference makes the first-change analytics event fire once per device.
		if (PlayerPrefs.GetInt ("Alineacion") == 0) {
			AnalyticsPRINOTRA.Event_Line_up_Changed_First(User.instance.league);
			PlayerPrefs.SetInt ("Alineacion", 1);
		}
	}

	public void PointerUp() {

		pointerPressed = false;
		dragFlag = false;

		if(IsOnTournamentScene()) {
			HideBigCardAndRefillLineUpSlot();
			return;
		}

		if(!album.canRemoveCardsFromLineUp())
			return;

		album.swipeBlocked = false;

		if (bigCard) {
			// Integer division: at a 1920-pixel screen height, a preview whose y is 960 or more
			// counts as dropped out of the line-up.
			if (bigCard.transform.position.y >= Screen.height / 2) {
				Destroy (bigCard);
				bigCard = null;
				album.RemoveCardLineUp (this);
			}else  {
				HideBigCardAndRefillLineUpSlot ();
			}
		} else {
			// A release before the preview appeared (a tap) also removes the card.
			album.RemoveCardLineUp (this);
		}
	}

	private void HideBigCardAndRefillLineUpSlot () {
		// This returns early when no preview exists, leaving the slot as it was.
		if (bigCard == null)
			return;

		Destroy (bigCard);
		bigCard = null;
		ShowFullSlot ();
	}

	private bool IsOnTournamentScene () {
		return SceneManager.GetActiveScene().name.Equals("Torneo");
	}

}
