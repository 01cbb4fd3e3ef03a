/*
 * Shows the cards of the user's collection that are not in the lineup as pages in an album, and
 * lets the user move cards between that album and a 16-slot lineup. Sorting rebuilds the page
 * count, refills the visible pages and redraws the lineup. Three panels take turns being centered,
 * and the `estado` field records which one is in view. Buttons or a horizontal swipe page through
 * the album. Each page turn first fills the panel that will be needed next, then Update slides the
 * panels. Leaving to the home screen is allowed only with a full lineup, and the selection is
 * stored only if it changed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using System.Linq;

public class albumController : MonoBehaviour {

	/// <summary>
	/// Which panel is centered: 1 = albumPanel, 2 = nextAlbumPanel, 3 = prevAlbumPanel. Paging
	/// right cycles 1→2→3→1 and paging left cycles 1→3→2→1.
	/// </summary>
	public int estado = 1;

	public GameObject cardPrefab;
	public GameObject albumPanel;
	public GameObject prevAlbumPanel;
	public GameObject nextAlbumPanel;
	public Button leftButton;
	public Button rightButton;
	public Text paginationText;
	public Text vacancyText;

	/// <summary>
	/// Cards per page. It must be positive because UpdatePages divides by it, and each slot array
	/// needs at least this many entries.
	/// </summary>
	public int pageSize;
	private int pages;
	private int page;
	private int prevPage;
	private int lastPage;
	public GameObject[] pageCards;
	public GameObject[] prevPageCards;
	public GameObject[] nextPageCards;
	public Transform centralPosition;
	public GameObject padreBarra;
	public GameObject barraCoinsPrefab;

	int nextPage;
	List<KeyValuePair<int, CardData>> localCollection;
	private List<KeyValuePair<int, CardData>> localLineUp;
	public LineUpCardUI[] lineUpCards;
	/// <summary>
	/// Snapshot of the lineup taken in Iniciar, compared in GoMainMenu to decide whether the
	/// selection must be stored again.
	/// </summary>
	Dictionary<int, CardData> auxLineUp;

	public float velocidadPasarPagina = 10f;
  public float margenDerecha = 25f;
  public float margenIzquierda = -25f;
  private float displacementLerpTime = 0;
  private Vector2 swipeIni;

  private bool mueveDerecha = false;
  private bool mueveIzquierda = false;

  /// <summary>
  /// Lineup capacity. It caps AddCardLineUp, drives the vacancy text, and is the exact count
  /// GoMainMenu requires.
  /// </summary>
  const int TOTAL_PLAYERS_IN_LINEUP = 16;

  public GameObject[] AuxpageCards;

  public bool corutinaOcupada = false;
	public bool swipeBlocked = false;

  public SelectionTutorial selectionTutorial;
  private SoundManager sound;
	/// <summary>
	/// Set when the current page lies past the last page, and makes GoLeft fill the outgoing page a
	/// second time.
	/// </summary>
	private bool paginaVacia = false;

  private bool primeraVezIniciado = false;
  /// <summary>
  /// Only one touch is tracked, because Update reads only Input.touches[0] for swipes.
  /// </summary>
  private void Awake () {
    Input.multiTouchEnabled = false;
  }

	void Start () {
		Iniciar();
	}

	/// <summary>
	/// OnEnable also runs before Start on the first activation, so the flag keeps Iniciar from
	/// running twice then. Later re-enables re-read the user's data.
	/// </summary>
	private void OnEnable(){
    if(primeraVezIniciado){
        Iniciar();
    }
  }

  private void Iniciar(){
    sound = SoundManager.instance;
    if (sound == null){
      Debug.LogError("No se ha encontrado audio manager");
    }

    page = 0;
    prevPage = page - 1;
    nextPage = page + 1;

		// Works on a copy so that taking out lineup cards leaves User.instance.collection
		// untouched.
		Dictionary<int, CardData> copiaColeccionALocal = new Dictionary<int, CardData>(User.instance.collection);

		for (int i = 0; i < User.instance.lineUpCards.Count; i++){
      if(copiaColeccionALocal.ContainsKey(User.instance.lineUpCards.Keys.ElementAt(i))){
        copiaColeccionALocal.Remove(User.instance.lineUpCards.Keys.ElementAt(i));
      }
	  }

	  localCollection = new List<KeyValuePair<int, CardData>>(copiaColeccionALocal.ToList());

    SortLists();

		displacementLerpTime = 0f;
		auxLineUp = new Dictionary<int, CardData>();
		foreach (var card in User.instance.lineUpCards)
		{
			auxLineUp.Add(card.Key, card.Value);
		}
		AnalyticsPRINOTRA.Log_Selection();

    // The coin bar is instantiated only on the first initialisation, so re-enabling does not stack
    // copies.
    if(!primeraVezIniciado){
      GameObject barra = Instantiate(barraCoinsPrefab);
      barra.transform.SetParent(padreBarra.GetComponentInParent<Canvas>().transform, false);
    }
    if(PlayerPrefs.GetInt("SelectionTutorial") == 1){
      selectionTutorial.gameObject.SetActive(true);
    }
    UpdatePaginationText();
    primeraVezIniciado = true;
  }

  /// <summary>
  /// Runs every frame from Update. It locks both buttons while a slide or fill is in progress and
  /// hides the arrow that would leave the page range.
  /// </summary>
  private void ButtonControl(){
      if(mueveDerecha || mueveIzquierda || corutinaOcupada){
          leftButton.interactable = false;
          rightButton.interactable = false;
      }else{
          leftButton.interactable = true;
          rightButton.interactable = true;
      }

      if(pages <= 1){

          leftButton.gameObject.SetActive(false);
          rightButton.gameObject.SetActive(false);
          return;
      }else if(page == 0){
          leftButton.gameObject.SetActive(false);
          rightButton.gameObject.SetActive(true);
      }else if(page == pages-1){
          rightButton.gameObject.SetActive(false);
          leftButton.gameObject.SetActive(true);
      }else{
          leftButton.gameObject.SetActive(true);
          rightButton.gameObject.SetActive(true);
      }
  }

  private void SortLists(){
    // Order is rarity descending, then power descending, then name ascending. The lineup uses the
    // same order, so slot positions match album order.
    localCollection = localCollection.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();
    localLineUp = new List<KeyValuePair<int, CardData>>(User.instance.lineUpCards.ToList());
    localLineUp = localLineUp.OrderByDescending(x => x.Value.Rarity).ThenByDescending(x => x.Value.Power).ThenBy(x => x.Value.Name).ToList();

    // UpdatePages must run after sorting, because it refills pages by index into the sorted list.
    UpdatePages();
    FillLineUp();

  }

  /// <summary>
  /// Because cargaAlbum does all its work before its first yield, StartCoroutine fills the slots
  /// before this method returns.
  /// </summary>
  private void FillPage(int pageToFill, ref GameObject[] gapsToFill) {
	  StartCoroutine(cargaAlbum(pageToFill, gapsToFill));
	}

	void Update () {
		if (Input.GetKeyDown(KeyCode.Escape)) { GoMainMenu();}

    ButtonControl();

    // Swipes are ignored while a panel is sliding, so a single drag cannot queue several page
    // turns.
    if(!mueveDerecha && !mueveIzquierda && !corutinaOcupada){
      if (Input.touches.Count() > 0)
      {
        switch (Input.touches[0].phase)
        {
          case TouchPhase.Began:
            swipeIni = Input.touches[0].position;
            break;

          case TouchPhase.Moved:
            float dragX = Input.touches[0].position.x - swipeIni.x;
            // The threshold is a tenth of the screen width in integer pixels, for example 108 px
            // on a 1080-wide screen. Dragging left (negative dragX) advances to the next page.
            if (Mathf.Abs(dragX) >= Screen.width / 10)
            {
              if (dragX < 0)
              {
                if (page < pages-1)
                {
                  GoRight();
                }
              }
              else if (page > 0)
              {
                GoLeft();
              }
              // Resetting the origin means a continued drag must cover another tenth of the screen
              // before it counts again.
              swipeIni = Input.touches[0].position;
            }
            break;

          case TouchPhase.Ended:
            break;

          case TouchPhase.Canceled:
            break;
          }
      }
    }


    // The ease-out slide lerps from the current position with a growing t. At speed 10 and 60 fps,
    // t grows by about 0.167 per frame and reaches 1 after six frames. A move ends once the
    // incoming panel is within 5 units of centre. It then snaps both panels, parks the outgoing
    // one at x = -2000.9 (left) or 2000.5 (right), and advances estado.
    if(estado == 1){
      if(mueveDerecha){
        displacementLerpTime += velocidadPasarPagina*Time.deltaTime;
        nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0) , displacementLerpTime);
        albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(-2000.9f, albumPanel.transform.position.y, 0), displacementLerpTime);
        if(nextAlbumPanel.transform.position.x <= centralPosition.position.x + 5f){
          nextAlbumPanel.transform.position = new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0);
          albumPanel.transform.position = new Vector3(-2000.9f, albumPanel.transform.position.y, 0);
          mueveDerecha = false;
          estado++;
          ButtonControl();
          displacementLerpTime = 0;
        }
      }
      if(mueveIzquierda){
        displacementLerpTime += velocidadPasarPagina*Time.deltaTime;
        prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0) , displacementLerpTime);
        albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(2000.5f, albumPanel.transform.position.y, 0), displacementLerpTime);
        if(prevAlbumPanel.transform.position.x >= centralPosition.position.x - 5f){
          prevAlbumPanel.transform.position = new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0);
          albumPanel.transform.position = new Vector3(2000.5f, albumPanel.transform.position.y, 0);
          mueveIzquierda = false;
          estado = 3;
          ButtonControl();
          displacementLerpTime = 0;
        }
      }
    }else if(estado == 2){
      if(mueveDerecha){
        displacementLerpTime += velocidadPasarPagina*Time.deltaTime;
        prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0) , displacementLerpTime);
        nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(-2000.9f, nextAlbumPanel.transform.position.y, 0) , displacementLerpTime);
        if(prevAlbumPanel.transform.position.x <= centralPosition.position.x + 5f){
          prevAlbumPanel.transform.position = new Vector3(centralPosition.position.x, prevAlbumPanel.transform.position.y, 0);
          nextAlbumPanel.transform.position = new Vector3(-2000.9f, nextAlbumPanel.transform.position.y, 0);
          mueveDerecha = false;
          estado++;
          ButtonControl();
          displacementLerpTime = 0;
        }
      }
      if(mueveIzquierda){
        displacementLerpTime += velocidadPasarPagina*Time.deltaTime;
        albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0) , displacementLerpTime);
        nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(2000.5f, nextAlbumPanel.transform.position.y, 0), displacementLerpTime);
        if(albumPanel.transform.position.x >= centralPosition.position.x - 5f){
          albumPanel.transform.position = new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0);
          nextAlbumPanel.transform.position = new Vector3(2000.5f, nextAlbumPanel.transform.position.y, 0);
          mueveIzquierda = false;
          estado = 1;
          ButtonControl();
          displacementLerpTime = 0;
        }
      }
    }else if(estado == 3){
      if(mueveDerecha){
        displacementLerpTime += velocidadPasarPagina*Time.deltaTime;
        albumPanel.transform.position = Vector3.Lerp(albumPanel.transform.position, new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0) , displacementLerpTime);
        prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(-2000.9f, prevAlbumPanel.transform.position.y, 0), displacementLerpTime);
        if(albumPanel.transform.position.x <= centralPosition.position.x + 5f){
          albumPanel.transform.position = new Vector3(centralPosition.position.x, albumPanel.transform.position.y, 0);
          prevAlbumPanel.transform.position = new Vector3(-2000.9f, prevAlbumPanel.transform.position.y, 0);
          mueveDerecha = false;
          estado = 1;
          ButtonControl();
          displacementLerpTime = 0;
        }

      }
      if(mueveIzquierda){
        displacementLerpTime += velocidadPasarPagina*Time.deltaTime;
        nextAlbumPanel.transform.position = Vector3.Lerp(nextAlbumPanel.transform.position, new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0) , displacementLerpTime);
        prevAlbumPanel.transform.position = Vector3.Lerp(prevAlbumPanel.transform.position, new Vector3(2000.5f, prevAlbumPanel.transform.position.y, 0), displacementLerpTime);
        if(nextAlbumPanel.transform.position.x >= centralPosition.position.x - 5f){
          nextAlbumPanel.transform.position = new Vector3(centralPosition.position.x, nextAlbumPanel.transform.position.y, 0);
          prevAlbumPanel.transform.position = new Vector3(2000.5f, prevAlbumPanel.transform.position.y, 0);
          mueveIzquierda = false;
          estado = 2;
          ButtonControl();
          displacementLerpTime = 0;
        }
      }
    }
	}

	/// <summary>
	/// The sound plays before the swipeBlocked check. At page 0 the indices are reset to -1/0/1,
	/// and the slide still runs.
	/// </summary>
	public void GoLeft(){ sound.PlayFx(3);
    if(!swipeBlocked){
  		if (page > 0) {
  			page--;
  			prevPage = page - 1;
  			nextPage = page + 1;
  		}else{
        prevPage = -1;
        page = 0;
        nextPage = 1;
      }
		// This also cancels a pending EsperarParaCambiar.
		StopAllCoroutines ();

		// Before the slide starts, the panel that will sit left of the new page is moved to where
		// the incoming panel starts and is loaded with the page before the new one. For example,
		// in estado 1 nextAlbumPanel takes prevPage while prevAlbumPanel slides in.
		if(estado == 1){
			nextAlbumPanel.transform.position = prevAlbumPanel.transform.position;
            if (prevPage >= 0) {
                FillPage(prevPage, ref nextPageCards);
            }
			if (paginaVacia) {
				Debug.LogWarning("****dentro de pagina vacia**** estado " + estado + " y prevPage " + prevPage + " page: " + page + " NextPage: " + nextPage );
				FillPage(prevPage, ref nextPageCards);
				paginaVacia = false;
			}
		}else if(estado == 2){
			prevAlbumPanel.transform.position = albumPanel.transform.position;
            if (prevPage >= 0) {
                FillPage(prevPage, ref prevPageCards);
            }
			if (paginaVacia) {
				Debug.LogWarning("****dentro de pagina vacia**** estado " + estado + " y prevPage " + prevPage + " page: " + page + " NextPage: " + nextPage );
				FillPage(prevPage, ref prevPageCards);
				paginaVacia = false;
			}
		}else if(estado == 3){
			albumPanel.transform.position = nextAlbumPanel.transform.position;
			// cargaAlbum clamps a negative prevPage to 0, so in this state page 0 is loaded.
			FillPage(prevPage, ref pageCards);
			if (paginaVacia) {
				Debug.LogWarning("****dentro de pagina vacia**** estado " + estado + " y prevPage " + prevPage + " page: " + page + " NextPage: " + nextPage );
				FillPage(prevPage, ref pageCards);
				paginaVacia = false;
			}
		}
		mueveIzquierda = true;
		ButtonControl();
		UpdatePaginationText();
    }
	}

	public void GoRight(){ sound.PlayFx(3);
    if(!swipeBlocked){
  		page++;
  		prevPage = page - 1;
  		nextPage = page + 1;

  		StopAllCoroutines ();

  		// Mirrors GoLeft. The panel that will sit right of the new page is parked where the
  		// incoming panel starts and is preloaded with nextPage. No bounds check is made here,
  		// because the callers test page < pages-1.
  		if(estado == 1){
  			prevAlbumPanel.transform.position = nextAlbumPanel.transform.position;
        FillPage(nextPage, ref prevPageCards);
  		}else if(estado == 2){
  			albumPanel.transform.position = prevAlbumPanel.transform.position ;
        FillPage(nextPage, ref pageCards);
  		}else if(estado == 3){
  			nextAlbumPanel.transform.position = albumPanel.transform.position ;
        FillPage(nextPage, ref nextPageCards);
  		}
      mueveDerecha = true;
  		ButtonControl();
  		UpdatePaginationText();
    }
	}

  public void FillLineUp(){
      // Slots beyond the lineup size get null, which shows them as empty.
      for(int i = 0; i<lineUpCards.Count();i++){
          if(i < localLineUp.Count) {
              lineUpCards[i].Init(localLineUp.ElementAt(i).Value);
          } else {
              lineUpCards[i].Init(null);
          }
      	lineUpCards[i].UpdateInterfaceData();

      }
      UpdateVacancyText();
  }

  private void UpdatePages(){
      // This is ceiling division. For example, 25 cards with pageSize 12 gives (25+11)/12 = 3
      // pages. An empty collection gives 0, which is raised to 1.
      pages = (localCollection.Count + pageSize - 1) / pageSize;

      if(pages <= 0){ pages = 1; }

      if(page < 0){
          page = 0;
      }else if (page > pages-1){
		  paginaVacia = true;
		  StartCoroutine(EsperarParaCambiar());
      }

      UpdatePaginationText();
          // Refills all three panels for the current estado, so sorting changes show at once.
          recarga();
  }

	private IEnumerator EsperarParaCambiar() {
		yield return new WaitForEndOfFrame();
		GoLeft();
	}

  private void UpdatePaginationText(){
      paginationText.text = (page+1) + " / " + pages;
  }

  private void UpdateVacancyText(){
     // Shows the count from the user's lineup, for example "12/16".
     vacancyText.text = User.instance.lineUpCards.Count.ToString() + "/" + (TOTAL_PLAYERS_IN_LINEUP).ToString();
  }

  public void AddCardLineUp(CardUI card){
    CardData eCard = card.getCardData();
    // Dictionary.Add throws if the card id is already in the lineup. At capacity the call does
    // nothing.
    if(User.instance.lineUpCards.Count < TOTAL_PLAYERS_IN_LINEUP){
        User.instance.lineUpCards.Add(eCard.Id, eCard);
        // SortLists then rebuilds pages and the lineup view from these updated lists.
        localCollection.RemoveAll(pair => pair.Key == eCard.Id);
        SortLists();

        if(selectionTutorial.gameObject.activeInHierarchy && selectionTutorial.phase == 4){
          selectionTutorial.PhaseFive();
        }
      }
  }

  /// <summary>
  /// Removing is allowed only in tutorial phases 0 and 2. Phase 0 is presumably when no tutorial
  /// step is running.
  /// </summary>
  public bool canRemoveCardsFromLineUp(){
    return selectionTutorial.phase == 0 || selectionTutorial.phase == 2;
  }

  public void RemoveCardLineUp(LineUpCardUI card){
      // Empty lineup slots carry null data and are ignored.
      if(card.data != null){
          localCollection.Add(new KeyValuePair<int, CardData>(card.data.Id, card.data));

          User.instance.lineUpCards.Remove(card.data.Id);
        SortLists();

        if(selectionTutorial.gameObject.activeInHierarchy && selectionTutorial.phase == 2){
          selectionTutorial.PhaseThree();
        }
      }
  }

  public void GoMainMenu(){
    // New-card markers are cleared whether or not the user is allowed to leave.
    User.instance.DeleteNewCards();

    if(User.instance.lineUpCards.Count == TOTAL_PLAYERS_IN_LINEUP){
      bool filterChange = false;
      // With both lineups at 16 cards, any snapshot id that is missing now means the selection
      // changed.
      foreach(var card in auxLineUp){
        if(!User.instance.lineUpCards.ContainsKey(card.Key)){
          filterChange = true;
          break;
        }
      }

      // The selection is also stored when the screen opened with an incomplete lineup.
      if(filterChange || auxLineUp.Count != TOTAL_PLAYERS_IN_LINEUP){
        PlayerPrefs.SetInt ("openPackRecently", 0);
        Services.instance.StoreSelection(User.instance.lineUpCards);
      }

      sound.PlayFx(1);
      Home.instance.LoadHome();
    }else{
      sound.PlayFx(6);
      UIOverlayManager.CreateErrorOverlay(
        I18NDictionary.Get("error_lineup_invalid", false),
        null);
    }
  }

  IEnumerator cargaAlbum(int pageToFill, GameObject[] gapsToFill) {
    corutinaOcupada = true;

    if(pageToFill < 0){
        pageToFill = 0;
    }

    // First card index is pageSize * pageToFill. For example, page 2 with pageSize 12 covers
    // indices 24–35.
    int i = pageSize * (pageToFill);
    int count = 0;

    // Near the end of the album, all slots are hidden first so a short page shows no leftover
    // cards.
    if (page >= pages - 2) {
      for (int j = 0; j < gapsToFill.Length; j++) {
        gapsToFill[j].SetActive(false);
      }
    }

    CardRepository cardRepository = CardRepository.Instance;

    for(; count < pageSize  && i < localCollection.Count; count++, i++) {
      bool isCardInTheUserList = User.instance.hasCard(localCollection.ElementAt(i).Value.Id);
      if (!isCardInTheUserList) {
        // An unowned card at mythical rarity or above is hidden, but it still uses up its slot
        // position.
        if (localCollection.ElementAt(i).Value.Rarity >= CardRepository.MYTHICAL_RARITY) {
          gapsToFill[count].SetActive(false);
          continue;
        }
      }
      gapsToFill[count].SetActive(true);
      // Card data is taken fresh from the repository, and the flag tells the card whether the user
      // owns it.
      gapsToFill[count].GetComponent<CardUI>().Init(cardRepository.GetCardData(localCollection.ElementAt(i).Value.Id), false, isCardInTheUserList);
    }

    corutinaOcupada = false;
    yield return null;
  }

  /// <summary>
  /// Maps the current, previous and next pages onto the slot arrays according to which panel is
  /// centered. In estado 2 the current page goes to nextPageCards, and in estado 3 it goes to
  /// prevPageCards.
  /// </summary>
  void recarga(){
		  if(estado == 1){
          if(pageCards != null){
			          FillPage(page, ref pageCards);
          }
          if(prevPage >= 0 && prevPageCards != null){
			          FillPage(prevPage, ref prevPageCards);
          }
          if(nextPageCards != null){
			          FillPage(nextPage, ref nextPageCards);
          }
		  }else if(estado == 2){
          if(pageCards != null){
			          FillPage(page, ref nextPageCards);
          }
          if(prevPage >= 0 && prevPageCards != null){
			          FillPage(prevPage, ref pageCards);
          }
          if(nextPageCards != null){
			          FillPage(nextPage, ref prevPageCards);
          }
		  }else if(estado == 3){
          if(pageCards != null){
			          FillPage(page, ref prevPageCards);
          }
          if(prevPage >= 0 && prevPageCards != null){
			          FillPage(prevPage, ref nextPageCards);
          }
          if(nextPageCards != null){
			          FillPage(nextPage, ref pageCards);
          }
		  }
  }
}
